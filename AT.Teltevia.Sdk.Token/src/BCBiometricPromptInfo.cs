/*
 * Wraps a Java class built from four strings (title, subtitle, description and negative button
 * text) and read back through four getters. Because the managed class is sealed, the getters call
 * the Java methods non-virtually and no callback handlers are registered. The constructor creates
 * the Java object, binds it to this instance, and then releases its string references.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBiometricPromptInfo']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCBiometricPromptInfo", DoNotGenerateAcw=true)]
	public sealed class BCBiometricPromptInfo : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCBiometricPromptInfo", typeof (BCBiometricPromptInfo));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so only the runtime and this assembly can wrap an existing Java reference;
		/// other code has to use the public constructor.
		/// </summary>
		internal BCBiometricPromptInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBiometricPromptInfo']/constructor[@name='BCBiometricPromptInfo' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe BCBiometricPromptInfo (string title, string subTitle, string description, string negativeButtonText) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists and is bound to this
			// instance, so no second object is created.
			if (Handle != IntPtr.Zero)
				return;

			// All four strings are converted before the try, and finally deletes each local
			// reference whether construction succeeds or fails.
			IntPtr native_title = JNIEnv.NewString (title);
			IntPtr native_subTitle = JNIEnv.NewString (subTitle);
			IntPtr native_description = JNIEnv.NewString (description);
			IntPtr native_negativeButtonText = JNIEnv.NewString (negativeButtonText);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_title);
				__args [1] = new JniArgumentValue (native_subTitle);
				__args [2] = new JniArgumentValue (native_description);
				__args [3] = new JniArgumentValue (native_negativeButtonText);
				// StartCreateInstance obtains the object, SetHandle binds it to this instance, and
				// FinishCreateInstance completes construction with the same signature and
				// arguments. The signature string must match the Java constructor exactly.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_title);
				JNIEnv.DeleteLocalRef (native_subTitle);
				JNIEnv.DeleteLocalRef (native_description);
				JNIEnv.DeleteLocalRef (native_negativeButtonText);
			}
		}

		public unsafe string Description {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBiometricPromptInfo']/method[@name='getDescription' and count(parameter)=0]"
			[Register ("getDescription", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDescription.()Ljava/lang/String;";

				// A non-virtual call suits a sealed class: no managed override can exist, so there
				// is nothing to dispatch to.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string NegativeButtonText {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBiometricPromptInfo']/method[@name='getNegativeButtonText' and count(parameter)=0]"
			[Register ("getNegativeButtonText", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getNegativeButtonText.()Ljava/lang/String;";

				// Like Description, each getter crosses JNI on every read and returns a new
				// managed string; nothing is cached on the managed side.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string SubTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBiometricPromptInfo']/method[@name='getSubTitle' and count(parameter)=0]"
			[Register ("getSubTitle", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getSubTitle.()Ljava/lang/String;";

				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBiometricPromptInfo']/method[@name='getTitle' and count(parameter)=0]"
			[Register ("getTitle", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getTitle.()Ljava/lang/String;";

				// TransferLocalRef lets GetString release the Java string's local reference after
				// copying it.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
