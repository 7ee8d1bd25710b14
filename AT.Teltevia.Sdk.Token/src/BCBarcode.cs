/*
 * Wraps a Java class built from a long code, a short code, a portal URL and an unread-message
 * count, and exposes calls that show or hide a badge. Managed code can call into it and can also
 * subclass it. Each virtual member names a static handler in its Register attribute, and the
 * runtime binds that handler so that Java calls on a managed subclass reach the managed override.
 * Outgoing calls go through the shared _members cache, and the constructor first creates the Java
 * object, then ties it to this instance.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBarcode']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCBarcode", DoNotGenerateAcw=true)]
	public class BCBarcode : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCBarcode", typeof (BCBarcode));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected so that subclasses and the runtime can wrap a Java object that already exists
		/// instead of creating a new one.
		/// </summary>
		protected BCBarcode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBarcode']/constructor[@name='BCBarcode' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V", "")]
		public unsafe BCBarcode (string onlineLongCode, string shortCode, string portalUrl, int unreadMessages) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java-side constructor of a managed subclass may already have created the Java
			// object and bound this instance to it. In that case the handle is set, and creating a
			// second object here is skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Each string becomes a JNI local reference. All of them are released in finally, so
			// none leaks if creation throws.
			IntPtr native_onlineLongCode = JNIEnv.NewString (onlineLongCode);
			IntPtr native_shortCode = JNIEnv.NewString (shortCode);
			IntPtr native_portalUrl = JNIEnv.NewString (portalUrl);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_onlineLongCode);
				__args [1] = new JniArgumentValue (native_shortCode);
				__args [2] = new JniArgumentValue (native_portalUrl);
				// The int is passed by value and has nothing to release.
				__args [3] = new JniArgumentValue (unreadMessages);
				// Creation runs in two steps with SetHandle between them, so this managed instance
				// is tied to its Java object before construction finishes. Passing GetType() lets
				// a managed subclass be created as its own type rather than as the base class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_onlineLongCode);
				JNIEnv.DeleteLocalRef (native_shortCode);
				JNIEnv.DeleteLocalRef (native_portalUrl);
			}
		}

		/// <summary>
		/// Cached delegates for the handlers below. Each is created on first request and kept in a
		/// static field, so it stays alive while Java can still call it.
		/// </summary>
		static Delegate cb_getOnlineLongCode;
		static Delegate cb_getPortalUrl;
		static Delegate cb_getShortCode;
		static Delegate cb_hideUnreadMessagesBagde;
		static Delegate cb_showUnreadMessagesBadge;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of OnlineLongCode. The runtime calls this to get the
		/// delegate it binds to the Java method when a managed subclass overrides the property.
		/// </summary>
		static Delegate GetGetOnlineLongCodeHandler ()
		{
			if (cb_getOnlineLongCode == null)
				cb_getOnlineLongCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOnlineLongCode);
			return cb_getOnlineLongCode;
		}

		static IntPtr n_GetOnlineLongCode (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the Java caller. The property call
			// below reaches any managed override, and NewString hands Java a fresh local reference
			// to the result.
			global::AT.Teltevia.Sdk.Token.BCBarcode __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCBarcode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.OnlineLongCode);
		}
#pragma warning restore 0169

		public virtual unsafe string OnlineLongCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBarcode']/method[@name='getOnlineLongCode' and count(parameter)=0]"
			[Register ("getOnlineLongCode", "()Ljava/lang/String;", "GetGetOnlineLongCodeHandler")]
			get {
				const string __id = "getOnlineLongCode.()Ljava/lang/String;";

				// InvokeVirtualObjectMethod calls the Java method non-virtually when this is a
				// managed subclass. A base call from an override therefore reaches the Java code
				// instead of looping back through n_GetOnlineLongCode.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetPortalUrlHandler ()
		{
			if (cb_getPortalUrl == null)
				cb_getPortalUrl = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPortalUrl);
			return cb_getPortalUrl;
		}

		static IntPtr n_GetPortalUrl (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.BCBarcode __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCBarcode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Works the same way as n_GetOnlineLongCode, but for PortalUrl.
			return JNIEnv.NewString (__this.PortalUrl);
		}
#pragma warning restore 0169

		public virtual unsafe string PortalUrl {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBarcode']/method[@name='getPortalUrl' and count(parameter)=0]"
			[Register ("getPortalUrl", "()Ljava/lang/String;", "GetGetPortalUrlHandler")]
			get {
				const string __id = "getPortalUrl.()Ljava/lang/String;";

				// Dispatches like OnlineLongCode; GetString takes over the returned local
				// reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetShortCodeHandler ()
		{
			if (cb_getShortCode == null)
				cb_getShortCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetShortCode);
			return cb_getShortCode;
		}

		static IntPtr n_GetShortCode (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.BCBarcode __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCBarcode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ShortCode);
		}
#pragma warning restore 0169

		public virtual unsafe string ShortCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBarcode']/method[@name='getShortCode' and count(parameter)=0]"
			[Register ("getShortCode", "()Ljava/lang/String;", "GetGetShortCodeHandler")]
			get {
				const string __id = "getShortCode.()Ljava/lang/String;";

				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate GetHideUnreadMessagesBagdeHandler ()
		{
			if (cb_hideUnreadMessagesBagde == null)
				cb_hideUnreadMessagesBagde = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_HideUnreadMessagesBagde);
			return cb_hideUnreadMessagesBagde;
		}

		static void n_HideUnreadMessagesBagde (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.BCBarcode __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCBarcode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HideUnreadMessagesBagde ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBarcode']/method[@name='hideUnreadMessagesBagde' and count(parameter)=0]"
		[Register ("hideUnreadMessagesBagde", "()V", "GetHideUnreadMessagesBagdeHandler")]
		public virtual unsafe void HideUnreadMessagesBagde ()
		{
			const string __id = "hideUnreadMessagesBagde.()V";

			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning disable 0169
		static Delegate GetShowUnreadMessagesBadgeHandler ()
		{
			if (cb_showUnreadMessagesBadge == null)
				cb_showUnreadMessagesBadge = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShowUnreadMessagesBadge);
			return cb_showUnreadMessagesBadge;
		}

		static bool n_ShowUnreadMessagesBadge (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.BCBarcode __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCBarcode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed bool goes straight back to Java as the result of
			// showUnreadMessagesBadge.
			return __this.ShowUnreadMessagesBadge ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCBarcode']/method[@name='showUnreadMessagesBadge' and count(parameter)=0]"
		[Register ("showUnreadMessagesBadge", "()Z", "GetShowUnreadMessagesBadgeHandler")]
		public virtual unsafe bool ShowUnreadMessagesBadge ()
		{
			const string __id = "showUnreadMessagesBadge.()Z";

			// The ()Z signature makes this a boolean call; the value comes from the Java
			// implementation or from a managed override.
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		}

	}
}
