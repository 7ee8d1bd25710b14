/*
 * Wraps the Java enum BCCardMenuItemType, exposing its five constants CustomAction,
 * CustomActionWarning, Info, Toggle and Url as static properties, along with the enum's valueOf
 * and values methods. Each property read fetches the static Java field again through _members and
 * wraps the returned reference, so the managed side keeps no copy of any constant. ValueOf sends a
 * managed string to Java and frees the temporary Java string afterwards, while Values copies the
 * Java array of constants into a managed array.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCCardMenuItemType", DoNotGenerateAcw=true)]
	public sealed class BCCardMenuItemType : global::Java.Lang.Enum {
		/// <summary>
		/// Holds the Java class and the cached field and method IDs for every static member below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCCardMenuItemType", typeof (BCCardMenuItemType));

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']/field[@name='CUSTOM_ACTION']"
		[Register ("CUSTOM_ACTION")]
		public static global::AT.Teltevia.Sdk.Token.BCCardMenuItemType CustomAction {
			get {
				const string __id = "CUSTOM_ACTION.Lat/teltevia/sdk/token/BCCardMenuItemType;";
				// Reads the static Java field on each access; the __id pairs the field name with
				// its JNI type so the field ID is looked up once and then reused.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The ! only affects nullability checking; a null field value would still come
				// back as null.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']/field[@name='CUSTOM_ACTION_WARNING']"
		[Register ("CUSTOM_ACTION_WARNING")]
		public static global::AT.Teltevia.Sdk.Token.BCCardMenuItemType CustomActionWarning {
			get {
				const string __id = "CUSTOM_ACTION_WARNING.Lat/teltevia/sdk/token/BCCardMenuItemType;";
				// Maps to the Java constant CUSTOM_ACTION_WARNING; like CustomAction, it is
				// fetched from Java on every read.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']/field[@name='INFO']"
		[Register ("INFO")]
		public static global::AT.Teltevia.Sdk.Token.BCCardMenuItemType Info {
			get {
				const string __id = "INFO.Lat/teltevia/sdk/token/BCCardMenuItemType;";
				// Maps to the Java constant INFO, read fresh from the static field on each access.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']/field[@name='TOGGLE']"
		[Register ("TOGGLE")]
		public static global::AT.Teltevia.Sdk.Token.BCCardMenuItemType Toggle {
			get {
				const string __id = "TOGGLE.Lat/teltevia/sdk/token/BCCardMenuItemType;";
				// Maps to the Java constant TOGGLE, read fresh from the static field on each
				// access.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']/field[@name='URL']"
		[Register ("URL")]
		public static global::AT.Teltevia.Sdk.Token.BCCardMenuItemType Url {
			get {
				const string __id = "URL.Lat/teltevia/sdk/token/BCCardMenuItemType;";
				// Maps to the Java constant URL, read fresh from the static field on each access.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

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
		/// Used by the runtime to wrap a Java enum constant that already exists; there is no public
		/// constructor, since the constants come only from Java.
		/// </summary>
		internal BCCardMenuItemType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/token/BCCardMenuItemType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuItemType? ValueOf (string? p0)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/token/BCCardMenuItemType;";
			// The managed string becomes a Java local reference that must be deleted after the
			// call, hence the try and finally; a null string is sent as a null reference.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __jnienv = stackalloc JniArgumentValue [1];
				__jnienv [0] = new JniArgumentValue (native_p0);
				// Java's enum valueOf matches the exact constant name, for example "TOGGLE" for
				// Toggle, and throws for any other name; that exception reaches the caller as a
				// managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __jnienv);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs whether the call succeeds or throws, so the local reference from NewString
				// is always released.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuItemType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lat/teltevia/sdk/token/BCCardMenuItemType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuItemType?[]? Values ()
		{
			const string __id = "values.()[Lat/teltevia/sdk/token/BCCardMenuItemType;";
			// Java's values returns a new array holding each constant in declaration order.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Copies the Java array into a managed array, wrapping each element as a
			// BCCardMenuItemType, and frees the array's local reference; a null handle gives null.
			return (global::AT.Teltevia.Sdk.Token.BCCardMenuItemType?[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::AT.Teltevia.Sdk.Token.BCCardMenuItemType));
		}
	}
}
