/*
 * Exposes the Java enum EvroLixManager.Environment as a sealed managed class whose PRODUCTION,
 * SANDBOX and STAGING constants are read from Java static fields each time they are accessed.
 * ValueOf and Values map a name, or the whole set, to wrapped constants. Two protected members
 * call per-constant Java methods for a log level and a REST root URL that depends on a Context.
 * Every lookup is keyed by member name plus JNI signature in the shared _members table.
 */
using System;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Bluetooth {
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/EvroLixManager$Environment", DoNotGenerateAcw=true)]
	public sealed class EvroLixManagerEnvironment : global::Java.Lang.Enum {
		/// <summary>
		/// The new modifier hides the inherited class_ref; this one returns the enum's own Java
		/// class from _members.
		/// </summary>
		internal new static IntPtr class_ref {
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
		/// Shared member table; the string keys below combine member name and JNI type signature.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("at/teltevia/sdk/bluetooth/EvroLixManager$Environment", typeof (EvroLixManagerEnvironment));
		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Environment']/field[@name='PRODUCTION']"
		[Register ("PRODUCTION")]
		public static global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment Production {
			get {
				// The static field is read anew on each get, and TransferLocalRef hands the
				// returned local reference to the wrapper, so the caller need not free it.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment> (_members.StaticFields.GetObjectValue ("PRODUCTION.Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Environment']/field[@name='SANDBOX']"
		[Register ("SANDBOX")]
		public static global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment Sandbox {
			get {
				// Same pattern as Production, keyed on the SANDBOX field.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment> (_members.StaticFields.GetObjectValue ("SANDBOX.Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Environment']/field[@name='STAGING']"
		[Register ("STAGING")]
		public static global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment Staging {
			get {
				// Same pattern as Production, keyed on the STAGING field.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment> (_members.StaticFields.GetObjectValue ("STAGING.Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Internal, so managed code can only wrap existing Java constants, not make new ones.
		/// </summary>
		internal EvroLixManagerEnvironment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Environment']/method[@name='getLogLevel' and count(parameter)=0]"
		protected unsafe int LogLevel {
			[Register ("getLogLevel", "()I", "")]
			get {
				const string __id = "getLogLevel.()I";
				// Invoked virtually on the Java constant, so if that constant has its own
				// getLogLevel body, that body runs.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Environment']/method[@name='getRestRootUrl' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getRestRootUrl", "(Landroid/content/Context;)Ljava/lang/String;", "")]
		protected unsafe string GetRestRootUrl (global::Android.Content.Context context)
		{
			const string __id = "getRestRootUrl.(Landroid/content/Context;)Ljava/lang/String;";
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// A null context is sent as a null Java reference; how Java treats it is up to
			// getRestRootUrl.
			__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			// Converts the returned Java string into a managed string and frees the local
			// reference in the process.
			var __rsval = global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// Keeps the managed context reachable until the Java call has returned, so its handle
			// cannot be collected mid-call.
			GC.KeepAlive (context);
			return __rsval;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Environment']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment ValueOf (string name)
		{
			// NewString makes a local reference to a Java copy of name; the finally block deletes
			// it even when Java's valueOf throws for a name that matches no constant.
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;", __args);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Environment']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment[] Values ()
		{
			const string __id = "values.()[Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray copies the Java array into a new managed array of wrappers, one per
			// constant, in the order values() returns them.
			return (global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment));
		}

	}
}
