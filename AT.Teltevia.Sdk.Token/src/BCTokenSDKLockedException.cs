/*
 * Gives .NET code a managed peer for the Java class
 * at/teltevia/sdk/token/BCTokenSDKLockedException, which derives from BCTokenException. A static
 * JniPeerMembers table ties the Java class name to this managed type, and every constructor and
 * type query goes through it. Each public constructor first passes a zero handle to the base.
 * Unless a handle is already bound, it then has Java allocate the object, takes ownership of the
 * returned reference and runs the matching Java constructor. The protected constructor wraps a
 * Java object that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenSDKLockedException']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTokenSDKLockedException", DoNotGenerateAcw=true)]
	public class BCTokenSDKLockedException : global::AT.Teltevia.Sdk.Token.BCTokenException {
		/// <summary>
		/// Hides the inherited class_ref so that lookups on this type return the JNI class handle
		/// of this exception, not the parent's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report this exact Java class and managed type to the
		/// Java.Lang.Object base, which compares them with an instance's runtime type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected BCTokenSDKLockedException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("at/teltevia/sdk/token/BCTokenSDKLockedException", typeof (BCTokenSDKLockedException));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenSDKLockedException']/constructor[@name='BCTokenSDKLockedException' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BCTokenSDKLockedException () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a handle is already bound, so an existing Java object is never
			// replaced by a second one.
			if (Handle != IntPtr.Zero)
				return;

			// This order is required: allocate, bind the handle, then run the Java constructor,
			// which uses the handle that SetHandle stored.
			var __r  = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenSDKLockedException']/constructor[@name='BCTokenSDKLockedException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe BCTokenSDKLockedException (string? message) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			var native_message = JNIEnv.NewString (message);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				var __r  = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// The finally block frees the local Java string even when the Java constructor
				// throws.
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

	}
}
