/*
 * Declares three opaque managed peers for Java network types: a request, a certificate spec and an
 * HTTP request exception. None exposes members, so each one is only a typed wrapper around a Java
 * handle. The exception derives from Java.Lang.Exception, which lets a Java throw of that class
 * surface as a catchable managed exception.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core.Network {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestRequest']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestRequest", DoNotGenerateAcw=true)]
	public class BCRestRequest : global::Java.Lang.Object {
		/// <summary>
		/// Each class keeps its own _members table tied to its own JNI name; a shared table would
		/// resolve lookups against the wrong Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/core/network/BCRestRequest", typeof (BCRestRequest));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCRestRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestRequestCertificateSpec']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestRequestCertificateSpec", DoNotGenerateAcw=true)]
	public class BCRestRequestCertificateSpec : global::Java.Lang.Object {
		/// <summary>
		/// The registered JNI name, not the C# name, is what the runtime matches when it wraps a
		/// handle of this type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/core/network/BCRestRequestCertificateSpec", typeof (BCRestRequestCertificateSpec));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCRestRequestCertificateSpec (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.core.network']/class[@name='BCRestHttpRequestException']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/network/BCRestHttpRequestException", DoNotGenerateAcw=true)]
	public class BCRestHttpRequestException : global::Java.Lang.Exception {
		/// <summary>
		/// Registered under the exception's Java name, so a thrown instance of that Java class maps
		/// to this type rather than to a plain Java.Lang.Exception.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/core/network/BCRestHttpRequestException", typeof (BCRestHttpRequestException));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCRestHttpRequestException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
