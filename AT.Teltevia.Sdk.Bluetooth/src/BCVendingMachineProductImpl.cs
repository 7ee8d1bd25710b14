/*
 * Wraps a registered Java class as a managed peer with no callable members, so instances only
 * arise when the runtime wraps a Java reference that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='BCVendingMachineProductImpl']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/BCVendingMachineProductImpl", DoNotGenerateAcw=true)]
	public class BCVendingMachineProductImpl : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/bluetooth/BCVendingMachineProductImpl", typeof (BCVendingMachineProductImpl));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Adopts an existing Java handle; the transfer value decides whether this peer takes over
		/// that reference or only borrows it.
		/// </summary>
		protected BCVendingMachineProductImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
