/*
 * Wraps three Java classes of a network package so managed code can use them: a REST response
 * (status code, message, body, header map), a helper that supplies SSL socket factories, SSL
 * contexts and a trust manager, and a class of build constants. Each class keeps one static
 * JniPeerMembers table, and its properties, methods and constructors use that table to call the
 * Java side by name plus JNI signature. The static n_ methods and their lazily cached handler
 * delegates are the reverse path, where Java calls into managed overrides. Strings and maps passed
 * to Java become local references, which are deleted in finally blocks once each call returns.
 */
#pragma warning disable 1591

namespace AT.Teltevia.Sdk.Core.Network {
	using System;
	using System.Collections.Generic;
	using Android.Runtime;
	using Java.Interop;

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestResponse']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestResponse", DoNotGenerateAcw=true)]
	public partial class BCRestResponse : global::Java.Lang.Object {
		/// <summary>
		/// Holds the delegate for the Java-to-managed getResponseBody callback; it stays null until
		/// the runtime first asks for the handler named in the Register attribute on the
		/// ResponseBody getter.
		/// </summary>
		static Delegate? cb_getResponseBody;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate once and returns the same instance on later calls;
		/// JNINativeWrapper.CreateDelegate wraps n_GetResponseBody for use from Java.
		/// </summary>
		static Delegate GetGetResponseBodyHandler ()
		{
			if (cb_getResponseBody == null)
				cb_getResponseBody = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetResponseBody));
			return cb_getResponseBody;
		}

		/// <summary>
		/// Runs when Java calls getResponseBody on an object with a managed peer. It looks up the
		/// peer without taking over the caller's reference, reads the virtual ResponseBody so a
		/// managed override is used, and hands back a new Java string local reference.
		/// </summary>
		static IntPtr n_GetResponseBody (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestResponse? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ResponseBody);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback delegate for setResponseBody, created on first request like the getter's
		/// delegate above.
		/// </summary>
		static Delegate? cb_setResponseBody_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetResponseBody_Ljava_lang_String_Handler ()
		{
			if (cb_setResponseBody_Ljava_lang_String_ == null)
				cb_setResponseBody_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetResponseBody_Ljava_lang_String_));
			return cb_setResponseBody_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the incoming Java string to a managed string and leaves the caller's reference
		/// alone (DoNotTransfer), then assigns it through the virtual setter.
		/// </summary>
		static void n_SetResponseBody_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_responseBody)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestResponse? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? responseBody = JNIEnv.GetString (native_responseBody, JniHandleOwnership.DoNotTransfer);
			__this.ResponseBody = responseBody;
		}
