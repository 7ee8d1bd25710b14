/*
 * Wraps a Java object that implements the callback interface so managed code can call it, and
 * supplies the static handlers that route Java calls into managed implementations. The constructor
 * first checks that the handle is an instance of the Java interface, then keeps a global reference
 * to the object's concrete class. The `onError` and `onResult` method IDs are looked up from that
 * class on first use and cached per instance. `Dispose` releases the class reference before base
 * disposal. The handler getters build and cache one delegate per method; these delegates are what
 * Java reaches when it calls a managed implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core.Network
{

    // Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.core.network']/interface[@name='BCRestTemplate.BCRestTemplateCallback']"
    [global::Android.Runtime.Register("at/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback", DoNotGenerateAcw = true)]
    internal class IBCRestTemplateBCRestTemplateCallbackInvoker : global::Java.Lang.Object, IBCRestTemplateBCRestTemplateCallback
    {

        /// <summary>
        /// Keyed to the interface type, not the object's concrete class; `Validate` uses its class
        /// reference for the instance check.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback", typeof(IBCRestTemplateBCRestTemplateCallbackInvoker));

        static IntPtr java_class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass
        {
            // Returns the per-instance concrete class from `class_ref`, not the interface class
            // held by `_members`.
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global reference to the wrapped object's concrete class, owned by this instance; it is
        /// zero once `Dispose` has run.
        /// </summary>
        IntPtr class_ref;

        public static IBCRestTemplateBCRestTemplateCallback GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IBCRestTemplateBCRestTemplateCallback>(handle, transfer);
        }

        static IntPtr Validate(IntPtr handle)
        {
            // Rejects any handle whose Java object does not implement the interface; the message
            // names the object's actual Java class.
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance(handle), "at.teltevia.sdk.core.network.BCRestTemplate.BCRestTemplateCallback"));
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            // Deletes only a nonzero reference and then zeroes the field, so a second `Dispose`
            // call does not delete it again.
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        /// <summary>
        /// `Validate` runs as the base-constructor argument, so an invalid handle throws before the
        /// wrapper takes the reference.
        /// </summary>
        public IBCRestTemplateBCRestTemplateCallbackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            // `GetObjectClass` returns a local reference valid only in the current JNI frame; it
            // is promoted to a global one for later calls, then the local one is deleted.
            IntPtr local_ref = JNIEnv.GetObjectClass(((global::Java.Lang.Object)this).Handle);
            class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        /// <summary>
        /// One delegate shared by all instances, created on first request.
        /// </summary>
        static Delegate cb_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_;
#pragma warning disable 0169
        static Delegate GetOnError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_Handler()
        {
            // Built lazily and reused afterward, so the runtime receives the same delegate each
            // time it asks.
            if (cb_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_ == null)
                cb_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_);
            return cb_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_;
        }

        static void n_OnError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Java passes its own references for this call, so `this` and the argument are wrapped
            // with `DoNotTransfer` and no ownership is taken.
            global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::AT.Teltevia.Sdk.Core.Network.BCRestHttpRequestException p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestHttpRequestException>(native_p0, JniHandleOwnership.DoNotTransfer);
            // Calls the managed implementation that `native__this` maps to.
            __this.OnError(p0);
        }
#pragma warning restore 0169

        IntPtr id_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_;
        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/interface[@name='BCRestTemplate.BCRestTemplateCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.core.network.BCRestHttpRequestException']]"
        public unsafe void OnError(global::AT.Teltevia.Sdk.Core.Network.BCRestHttpRequestException p0)
        {
            // The method ID comes from the concrete class and is cached per instance, so the
            // lookup happens once per wrapper.
            if (id_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_ == IntPtr.Zero)
                id_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_ = JNIEnv.GetMethodID(class_ref, "onError", "(Lat/teltevia/sdk/core/network/BCRestHttpRequestException;)V");
            JValue* __args = stackalloc JValue[1];
            // The exception type is passed through its Java `Throwable` handle; null becomes a
            // Java null.
            __args[0] = new JValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Throwable)p0).Handle);
            // A virtual Java call on the wrapped object, so its own `onError` implementation runs.
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_, __args);
        }

        static Delegate cb_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_;
#pragma warning disable 0169
        static Delegate GetOnResult_Lat_teltevia_sdk_core_network_BCRestResponse_Handler()
        {
            if (cb_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_ == null)
                cb_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnResult_Lat_teltevia_sdk_core_network_BCRestResponse_);
            return cb_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_;
        }

        static void n_OnResult_Lat_teltevia_sdk_core_network_BCRestResponse_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Same as the `onError` path: both references are borrowed from Java for the duration
            // of the call.
            global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::AT.Teltevia.Sdk.Core.Network.BCRestResponse p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestResponse>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnResult(p0);
        }
#pragma warning restore 0169

        IntPtr id_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_;
        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/interface[@name='BCRestTemplate.BCRestTemplateCallback']/method[@name='onResult' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.core.network.BCRestResponse']]"
        public unsafe void OnResult(global::AT.Teltevia.Sdk.Core.Network.BCRestResponse p0)
        {
            // Looked up once per instance from the concrete class, like the `onError` ID.
            if (id_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_ == IntPtr.Zero)
                id_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_ = JNIEnv.GetMethodID(class_ref, "onResult", "(Lat/teltevia/sdk/core/network/BCRestResponse;)V");
            JValue* __args = stackalloc JValue[1];
            // The response is passed as a plain Java object handle; null becomes a Java null.
            __args[0] = new JValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onResult_Lat_teltevia_sdk_core_network_BCRestResponse_, __args);
        }

    }
}
