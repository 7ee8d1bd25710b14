/*
 * Exposes a Java enum of card states to .NET code. Each static state property reads one Java enum
 * constant by field name and wraps it. ValueOf looks up a constant by name, and Values returns all
 * constants, through the enum's static Java methods. All access goes through the shared _members
 * table for the Java class. Because the state properties read the Java field on each access, no
 * managed list of states is kept in this class.
 */
using System;

namespace AT.Teltevia.Sdk.Token
{
    /// <summary>
    /// Represents the possible states of a BCCard.
    /// </summary>
    // Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardState']"
    [global::Android.Runtime.Register("at/teltevia/sdk/token/BCCardState", DoNotGenerateAcw = true)]
    public sealed partial class BCCardState : global::Java.Lang.Enum
    {
        /// <summary>
        /// Pairs the Java enum class path with this managed type, and caches the field and method
        /// IDs resolved from the name.signature strings below.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members =
            new global::Android.Runtime.XAPeerMembers ("at/teltevia/sdk/token/BCCardState", typeof (global::AT.Teltevia.Sdk.Token.BCCardState));

        /// <summary>
        /// Returns the JNI class handle of the enum. It hides the base member, so this type reports
        /// its own class.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get => _members.JniPeerType.PeerReference.Handle;
        }

        /// <summary>
        /// The underlying Android native object.
        /// To ‘‘inflate'' an instance from the exposed .NET API from its underlying native object,
        /// call <see cref="Java.Lang.Object.GetObject{T}" />
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            // Lets the base Java.Lang.Enum machinery resolve members against this enum's Java
            // class.
            get => _members;
        }

        /// <summary>
        /// Reports this enum's Java class and managed type to the base class, both taken from
        /// _members so they describe the same pair.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification =
            "" + "Reserved for internal use")]
        protected override IntPtr ThresholdClass
        {
            get => _members.JniPeerType.PeerReference.Handle;
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification =
            "" + "Reserved for internal use")]
        protected override global::System.Type ThresholdType
        {
            get => _members.ManagedPeerType;
        }

        /// <summary>A BCCard state indicating that this card is active.</summary>
        [global::Android.Runtime.Register("ACTIVE")]
        public static global::AT.Teltevia.Sdk.Token.BCCardState Active
        {
            // Reads the static Java field ACTIVE, using its name and type signature, and hands the
            // local reference to the wrapper. The field read happens on every access to the
            // property.
            get
            {
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardState>
                (
                    _members.StaticFields.GetObjectValue
                        ("ACTIVE.Lat/teltevia/sdk/token/BCCardState;").Handle,
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef
                );
            }
        }

        /// <summary>A BCCard state indicating that this card was deleted.</summary>
        [global::Android.Runtime.Register("DELETED")]
        public static global::AT.Teltevia.Sdk.Token.BCCardState Deleted
        {
            // Reads the DELETED constant the same way Active reads ACTIVE.
            get
            {
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardState>
                (
                    _members.StaticFields.GetObjectValue
                        ("DELETED.Lat/teltevia/sdk/token/BCCardState;").Handle,
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef
                );
            }
        }

        /// <summary>A BCCard state indicating that this card is in onboarding.</summary>
        [global::Android.Runtime.Register("ONBOARDING")]
        public static global::AT.Teltevia.Sdk.Token.BCCardState Onboarding
        {
            // Reads the ONBOARDING constant the same way Active reads ACTIVE.
            get
            {
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardState>
                (
                    _members.StaticFields.GetObjectValue
                        ("ONBOARDING.Lat/teltevia/sdk/token/BCCardState;").Handle,
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef
                );
            }
        }

        /// <summary>A BCCard state indicating that this card is not yet onboarded and is only displayed for informational purpose.</summary>
        [global::Android.Runtime.Register("PREVIEW")]
        public static global::AT.Teltevia.Sdk.Token.BCCardState Preview
        {
            // Reads the PREVIEW constant the same way Active reads ACTIVE.
            get
            {
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardState>
                (
                    _members.StaticFields.GetObjectValue
                        ("PREVIEW.Lat/teltevia/sdk/token/BCCardState;").Handle,
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef
                );
            }
        }

        /// <summary>A BCCard state indicating that this card was suspended.</summary>
        [global::Android.Runtime.Register("SUSPENDED")]
        public static global::AT.Teltevia.Sdk.Token.BCCardState Suspended
        {
            get
            {
                // Reads the SUSPENDED constant the same way Active reads ACTIVE.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardState>
                (
                    _members.StaticFields.GetObjectValue
                        ("SUSPENDED.Lat/teltevia/sdk/token/BCCardState;").Handle,
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef
                );
            }
        }

        /// <summary>
        /// Wraps an existing Java enum reference, such as one produced by the static getters or by
        /// Values; transfer sets who owns the reference.
        /// </summary>
        internal BCCardState(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/token/BCCardState;", "")]
        public static unsafe global::AT.Teltevia.Sdk.Token.BCCardState ValueOf(string? name)
        {
            // The name becomes a temporary Java string, which the finally deletes even if valueOf
            // throws. For example, "ACTIVE" returns the constant that Active reads. A name that
            // matches no constant makes Java throw, and the exception surfaces from this call.
            nint native_name = global::Android.Runtime.JNIEnv.NewString (name);
            try
            {
                const string __id = "valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/token/BCCardState;";
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue (native_name);
                // This is a static call, so there is no receiver object, only the single argument
                // slot.
                var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardState>
                    (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardState']/method[@name='values' and count(parameter)=0]"
        [global::Android.Runtime.Register("values", "()[Lat/teltevia/sdk/token/BCCardState;", "")]
        public static unsafe global::AT.Teltevia.Sdk.Token.BCCardState[] Values()
        {
            const string __id = "values.()[Lat/teltevia/sdk/token/BCCardState;";
            // Java's values method returns the constants in declaration order. GetArray copies
            // them into a managed BCCardState[] and takes over the local reference.
            var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
            return (global::AT.Teltevia.Sdk.Token.BCCardState[]) global::Android.Runtime.JNIEnv.GetArray
                (
                    __rm.Handle,
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef,
                    typeof (global::AT.Teltevia.Sdk.Token.BCCardState)
                );
        }
    }
}
