/*
 * Static entry points to a token manager that lives on the Java side. Init passes a context, an
 * environment and a reset callback to a static Java method, and Get calls a second static Java
 * method with no arguments. Both wrap the handle Java returns as an IBCTokenManager peer, so
 * managed callers work through that interface rather than a concrete class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenManager.Instance']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTokenManager$Instance", DoNotGenerateAcw=true)]
	public class BCTokenManagerInstance : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCTokenManager$Instance", typeof (BCTokenManagerInstance));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCTokenManagerInstance (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenManager.Instance']/method[@name='get' and count(parameter)=0]"
		[Register ("get", "()Lat/teltevia/sdk/token/BCTokenManager;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.IBCTokenManager Get ()
		{
			// JNI key for a static method with no parameters whose return type is the Java token
			// manager type; the managed return type is the interface IBCTokenManager.
			const string __id = "get.()Lat/teltevia/sdk/token/BCTokenManager;";
			// The argument pointer is null because the Java method takes no parameters.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// TransferLocalRef hands the returned local reference to GetObject, which wraps it as
			// an IBCTokenManager peer and takes over releasing it.
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenManager.Instance']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.Environment'] and parameter[3][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResetCallback']]"
		[Register ("init", "(Landroid/content/Context;Lat/teltevia/sdk/token/BCTokenManager$Environment;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResetCallback;)Lat/teltevia/sdk/token/BCTokenManager;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.IBCTokenManager Init (global::Android.Content.Context context, global::AT.Teltevia.Sdk.Token.BCTokenManagerEnvironment environment, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback resetCallback)
		{
			// The signature lists context, environment and reset callback in that order; the
			// argument buffer below must follow the same order.
			const string __id = "init.(Landroid/content/Context;Lat/teltevia/sdk/token/BCTokenManager$Environment;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResetCallback;)Lat/teltevia/sdk/token/BCTokenManager;";
			// Three stack-allocated JNI arguments, indexed 0 to 2 in signature order.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			// A null argument is sent as a null Java reference instead of being dereferenced, so
			// the Java method decides how to treat it.
			__args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((environment == null) ? IntPtr.Zero : ((global::Java.Lang.Object) environment).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((resetCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resetCallback).Handle);
			// Invokes the static Java init; the result is a local reference to the manager.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// Wrapping happens before the KeepAlive calls, but the order does not matter to the
			// result; only the arguments need to stay alive up to this point.
			var __result = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// KeepAlive holds the three managed wrappers reachable until after the Java call
			// returns. Without it, the collector could finalize a wrapper and release its handle
			// while Java is still using it.
			GC.KeepAlive (context);
			GC.KeepAlive (environment);
			GC.KeepAlive (resetCallback);
			return __result;
		}
	}
}
