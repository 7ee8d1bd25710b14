/*
 * Wraps a Java card type as an opaque managed peer with no members, so instances can only be
 * received from Java calls and passed back to them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCard']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCCard", DoNotGenerateAcw=true)]
	public class BCCard : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCCard", typeof (BCCard));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Used by the runtime when it wraps an existing handle of this Java type.
		/// </summary>
		protected BCCard (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
