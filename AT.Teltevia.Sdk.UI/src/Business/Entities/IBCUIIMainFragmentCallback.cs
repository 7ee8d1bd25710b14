/*
 * Lets managed code and Java exchange main-fragment callbacks: reading sound and vibration flags,
 * reporting errors, delivering notifications, resetting, and overriding or resetting navigation.
 * The interface's Register attributes map each member to a Java method signature and to a handler
 * factory in the invoker class. When Java calls a managed implementation, the runtime asks a
 * Get...Handler method for a cached delegate; its n_ method converts the JNI arguments to managed
 * values and calls the interface member. When managed code holds a Java implementation, the
 * invoker wraps its handle and calls the Java method through a method ID that is looked up once
 * per instance and cached in an id_ field.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']"
	[Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker")]
	public interface IBCUIIMainFragmentCallback : IJavaObject {
		/// <summary>
		/// Each Register attribute's third argument names the handler method and the assembly
		/// (BCUI) where the runtime finds the native callback for that member. Renaming a handler
		/// in the invoker class therefore requires changing the matching string here.
		/// </summary>
		bool IsSound {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']/method[@name='isSound' and count(parameter)=0]"
			[Register ("isSound", "()Z", "GetIsSoundHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")] get;
		}

		bool IsVibration {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']/method[@name='isVibration' and count(parameter)=0]"
			[Register ("isVibration", "()Z", "GetIsVibrationHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OnError (global::Java.Lang.Exception exception);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']/method[@name='onReceiveNotification' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean'] and parameter[5][@type='at.teltevia.sdk.token.BCNotificationType']]"
		[Register ("onReceiveNotification", "(JLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCNotificationType;)V", "GetOnReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OnReceiveNotification (long identifier, string title, string message, bool isError, global::AT.Teltevia.Sdk.Token.BCNotificationType notificationType);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']/method[@name='onReset' and count(parameter)=0]"
		[Register ("onReset", "()V", "GetOnResetHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OnReset ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']/method[@name='overrideNavigation' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.ui.business.entities.BCUIINavigationItem'] and parameter[3][@type='at.teltevia.sdk.ui.business.entities.BCUIINavigationItem']]"
		[Register ("overrideNavigation", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;)V", "GetOverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OverrideNavigation (string title, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem leftItem, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem rightItem);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentCallback']/method[@name='resetNavigation' and count(parameter)=0]"
		[Register ("resetNavigation", "()V", "GetResetNavigationHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void ResetNavigation ();

	}

	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback", DoNotGenerateAcw=true)]
	internal class IBCUIIMainFragmentCallbackInvoker : global::Java.Lang.Object, IBCUIIMainFragmentCallback {

		/// <summary>
		/// Bound to the interface type, not to the object's runtime class. Its class reference is
		/// used only for the instance check in Validate; method lookups use the per-instance
		/// class_ref.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback", typeof (IBCUIIMainFragmentCallbackInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the wrapped object's own runtime class, held in class_ref, rather than the
		/// interface class in _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, set in the constructor and
		/// released in Dispose. Every GetMethodID call below resolves against it, so it must be
		/// nonzero before any member is invoked.
		/// </summary>
		IntPtr class_ref;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "Generated API stub.")]
		public static IBCUIIMainFragmentCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			// Resolves the handle to a managed object of the interface type; transfer says who
			// owns the reference.
			return global::Java.Lang.Object.GetObject<IBCUIIMainFragmentCallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base constructor call, so a handle to an object that does not
			// implement the Java interface is rejected before any wrapper state is set up. The
			// InvalidCastException message names the object's actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// This instance owns the global class reference, so Dispose deletes it and zeroes it.
			// The zero check makes a second Dispose call skip the delete. The base class then
			// releases the object handle.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBCUIIMainFragmentCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference kept in class_ref, and the local one is
			// deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed isSound path. It is static, so it is created
		/// once for all instances, the first time the runtime asks for it.
		/// </summary>
		static Delegate cb_isSound;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on IsSound; the runtime calls it when registering a
		/// managed implementation's native method. JNINativeWrapper.CreateDelegate wraps n_IsSound
		/// for use across the JNI boundary.
		/// </summary>
		static Delegate GetIsSoundHandler ()
		{
			if (cb_isSound == null)
				cb_isSound = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsSound);
			return cb_isSound;
		}

		/// <summary>
		/// The entry point Java reaches. It finds the managed object behind native__this without
		/// taking ownership (DoNotTransfer), because that reference belongs to the calling JNI
		/// frame, and returns the object's IsSound value.
		/// </summary>
		static bool n_IsSound (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsSound;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance after the first lookup; zero means it has not been looked
		/// up yet. It is resolved on class_ref, so it matches this object's class.
		/// </summary>
		IntPtr id_isSound;
		public bool IsSound {
			get {
				if (id_isSound == IntPtr.Zero)
					id_isSound = JNIEnv.GetMethodID (class_ref, "isSound", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isSound);
			}
		}

		static Delegate cb_isVibration;
#pragma warning disable 0169
		/// <summary>
		/// Same pattern as isSound: a cached static delegate and a callback that reads IsVibration
		/// from the managed object.
		/// </summary>
		static Delegate GetIsVibrationHandler ()
		{
			if (cb_isVibration == null)
				cb_isVibration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVibration);
			return cb_isVibration;
		}

		static bool n_IsVibration (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsVibration;
		}
#pragma warning restore 0169

		IntPtr id_isVibration;
		public bool IsVibration {
			get {
				if (id_isVibration == IntPtr.Zero)
					id_isVibration = JNIEnv.GetMethodID (class_ref, "isVibration", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isVibration);
			}
		}

		static Delegate cb_onError_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetOnError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onError_Ljava_lang_Exception_ == null)
				cb_onError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Ljava_lang_Exception_);
			return cb_onError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Converts native_exception into a managed Java.Lang.Exception wrapper without owning the
		/// reference. The null-forgiving operator only silences nullable warnings and performs no
		/// null check.
		/// </summary>
		static void n_OnError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_exception)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_exception, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0);
		}
#pragma warning restore 0169

		IntPtr id_onError_Ljava_lang_Exception_;
		public unsafe void OnError (global::Java.Lang.Exception exception)
		{
			if (id_onError_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/Exception;)V");
			JValue* __args = stackalloc JValue [1];
			// The exception is passed by its Throwable handle; null becomes a Java null reference.
			__args [0] = new JValue (exception == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) exception).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onError_Ljava_lang_Exception_, __args);
		}

		static Delegate cb_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_;
#pragma warning disable 0169
		static Delegate GetOnReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_Handler ()
		{
			if (cb_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_ == null)
				cb_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr, IntPtr, bool, IntPtr>) n_OnReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_);
			return cb_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_;
		}

		/// <summary>
		/// The string arguments arrive as references owned by the caller, so they are converted
		/// with DoNotTransfer and not deleted here. identifier and isError are primitives and pass
		/// straight through. For example, a Java call with identifier 7 and title "Hi" reaches the
		/// managed method as 7 and the managed string "Hi".
		/// </summary>
		static void n_OnReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_ (IntPtr jnienv, IntPtr native__this, long identifier, IntPtr native_title, IntPtr native_message, bool isError, IntPtr native_notificationType)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			string? p2 = JNIEnv.GetString (native_message, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.BCNotificationType p4 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCNotificationType> (native_notificationType, JniHandleOwnership.DoNotTransfer)!;
			__this.OnReceiveNotification (identifier, p1, p2, isError, p4);
		}
#pragma warning restore 0169

		IntPtr id_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_;
		public unsafe void OnReceiveNotification (long identifier, string title, string message, bool isError, global::AT.Teltevia.Sdk.Token.BCNotificationType notificationType)
		{
			if (id_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_ == IntPtr.Zero)
				id_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_ = JNIEnv.GetMethodID (class_ref, "onReceiveNotification", "(JLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCNotificationType;)V");
			// Managed-to-Java direction: title and message become new Java local references. The
			// notification type is passed by its existing handle, or as a null reference when it
			// is null.
			IntPtr native_title = JNIEnv.NewString (title);
			IntPtr native_message = JNIEnv.NewString (message);
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (identifier);
			__args [1] = new JValue (native_title);
			__args [2] = new JValue (native_message);
			__args [3] = new JValue (isError);
			__args [4] = new JValue (notificationType == null ? IntPtr.Zero : ((global::Java.Lang.Object) notificationType).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_, __args);
			// Both string references are deleted once CallVoidMethod has returned, since Java no
			// longer needs them after the call.
			JNIEnv.DeleteLocalRef (native_title);
			JNIEnv.DeleteLocalRef (native_message);
		}

		static Delegate cb_onReset;
#pragma warning disable 0169
		static Delegate GetOnResetHandler ()
		{
			if (cb_onReset == null)
				cb_onReset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnReset);
			return cb_onReset;
		}

		static void n_OnReset (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed implementation without taking ownership of native__this and
			// forwards the call with no arguments.
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnReset ();
		}
#pragma warning restore 0169

		IntPtr id_onReset;
		public void OnReset ()
		{
			if (id_onReset == IntPtr.Zero)
				id_onReset = JNIEnv.GetMethodID (class_ref, "onReset", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onReset);
		}

		static Delegate cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_;
#pragma warning disable 0169
		static Delegate GetOverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Handler ()
		{
			if (cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ == null)
				cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_);
			return cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_;
		}

		static void n_OverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title, IntPtr native_leftItem, IntPtr native_rightItem)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string? p0 = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			// The left and right items are wrapped without ownership, so the Java caller keeps its
			// references. The title is converted to a managed string the same way.
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem? p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem> (native_leftItem, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem? p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem> (native_rightItem, JniHandleOwnership.DoNotTransfer);
			__this.OverrideNavigation (p0!, p1!, p2);
		}
#pragma warning restore 0169

		IntPtr id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_;
		public unsafe void OverrideNavigation (string title, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem leftItem, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem rightItem)
		{
			if (id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ == IntPtr.Zero)
				id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ = JNIEnv.GetMethodID (class_ref, "overrideNavigation", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;)V");
			// Only the title needs a new Java string. The two items already have handles and are
			// passed as they are, with null turned into a Java null reference. The title's local
			// reference is deleted after the call returns.
			IntPtr native_title = JNIEnv.NewString (title);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_title);
			__args [1] = new JValue (leftItem == null ? IntPtr.Zero : leftItem.Handle);
			__args [2] = new JValue (rightItem == null ? IntPtr.Zero : rightItem.Handle);
			JNIEnv.CallVoidMethod (Handle, id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_, __args);
			JNIEnv.DeleteLocalRef (native_title);
		}

		static Delegate cb_resetNavigation;
#pragma warning disable 0169
		static Delegate GetResetNavigationHandler ()
		{
			if (cb_resetNavigation == null)
				cb_resetNavigation = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetNavigation);
			return cb_resetNavigation;
		}

		static void n_ResetNavigation (IntPtr jnienv, IntPtr native__this)
		{
			// Forwards resetNavigation from Java to the managed implementation found behind
			// native__this, without taking ownership of the reference.
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetNavigation ();
		}
#pragma warning restore 0169

		IntPtr id_resetNavigation;
		public void ResetNavigation ()
		{
			if (id_resetNavigation == IntPtr.Zero)
				id_resetNavigation = JNIEnv.GetMethodID (class_ref, "resetNavigation", "()V");
			// resetNavigation takes no arguments, so no argument buffer or local references are
			// needed.
			JNIEnv.CallVoidMethod (Handle, id_resetNavigation);
		}

	}
}
