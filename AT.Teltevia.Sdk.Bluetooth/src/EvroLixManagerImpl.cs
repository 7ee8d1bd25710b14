/*
 * Binds a Java class as an opaque managed peer with no methods of its own, so it can only be
 * received, held and passed back as a typed handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/class[@name='EvroLixManagerImpl']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/EvroLixManagerImpl", DoNotGenerateAcw=true)]
	public class EvroLixManagerImpl : global::Java.Lang.Object {
		/// <summary>
		/// Static peer-member table keyed by the JNI class name; every lookup of the Java type for
		/// this peer goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/bluetooth/EvroLixManagerImpl", typeof (EvroLixManagerImpl));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected EvroLixManagerImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
