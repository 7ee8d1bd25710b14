/*
 * Managed peer for a Java enum that exposes no constants here; values reach managed code only by
 * wrapping handles that Java calls return.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='BCVendingMachineState']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/BCVendingMachineState", DoNotGenerateAcw=true)]
	public sealed class BCVendingMachineState : global::Java.Lang.Enum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/bluetooth/BCVendingMachineState", typeof (BCVendingMachineState));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Internal, so managed code cannot create new enum values; it can only wrap handles that
		/// already exist on the Java side.
		/// </summary>
		internal BCVendingMachineState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
