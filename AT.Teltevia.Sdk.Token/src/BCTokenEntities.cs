/*
 * Declares opaque managed peers for a loyalty notification, a merchant token message and a Builder
 * nested inside a Java web socket manager class. None has members here, so each serves only as a
 * typed wrapper around a Java handle that Java calls return and managed code passes back.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLoyaltyNotification']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCLoyaltyNotification", DoNotGenerateAcw=true)]
	public class BCLoyaltyNotification : global::Java.Lang.Object {
		/// <summary>
		/// Own peer table, so the runtime resolves this peer against its own Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCLoyaltyNotification", typeof (BCLoyaltyNotification));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCLoyaltyNotification (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCMerchantTokenMessage']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCMerchantTokenMessage", DoNotGenerateAcw=true)]
	public class BCMerchantTokenMessage : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCMerchantTokenMessage", typeof (BCMerchantTokenMessage));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCMerchantTokenMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenWebSocketManager.Builder']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTokenWebSocketManager$Builder", DoNotGenerateAcw=true)]
	public class BCTokenWebSocketManagerBuilder : global::Java.Lang.Object {
		/// <summary>
		/// The JNI name uses $ because the Java Builder is a nested class. The C# type flattens it
		/// to a top-level name, and only the registered name has to match Java.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCTokenWebSocketManager$Builder", typeof (BCTokenWebSocketManagerBuilder));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Protected, so only subclasses and the runtime can wrap an existing handle; managed code
		/// has no public way to build one.
		/// </summary>
		protected BCTokenWebSocketManagerBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
