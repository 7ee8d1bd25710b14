/*
 * Wraps a Java notification object that holds an identifier, title, message, error flag and
 * notification type, so managed code can create one and read its fields through JNI. The shared
 * static _members binds this type to the Java class and carries every constructor and method call.
 * Each property and method finds its Java member by a JNI signature string and invokes it
 * nonvirtually on this instance's handle. String arguments become Java strings before a call, and
 * their local references are released in a finally block. Returned references are handed to the
 * wrapper that converts them, so the wrapper owns and releases them.
 */
using Android.Runtime;
using AT.Teltevia.Sdk.Token;
using Java.Interop;
using System;

namespace AT.Teltevia.Sdk.UI.Business.Entities
{
    [global::Android.Runtime.Register("at/teltevia/sdk/ui/business/entities/BCUINotification", DoNotGenerateAcw=true)]
    public sealed class BCUINotification : global::Java.Lang.Object
    {
        /// <summary>
        /// Binds the JNI class name to this managed type. Every constructor and member call in the
        /// class resolves its Java method through this one shared instance, so the name here must
        /// match the one in the Register attribute above.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/ui/business/entities/BCUINotification", typeof (BCUINotification));

        /// <summary>
        /// Returns the JNI class handle held by _members, the same value ThresholdClass reports.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Gives the base class this class's _members, so the base class's own JNI lookups use the
        /// same binding.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Used when wrapping a Java object that already exists: the handle is adopted as given,
        /// and transfer says whether this wrapper now owns the reference. For example,
        /// TransferLocalRef makes the wrapper responsible for releasing a local reference.
        /// </summary>
        internal BCUINotification (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/constructor[@name='BCUINotification' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean'] and parameter[5][@type='at.teltevia.sdk.token.BCNotificationType']]"
        [Register (".ctor", "(JLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCNotificationType;)V", "")]
        public unsafe BCUINotification (long identifier, string title, string message, bool isError, global::AT.Teltevia.Sdk.Token.BCNotificationType notificationType) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // JNI signature for (long, String, String, boolean, BCNotificationType) returning
            // void. It must match the Java constructor exactly, or the lookup in
            // StartCreateInstance fails.
            const string __id = "(JLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCNotificationType;)V";

            // The base constructor was given IntPtr.Zero, so a nonzero handle here means a Java
            // instance is already bound to this peer. In that case no second Java object is
            // created and the constructor stops.
            if (((global::Java.Lang.Object) (object) this).Handle != IntPtr.Zero)
                return;

            // Both Java strings are created before the try, so both local references exist when
            // the finally block deletes them. They only need to live until the constructor call
            // returns.
            IntPtr native_title = JNIEnv.NewString (title);
            IntPtr native_message = JNIEnv.NewString (message);
            try {
                // Five JNI argument slots, filled in the signature's order. The stack buffer lives
                // only for this method, which is enough because the Java call finishes before it
                // returns.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (identifier);
                __args [1] = new JniArgumentValue (native_title);
                __args [2] = new JniArgumentValue (native_message);
                __args [3] = new JniArgumentValue (isError);
                // A null notificationType is sent to Java as a null reference (IntPtr.Zero)
                // instead of being dereferenced.
                __args [4] = new JniArgumentValue (notificationType == null ? IntPtr.Zero : ((global::Java.Lang.Object) notificationType).Handle);
                // Creation runs in two phases. StartCreateInstance builds the Java object and
                // returns a local reference. SetHandle attaches that reference to this peer and
                // takes ownership of it. FinishCreateInstance then completes the setup, so the
                // handle must be set between the two calls.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_title);
                JNIEnv.DeleteLocalRef (native_message);
                // Keeps the managed notificationType wrapper reachable until the Java call has
                // finished, so its handle stays valid while Java uses it.
                GC.KeepAlive (notificationType);
            }
        }

        public unsafe long Identifier {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='getIdentifier' and count(parameter)=0]"
            [Register ("getIdentifier", "()J", "")]
            get {
                const string __id = "getIdentifier.()J";

                // Calls Java getIdentifier nonvirtually on this object. A primitive long comes
                // back directly, with no reference to release.
                var __rm = _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
                return __rm;
            }
        }