#pragma warning restore 0169
		/// <summary>
		/// Calls Java getResponseBody and setResponseBody virtually, so a Java subclass override
		/// takes effect; the __id strings pair the method name with its JNI signature for method
		/// lookup in _members.
		/// </summary>
		public unsafe virtual string? ResponseBody {
			[global::Android.Runtime.Register ("getResponseBody", "()Ljava/lang/String;", "GetGetResponseBodyHandler")]
			get {
				const string __id = "getResponseBody.()Ljava/lang/String;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets the conversion release the returned local reference once
				// the managed string is built.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestResponse']/method[@name='setResponseBody' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("setResponseBody", "(Ljava/lang/String;)V", "GetSetResponseBody_Ljava_lang_String_Handler")]
			set {
				const string __id = "setResponseBody.(Ljava/lang/String;)V";
				// The value is copied into a new Java string local reference that this setter owns
				// and must delete.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// A single stack-allocated argument slot holds the string handle for the
					// duration of the call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Runs even if the Java setter throws, so each call releases its local
					// reference instead of leaving them to pile up.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getResponseCode.
		/// </summary>
		static Delegate? cb_getResponseCode;
#pragma warning disable 0169
		static Delegate GetGetResponseCodeHandler ()
		{
			if (cb_getResponseCode == null)
				cb_getResponseCode = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetResponseCode));
			return cb_getResponseCode;
		}

		/// <summary>
		/// Returns the int from the virtual ResponseCode directly; primitives need no reference
		/// handling.
		/// </summary>
		static int n_GetResponseCode (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestResponse? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ResponseCode;
		}
#pragma warning restore 0169
		/// <summary>
		/// Read-only here: the code is set only through the constructors and read back with a plain
		/// int call.
		/// </summary>
		public unsafe virtual int ResponseCode {
			[global::Android.Runtime.Register ("getResponseCode", "()I", "GetGetResponseCodeHandler")]
			get {
				const string __id = "getResponseCode.()I";
				
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cached callback delegate for getResponseHeader.
		/// </summary>
		static Delegate? cb_getResponseHeader;
#pragma warning disable 0169
		static Delegate GetGetResponseHeaderHandler ()
		{
			if (cb_getResponseHeader == null)
				cb_getResponseHeader = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetResponseHeader));
			return cb_getResponseHeader;
		}

		/// <summary>
		/// Converts the managed header dictionary into a new Java Map local reference for the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetResponseHeader (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestResponse? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string?>?>.ToLocalJniHandle (__this.ResponseHeader);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback delegate for setResponseHeader.
		/// </summary>
		static Delegate? cb_setResponseHeader_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetSetResponseHeader_Ljava_util_Map_Handler ()
		{
			if (cb_setResponseHeader_Ljava_util_Map_ == null)
				cb_setResponseHeader_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetResponseHeader_Ljava_util_Map_));
			return cb_setResponseHeader_Ljava_util_Map_;
		}

		/// <summary>
		/// Wraps the incoming Java Map as a managed dictionary of header name to value list,
		/// without taking over the caller's reference, and stores it through the virtual setter.
		/// </summary>
		static void n_SetResponseHeader_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_responseHeader)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestResponse? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string?>?>? responseHeader = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string?>?>.FromJniHandle (native_responseHeader, JniHandleOwnership.DoNotTransfer);
			__this.ResponseHeader = responseHeader;
		}
#pragma warning restore 0169
		/// <summary>
		/// The header map's value lists may themselves be null, as the nullable element type
		/// allows.
		/// </summary>
		public unsafe virtual global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string?>?>? ResponseHeader {
			[global::Android.Runtime.Register ("getResponseHeader", "()Ljava/util/Map;", "GetGetResponseHeaderHandler")]
			get {
				const string __id = "getResponseHeader.()Ljava/util/Map;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned Java Map is wrapped as a managed dictionary that takes over the
				// local reference.
				return global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string?>?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestResponse']/method[@name='setResponseHeader' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
			[global::Android.Runtime.Register ("setResponseHeader", "(Ljava/util/Map;)V", "GetSetResponseHeader_Ljava_util_Map_Handler")]
			set {
				const string __id = "setResponseHeader.(Ljava/util/Map;)V";
				// Converts the managed dictionary into a Java Map local reference owned by this
				// setter.
				IntPtr native_value = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string?>?>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
					// Keeps the managed dictionary reachable until the Java call and the reference
					// cleanup have finished, so it cannot be collected while Java may still be
					// using the map built from it.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getResponseMessage.
		/// </summary>
		static Delegate? cb_getResponseMessage;
#pragma warning disable 0169
		static Delegate GetGetResponseMessageHandler ()
		{
			if (cb_getResponseMessage == null)
				cb_getResponseMessage = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetResponseMessage));
			return cb_getResponseMessage;
		}

		/// <summary>
		/// Returns the virtual ResponseMessage to Java as a new string local reference.
		/// </summary>
		static IntPtr n_GetResponseMessage (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestResponse? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ResponseMessage);
		}
