/*
 * Wraps the Java nested class EvroLixManager.Instance, whose static methods hand out
 * EvroLixManager objects. Init takes a Context and an Environment, plus an optional custom
 * endpoint string. Get and the protected Instance property fetch an object without arguments. Each
 * static call is keyed by name plus JNI signature in _members, and each returned local reference
 * is handed to the wrapper with TransferLocalRef. The public constructor creates a new Java object
 * only when no handle has been bound yet.
 */
using System;
using System.Linq;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Bluetooth {
	/// <summary>
	///  EvroLixManager instance wrapper for accessing the EvroLixManager properties and methods from C#.
	///  Using <java.see target="at.teltevia.sdk.bluetooth.EvroLixManager" />.
	/// </summary>
	/// <remarks>
	///  EvroLixManager instance wrapper for accessing the EvroLixManager properties and methods from C#.
	///  Using <java.see target="at.teltevia.sdk.bluetooth.EvroLixManager" />.
	/// </remarks>
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/EvroLixManager$Instance", DoNotGenerateAcw=true)]
	public class EvroLixManagerInstance : global::Java.Lang.Object {
		/// <summary>
		/// Member table keyed by the nested class's JNI name and shared by every static and
		/// instance call below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("at/teltevia/sdk/bluetooth/EvroLixManager$Instance", typeof (EvroLixManagerInstance));

		internal static new IntPtr class_ref {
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
		/// Wraps an existing Java reference with the given ownership instead of creating a new
		/// object.
		/// </summary>
		protected EvroLixManagerInstance (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Instance']/constructor[@name='EvroLixManager.Instance' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe EvroLixManagerInstance () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already bound to this peer when the constructor runs, returning here
			// avoids creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// GetType() is passed so the Java side is created for the actual runtime type, which
			// may be a managed subclass.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The handle is bound to this peer before FinishCreateInstance, so the peer is
			// registered by the time Java-side construction completes.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Instance']/method[@name='getInstance' and count(parameter)=0]"
		protected static unsafe global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerImpl Instance {
			[Register ("getInstance", "()Lat/teltevia/sdk/bluetooth/EvroLixManagerImpl;", "")]
			get {
				// Returns the concrete EvroLixManagerImpl type, unlike Get, which returns the
				// interface wrapper.
				const string __id = "getInstance.()Lat/teltevia/sdk/bluetooth/EvroLixManagerImpl;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerImpl> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Instance']/method[@name='get' and count(parameter)=0]"
		[Register ("get", "()Lat/teltevia/sdk/bluetooth/EvroLixManager;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager Get ()
		{
			// The result comes back as IEvroLixManager, so a Java object with no managed subclass
			// is reached through its invoker.
			const string __id = "get.()Lat/teltevia/sdk/bluetooth/EvroLixManager;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Instance']/method[@name='init' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='at.teltevia.sdk.bluetooth.EvroLixManager.Environment']]"
		[Register ("init", "(Landroid/content/Context;Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;)Lat/teltevia/sdk/bluetooth/EvroLixManager;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager Init (global::Android.Content.Context context, global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment environment)
		{
			const string __id = "init.(Landroid/content/Context;Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;)Lat/teltevia/sdk/bluetooth/EvroLixManager;";
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			// Null context or environment becomes a null Java reference.
			__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((environment == null) ? IntPtr.Zero : ((global::Java.Lang.Object) environment).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			var __result = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// Both arguments stay reachable until the Java call has returned and its result is
			// wrapped.
			GC.KeepAlive (context);
			GC.KeepAlive (environment);
			return __result;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManager.Instance']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='at.teltevia.sdk.bluetooth.EvroLixManager.Environment'] and parameter[3][@type='java.lang.String']]"
		[Register ("init", "(Landroid/content/Context;Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;Ljava/lang/String;)Lat/teltevia/sdk/bluetooth/EvroLixManager;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager Init (global::Android.Content.Context context, global::AT.Teltevia.Sdk.Bluetooth.EvroLixManagerEnvironment environment, string customEndpoint)
		{
			const string __id = "init.(Landroid/content/Context;Lat/teltevia/sdk/bluetooth/EvroLixManager$Environment;Ljava/lang/String;)Lat/teltevia/sdk/bluetooth/EvroLixManager;";
			// The endpoint string becomes a Java local reference that must be freed after the
			// call.
			IntPtr native_customEndpoint = JNIEnv.NewString (customEndpoint);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
				__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((environment == null) ? IntPtr.Zero : ((global::Java.Lang.Object) environment).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue (native_customEndpoint);
				// Same call as the two-argument Init, keyed by the three-argument signature with
				// the endpoint added.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				var __result = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				GC.KeepAlive (context);
				GC.KeepAlive (environment);
				return __result;
			} finally {
				// Frees the endpoint string on both return and exception paths.
				JNIEnv.DeleteLocalRef (native_customEndpoint);
			}
		}

	}
}
