/*
 * Wraps a Java configuration object so managed code can create it and read its fields over JNI;
 * the managed instance holds only a handle to the Java object. Every property and method looks up
 * a Java method by name and signature in the shared _members table, calls it non-virtually on that
 * handle, and turns the returned local reference into a managed string or wrapper. The
 * twelve-argument constructor and Copy marshal the same argument list in the same order. Strings
 * become temporary JNI local references, and other objects pass their existing handles or null.
 * Both release those temporaries and keep the managed arguments reachable in a finally block, so
 * cleanup runs even when the Java call throws.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace AT.Teltevia.Sdk.UI.Business.Entities
{
    // Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']"
    [global::Android.Runtime.Register("at/teltevia/sdk/ui/business/entities/BCUIConfig", DoNotGenerateAcw = true)]
    public sealed class BCUIConfig : global::Java.Lang.Object
    {
        /// <summary>
        /// Shared by every instance. It binds the Java class path to this managed type and caches
        /// method IDs under keys of the form name.signature, so each Java method is looked up once
        /// rather than on every call. Every __id constant below is a key into this table.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIConfig", typeof (BCUIConfig));

        /// <summary>
        /// Raw handle of the Java class, read from the same _members entry. It is declared new to
        /// hide the base member of that name.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                // The handle belongs to the peer type held by _members. Callers use it as is and
                // must not delete it.
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Gives the base class this type's member table, so calls made through the base resolve
        /// against this Java class rather than a parent's.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Together with ThresholdType, this tells the base class which Java class and managed type
        /// this binding covers. Both come from _members, so they always describe the same pair.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            // The managed type recorded in _members, which is BCUIConfig, given by the typeof in
            // the field initializer.
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists. transfer says whether this wrapper takes over
        /// the given reference or only borrows it. This is the shape the runtime uses when it needs
        /// a wrapper for a returned handle, such as the result of Copy.
        /// </summary>
        internal BCUIConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        public unsafe string AppScheme {
            [global::Android.Runtime.Register ("getAppScheme", "()Ljava/lang/String;", "")]
            get {
                // The key is the Java method name, a dot, and the JNI signature. Here the empty
                // parentheses mean no parameters, and Ljava/lang/String; means the return type is
                // java.lang.String.
                const string __id = "getAppScheme.()Ljava/lang/String;";
                // Calls the Java getter non-virtually on this object's handle. The null argument
                // pointer matches the empty parameter list. The result is a JNI local reference
                // that must be released.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // TransferLocalRef hands that reference to GetString, which copies the Java string
                // into a managed one and frees the reference. The ! only silences the nullable
                // warning and does not check the value.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback Callback {
            [global::Android.Runtime.Register ("getCallback", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;", "")]
            get {
                const string __id = "getCallback.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;";
                // Same lookup-and-call pattern as AppScheme. Only the key differs, and its return
                // descriptor names the callback type.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // GetObject takes over the local reference and returns the managed wrapper for the
                // Java object, or null for a zero handle. Because the target is an interface, the
                // wrapper is whatever the runtime maps to that Java interface.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenu? CardMenuCallback {
            [global::Android.Runtime.Register ("getCardMenuCallback", "()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;", "")]
            get {
                const string __id = "getCardMenuCallback.()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;";
                // The body matches Callback's exactly; only the declared nullability differs. A
                // null from the Java getter arrives here as null without being masked by !.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenu> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems? CustomCardMenuItems {
            [global::Android.Runtime.Register ("getCustomCardMenuItems", "()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;", "")]
            get {
                const string __id = "getCustomCardMenuItems.()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Resolves the Java getter for the custom card menu items and wraps its result the
                // same way as CardMenuCallback.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment Environment {
            [global::Android.Runtime.Register ("getEnvironment", "()Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;", "")]
            get {
                const string __id = "getEnvironment.()Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // BCUIEnvironment is a class rather than an interface, so GetObject yields an
                // instance of that wrapper class. The ! again affects only compiler warnings.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback? ExtendedCallback {
            [global::Android.Runtime.Register ("getExtendedCallback", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;", "")]
            get {
                const string __id = "getExtendedCallback.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Nullable like CardMenuCallback, so a missing extended callback on the Java side
                // comes back as null.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback? ExtendedWebViewCallback {
            [global::Android.Runtime.Register ("getExtendedWebViewCallback", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;", "")]
            get {
                const string __id = "getExtendedWebViewCallback.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Same pattern. The key names the extended web view callback getter and its return
                // type.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals Optionals {
            [global::Android.Runtime.Register ("getOptionals", "()Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;", "")]
            get {
                const string __id = "getOptionals.()Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Wraps the Java optionals object. The property is declared non-null, though the
                // conversion itself is the same null-returning GetObject used by the nullable
                // properties.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback? PaymentCallback {
            [global::Android.Runtime.Register ("getPaymentCallback", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;", "")]
            get {
                const string __id = "getPaymentCallback.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Returns the payment callback wrapper, or null when the Java getter returns null.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe string SdkHost {
            [global::Android.Runtime.Register ("getSdkHost", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getSdkHost.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Same string path as AppScheme: the local reference is converted and freed inside
                // GetString.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback? StateCallback {
            [global::Android.Runtime.Register ("getStateCallback", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;", "")]
            get {
                const string __id = "getStateCallback.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Returns the state callback wrapper, or null when the Java getter returns null.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe string UrlScheme {
            [global::Android.Runtime.Register ("getUrlScheme", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getUrlScheme.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // Third string property. Like AppScheme and SdkHost, the Java string is copied to
                // managed memory and its reference freed.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/constructor[@name='BCUIConfig' and count(parameter)=12 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentCallback'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='at.teltevia.sdk.ui.business.entities.BCUIEnvironment'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentPaymentCallback'] and parameter[7][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentExtendedCallback'] and parameter[8][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentExtendedWebViewCallback'] and parameter[9][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentStateCallback'] and parameter[10][@type='at.teltevia.sdk.ui.business.entities.BCUIConfigOptionals'] and parameter[11][@type='at.teltevia.sdk.ui.business.entities.BCUIMainFragmentCardMenu'] and parameter[12][@type='at.teltevia.sdk.ui.business.entities.BCUIMainFragmentCardMenuCustomItems']]"
        [Register (".ctor", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;)V", "")]
        public unsafe BCUIConfig (string appScheme, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback callback, string sdkHost, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment environment, string urlScheme, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback paymentCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback extendedCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback extendedWebViewCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback stateCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals optionals, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenu cardMenuCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems customCardMenuItems) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // base(IntPtr.Zero, DoNotTransfer) leaves the wrapper unbound. A nonzero handle here
            // means a Java object is already bound to this instance, and creating a second one
            // would leave it unattached, so the constructor keeps the existing binding and
            // returns.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            // Each managed string becomes a new JNI local reference that this constructor owns.
            // All three are created before the try, and its finally deletes them.
            IntPtr native_appScheme = JNIEnv.NewString (appScheme);
            IntPtr native_sdkHost = JNIEnv.NewString (sdkHost);
            IntPtr native_urlScheme = JNIEnv.NewString (urlScheme);
            // JNI signature of the Java constructor. It has twelve parameters, with
            // java.lang.String at positions 1, 3 and 5 and the SDK types elsewhere, and returns
            // void (the trailing V). The argument slots below must follow this order exactly.
            const string __id = "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;)V";
            try {
                // The arguments live on the stack only for this call. Slot N holds parameter N+1
                // of the signature, so appScheme, sdkHost and urlScheme go into slots 0, 2 and 4.
                var __p = stackalloc JniArgumentValue [12];
                __p [0] = new JniArgumentValue (native_appScheme);
                // A null managed argument becomes IntPtr.Zero, which Java receives as null.
                // Otherwise the wrapper's existing handle is passed as is, without creating a new
                // reference.
                __p [1] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
                __p [2] = new JniArgumentValue (native_sdkHost);
                // environment is a class wrapper rather than an interface, but it is still cast to
                // Java.Lang.Object to read its handle in the same way.
                __p [3] = new JniArgumentValue (environment == null ? IntPtr.Zero : ((global::Java.Lang.Object) environment).Handle);
                __p [4] = new JniArgumentValue (native_urlScheme);
                __p [5] = new JniArgumentValue (paymentCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) paymentCallback).Handle);
                __p [6] = new JniArgumentValue (extendedCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) extendedCallback).Handle);
                __p [7] = new JniArgumentValue (extendedWebViewCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) extendedWebViewCallback).Handle);
                __p [8] = new JniArgumentValue (stateCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) stateCallback).Handle);
                // Slot 9 is optionals, matching the BCUIConfigOptionals entry in the tenth
                // position of the signature.
                __p [9] = new JniArgumentValue (optionals == null ? IntPtr.Zero : ((global::Java.Lang.Object) optionals).Handle);
                __p [10] = new JniArgumentValue (cardMenuCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) cardMenuCallback).Handle);
                __p [11] = new JniArgumentValue (customCardMenuItems == null ? IntPtr.Zero : ((global::Java.Lang.Object) customCardMenuItems).Handle);
                // Creates the Java object for the runtime type of this wrapper. Since the class is
                // sealed, GetType() always yields BCUIConfig here.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __p);
                // Binds the returned local reference to this wrapper, which takes ownership of it,
                // so Handle is nonzero from this point on.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Completes construction with the same key and arguments. It runs after SetHandle,
                // so the Java object is already tied to this wrapper while construction finishes.
                _members.InstanceMethods.FinishCreateInstance (__id, this, __p);
            } finally {
                // Runs on success and on failure, so the three string references are freed even if
                // the Java constructor throws.
                JNIEnv.DeleteLocalRef (native_appScheme);
                JNIEnv.DeleteLocalRef (native_sdkHost);
                JNIEnv.DeleteLocalRef (native_urlScheme);
                // Only raw handles were copied into the argument slots, and that alone does not
                // keep the managed wrappers reachable. KeepAlive holds each one until the JNI call
                // has returned, so its handle stays valid for the whole call.
                GC.KeepAlive (callback);
                GC.KeepAlive (environment);
                GC.KeepAlive (paymentCallback);
                GC.KeepAlive (extendedCallback);
                GC.KeepAlive (extendedWebViewCallback);
                GC.KeepAlive (stateCallback);
                GC.KeepAlive (optionals);
                GC.KeepAlive (cardMenuCallback);
                GC.KeepAlive (customCardMenuItems);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component1' and count(parameter)=0]"
        [Register ("component1", "()Ljava/lang/String;", "")]
        public unsafe string? Component1 ()
        {
            // Same non-virtual call as the properties. Its String return type matches the first
            // constructor parameter, appScheme, though the Java side alone decides what value
            // comes back.
            const string __id = "component1.()Ljava/lang/String;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            // Declared nullable, so a null Java string reaches the caller as null rather than
            // behind a suppressed warning as in AppScheme.
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component10' and count(parameter)=0]"
        [Register ("component10", "()Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals? Component10 ()
        {
            // Members are in name order, so component10 to component12 come before component2. The
            // number in the name, not the position here, tells which constructor parameter the
            // return type matches: here the tenth, optionals.
            const string __id = "component10.()Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component11' and count(parameter)=0]"
        [Register ("component11", "()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenu? Component11 ()
        {
            // Its return type matches the eleventh constructor parameter, cardMenuCallback. A zero
            // handle yields null.
            const string __id = "component11.()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenu> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component12' and count(parameter)=0]"
        [Register ("component12", "()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems? Component12 ()
        {
            // Its return type matches the twelfth and last constructor parameter,
            // customCardMenuItems.
            const string __id = "component12.()Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component2' and count(parameter)=0]"
        [Register ("component2", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback? Component2 ()
        {
            // Its return type matches the second constructor parameter, callback. Unlike the
            // Callback property, it is declared nullable.
            const string __id = "component2.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component3' and count(parameter)=0]"
        [Register ("component3", "()Ljava/lang/String;", "")]
        public unsafe string? Component3 ()
        {
            // Returns a Java string like component1. Its position matches the third constructor
            // parameter, sdkHost.
            const string __id = "component3.()Ljava/lang/String;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component4' and count(parameter)=0]"
        [Register ("component4", "()Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment? Component4 ()
        {
            // Its return type matches the fourth constructor parameter, environment, and is
            // converted with the same GetObject call.
            const string __id = "component4.()Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component5' and count(parameter)=0]"
        [Register ("component5", "()Ljava/lang/String;", "")]
        public unsafe string? Component5 ()
        {
            // Its position matches urlScheme, the third and last string among the constructor
            // parameters.
            const string __id = "component5.()Ljava/lang/String;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component6' and count(parameter)=0]"
        [Register ("component6", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback? Component6 ()
        {
            // Its return type matches the sixth constructor parameter, paymentCallback.
            const string __id = "component6.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component7' and count(parameter)=0]"
        [Register ("component7", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback? Component7 ()
        {
            // Its return type matches the seventh constructor parameter, extendedCallback.
            const string __id = "component7.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component8' and count(parameter)=0]"
        [Register ("component8", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback? Component8 ()
        {
            // Its return type matches the eighth constructor parameter, extendedWebViewCallback.
            const string __id = "component8.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='component9' and count(parameter)=0]"
        [Register ("component9", "()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback? Component9 ()
        {
            // Its return type matches the ninth constructor parameter, stateCallback. This
            // completes the twelve component methods.
            const string __id = "component9.()Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;";
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfig']/method[@name='copy' and count(parameter)=12 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentCallback'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='at.teltevia.sdk.ui.business.entities.BCUIEnvironment'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentPaymentCallback'] and parameter[7][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentExtendedCallback'] and parameter[8][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentExtendedWebViewCallback'] and parameter[9][@type='at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentStateCallback'] and parameter[10][@type='at.teltevia.sdk.ui.business.entities.BCUIConfigOptionals'] and parameter[11][@type='at.teltevia.sdk.ui.business.entities.BCUIMainFragmentCardMenu'] and parameter[12][@type='at.teltevia.sdk.ui.business.entities.BCUIMainFragmentCardMenuCustomItems']]"
        [Register ("copy", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;)Lat/teltevia/sdk/ui/business/entities/BCUIConfig;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfig Copy (string appScheme, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback callback, string sdkHost, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment environment, string urlScheme, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback paymentCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback extendedCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback extendedWebViewCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback stateCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals optionals, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenu cardMenuCallback, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems customCardMenuItems)
        {
            // Builds the same twelve arguments as the constructor, in the same order, but calls
            // the Java copy method on this object instead of creating one. The three strings
            // become local references that the finally block frees.
            IntPtr native_appScheme = JNIEnv.NewString (appScheme);
            IntPtr native_sdkHost = JNIEnv.NewString (sdkHost);
            IntPtr native_urlScheme = JNIEnv.NewString (urlScheme);
            try {
                // A separate stack buffer with the same layout as in the constructor: slot N holds
                // parameter N+1 of the copy signature.
                var __args = stackalloc JniArgumentValue [12];
                __args [0] = new JniArgumentValue (native_appScheme);
                // As in the constructor, a null argument is passed to Java as null, and a non-null
                // one passes its existing handle.
                __args [1] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
                __args [2] = new JniArgumentValue (native_sdkHost);
                __args [3] = new JniArgumentValue (environment == null ? IntPtr.Zero : ((global::Java.Lang.Object) environment).Handle);
                __args [4] = new JniArgumentValue (native_urlScheme);
                __args [5] = new JniArgumentValue (paymentCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) paymentCallback).Handle);
                __args [6] = new JniArgumentValue (extendedCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) extendedCallback).Handle);
                __args [7] = new JniArgumentValue (extendedWebViewCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) extendedWebViewCallback).Handle);
                __args [8] = new JniArgumentValue (stateCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) stateCallback).Handle);
                __args [9] = new JniArgumentValue (optionals == null ? IntPtr.Zero : ((global::Java.Lang.Object) optionals).Handle);
                __args [10] = new JniArgumentValue (cardMenuCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) cardMenuCallback).Handle);
                __args [11] = new JniArgumentValue (customCardMenuItems == null ? IntPtr.Zero : ((global::Java.Lang.Object) customCardMenuItems).Handle);
                // The key is written inline: copy, then the same twelve-parameter list as the
                // constructor, with a BCUIConfig return type in place of V.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback;Lat/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback;Lat/teltevia/sdk/ui/business/entities/BCUIConfigOptionals;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu;Lat/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems;)Lat/teltevia/sdk/ui/business/entities/BCUIConfig;", this, __args);
                // GetObject takes over the returned local reference and gives back a managed
                // BCUIConfig for it, creating a wrapper through the (IntPtr, JniHandleOwnership)
                // constructor when none exists yet.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfig> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            } finally {
                // The return is inside the try, so this block still runs after the result is
                // wrapped and frees the three string references.
                JNIEnv.DeleteLocalRef (native_appScheme);
                JNIEnv.DeleteLocalRef (native_sdkHost);
                JNIEnv.DeleteLocalRef (native_urlScheme);
                // Keeps each managed argument reachable until the Java copy call has returned, for
                // the same reason as in the constructor.
                GC.KeepAlive (callback);
                GC.KeepAlive (environment);
                GC.KeepAlive (paymentCallback);
                GC.KeepAlive (extendedCallback);
                GC.KeepAlive (extendedWebViewCallback);
                GC.KeepAlive (stateCallback);
                GC.KeepAlive (optionals);
                GC.KeepAlive (cardMenuCallback);
                GC.KeepAlive (customCardMenuItems);
            }
        }
    }
}