#pragma warning restore 0169
		/// <summary>
		/// Read-only: the message is supplied only through the constructors.
		/// </summary>
		public unsafe virtual string? ResponseMessage {
			[global::Android.Runtime.Register ("getResponseMessage", "()Ljava/lang/String;", "GetGetResponseMessageHandler")]
			get {
				const string __id = "getResponseMessage.()Ljava/lang/String;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for getResponseHeaderEntry.
		/// </summary>
		static Delegate? cb_getResponseHeaderEntry_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetResponseHeaderEntry_Ljava_lang_String_Handler ()
		{
			if (cb_getResponseHeaderEntry_Ljava_lang_String_ == null)
				cb_getResponseHeaderEntry_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_GetResponseHeaderEntry_Ljava_lang_String_));
			return cb_getResponseHeaderEntry_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java key to a managed string, calls the virtual GetResponseHeaderEntry, and
		/// returns the resulting list as a new Java List local reference.
		/// </summary>
		static IntPtr n_GetResponseHeaderEntry_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestResponse? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.GetResponseHeaderEntry (key));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestResponse']/method[@name='getResponseHeaderEntry' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getResponseHeaderEntry", "(Ljava/lang/String;)Ljava/util/List;", "GetGetResponseHeaderEntry_Ljava_lang_String_Handler")]
		public unsafe virtual global::System.Collections.Generic.IList<string?>? GetResponseHeaderEntry (string? key)
		{
			// Asks the Java object for the value list stored under one header key. The key is sent
			// as a temporary Java string and deleted in finally; the returned Java List is wrapped
			// as a managed list that owns the local reference.
			const string __id = "getResponseHeaderEntry.(Ljava/lang/String;)Ljava/util/List;";
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected BCRestResponse (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestResponse']/constructor[@name='BCRestResponse' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(ILjava/lang/String;)V", "")]
		public unsafe BCRestResponse (int responseCode, string? responseMessage)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor taking an int code and a String message.
			const string __id = "(ILjava/lang/String;)V";

			// Handle is already set when the Java object came first and the runtime is building
			// its managed peer; returning here avoids creating a second Java instance.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The message becomes a local reference that must live until the Java constructor has
			// run.
			IntPtr native_responseMessage = JNIEnv.NewString (responseMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (responseCode);
				__args [1] = new JniArgumentValue (native_responseMessage);
				// Creation is split in three steps: StartCreateInstance makes the Java object for
				// the runtime type of this, so a managed subclass is honoured; SetHandle binds it
				// to this wrapper; FinishCreateInstance then completes construction with the same
				// arguments.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Released even if construction throws.
				JNIEnv.DeleteLocalRef (native_responseMessage);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestResponse']/constructor[@name='BCRestResponse' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.util.Map']]"
		[global::Android.Runtime.Register (".ctor", "(ILjava/lang/String;Ljava/lang/String;Ljava/util/Map;)V", "")]
		public unsafe BCRestResponse (int responseCode, string? responseMessage, string? responseBody, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string?>?>? responseHeader)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor taking code, message, body and header map, in
			// that order, matching the four argument slots below.
			const string __id = "(ILjava/lang/String;Ljava/lang/String;Ljava/util/Map;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_responseMessage = JNIEnv.NewString (responseMessage);
			IntPtr native_responseBody = JNIEnv.NewString (responseBody);
			// The header dictionary becomes a Java Map local reference; all three local references
			// are deleted in the finally block.
			IntPtr native_responseHeader = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string?>?>.ToLocalJniHandle (responseHeader);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (responseCode);
				__args [1] = new JniArgumentValue (native_responseMessage);
				__args [2] = new JniArgumentValue (native_responseBody);
				__args [3] = new JniArgumentValue (native_responseHeader);
				// Same three-step creation as the two-argument constructor.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_responseMessage);
				JNIEnv.DeleteLocalRef (native_responseBody);
				JNIEnv.DeleteLocalRef (native_responseHeader);
				// Keeps the managed dictionary alive until the Java constructor and reference
				// cleanup are finished.
				GC.KeepAlive (responseHeader);
			}
		}

		/// <summary>
		/// Handle to the Java class, read from _members; new hides the member of the same name on
		/// the base class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base object this class's own member table, so its calls resolve against this
		/// Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this class's Java class handle to the base Java.Lang.Object.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the managed type that _members was built for, paired with ThresholdClass above.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// One table per class, keyed by the Java class name and tied to this managed type; every
		/// member above looks up and caches its method IDs here, so it is static and shared by all
		/// instances.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("at/teltevia/sdk/core/network/BCRestResponse", typeof (BCRestResponse));
	}
}

