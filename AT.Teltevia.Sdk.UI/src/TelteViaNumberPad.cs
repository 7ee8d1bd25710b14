/*
 * Managed view of a Java number-pad layout that collects a PIN and reports it as bytes. Calls from
 * managed code go through JNI into the Java methods, while each static n_ handler lets Java reach
 * a managed override of the same method. Events come back through IBCNumberPadCallback: Java calls
 * a managed implementation via the invoker's n_ handlers, and managed code calls a Java
 * implementation through the invoker's methods. Two nested Java enums supply the pin-entry mode
 * and the PIN length that the setters take.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace AT.Teltevia.Sdk.UI
{
    /// <summary>
    /// DoNotGenerateAcw marks the Java class as already existing, so no new Java callable wrapper
    /// is built for this exact type.
    /// </summary>
    [Register("at/teltevia/sdk/ui/TelteViaNumberPad", DoNotGenerateAcw = true)]
    public class TelteViaNumberPad : global::Android.Widget.RelativeLayout
    {
        /// <summary>
        /// Peer table for the Java view class; constructors, virtual calls and the threshold
        /// properties all resolve through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/ui/TelteViaNumberPad", typeof(TelteViaNumberPad));

        /// <summary>
        /// JNI class reference, taken from the same peer table, for use by other types in the
        /// assembly.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Creates the Java view as well as its managed peer. The base receives a zero handle so
        /// that this body can create the Java object itself.
        /// </summary>
        [Register(".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe TelteViaNumberPad(global::Android.Content.Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means Java already created the object and this peer is being
            // attached to it, so no second Java instance is created.
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;

            // Constructor signatures carry no method name, only the parameter list and a void
            // return.
            const string __id = "(Landroid/content/Context;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            // StartCreateInstance produces the Java object while taking the runtime type into
            // account, so managed subclasses are respected. SetHandle binds it to this peer before
            // FinishCreateInstance completes construction, so callbacks made during Java
            // construction can find the peer; the three calls must stay in this order.
            var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, (global::Java.Lang.Object)this, __args);
            // Keeps the context wrapper alive across the JNI calls that used its handle.
            global::System.GC.KeepAlive(context);
        }

        /// <summary>
        /// Constructor for layout inflation: the same sequence as the single-argument constructor,
        /// with the attribute set passed as the second argument.
        /// </summary>
        [Register(".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe TelteViaNumberPad(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;

            const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            // A null attribute set is sent as a null Java reference.
            __args[1] = new JniArgumentValue((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object)attrs).Handle);
            var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, (global::Java.Lang.Object)this, __args);
            global::System.GC.KeepAlive(context);
            global::System.GC.KeepAlive(attrs);
        }

        /// <summary>
        /// Adds a default style attribute to the inflation constructor.
        /// </summary>
        [Register(".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
        public unsafe TelteViaNumberPad(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyleAttr) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;

            const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;I)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            __args[1] = new JniArgumentValue((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object)attrs).Handle);
            // The int is passed by value, so it needs no reference cleanup or KeepAlive.
            __args[2] = new JniArgumentValue(defStyleAttr);
            var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, (global::Java.Lang.Object)this, __args);
            global::System.GC.KeepAlive(context);
            global::System.GC.KeepAlive(attrs);
        }

        /// <summary>
        /// Wraps an existing Java view handle without creating a new object; the runtime uses it
        /// when Java hands this view to managed code.
        /// </summary>
        protected TelteViaNumberPad(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType mark this class as the binding boundary. The runtime
        /// compares the instance's type with them to choose between direct and virtual Java
        /// dispatch.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of enterPin; it is built on first lookup and
        /// reused afterwards.
        /// </summary>
        static Delegate cb_enterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of EnterPin; the runtime calls it when it registers a
        /// managed override for the Java method.
        /// </summary>
        static Delegate GetEnterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_Handler()
        {
            // CreateDelegate wraps the static handler so that managed exceptions are handled at
            // the JNI boundary; the null check makes later lookups reuse the same delegate.
            if (cb_enterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_ == null)
                cb_enterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_EnterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_);
            return cb_enterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_;
        }

        /// <summary>
        /// Java calls this when it invokes enterPin on an object whose managed type overrides
        /// EnterPin. The handler finds the managed peer and wraps the enum handle, both with
        /// DoNotTransfer, because Java still owns those references for the duration of the call.
        /// </summary>
        static void n_EnterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_(IntPtr jnienv, IntPtr native__this, IntPtr native_enterPinMode)
        {
            var __this = global::Java.Lang.Object.GetObject<TelteViaNumberPad>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var enterPinMode = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(native_enterPinMode, JniHandleOwnership.DoNotTransfer);
            // Virtual call, so the managed override runs.
            __this.EnterPin(enterPinMode);
        }
#pragma warning restore 0169

        /// <summary>
        /// The third Register argument names the handler getter, which links the Java method to
        /// managed overrides.
        /// </summary>
        [Register("enterPin", "(Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;)V", "GetEnterPin_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadEnterPinMode_Handler")]
        public virtual unsafe void EnterPin(global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode enterPinMode)
        {
            // JNI key made of the method name and a signature that takes the nested pin-mode enum
            // and returns void.
            const string __id = "enterPin.(Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // A null mode becomes a null Java reference; otherwise the enum's handle is passed.
            __args[0] = new JniArgumentValue((enterPinMode == null) ? IntPtr.Zero : ((global::Java.Lang.Object)enterPinMode).Handle);
            // InvokeVirtualVoidMethod picks virtual or non-virtual Java dispatch by comparing this
            // instance's type with the declaring type. That way, a managed override that calls
            // base reaches the Java implementation instead of looping back into itself.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            // Keeps the enum wrapper reachable until the Java call has finished with its handle.
            global::System.GC.KeepAlive(enterPinMode);
        }

        /// <summary>
        /// Delegate cache for the setNumberOfCodePoints bridge, filled on first lookup.
        /// </summary>
        static Delegate cb_setNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_;
#pragma warning disable 0169
        static Delegate GetSetNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_Handler()
        {
            if (cb_setNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_ == null)
                cb_setNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_);
            return cb_setNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_;
        }

        /// <summary>
        /// Same bridge as n_EnterPin, for the PIN length enum: both handles are borrowed and the
        /// managed override is called.
        /// </summary>
        static void n_SetNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_(IntPtr jnienv, IntPtr native__this, IntPtr native_numberOfCodePoints)
        {
            var __this = global::Java.Lang.Object.GetObject<TelteViaNumberPad>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var numberOfCodePoints = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength>(native_numberOfCodePoints, JniHandleOwnership.DoNotTransfer);
            __this.SetNumberOfCodePoints(numberOfCodePoints);
        }
#pragma warning restore 0169

        /// <summary>
        /// Passes a BCNumberPadPinLength constant to the Java method; Digits4 and Digits6 are the
        /// two constants bound for it.
        /// </summary>
        [Register("setNumberOfCodePoints", "(Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;)V", "GetSetNumberOfCodePoints_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadPinLength_Handler")]
        public virtual unsafe void SetNumberOfCodePoints(global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength numberOfCodePoints)
        {
            const string __id = "setNumberOfCodePoints.(Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((numberOfCodePoints == null) ? IntPtr.Zero : ((global::Java.Lang.Object)numberOfCodePoints).Handle);
            // Uses the same dispatch rule as EnterPin, so a managed override that calls base
            // reaches Java.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            global::System.GC.KeepAlive(numberOfCodePoints);
        }

        /// <summary>
        /// Delegate cache for the setNumberPadCallback bridge.
        /// </summary>
        static Delegate cb_setNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_;
#pragma warning disable 0169
        static Delegate GetSetNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_Handler()
        {
            if (cb_setNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_ == null)
                cb_setNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_);
            return cb_setNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_;
        }

        /// <summary>
        /// Wraps the Java callback as IBCNumberPadCallback. When the object was created in Java,
        /// the wrapper is the IBCNumberPadCallbackInvoker named in the interface's Register
        /// attribute.
        /// </summary>
        static void n_SetNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_(IntPtr jnienv, IntPtr native__this, IntPtr native_numberPadCallback)
        {
            var __this = global::Java.Lang.Object.GetObject<TelteViaNumberPad>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var numberPadCallback = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.TelteViaNumberPad.IBCNumberPadCallback>(native_numberPadCallback, JniHandleOwnership.DoNotTransfer);
            __this.SetNumberPadCallback(numberPadCallback);
        }
#pragma warning restore 0169

        /// <summary>
        /// Hands the callback object to the Java view, which later calls the callback's methods.
        /// </summary>
        [Register("setNumberPadCallback", "(Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadCallback;)V", "GetSetNumberPadCallback_Lat_teltevia_sdk_ui_TelteViaNumberPad_BCNumberPadCallback_Handler")]
        public virtual unsafe void SetNumberPadCallback(global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.IBCNumberPadCallback numberPadCallback)
        {
            const string __id = "setNumberPadCallback.(Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadCallback;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // A null callback is sent as a null Java reference; otherwise the callback's peer
            // handle is passed.
            __args[0] = new JniArgumentValue(((object)numberPadCallback) != null ? ((global::Java.Lang.Object)numberPadCallback).Handle : IntPtr.Zero);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            // Keeps the callback wrapper alive until the Java call returns.
            global::System.GC.KeepAlive(numberPadCallback);
        }

        /// <summary>
        /// Handler cache for setupPin; the method takes no arguments, so the delegate carries only
        /// the environment and instance pointers.
        /// </summary>
        static Delegate cb_setupPin;
#pragma warning disable 0169
        static Delegate GetSetupPinHandler()
        {
            if (cb_setupPin == null)
                cb_setupPin = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SetupPin);
            return cb_setupPin;
        }

        /// <summary>
        /// Resolves the managed peer and calls its SetupPin override.
        /// </summary>
        static void n_SetupPin(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<TelteViaNumberPad>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetupPin();
        }
#pragma warning restore 0169

        /// <summary>
        /// Calls the Java setupPin with no arguments, so a null argument pointer is passed.
        /// </summary>
        [Register("setupPin", "()V", "GetSetupPinHandler")]
        public virtual unsafe void SetupPin()
        {
            const string __id = "setupPin.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        /// <summary>
        /// The _Z suffix follows the JNI descriptor for boolean.
        /// </summary>
        static Delegate cb_showFingerprintButton_Z;
#pragma warning disable 0169
        static Delegate GetShowFingerprintButton_ZHandler()
        {
            if (cb_showFingerprintButton_Z == null)
                cb_showFingerprintButton_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_ShowFingerprintButton_Z);
            return cb_showFingerprintButton_Z;
        }

        /// <summary>
        /// A boolean crosses JNI as a plain value, so isVisible needs no handle lookup.
        /// </summary>
        static void n_ShowFingerprintButton_Z(IntPtr jnienv, IntPtr native__this, bool isVisible)
        {
            var __this = global::Java.Lang.Object.GetObject<TelteViaNumberPad>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ShowFingerprintButton(isVisible);
        }
#pragma warning restore 0169

        [Register("showFingerprintButton", "(Z)V", "GetShowFingerprintButton_ZHandler")]
        public virtual unsafe void ShowFingerprintButton(bool isVisible)
        {
            const string __id = "showFingerprintButton.(Z)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            // Passed as a JNI boolean, so there is no reference to free and nothing to keep alive.
            __args[0] = new JniArgumentValue(isVisible);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
        }

        /// <summary>
        /// Handler cache for showWrongPin, another method with no arguments.
        /// </summary>
        static Delegate cb_showWrongPin;
#pragma warning disable 0169
        static Delegate GetShowWrongPinHandler()
        {
            if (cb_showWrongPin == null)
                cb_showWrongPin = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_ShowWrongPin);
            return cb_showWrongPin;
        }

        static void n_ShowWrongPin(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<TelteViaNumberPad>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ShowWrongPin();
        }
#pragma warning restore 0169

        /// <summary>
        /// Calls the Java showWrongPin with no arguments, using the same dispatch rule as the other
        /// methods.
        /// </summary>
        [Register("showWrongPin", "()V", "GetShowWrongPinHandler")]
        public virtual unsafe void ShowWrongPin()
        {
            const string __id = "showWrongPin.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        /// <summary>
        /// Callback contract that the Java number pad calls with events: entered and set-up PINs as
        /// byte arrays, fingerprint and terms clicks, and a URL string. The Register attribute
        /// names IBCNumberPadCallbackInvoker as the wrapper used when the implementing object comes
        /// from Java.
        /// </summary>
        [global::Android.Runtime.Register("at/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadCallback", "", "AT.Teltevia.Sdk.UI.TelteViaNumberPad/IBCNumberPadCallbackInvoker")]
        public interface IBCNumberPadCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, IJavaPeerable
        {
            /// <summary>
            /// Each member's Register entry names its handler getter together with the type and
            /// assembly that hold it, so the runtime can wire a managed implementation to the Java
            /// interface method.
            /// </summary>
            [global::Android.Runtime.Register("onEnteredPin", "([B)V", "GetOnEnteredPin_arrayBHandler:AT.Teltevia.Sdk.UI.TelteViaNumberPad/IBCNumberPadCallbackInvoker, BCUI")]
            void OnEnteredPin(byte[] p0);

            [global::Android.Runtime.Register("onFingerprintClicked", "()V", "GetOnFingerprintClickedHandler:AT.Teltevia.Sdk.UI.TelteViaNumberPad/IBCNumberPadCallbackInvoker, BCUI")]
            void OnFingerprintClicked();

            [global::Android.Runtime.Register("onSetupPin", "([B)V", "GetOnSetupPin_arrayBHandler:AT.Teltevia.Sdk.UI.TelteViaNumberPad/IBCNumberPadCallbackInvoker, BCUI")]
            void OnSetupPin(byte[] p0);

            [global::Android.Runtime.Register("onShowTermsClicked", "()V", "GetOnShowTermsClickedHandler:AT.Teltevia.Sdk.UI.TelteViaNumberPad/IBCNumberPadCallbackInvoker, BCUI")]
            void OnShowTermsClicked();

            [global::Android.Runtime.Register("showUrl", "(Ljava/lang/String;)V", "GetShowUrl_Ljava_lang_String_Handler:AT.Teltevia.Sdk.UI.TelteViaNumberPad/IBCNumberPadCallbackInvoker, BCUI")]
            void ShowUrl(string p0);
        }

        /// <summary>
        /// Wraps a Java object that implements the callback interface so managed code can call it
        /// through IBCNumberPadCallback. It also holds the n_ handlers that are used when a managed
        /// class implements the interface.
        /// </summary>
        [global::Android.Runtime.Register("at/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadCallback", DoNotGenerateAcw = true)]
        internal class IBCNumberPadCallbackInvoker : global::Java.Lang.Object, IBCNumberPadCallback
        {
            /// <summary>
            /// Peer table for the Java interface; Validate checks handles against its class
            /// reference.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadCallback", typeof(IBCNumberPadCallbackInvoker));

            /// <summary>
            /// Class reference of the interface itself, used only for the instance check in
            /// Validate.
            /// </summary>
            static IntPtr java_class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            /// <summary>
            /// Returns the per-instance class reference taken in the constructor, which is the
            /// wrapped object's concrete Java class rather than the interface.
            /// </summary>
            protected override IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global reference to the wrapped object's concrete class. It is set in the
            /// constructor, released in Dispose, and used for the method ID lookups below.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Hides the base GetObject so callers get back the interface type; the work is left to
            /// the runtime's lookup.
            /// </summary>
            public static new IBCNumberPadCallback GetObject(IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IBCNumberPadCallback>(handle, transfer);
            }

            /// <summary>
            /// Runs before the base constructor stores the handle. An object that does not
            /// implement the Java interface is rejected with an InvalidCastException naming both
            /// types, so the invoker never wraps a foreign object.
            /// </summary>
            static IntPtr Validate(IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                    throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                            JNIEnv.GetClassNameFromInstance(handle), "at.teltevia.sdk.ui.TelteViaNumberPad.BCNumberPadCallback"));
                return handle;
            }

            /// <summary>
            /// Frees the class global reference once and zeroes the field so a second Dispose skips
            /// it, then lets the base release the object handle.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef(this.class_ref);
                this.class_ref = IntPtr.Zero;
                base.Dispose(disposing);
            }

            /// <summary>
            /// Validate runs inside the base-constructor argument, so the check happens before the
            /// handle is adopted.
            /// </summary>
            public IBCNumberPadCallbackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
            {
                // GetObjectClass returns a local reference; it is promoted to a global one so it
                // outlives this call, and the local copy is then deleted.
                IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
                this.class_ref = JNIEnv.NewGlobalRef(local_ref);
                JNIEnv.DeleteLocalRef(local_ref);
            }

            /// <summary>
            /// Delegate cache for calls from Java into a managed onEnteredPin implementation.
            /// </summary>
            static Delegate cb_onEnteredPin_arrayB;
#pragma warning disable 0169
            static Delegate GetOnEnteredPin_arrayBHandler()
            {
                if (cb_onEnteredPin_arrayB == null)
                    cb_onEnteredPin_arrayB = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnEnteredPin_arrayB);
                return cb_onEnteredPin_arrayB;
            }

            /// <summary>
            /// Java calls this when it invokes onEnteredPin on a managed implementation. It copies
            /// the Java byte array into a new managed array, passes that to the implementation,
            /// then copies the managed contents back so Java sees any changes the handler made.
            /// </summary>
            static void n_OnEnteredPin_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                IBCNumberPadCallback __this = global::Java.Lang.Object.GetObject<IBCNumberPadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                // DoNotTransfer: the array reference belongs to the Java caller, so it is not
                // freed here.
                byte[] p0 = (byte[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
                __this.OnEnteredPin(p0);
                // The copy-back is skipped when the incoming Java array was null.
                if (p0 != null)
                    JNIEnv.CopyArray(p0, native_p0);
            }
#pragma warning restore 0169

            /// <summary>
            /// Method ID cached after the first call; it is looked up on the object's concrete
            /// class.
            /// </summary>
            IntPtr id_onEnteredPin_arrayB;
            public unsafe void OnEnteredPin(byte[] p0)
            {
                if (id_onEnteredPin_arrayB == IntPtr.Zero)
                    id_onEnteredPin_arrayB = JNIEnv.GetMethodID(class_ref, "onEnteredPin", "([B)V");
                // Copies the managed bytes into a new Java array for the call.
                IntPtr native_p0 = JNIEnv.NewArray(p0);
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                // Calls the Java implementation directly through its cached method ID.
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onEnteredPin_arrayB, __args);
                // After the call, the Java array's contents are copied back into p0 so edits made
                // on the Java side reach the caller, and the local reference is then freed.
                if (p0 != null)
                {
                    JNIEnv.CopyArray(native_p0, p0);
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }

            /// <summary>
            /// Delegate cache for the fingerprint-click bridge.
            /// </summary>
            static Delegate cb_onFingerprintClicked;
#pragma warning disable 0169
            static Delegate GetOnFingerprintClickedHandler()
            {
                if (cb_onFingerprintClicked == null)
                    cb_onFingerprintClicked = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_OnFingerprintClicked);
                return cb_onFingerprintClicked;
            }

            /// <summary>
            /// Resolves the managed implementation and forwards the click; no arguments need
            /// marshaling.
            /// </summary>
            static void n_OnFingerprintClicked(IntPtr jnienv, IntPtr native__this)
            {
                IBCNumberPadCallback __this = global::Java.Lang.Object.GetObject<IBCNumberPadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnFingerprintClicked();
            }
#pragma warning restore 0169

            IntPtr id_onFingerprintClicked;
            public unsafe void OnFingerprintClicked()
            {
                // The method ID is looked up once and reused for later clicks.
                if (id_onFingerprintClicked == IntPtr.Zero)
                    id_onFingerprintClicked = JNIEnv.GetMethodID(class_ref, "onFingerprintClicked", "()V");
                // The method takes no arguments, so none are passed.
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onFingerprintClicked);
            }

            static Delegate cb_onSetupPin_arrayB;
#pragma warning disable 0169
            static Delegate GetOnSetupPin_arrayBHandler()
            {
                if (cb_onSetupPin_arrayB == null)
                    cb_onSetupPin_arrayB = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnSetupPin_arrayB);
                return cb_onSetupPin_arrayB;
            }

            /// <summary>
            /// Same copy-in, call, copy-back sequence as n_OnEnteredPin, for the set-up PIN.
            /// </summary>
            static void n_OnSetupPin_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                IBCNumberPadCallback __this = global::Java.Lang.Object.GetObject<IBCNumberPadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                byte[] p0 = (byte[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
                __this.OnSetupPin(p0);
                if (p0 != null)
                    JNIEnv.CopyArray(p0, native_p0);
            }
#pragma warning restore 0169

            IntPtr id_onSetupPin_arrayB;
            /// <summary>
            /// Mirrors OnEnteredPin: marshal into a new Java array, call, copy the bytes back, then
            /// free the array.
            /// </summary>
            public unsafe void OnSetupPin(byte[] p0)
            {
                if (id_onSetupPin_arrayB == IntPtr.Zero)
                    id_onSetupPin_arrayB = JNIEnv.GetMethodID(class_ref, "onSetupPin", "([B)V");
                IntPtr native_p0 = JNIEnv.NewArray(p0);
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onSetupPin_arrayB, __args);
                if (p0 != null)
                {
                    JNIEnv.CopyArray(native_p0, p0);
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }

            /// <summary>
            /// Delegate cache for the terms-click bridge.
            /// </summary>
            static Delegate cb_onShowTermsClicked;
#pragma warning disable 0169
            static Delegate GetOnShowTermsClickedHandler()
            {
                if (cb_onShowTermsClicked == null)
                    cb_onShowTermsClicked = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_OnShowTermsClicked);
                return cb_onShowTermsClicked;
            }

            static void n_OnShowTermsClicked(IntPtr jnienv, IntPtr native__this)
            {
                IBCNumberPadCallback __this = global::Java.Lang.Object.GetObject<IBCNumberPadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnShowTermsClicked();
            }
#pragma warning restore 0169

            IntPtr id_onShowTermsClicked;
            /// <summary>
            /// Calls the Java onShowTermsClicked through a lazily cached method ID, with no
            /// arguments.
            /// </summary>
            public unsafe void OnShowTermsClicked()
            {
                if (id_onShowTermsClicked == IntPtr.Zero)
                    id_onShowTermsClicked = JNIEnv.GetMethodID(class_ref, "onShowTermsClicked", "()V");
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onShowTermsClicked);
            }

            static Delegate cb_showUrl_Ljava_lang_String_;
#pragma warning disable 0169
            static Delegate GetShowUrl_Ljava_lang_String_Handler()
            {
                if (cb_showUrl_Ljava_lang_String_ == null)
                    cb_showUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_ShowUrl_Ljava_lang_String_);
                return cb_showUrl_Ljava_lang_String_;
            }

            /// <summary>
            /// Converts the Java string to a managed string without taking ownership of the
            /// caller's reference.
            /// </summary>
            static void n_ShowUrl_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                IBCNumberPadCallback __this = global::Java.Lang.Object.GetObject<IBCNumberPadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
                __this.ShowUrl(p0);
            }
#pragma warning restore 0169

            IntPtr id_showUrl_Ljava_lang_String_;
            /// <summary>
            /// Marshals the string as a new local reference, calls showUrl on the Java object, and
            /// deletes the reference afterwards.
            /// </summary>
            public unsafe void ShowUrl(string p0)
            {
                if (id_showUrl_Ljava_lang_String_ == IntPtr.Zero)
                    id_showUrl_Ljava_lang_String_ = JNIEnv.GetMethodID(class_ref, "showUrl", "(Ljava/lang/String;)V");
                IntPtr native_p0 = JNIEnv.NewString(p0);
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_showUrl_Ljava_lang_String_, __args);
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

        /// <summary>
        /// Java enum of pin-entry modes, taken by EnterPin. Besides valueOf and values, it exposes
        /// six constants, each read from its Java static field on every access.
        /// </summary>
        [global::Android.Runtime.Register("at/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode", DoNotGenerateAcw = true)]
        public sealed class BCNumberPadEnterPinMode : global::Java.Lang.Enum
        {

            static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode", typeof(BCNumberPadEnterPinMode));

            internal static IntPtr class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            protected override IntPtr ThresholdClass
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            protected override global::System.Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            internal BCNumberPadEnterPinMode(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Looks up a constant by name through Java's valueOf. The name string is a local
            /// reference freed in finally whether or not Java throws, for example with
            /// IllegalArgumentException for an unknown name.
            /// </summary>
            [global::Android.Runtime.Register("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;", "")]
            public static unsafe global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode ValueOf(string name)
            {
                IntPtr native_name = JNIEnv.NewString(name);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_name);
                    var __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;", __args);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_name);
                }
            }

            /// <summary>
            /// Returns every constant in Java declaration order. GetArray takes ownership of the
            /// returned array reference and converts each element into a managed peer.
            /// </summary>
            [global::Android.Runtime.Register("values", "()[Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;", "")]
            public static unsafe global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode[] Values()
            {
                const string __id = "values.()[Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;";
                try
                {
                    return (AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode[])JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod(__id, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode));
                }
                finally
                {
                }
            }

            /// <summary>
            /// Each constant property reads its static field anew on every access; the field key
            /// combines the constant name with the enum's type descriptor.
            /// </summary>
            [Register("ENTER_PIN_MODE_BARCODE_EXPIRED")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode EnterPinModeBarcodeExpired
            {
                get
                {
                    const string __id = "ENTER_PIN_MODE_BARCODE_EXPIRED.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;";

                    // GetObjectValue returns a local reference that GetObject then takes over
                    // through TransferLocalRef.
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [Register("ENTER_PIN_MODE_CURRENT")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode EnterPinModeCurrent
            {
                get
                {
                    const string __id = "ENTER_PIN_MODE_CURRENT.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;";

                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Same read-and-wrap pattern as the other pin-mode constants.
            /// </summary>
            [Register("ENTER_PIN_MODE_OLD")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode EnterPinModeOld
            {
                get
                {
                    const string __id = "ENTER_PIN_MODE_OLD.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;";

                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [Register("ENTER_PIN_MODE_WRONG")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode EnterPinModeWrong
            {
                get
                {
                    const string __id = "ENTER_PIN_MODE_WRONG.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;";

                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// The two last-try constants follow the same static field pattern as the other modes.
            /// </summary>
            [Register("ENTER_PIN_MODE_WRONG_LAST_TRY")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode EnterPinModeWrongLastTry
            {
                get
                {
                    const string __id = "ENTER_PIN_MODE_WRONG_LAST_TRY.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;";

                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [Register("ENTER_PIN_MODE_WRONG_PENULTIMATE_TRY")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode EnterPinModeWrongPenultimateTry
            {
                get
                {
                    const string __id = "ENTER_PIN_MODE_WRONG_PENULTIMATE_TRY.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadEnterPinMode;";

                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadEnterPinMode>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }
        }

        /// <summary>
        /// Java enum of PIN lengths, taken by SetNumberOfCodePoints. Besides valueOf and values, it
        /// exposes Value, an int read from the Java getValue, and two constants.
        /// </summary>
        [global::Android.Runtime.Register("at/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength", DoNotGenerateAcw = true)]
        public sealed class BCNumberPadPinLength : global::Java.Lang.Enum
        {

            static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength", typeof(BCNumberPadPinLength));

            internal static IntPtr class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            protected override IntPtr ThresholdClass
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            protected override global::System.Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            internal BCNumberPadPinLength(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// InvokeAbstractInt32Method calls getValue with virtual dispatch on the Java object,
            /// so the number returned is whatever the Java enum defines for that constant.
            /// </summary>
            public unsafe int Value
            {
                [Register("getValue", "()I", "")]
                get
                {
                    const string __id = "getValue.()I";
                    return _members.InstanceMethods.InvokeAbstractInt32Method(__id, this, null);
                }
            }

            [global::Android.Runtime.Register("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;", "")]
            public static unsafe global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength ValueOf(string name)
            {
                // As with the pin-mode valueOf, the name's local reference is released in finally
                // even if Java rejects the name.
                IntPtr native_name = JNIEnv.NewString(name);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_name);
                    var __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;", __args);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_name);
                }
            }

            [global::Android.Runtime.Register("values", "()[Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;", "")]
            public static unsafe global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength[] Values()
            {
                const string __id = "values.()[Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;";
                try
                {
                    // GetArray converts the returned Java array into managed peers in Java
                    // declaration order.
                    return (AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength[])JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod(__id, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength));
                }
                finally
                {
                }
            }

            /// <summary>
            /// Digits4 and Digits6 follow the same read-on-access pattern as the pin-mode
            /// constants.
            /// </summary>
            [Register("DIGITS_4")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength Digits4
            {
                get
                {
                    const string __id = "DIGITS_4.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;";

                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [Register("DIGITS_6")]
            public static global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength Digits6
            {
                get
                {
                    const string __id = "DIGITS_6.Lat/teltevia/sdk/ui/TelteViaNumberPad$BCNumberPadPinLength;";

                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.TelteViaNumberPad.BCNumberPadPinLength>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }
        }
    }
}
