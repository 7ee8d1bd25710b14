/*
 * Binds the Java class BCVendingMachine as an abstract .NET type whose one public member reads its
 * static Parcelable CREATOR field over JNI. A second type bound to the same Java class is marked
 * obsolete as an error, so any use of it fails to compile.
 */
using System;
using Android.OS;
using Android.Runtime;
using Java.Lang;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth
{
    [Register("at/teltevia/sdk/bluetooth/BCVendingMachine", DoNotGenerateAcw = true)]
    public abstract class BCVendingMachine : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("at/teltevia/sdk/bluetooth/BCVendingMachine", typeof(BCVendingMachine));

        internal BCVendingMachine()
        { }

        [Register("CREATOR")]
        public static IParcelableCreator? Creator
        {
            get
            {
                // Each read looks up the field by name and JNI type signature, then wraps the
                // returned local reference and hands its ownership to the wrapper.
                return Java.Lang.Object.GetObject<IParcelableCreator>(_members.StaticFields.GetObjectValue("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
    }

    [Register("at/teltevia/sdk/bluetooth/BCVendingMachine", DoNotGenerateAcw = true)]
    [Obsolete("Use the 'BCVendingMachine' type. This type will be removed in a future release.", true)]
    public abstract class BCVendingMachineConsts : BCVendingMachine
    {
        private BCVendingMachineConsts()
        { }
    }
}
