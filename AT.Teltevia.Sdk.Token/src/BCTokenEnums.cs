/*
 * Binds six Java enums as sealed managed peers. Two of them each expose one constant, SdkNew and
 * Production, and each read of those properties does a static field lookup on the Java class. The
 * other four carry no members and are known only through handles that Java returns. Every
 * constructor is internal, so managed code can never create new enum values, only wrap ones that
 * already exist.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCSdkState']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCSdkState", DoNotGenerateAcw=true)]
	public sealed class BCSdkState : global::Java.Lang.Enum {
		/// <summary>
		/// Peer table for this enum; the static field read in SdkNew resolves against this class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCSdkState", typeof (BCSdkState));

		/// <summary>
		/// Returns this class's own table, so the runtime resolves the peer against its own Java
		/// type and not the base enum.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Runtime entry point for wrapping an existing enum handle.
		/// </summary>
		internal BCSdkState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCSdkState']/field[@name='SDK_NEW']"
		[Register ("SDK_NEW")]
		public static global::AT.Teltevia.Sdk.Token.BCSdkState SdkNew {
			// Reads the Java static field on every access. GetObjectValue returns a local
			// reference, and TransferLocalRef hands that reference to GetObject, which maps it
			// onto a managed peer and takes over releasing it. The field key pairs the constant
			// name with its type descriptor, and a mismatch in either makes the lookup fail.
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCSdkState> (_members.StaticFields.GetObjectValue ("SDK_NEW.Lat/teltevia/sdk/token/BCSdkState;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenManager.Environment']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTokenManager$Environment", DoNotGenerateAcw=true)]
	public sealed class BCTokenManagerEnvironment : global::Java.Lang.Enum {
		/// <summary>
		/// Java enum nested in the token manager class, hence the $ in the JNI name; Init in
		/// BCTokenManagerInstance takes it as the environment argument.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCTokenManager$Environment", typeof (BCTokenManagerEnvironment));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Internal like the other enum peers; values come only from Java, as in Production.
		/// </summary>
		internal BCTokenManagerEnvironment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenManager.Environment']/field[@name='PRODUCTION']"
		[Register ("PRODUCTION")]
		public static global::AT.Teltevia.Sdk.Token.BCTokenManagerEnvironment Production {
			get {
				// Same pattern as SdkNew: fetch the Java static field, then let GetObject take
				// ownership of the local reference.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTokenManagerEnvironment> (_members.StaticFields.GetObjectValue ("PRODUCTION.Lat/teltevia/sdk/token/BCTokenManager$Environment;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCNotificationType']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCNotificationType", DoNotGenerateAcw=true)]
	public sealed class BCNotificationType : global::Java.Lang.Enum {
		/// <summary>
		/// No constants are bound for this enum, so its values appear only as handles returned from
		/// Java.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCNotificationType", typeof (BCNotificationType));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal BCNotificationType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimitValue']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCLimitValue", DoNotGenerateAcw=true)]
	public sealed class BCLimitValue : global::Java.Lang.Enum {
		/// <summary>
		/// This enum and the three after it share one shape: a peer table, a JniPeerMembers
		/// override and an internal wrapping constructor, with no bound constants or methods.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCLimitValue", typeof (BCLimitValue));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Values of this enum can be wrapped only when Java hands a handle to managed code.
		/// </summary>
		internal BCLimitValue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimitVelocity']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCLimitVelocity", DoNotGenerateAcw=true)]
	public sealed class BCLimitVelocity : global::Java.Lang.Enum {
		/// <summary>
		/// Separate table keyed by this enum's JNI name; reusing another enum's table would resolve
		/// this type against the wrong Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCLimitVelocity", typeof (BCLimitVelocity));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal BCLimitVelocity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCPortalDeepLink']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCPortalDeepLink", DoNotGenerateAcw=true)]
	public sealed class BCPortalDeepLink : global::Java.Lang.Enum {
		/// <summary>
		/// Same opaque enum shape as the others; its registered JNI name is what ties it to the
		/// Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCPortalDeepLink", typeof (BCPortalDeepLink));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal BCPortalDeepLink (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCMerchantTokenState']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCMerchantTokenState", DoNotGenerateAcw=true)]
	public sealed class BCMerchantTokenState : global::Java.Lang.Enum {
		/// <summary>
		/// Last of the memberless enums; like the rest, it is usable only as a typed handle.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCMerchantTokenState", typeof (BCMerchantTokenState));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal BCMerchantTokenState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