        public unsafe bool IsError {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='isError' and count(parameter)=0]"
            [Register ("isError", "()Z", "")]
            get {
                const string __id = "isError.()Z";

                var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        public unsafe string Message {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='getMessage' and count(parameter)=0]"
            [Register ("getMessage", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getMessage.()Ljava/lang/String;";

                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // The Java string comes back as a local reference. TransferLocalRef lets GetString
                // convert it and release that reference, so reads do not pile up references. The
                // value is not cached, so each read crosses JNI again.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe global::AT.Teltevia.Sdk.Token.BCNotificationType NotificationType {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='getNotificationType' and count(parameter)=0]"
            [Register ("getNotificationType", "()Lat/teltevia/sdk/token/BCNotificationType;", "")]
            get {
                const string __id = "getNotificationType.()Lat/teltevia/sdk/token/BCNotificationType;";

                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // GetObject wraps the returned local reference as a managed BCNotificationType and
                // takes ownership of that reference.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCNotificationType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe string Title {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='getTitle' and count(parameter)=0]"
            [Register ("getTitle", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getTitle.()Ljava/lang/String;";

                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='component1' and count(parameter)=0]"
        [Register ("component1", "()J", "")]
        public unsafe long Component1 ()
        {
            // component1 to component5 call the Java methods of those names. Their return types
            // follow the constructor's parameter order: long, String, String, boolean,
            // BCNotificationType.
            const string __id = "component1.()J";

            var __rm = _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
            return __rm;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='component2' and count(parameter)=0]"
        [Register ("component2", "()Ljava/lang/String;", "")]
        public unsafe string Component2 ()
        {
            const string __id = "component2.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='component3' and count(parameter)=0]"
        [Register ("component3", "()Ljava/lang/String;", "")]
        public unsafe string Component3 ()
        {
            const string __id = "component3.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='component4' and count(parameter)=0]"
        [Register ("component4", "()Z", "")]
        public unsafe bool Component4 ()
        {
            const string __id = "component4.()Z";

            var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
            return __rm;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='component5' and count(parameter)=0]"
        [Register ("component5", "()Lat/teltevia/sdk/token/BCNotificationType;", "")]
        public unsafe global::AT.Teltevia.Sdk.Token.BCNotificationType Component5 ()
        {
            const string __id = "component5.()Lat/teltevia/sdk/token/BCNotificationType;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCNotificationType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUINotification']/method[@name='copy' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean'] and parameter[5][@type='at.teltevia.sdk.token.BCNotificationType']]"
        [Register ("copy", "(JLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCNotificationType;)Lat/teltevia/sdk/ui/business/entities/BCUINotification;", "")]
        public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUINotification Copy (long identifier, string title, string message, bool isError, global::AT.Teltevia.Sdk.Token.BCNotificationType notificationType)
        {
            // Calls Java copy on this object with all five values and wraps the returned object,
            // taking ownership of its local reference. Arguments are prepared and released exactly
            // as in the constructor.
            const string __id = "copy.(JLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCNotificationType;)Lat/teltevia/sdk/ui/business/entities/BCUINotification;";

            IntPtr native_title = JNIEnv.NewString (title);
            IntPtr native_message = JNIEnv.NewString (message);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (identifier);
                __args [1] = new JniArgumentValue (native_title);
                __args [2] = new JniArgumentValue (native_message);
                __args [3] = new JniArgumentValue (isError);
                __args [4] = new JniArgumentValue (notificationType == null ? IntPtr.Zero : ((global::Java.Lang.Object) notificationType).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUINotification> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_title);
                JNIEnv.DeleteLocalRef (native_message);
                GC.KeepAlive (notificationType);
            }
        }

    }
}
