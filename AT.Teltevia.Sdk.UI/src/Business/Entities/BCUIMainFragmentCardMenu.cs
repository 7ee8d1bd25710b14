/*
 * Lets managed code call Java objects that implement the card menu and custom menu item
 * interfaces, and lets Java call managed implementations of them. Each invoker checks on
 * construction that the handle is an instance of its Java interface. It keeps a global reference
 * to the object's own class and resolves each Java method ID on that class on first use. The
 * static n_ handlers work the other way: Java calls them, they find the managed peer for the Java
 * this, and they forward the converted arguments.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities
{
	/// <summary>
	/// DoNotGenerateAcw stops a Java counterpart class from being created for this wrapper, because
	/// it only wraps Java objects that already exist.
	/// </summary>
	[Register ("at/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu", DoNotGenerateAcw = true)]
	internal class IBCUIMainFragmentCardMenuInvoker : global::Java.Lang.Object, IBCUIMainFragmentCardMenu {

		/// <summary>
		/// Describes the Java interface type. Its class reference is used only by Validate, while
		/// method IDs come from each object's own class held in class_ref.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu", typeof (IBCUIMainFragmentCardMenuInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IBCUIMainFragmentCardMenu? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IBCUIMainFragmentCardMenu> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so an object that does not implement
		/// the interface is rejected with an InvalidCastException that names its real Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.business.entities.BCUIMainFragmentCardMenu"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after deletion lets a second Dispose skip DeleteGlobalRef instead
			// of freeing the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBCUIMainFragmentCardMenuInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current native
			// frame. It is promoted to a global reference that lives as long as this wrapper, and
			// the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Reached only by name, through the connector string in the interface's Register
		/// attribute. The wrapped delegate is built on the first request, and the cached one is
		/// returned after that.
		/// </summary>
		static Delegate GetShowCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_Handler ()
		{
			if (cb_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_ is null)
				cb_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ShowCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_);
			return cb_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_;
		}

		/// <summary>
		/// Called from Java when a managed class implements the interface. The references belong to
		/// the Java caller, hence DoNotTransfer, and the converted card menu and string are passed
		/// to the managed peer of native__this.
		/// </summary>
		static void n_ShowCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cardMenu, IntPtr native_cardId)
		{
			var __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenu> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var cardMenu = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Token.BCCardMenu> (native_cardMenu, JniHandleOwnership.DoNotTransfer)!;
			var cardId = JNIEnv.GetString (native_cardId, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowCardMenu (cardMenu, cardId);
		}
#pragma warning restore 0169

		IntPtr id_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_;
		public unsafe void ShowCardMenu (AT.Teltevia.Sdk.Token.BCCardMenu? cardMenu, string? cardId)
		{
			// Resolved once per instance. The descriptor must match the Java method exactly, here
			// one BCCardMenu and one String returning void, or the lookup fails.
			if (id_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_ == IntPtr.Zero)
				id_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "showCardMenu", "(Lat/teltevia/sdk/token/BCCardMenu;Ljava/lang/String;)V");
			// NewString creates a local reference that this method owns and deletes after the
			// call, while the card menu handle is only borrowed from its wrapper and is left
			// alone.
			IntPtr native_cardId = JNIEnv.NewString (cardId);
			JValue* __args = stackalloc JValue [2];
			// The slots follow descriptor order, and a null card menu becomes a zero handle, which
			// Java receives as null.
			__args [0] = new JValue ((cardMenu == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cardMenu).Handle);
			__args [1] = new JValue (native_cardId);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_showCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_cardId);
		}

	}

	/// <summary>
	/// Uses the same construction, validation and disposal as the card menu invoker, for an object
	/// that supplies extra card and wallet menu entries.
	/// </summary>
	[Register ("at/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems", DoNotGenerateAcw = true)]
	internal class IBCUIMainFragmentCardMenuCustomItemsInvoker : global::Java.Lang.Object, IBCUIMainFragmentCardMenuCustomItems {

		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems", typeof (IBCUIMainFragmentCardMenuCustomItemsInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IBCUIMainFragmentCardMenuCustomItems? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IBCUIMainFragmentCardMenuCustomItems> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.business.entities.BCUIMainFragmentCardMenuCustomItems"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBCUIMainFragmentCardMenuCustomItemsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_customCardItemsForCard;
#pragma warning disable 0169
		static Delegate GetCustomCardItemsForCardHandler ()
		{
			if (cb_customCardItemsForCard is null)
				cb_customCardItemsForCard = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CustomCardItemsForCard);
			return cb_customCardItemsForCard;
		}

		/// <summary>
		/// Java expects a java.util.List, so the managed list is converted to a new local reference
		/// that is handed back to the Java caller.
		/// </summary>
		static IntPtr n_CustomCardItemsForCard (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem>.ToLocalJniHandle (__this.CustomCardItemsForCard ());
		}
#pragma warning restore 0169

		IntPtr id_customCardItemsForCard;
		public unsafe global::System.Collections.Generic.IList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem> CustomCardItemsForCard ()
		{
			if (id_customCardItemsForCard == IntPtr.Zero)
				id_customCardItemsForCard = JNIEnv.GetMethodID (class_ref, "customCardItemsForCard", "()Ljava/util/List;");
			// TransferLocalRef gives the returned local reference to the list wrapper, so it is
			// not deleted here.
			return JavaList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_customCardItemsForCard), JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate? cb_customWalletItems;
#pragma warning disable 0169
		static Delegate GetCustomWalletItemsHandler ()
		{
			if (cb_customWalletItems is null)
				cb_customWalletItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CustomWalletItems);
			return cb_customWalletItems;
		}

		static IntPtr n_CustomWalletItems (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItems> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem>.ToLocalJniHandle (__this.CustomWalletItems ());
		}
#pragma warning restore 0169

		IntPtr id_customWalletItems;
		public unsafe global::System.Collections.Generic.IList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem> CustomWalletItems ()
		{
			// The descriptor ()Ljava/util/List; means no arguments and a list result, the same
			// shape as customCardItemsForCard.
			if (id_customWalletItems == IntPtr.Zero)
				id_customWalletItems = JNIEnv.GetMethodID (class_ref, "customWalletItems", "()Ljava/util/List;");
			return JavaList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_customWalletItems), JniHandleOwnership.TransferLocalRef)!;
		}

	}
}
