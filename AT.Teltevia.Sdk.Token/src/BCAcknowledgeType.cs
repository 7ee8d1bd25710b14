/*
 * Wraps a Java enum with two constants so managed code can read those constants, turn a name into
 * a constant, and list every constant. Each member resolves its Java field or method through the
 * shared _members cache by a name-and-signature string and crosses JNI on every call. Each Java
 * object that comes back is handed to the wrapper layer, which takes over its local reference and
 * returns the matching managed peer.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCAcknowledgeType']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCAcknowledgeType", DoNotGenerateAcw=true)]
	public sealed class BCAcknowledgeType : global::Java.Lang.Enum {
		/// <summary>
		/// Keyed by the JNI class name. Each __id below is looked up against this class as member
		/// name, a dot, then the JNI signature, so a typo in either part fails only when that
		/// member is first used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCAcknowledgeType", typeof (BCAcknowledgeType));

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
		/// The runtime uses this to wrap a Java reference that already exists; transfer says
		/// whether the wrapper takes over that reference.
		/// </summary>
		internal BCAcknowledgeType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCAcknowledgeType']/field[@name='CANCEL']"
		[Register ("CANCEL")]
		public static global::AT.Teltevia.Sdk.Token.BCAcknowledgeType Cancel {
			get {
				const string __id = "CANCEL.Lat/teltevia/sdk/token/BCAcknowledgeType;";
				// Reads the static field on every access. TransferLocalRef lets GetObject own and
				// release the local reference while it finds or creates the managed peer for that
				// constant.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCAcknowledgeType> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCAcknowledgeType']/field[@name='OK']"
		[Register ("OK")]
		public static global::AT.Teltevia.Sdk.Token.BCAcknowledgeType Ok {
			get {
				const string __id = "OK.Lat/teltevia/sdk/token/BCAcknowledgeType;";
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCAcknowledgeType> (_members.StaticFields.GetObjectValue (__id).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		unsafe string Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCAcknowledgeType']/method[@name='getValue' and count(parameter)=0]"
			[Register ("getValue", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getValue.()Ljava/lang/String;";

				// Private, so it can only be reached from inside this class. GetString consumes
				// the local reference to the returned Java string while converting it.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCAcknowledgeType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/token/BCAcknowledgeType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCAcknowledgeType ValueOf (string name)
		{
			// The Java string is a local reference that must be released, so finally deletes it
			// whether valueOf returns or throws. Java's valueOf is case-sensitive and throws for a
			// name that matches no constant (for example "ok" against OK), and that exception
			// reaches the caller.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/token/BCAcknowledgeType;", __args);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCAcknowledgeType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCAcknowledgeType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lat/teltevia/sdk/token/BCAcknowledgeType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCAcknowledgeType[] Values ()
		{
			// Java's values() builds a new array on each call, and GetArray copies it into a
			// managed array of wrappers, so a caller can change the result without affecting the
			// constants.
			return (global::AT.Teltevia.Sdk.Token.BCAcknowledgeType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lat/teltevia/sdk/token/BCAcknowledgeType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::AT.Teltevia.Sdk.Token.BCAcknowledgeType));
		}

	}
}
