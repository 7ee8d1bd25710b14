/*
 * Binds a Java REST-template interface and its nested callback interface to managed code, in both
 * directions. IBCRestTemplate declares the managed surface, and its Register attributes map each
 * member to a Java name, a JNI descriptor and a handler getter on IBCRestTemplateInvoker. For a
 * Java object, the invoker checks the handle's type, keeps a global reference to its runtime
 * class, and on each call looks up and caches a method ID, packs the arguments into JValues and
 * calls through JNIEnv. For a managed implementation called from Java, the handler getters lazily
 * build delegates around the static n_ methods, which turn raw handles into managed peers and
 * forward to the interface. Dispose releases the class reference before the base releases the
 * object handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace AT.Teltevia.Sdk.Core.Network {
	/// <summary>
	/// DoNotGenerateAcw=true stops a Java callable wrapper from being generated for this type, so
	/// it binds only to the existing Java type registered here.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestTemplate", DoNotGenerateAcw=true)]
	internal class IBCRestTemplateInvoker : global::Java.Lang.Object, global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate {

		/// <summary>
		/// This is the class resolved from the registered interface name, not the instance's
		/// runtime class; Validate tests handles against it.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// A global reference to the wrapped object's own runtime class, taken in the constructor
		/// and released in Dispose. All method IDs below are looked up against it rather than
		/// against the interface class.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The Java.Lang.Object base reads the threshold class and type, and this reports the
		/// object's runtime class rather than the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		/// <summary>
		/// Returns the managed peer for a raw handle; transfer tells the runtime whether it takes
		/// ownership of the reference passed in. The new modifier hides the untyped base GetObject
		/// so callers get the interface type.
		/// </summary>
		public static new global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate GetObject (System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument list, so a handle whose object does not
		/// implement the interface throws InvalidCastException before the base ever wraps it. The
		/// message names both the object's actual class and the expected one.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				            JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.core.network.BCRestTemplate"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after deleting it lets a second Dispose skip the delete instead of
		/// releasing the same global reference twice. Base disposal comes last because it releases
		/// the object handle itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Handle is already set by the base constructor when the body runs. GetObjectClass returns
		/// a local reference that is valid only in the current JNI frame, so it is promoted to a
		/// global one to survive across later calls, and the local copy is deleted to keep the
		/// local reference table from filling.
		/// </summary>
		public IBCRestTemplateInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Static and shared by every instance; it ties the Java type name to this managed type and
		/// backs java_class_ref, ThresholdType and JniPeerMembers.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("at/teltevia/sdk/core/network/BCRestTemplate", typeof (IBCRestTemplateInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

#pragma warning disable 0169

		/// <summary>
		/// Caches the native-callback delegate so it is built only once. The runtime keeps calling
		/// through it after registration, and the static field also keeps it from being collected.
		/// </summary>
		static Delegate cb_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this getter by the name given in the connector string on the
		/// interface's CancelRequest attribute, so renaming it without editing that string breaks
		/// the Java-to-managed path. CreateDelegate wraps the n_ method in a form the runtime can
		/// register as a JNI native method.
		/// </summary>
		static Delegate GetCancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_Handler ()
		{
			if (cb_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_ == null)
				cb_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_CancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_);
			return cb_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_;
		}

		/// <summary>
		/// Entry point when Java calls cancelRequest on a managed implementation. Both incoming
		/// handles use DoNotTransfer because JNI owns the local references passed to a native
		/// method, and the peer must not release them.
		/// </summary>
		static void n_CancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CancelRequest (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// An instance field rather than a static one, because it is resolved against class_ref,
		/// which is this object's runtime class; objects of different classes get their own IDs.
		/// Zero means not yet looked up.
		/// </summary>
		IntPtr id_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_;
		/// <summary>
		/// On the first call the method ID is looked up with the exact JNI descriptor, and later
		/// calls reuse it. A descriptor that does not match the Java method makes the lookup fail.
		/// The single argument is passed as a JValue holding p0's handle.
		/// </summary>
		public unsafe void CancelRequest (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0)
		{
			if (id_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_ == IntPtr.Zero)
				id_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_ = JNIEnv.GetMethodID (class_ref, "cancelRequest", "(Lat/teltevia/sdk/core/network/BCRestRequest;)V");
			// The argument array lives on the stack only for this call, which is enough because
			// JNI reads the arguments during CallVoidMethod.
			JValue* __args = stackalloc JValue [1];
			// A null request is passed as a null Java reference. Otherwise the handle is lent
			// without transfer, so p0 keeps ownership and must stay alive until the call returns.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_cancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_, __args);
		}

		static Delegate cb_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as the cancel handler, using a four-IntPtr action for the two object
		/// arguments. The name must match the connector on the interface's Request attribute.
		/// </summary>
		static Delegate GetRequest_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_Handler ()
		{
			if (cb_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ == null)
				cb_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_);
			return cb_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_;
		}

		/// <summary>
		/// p1 is turned into the callback interface's managed peer. For a Java-implemented
		/// callback, that peer is whatever wrapper the callback interface's Register attribute
		/// names, so calls the managed side makes on p1 go back into Java.
		/// </summary>
		static void n_Request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Request (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached per instance for the same reason as the cancel ID: it belongs to this object's
		/// runtime class.
		/// </summary>
		IntPtr id_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_;
		/// <summary>
		/// The descriptor writes the nested callback type as BCRestTemplate$BCRestTemplateCallback,
		/// the JVM form for nested classes. The managed name flattens it to
		/// IBCRestTemplateBCRestTemplateCallback. The call returns void, and the callback handle is
		/// lent to Java without transfer.
		/// </summary>
		public unsafe void Request (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0, global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback p1)
		{
			if (id_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ == IntPtr.Zero)
				id_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ = JNIEnv.GetMethodID (class_ref, "request", "(Lat/teltevia/sdk/core/network/BCRestRequest;Lat/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_request_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_, __args);
		}

		static Delegate cb_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as the Request handler. This getter is named by the connector on the
		/// RequestSecure attribute, and its delegate is cached in its own field.
		/// </summary>
		static Delegate GetRequestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_Handler ()
		{
			if (cb_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ == null)
				cb_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_);
			return cb_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_;
		}

		/// <summary>
		/// Identical marshalling to the Request entry point, but it forwards to RequestSecure, so
		/// the two Java methods stay distinct on the managed side.
		/// </summary>
		static void n_RequestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.RequestSecure (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_;
		/// <summary>
		/// Same shape as Request: same argument types and the same descriptor apart from the Java
		/// method name. It caches its own method ID, so the two lookups never share a slot.
		/// </summary>
		public unsafe void RequestSecure (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0, global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback p1)
		{
			if (id_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ == IntPtr.Zero)
				id_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_ = JNIEnv.GetMethodID (class_ref, "requestSecure", "(Lat/teltevia/sdk/core/network/BCRestRequest;Lat/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_requestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_, __args);
		}

		static Delegate cb_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_;
#pragma warning disable 0169
		/// <summary>
		/// Uses a Func rather than an Action because the Java method returns an object, which
		/// crosses JNI as an IntPtr.
		/// </summary>
		static Delegate GetRequestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_Handler ()
		{
			if (cb_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_ == null)
				cb_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_);
			return cb_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_;
		}

		/// <summary>
		/// ToLocalJniHandle turns the managed response into a new local reference that Java
		/// receives as the return value, and a null response is returned as a null reference.
		/// </summary>
		static IntPtr n_RequestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.RequestSecureSync (p0));
		}
#pragma warning restore 0169

		IntPtr id_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_;
		/// <summary>
		/// CallObjectMethod returns a local reference to the Java response. TransferLocalRef hands
		/// that reference to the new managed peer, which becomes responsible for releasing it, so
		/// no DeleteLocalRef follows here.
		/// </summary>
		public unsafe global::AT.Teltevia.Sdk.Core.Network.BCRestResponse RequestSecureSync (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0)
		{
			if (id_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_ == IntPtr.Zero)
				id_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_ = JNIEnv.GetMethodID (class_ref, "requestSecureSync", "(Lat/teltevia/sdk/core/network/BCRestRequest;)Lat/teltevia/sdk/core/network/BCRestResponse;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (JNIEnv.CallObjectMethod  (Handle, id_requestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_;
#pragma warning disable 0169
		/// <summary>
		/// Follows the secure-sync handler exactly but is registered against the requestSync
		/// connector.
		/// </summary>
		static Delegate GetRequestSync_Lat_teltevia_sdk_core_network_BCRestRequest_Handler ()
		{
			if (cb_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_ == null)
				cb_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestSync_Lat_teltevia_sdk_core_network_BCRestRequest_);
			return cb_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_;
		}

		/// <summary>
		/// Mirrors the secure-sync entry point: it borrows both incoming handles and returns a
		/// fresh local reference to the managed result.
		/// </summary>
		static IntPtr n_RequestSync_Lat_teltevia_sdk_core_network_BCRestRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.RequestSync (p0));
		}
#pragma warning restore 0169

		IntPtr id_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_;
		/// <summary>
		/// Same marshalling as RequestSecureSync, with its own cached ID for requestSync, and the
		/// returned local reference is owned by the peer.
		/// </summary>
		public unsafe global::AT.Teltevia.Sdk.Core.Network.BCRestResponse RequestSync (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0)
		{
			if (id_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_ == IntPtr.Zero)
				id_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_ = JNIEnv.GetMethodID (class_ref, "requestSync", "(Lat/teltevia/sdk/core/network/BCRestRequest;)Lat/teltevia/sdk/core/network/BCRestResponse;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse> (JNIEnv.CallObjectMethod  (Handle, id_requestSync_Lat_teltevia_sdk_core_network_BCRestRequest_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setHostToVerify_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetHostToVerify_Ljava_lang_String_Handler ()
		{
			if (cb_setHostToVerify_Ljava_lang_String_ == null)
				cb_setHostToVerify_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetHostToVerify_Ljava_lang_String_);
			return cb_setHostToVerify_Ljava_lang_String_;
		}

		/// <summary>
		/// The Java string argument is copied into a managed string. DoNotTransfer leaves the
		/// incoming local reference to JNI, which owns it for this native call.
		/// </summary>
		static void n_SetHostToVerify_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetHostToVerify (p0);
		}
#pragma warning restore 0169

		IntPtr id_setHostToVerify_Ljava_lang_String_;
		/// <summary>
		/// Unlike the object-taking methods, this one creates its own Java string from p0, so it
		/// owns that local reference and must delete it afterwards.
		/// </summary>
		public unsafe void SetHostToVerify (string p0)
		{
			if (id_setHostToVerify_Ljava_lang_String_ == IntPtr.Zero)
				id_setHostToVerify_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setHostToVerify", "(Ljava/lang/String;)V");
			// NewString creates a new local reference holding a Java copy of the managed string.
			// It counts against the local reference table until it is deleted below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setHostToVerify_Ljava_lang_String_, __args);
			// The delete comes only after CallVoidMethod returns; deleting earlier would pass a
			// dead reference. If the Java side keeps the string, it holds its own reference to it.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_setRootUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetRootUrl_Ljava_lang_String_Handler ()
		{
			if (cb_setRootUrl_Ljava_lang_String_ == null)
				cb_setRootUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRootUrl_Ljava_lang_String_);
			return cb_setRootUrl_Ljava_lang_String_;
		}

		/// <summary>
		/// Same string marshalling as the host entry point, forwarding the converted string to
		/// SetRootUrl.
		/// </summary>
		static void n_SetRootUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetRootUrl (p0);
		}
#pragma warning restore 0169

		IntPtr id_setRootUrl_Ljava_lang_String_;
		/// <summary>
		/// Same create, call, delete sequence as SetHostToVerify, against the setRootUrl method ID.
		/// </summary>
		public unsafe void SetRootUrl (string p0)
		{
			if (id_setRootUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_setRootUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setRootUrl", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setRootUrl_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}

	/// <summary>
	/// The third argument names the invoker the runtime uses to wrap a Java object that implements
	/// this interface when no managed peer for it exists yet.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestTemplate", "", "AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker")]
	public interface IBCRestTemplate : IJavaObject {
		/// <summary>
		/// The connector string has the form handler-getter name, colon, assembly-qualified type.
		/// The runtime uses it when a managed class implementing this interface is registered with
		/// Java.
		/// </summary>
		[global::Android.Runtime.Register ("cancelRequest", "(Lat/teltevia/sdk/core/network/BCRestRequest;)V", "GetCancelRequest_Lat_teltevia_sdk_core_network_BCRestRequest_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker, TalvaTia")] 
		void CancelRequest (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0);

		[global::Android.Runtime.Register ("request", "(Lat/teltevia/sdk/core/network/BCRestRequest;Lat/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback;)V", "GetRequest_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker, TalvaTia")] 
		void Request (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0, global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback p1);

		[global::Android.Runtime.Register ("requestSecure", "(Lat/teltevia/sdk/core/network/BCRestRequest;Lat/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback;)V", "GetRequestSecure_Lat_teltevia_sdk_core_network_BCRestRequest_Lat_teltevia_sdk_core_network_BCRestTemplate_BCRestTemplateCallback_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker, TalvaTia")] 
		void RequestSecure (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0, global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback p1);

		[global::Android.Runtime.Register ("requestSecureSync", "(Lat/teltevia/sdk/core/network/BCRestRequest;)Lat/teltevia/sdk/core/network/BCRestResponse;", "GetRequestSecureSync_Lat_teltevia_sdk_core_network_BCRestRequest_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker, TalvaTia")] 
		global::AT.Teltevia.Sdk.Core.Network.BCRestResponse RequestSecureSync (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0);

		[global::Android.Runtime.Register ("requestSync", "(Lat/teltevia/sdk/core/network/BCRestRequest;)Lat/teltevia/sdk/core/network/BCRestResponse;", "GetRequestSync_Lat_teltevia_sdk_core_network_BCRestRequest_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker, TalvaTia")] 
		global::AT.Teltevia.Sdk.Core.Network.BCRestResponse RequestSync (global::AT.Teltevia.Sdk.Core.Network.BCRestRequest p0);

		[global::Android.Runtime.Register ("setHostToVerify", "(Ljava/lang/String;)V", "GetSetHostToVerify_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker, TalvaTia")] 
		void SetHostToVerify (string p0);

		[global::Android.Runtime.Register ("setRootUrl", "(Ljava/lang/String;)V", "GetSetRootUrl_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateInvoker, TalvaTia")] 
		void SetRootUrl (string p0);

	}

	/// <summary>
	/// Java objects implementing the nested callback are wrapped by the invoker named here, and
	/// each member's connector points at that invoker's handler getters.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback", "", "AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallbackInvoker")]
	public interface IBCRestTemplateBCRestTemplateCallback : IJavaObject {
		/// <summary>
		/// Receives the Java exception object for a failed request. The exception is passed as a
		/// peer argument and is not thrown into managed code.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(Lat/teltevia/sdk/core/network/BCRestHttpRequestException;)V", "GetOnError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallbackInvoker, TalvaTia")] 
		void OnError (global::AT.Teltevia.Sdk.Core.Network.BCRestHttpRequestException p0);

		/// <summary>
		/// Receives the response object for a completed request as a managed peer of
		/// BCRestResponse.
		/// </summary>
		[global::Android.Runtime.Register ("onResult", "(Lat/teltevia/sdk/core/network/BCRestResponse;)V", "GetOnResult_Lat_teltevia_sdk_core_network_BCRestResponse_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallbackInvoker, TalvaTia")] 
		void OnResult (global::AT.Teltevia.Sdk.Core.Network.BCRestResponse p0);

	}
}

#pragma warning restore 1591
