/*
 * Binds two Java exception types as managed peers, a base token exception and a fingerprint
 * variant that derives from it, following the Java hierarchy. Because of that inheritance, a
 * managed catch for BCTokenException also catches the fingerprint case.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenException']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTokenException", DoNotGenerateAcw=true)]
	public class BCTokenException : global::Java.Lang.Exception {
		/// <summary>
		/// Peer table for the base exception's Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCTokenException", typeof (BCTokenException));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCTokenException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTokenFingerprintException']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTokenFingerprintException", DoNotGenerateAcw=true)]
	public class BCTokenFingerprintException : global::AT.Teltevia.Sdk.Token.BCTokenException {
		/// <summary>
		/// Own table and override, so this peer reports the fingerprint exception's Java class
		/// rather than its parent's.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCTokenFingerprintException", typeof (BCTokenFingerprintException));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Wraps an existing Java exception handle; the runtime uses it when the Java fingerprint
		/// exception crosses into managed code.
		/// </summary>
		protected BCTokenFingerprintException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