namespace AT.Teltevia.Sdk.Core.Network {
	using System;
	using System.Collections.Generic;
	using Android.Runtime;
	using Java.Interop;

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestSSLSocketFactory']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestSSLSocketFactory", DoNotGenerateAcw=true)]
	public partial class BCRestSSLSocketFactory : global::Java.Lang.Object {
		/// <summary>
		/// Cached callback delegate for getDefaultSSLSocketFactory.
		/// </summary>
		static Delegate? cb_getDefaultSSLSocketFactory;
#pragma warning disable 0169
		static Delegate GetGetDefaultSSLSocketFactoryHandler ()
		{
			if (cb_getDefaultSSLSocketFactory == null)
				cb_getDefaultSSLSocketFactory = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetDefaultSSLSocketFactory));
			return cb_getDefaultSSLSocketFactory;
		}

		/// <summary>
		/// Returns the virtual DefaultSSLSocketFactory to Java as a local reference to its Java
		/// object.
		/// </summary>
		static IntPtr n_GetDefaultSSLSocketFactory (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DefaultSSLSocketFactory);
		}
#pragma warning restore 0169
		/// <summary>
		/// Calls Java getDefaultSSLSocketFactory; GetObject wraps the returned reference and takes
		/// it over.
		/// </summary>
		public unsafe virtual global::Javax.Net.Ssl.SSLSocketFactory? DefaultSSLSocketFactory {
			[global::Android.Runtime.Register ("getDefaultSSLSocketFactory", "()Ljavax/net/ssl/SSLSocketFactory;", "GetGetDefaultSSLSocketFactoryHandler")]
			get {
				const string __id = "getDefaultSSLSocketFactory.()Ljavax/net/ssl/SSLSocketFactory;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.SSLSocketFactory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for getTrustManager.
		/// </summary>
		static Delegate? cb_getTrustManager;
#pragma warning disable 0169
		static Delegate GetGetTrustManagerHandler ()
		{
			if (cb_getTrustManager == null)
				cb_getTrustManager = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetTrustManager));
			return cb_getTrustManager;
		}

		/// <summary>
		/// Returns the virtual TrustManager to Java as a local reference.
		/// </summary>
		static IntPtr n_GetTrustManager (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TrustManager);
		}
#pragma warning restore 0169
		/// <summary>
		/// The Java result is wrapped as the X509 trust manager interface type, not a concrete
		/// class.
		/// </summary>
		public unsafe virtual global::Javax.Net.Ssl.IX509TrustManager? TrustManager {
			[global::Android.Runtime.Register ("getTrustManager", "()Ljavax/net/ssl/X509TrustManager;", "GetGetTrustManagerHandler")]
			get {
				const string __id = "getTrustManager.()Ljavax/net/ssl/X509TrustManager;";
				
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.IX509TrustManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for getSSLContext.
		/// </summary>
		static Delegate? cb_getSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_;
#pragma warning disable 0169
		static Delegate GetGetSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_Handler ()
		{
			if (cb_getSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_ == null)
				cb_getSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_GetSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_));
			return cb_getSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_;
		}

		/// <summary>
		/// Wraps the Java certificate spec argument without taking over its reference, calls the
		/// virtual GetSSLContext, and returns the context as a local reference.
		/// </summary>
		static IntPtr n_GetSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_ (IntPtr jnienv, IntPtr native__this, IntPtr native_certificateSpec)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.BCRestRequestCertificateSpec? certificateSpec = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestRequestCertificateSpec> (native_certificateSpec, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetSSLContext (certificateSpec));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestSSLSocketFactory']/method[@name='getSSLContext' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.core.network.BCRestRequestCertificateSpec']]"
		[global::Android.Runtime.Register ("getSSLContext", "(Lat/teltevia/sdk/core/network/BCRestRequestCertificateSpec;)Ljavax/net/ssl/SSLContext;", "GetGetSSLContext_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_Handler")]
		public unsafe virtual global::Javax.Net.Ssl.SSLContext? GetSSLContext (global::AT.Teltevia.Sdk.Core.Network.BCRestRequestCertificateSpec? certificateSpec)
		{
			// Passes the spec's existing handle rather than a new reference, so there is no local
			// reference to delete; a null spec is sent as a zero handle, which Java sees as null.
			// The returned SSLContext is wrapped and owns its local reference.
			const string __id = "getSSLContext.(Lat/teltevia/sdk/core/network/BCRestRequestCertificateSpec;)Ljavax/net/ssl/SSLContext;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((object) certificateSpec == null ? IntPtr.Zero : ((global::Java.Lang.Object) certificateSpec).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.SSLContext> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the spec wrapper reachable until the Java call returns, so its handle
				// stays valid while in use.
				GC.KeepAlive (certificateSpec);
			}
		}

		/// <summary>
		/// Cached callback delegate for getSSLSocketFactory.
		/// </summary>
		static Delegate? cb_getSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_;
