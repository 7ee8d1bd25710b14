/*
 * Wraps a Java object that implements the product callback interface, so .NET code can call its
 * didDropProduct and requestPayment methods. It also supplies the native-callable entry points
 * that route Java calls into a .NET implementation of the same interface. Outbound calls look up a
 * method ID on the object's runtime class, cache it per instance, pack both arguments into a
 * JValue array and make a void JNI call. Inbound, the static handler getters create and cache one
 * delegate per method. Each delegate resolves the managed peers of the target and both arguments,
 * then forwards the call. The constructor checks the handle's type and pins the runtime class as a
 * global reference, which Dispose releases.
 */
using System;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Bluetooth
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine.BCVendingMachineProductCallback']"
    [Register("at/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineProductCallback", DoNotGenerateAcw = true)]
    internal class IBCVendingMachineBCVendingMachineProductCallbackInvoker : Java.Lang.Object, IBCVendingMachineBCVendingMachineProductCallback
    {
        /// <summary>
        /// Bound to the interface's Java name, so java_class_ref is the interface class used by
        /// Validate, while class_ref below is the object's concrete runtime class.
        /// </summary>
        static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineProductCallback", typeof(IBCVendingMachineBCVendingMachineProductCallbackInvoker));

        static IntPtr java_class_ref =>
            _members.JniPeerType.PeerReference.Handle;

        public override Java.Interop.JniPeerMembers JniPeerMembers =>
            _members;

        /// <summary>
        /// Uses the per-instance runtime class rather than the interface class.
        /// </summary>
        protected override IntPtr ThresholdClass =>
            class_ref;

        protected override Type ThresholdType =>
            _members.ManagedPeerType;

        IntPtr class_ref;

        /// <summary>
        /// The transfer flag decides whether the returned wrapper takes ownership of the handle.
        /// </summary>
        public static IBCVendingMachineBCVendingMachineProductCallback? GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return Java.Lang.Object.GetObject<IBCVendingMachineBCVendingMachineProductCallback>(handle, transfer);
        }

        /// <summary>
        /// Runs inside the base constructor call, so a handle whose object does not implement the
        /// interface throws InvalidCastException before any wrapper exists.
        /// </summary>
        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance(handle), "at.teltevia.sdk.bluetooth.BCVendingMachine.BCVendingMachineProductCallback"));
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            if (class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(class_ref);
            // Zeroing after the delete means a second Dispose finds nothing to release and deletes
            // the global reference only once.
            class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public IBCVendingMachineBCVendingMachineProductCallbackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            // GetObjectClass yields a local reference valid only in the current JNI frame. It is
            // promoted to a global reference so it outlives the frame, then the local copy is
            // freed.
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        /// <summary>
        /// Static and shared by all instances. It is built on first request and reused after that.
        /// </summary>
        static Delegate? cb_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
        static Delegate GetDidDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler()
        {
            if (cb_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == null)
                cb_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DidDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_);
            return cb_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
        }

        static void n_DidDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            // DoNotTransfer because these references belong to the calling JNI frame, so the
            // wrappers must not free them.
            IBCVendingMachineBCVendingMachineProductCallback? __this = Java.Lang.Object.GetObject<IBCVendingMachineBCVendingMachineProductCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IBCVendingMachine? p0 = Java.Lang.Object.GetObject<IBCVendingMachine>(native_p0, JniHandleOwnership.DoNotTransfer);
            Java.Lang.Exception? p1 = Java.Lang.Object.GetObject<Java.Lang.Exception>(native_p1, JniHandleOwnership.DoNotTransfer);
            // p0 is forwarded as resolved even if Java passed null, while p1 is allowed to be
            // null.
            __this.DidDropProduct(p0!, p1);
        }

        /// <summary>
        /// Zero means not yet looked up. The lookup happens on the first call against class_ref,
        /// and later calls on this instance reuse the ID.
        /// </summary>
        IntPtr id_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
        public unsafe void DidDropProduct(IBCVendingMachine p0, Java.Lang.Exception? p1)
        {
            if (id_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == IntPtr.Zero)
                id_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNIEnv.GetMethodID(class_ref, "didDropProduct", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V");
            // One slot per Java parameter, in declaration order. A null argument is sent as a null
            // reference (IntPtr.Zero).
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(p0 == null ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
            // The exception is cast to Throwable to reach its underlying JNI handle.
            __args[1] = new JValue(p1 == null ? IntPtr.Zero : ((Java.Lang.Throwable) p1).Handle);
            JNIEnv.CallVoidMethod(Handle, id_didDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_, __args);
        }

        /// <summary>
        /// Same lazy, shared delegate cache as for didDropProduct, here for requestPayment.
        /// </summary>
        static Delegate? cb_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
        static Delegate GetRequestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler()
        {
            if (cb_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == null)
                cb_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_);
            return cb_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
        }

        static void n_RequestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            IBCVendingMachineBCVendingMachineProductCallback? __this = Java.Lang.Object.GetObject<IBCVendingMachineBCVendingMachineProductCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IBCVendingMachine? p0 = Java.Lang.Object.GetObject<IBCVendingMachine>(native_p0, JniHandleOwnership.DoNotTransfer);
            Java.Lang.Exception? p1 = Java.Lang.Object.GetObject<Java.Lang.Exception>(native_p1, JniHandleOwnership.DoNotTransfer);
            // As with DidDropProduct, a null p0 from Java passes through unchecked and p1 may be
            // null.
            __this.RequestPayment(p0!, p1);
        }

        IntPtr id_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
        public unsafe void RequestPayment(IBCVendingMachine p0, Java.Lang.Exception? p1)
        {
            if (id_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == IntPtr.Zero)
                id_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNIEnv.GetMethodID(class_ref, "requestPayment", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V");
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(p0 == null ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
            __args[1] = new JValue(p1 == null ? IntPtr.Zero : ((Java.Lang.Throwable) p1).Handle);
            JNIEnv.CallVoidMethod(Handle, id_requestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_, __args);
        }
    }
}
