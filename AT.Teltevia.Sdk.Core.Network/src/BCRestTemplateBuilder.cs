/*
 * Wraps a Java builder class so C# code can construct it and call its static create method over
 * JNI. The static JNI member table `_members` backs every call. The constructor and `Create`
 * dispatch through it, and the class-handle properties read the Java class reference from it.
 * `Create` packs a context and an environment value into JNI arguments, invokes the Java static
 * method, and wraps the returned Java reference as an `IBCRestTemplate`.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core.Network
{
    // Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Builder']"
    [global::Android.Runtime.Register("at/teltevia/sdk/core/network/BCRestTemplate$Builder", DoNotGenerateAcw = true)]
    public class BCRestTemplateBuilder : global::Java.Lang.Object
    {
        /// <summary>
        /// Caches the JNI lookup for the Java class and its members, shared by all instances and
        /// static calls; the Java type string must match the one in the Register attribute or
        /// member lookups fail.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/core/network/BCRestTemplate$Builder", typeof(BCRestTemplateBuilder));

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

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; `transfer` tells whether
        /// this wrapper takes over the handle's reference.
        /// </summary>
        protected BCRestTemplateBuilder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe BCRestTemplateBuilder() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means a Java object is already bound to this wrapper, so the Java
            // constructor is skipped.
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;

            // Passes the actual runtime type, so a managed subclass is created through its own
            // Java peer class rather than this one.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
            // Takes ownership of the new local reference; `SetHandle` must come before
            // `FinishCreateInstance` so the constructor call has a target object.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Builder']/method[@name='create' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='at.teltevia.sdk.core.network.BCRestTemplate.Environment']]"
        [Register("create", "(Landroid/content/Context;Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;)Lat/teltevia/sdk/core/network/BCRestTemplate;", "")]
        public static unsafe global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate Create(global::Android.Content.Context context, global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment environment)
        {
            // Two stack slots, filled in the same order as the parameters in the JNI signature.
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            // A null context or environment is sent to Java as a null reference rather than
            // rejected here.
            __args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            __args[1] = new JniArgumentValue(environment == null ? IntPtr.Zero : ((global::Java.Lang.Object)environment).Handle);
            try
            {
                // The member key is the method name and its JNI signature joined by a dot; any
                // mismatch with the Java method fails at lookup.
                var __rm = _members.StaticMethods.InvokeObjectMethod("create.(Landroid/content/Context;Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;)Lat/teltevia/sdk/core/network/BCRestTemplate;", __args);
                // Hands the returned local reference to the wrapper; a null Java result comes back
                // as null.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.IBCRestTemplate>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps both managed arguments reachable until the Java call has returned, so
                // their handles stay valid during it.
                GC.KeepAlive(context);
                GC.KeepAlive(environment);
            }
        }
    }
}
