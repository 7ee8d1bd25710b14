/*
 * Mirrors a Java enum of environments in C#, exposing three named constants plus the enum's
 * `valueOf` and `values` helpers. Each constant property reads its Java static field on every
 * access and wraps the result, instead of holding a managed copy. All calls go through one JNI
 * member table, `_members`, shared by the whole class. The log-level getter calls the Java
 * instance method on whichever constant it is read from.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core.Network
{
    // Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Environment']"
    [global::Android.Runtime.Register("at/teltevia/sdk/core/network/BCRestTemplate$Environment", DoNotGenerateAcw = true)]
    public sealed class BCRestTemplateEnvironment : global::Java.Lang.Enum
    {

        // Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Environment']/field[@name='PRODUCTION']"
        [Register("PRODUCTION")]
        public static global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment Production
        {
            get
            {
                // Reads the `PRODUCTION` static field by name plus its JNI type and wraps the
                // local reference it returns, taking ownership of it.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment>(_members.StaticFields.GetObjectValue("PRODUCTION.Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Environment']/field[@name='SANDBOX']"
        [Register("SANDBOX")]
        public static global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment Sandbox
        {
            get
            {
                // Same pattern as `Production`, reading the `SANDBOX` field.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment>(_members.StaticFields.GetObjectValue("SANDBOX.Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Environment']/field[@name='STAGING']"
        [Register("STAGING")]
        public static global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment Staging
        {
            get
            {
                // Same pattern again, for the `STAGING` field.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment>(_members.StaticFields.GetObjectValue("STAGING.Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Static field initializers run before any static member is used, so the constant
        /// properties above can read `_members` even though it is declared after them.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/core/network/BCRestTemplate$Environment", typeof(BCRestTemplateEnvironment));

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
        /// Internal, so only the runtime creates wrappers, when it converts a Java constant's
        /// handle; Java enum constants cannot be constructed from C#.
        /// </summary>
        internal BCRestTemplateEnvironment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Environment']/method[@name='getLogLevel' and count(parameter)=0]"
        unsafe int LogLevel
        {
            // Declared with no access modifier, so the property is private and can only be read
            // inside this class.
            [Register("getLogLevel", "()I", "")]
            get
            {
                // Dispatches on the Java object itself, so the value comes from whatever
                // implementation the constant's Java class provides.
                return _members.InstanceMethods.InvokeAbstractInt32Method("getLogLevel.()I", this, null);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Environment']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;", "")]
        public static unsafe global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment ValueOf(string name)
        {
            // Creates a Java string local reference for `name`; the finally block deletes it
            // whether the call returns or throws. If no constant has that name, Java's `valueOf`
            // throws `IllegalArgumentException`, which reaches the caller as an exception.
            IntPtr native_name = JNIEnv.NewString(name);
            try
            {
                // One stack slot for the single string argument.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_name);
                var __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;", __args);
                // Wraps the returned constant, taking ownership of its local reference.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_name);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestTemplate.Environment']/method[@name='values' and count(parameter)=0]"
        [Register("values", "()[Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;", "")]
        public static unsafe global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment[] Values()
        {
            // Java's `values` returns the constants in declaration order; `GetArray` converts that
            // Java array into a managed array of wrappers and takes the local reference.
            return (global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment[]) JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod("values.()[Lat/teltevia/sdk/core/network/BCRestTemplate$Environment;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof(global::AT.Teltevia.Sdk.Core.Network.BCRestTemplateEnvironment));
        }

    }
}