#pragma warning disable 0169
		static Delegate GetGetSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_Handler ()
		{
			if (cb_getSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_ == null)
				cb_getSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_GetSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_));
			return cb_getSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_;
		}

		/// <summary>
		/// Same pattern as the getSSLContext callback, returning a socket factory instead.
		/// </summary>
		static IntPtr n_GetSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_ (IntPtr jnienv, IntPtr native__this, IntPtr native_certificateSpec)
		{
			global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory? __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestSSLSocketFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.BCRestRequestCertificateSpec? certificateSpec = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestRequestCertificateSpec> (native_certificateSpec, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetSSLSocketFactory (certificateSpec));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestSSLSocketFactory']/method[@name='getSSLSocketFactory' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.core.network.BCRestRequestCertificateSpec']]"
		[global::Android.Runtime.Register ("getSSLSocketFactory", "(Lat/teltevia/sdk/core/network/BCRestRequestCertificateSpec;)Ljavax/net/ssl/SSLSocketFactory;", "GetGetSSLSocketFactory_Lat_teltevia_sdk_core_network_BCRestRequestCertificateSpec_Handler")]
		public unsafe virtual global::Javax.Net.Ssl.SSLSocketFactory? GetSSLSocketFactory (global::AT.Teltevia.Sdk.Core.Network.BCRestRequestCertificateSpec? certificateSpec)
		{
			// Sends the spec's handle, or a zero handle for null, to Java getSSLSocketFactory and
			// wraps the returned factory, which takes over the local reference.
			const string __id = "getSSLSocketFactory.(Lat/teltevia/sdk/core/network/BCRestRequestCertificateSpec;)Ljavax/net/ssl/SSLSocketFactory;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((object) certificateSpec == null ? IntPtr.Zero : ((global::Java.Lang.Object) certificateSpec).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.SSLSocketFactory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the spec wrapper alive for the length of the Java call.
				GC.KeepAlive (certificateSpec);
			}
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether the reference passes to this
		/// wrapper.
		/// </summary>
		protected BCRestSSLSocketFactory (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestSSLSocketFactory']/constructor[@name='BCRestSSLSocketFactory' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BCRestSSLSocketFactory ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the no-argument Java constructor; with no arguments, both creation
			// steps receive null.
			const string __id = "()V";

			// Skips creation when a Java object is already attached to this peer.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Creates the Java object for the runtime type of this, binds it, then finishes
			// construction.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Java class handle for BCRestSSLSocketFactory, taken from _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Supplies this class's member table to the base object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this class's Java class handle to the base object.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the managed type registered in _members.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Shared per-class member table used by every call in this class.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("at/teltevia/sdk/core/network/BCRestSSLSocketFactory", typeof (BCRestSSLSocketFactory));
	}
}

namespace AT.Teltevia.Sdk.Core.Network {
	using System;
	using Android.Runtime;
	using Java.Interop;

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BuildConfig", DoNotGenerateAcw=true)]
	public sealed partial class BuildConfig : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "at.teltevia.sdk.core.network";

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = (bool) false;

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = (string) "";

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[global::Android.Runtime.Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = (string) "at.teltevia.sdk.core.network";

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) 50205;

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = (string) "5.2.5";

		/// <summary>
		/// The constants above are C# const values, copied into calling code at build time, so
		/// reading them never goes through JNI; this constructor only wraps an existing Java object
		/// and is visible inside this assembly only.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the no-argument Java constructor.
			const string __id = "()V";

			// Returns early when a Java object is already attached.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Creates the Java object, binds its handle, then finishes construction.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Java class handle for BuildConfig, taken from _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Supplies this class's member table to the base object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this class's Java class handle to the base object.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the managed type registered in _members.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Member table for BuildConfig, used only by the constructor here since the constants need
		/// no Java calls.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("at/teltevia/sdk/core/network/BuildConfig", typeof (BuildConfig));
	}
}
#pragma warning restore 1591
