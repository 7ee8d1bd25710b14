/*
 * Connects two Java callback interfaces to managed code through invoker classes. Each class wraps
 * a Java object that implements the interface. A managed call on an interface method resolves the
 * Java method ID once against the object's runtime class, then forwards the call through
 * JNIEnv.CallVoidMethod. In the other direction, Java calls into a static n_ method, obtained as a
 * delegate from its Get...Handler method. That method finds the managed peer of the Java object
 * and calls the interface method on it. The constructor checks the handle and keeps a global class
 * reference until Dispose releases it, so every method-ID lookup depends on that order.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentPaymentCallback']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback", DoNotGenerateAcw=true)]
	internal class IBCUIIMainFragmentPaymentCallbackInvoker : global::Java.Lang.Object, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback {
		/// <summary>
		/// Binds the JNI name of the Java interface to this invoker type; java_class_ref,
		/// JniPeerMembers and ThresholdType all read from this one shared instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback", typeof (IBCUIIMainFragmentPaymentCallbackInvoker));

		/// <summary>
		/// Global reference to the runtime class of the wrapped Java object, not the interface
		/// class; every method ID in this class is looked up against it, and it stays valid until
		/// Dispose clears it.
		/// </summary>
		global::System.IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer registered for the handle, or creates one, via the generic
		/// Java.Lang.Object.GetObject; transfer says whether the caller's JNI reference is taken
		/// over or left alone.
		/// </summary>
		public static new global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback GetObject (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor argument list, so a handle whose Java object does not
		/// implement the interface fails with InvalidCastException before any peer state is set up;
		/// the message names the object's actual Java class.
		/// </summary>
		static global::System.IntPtr Validate (global::System.IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentPaymentCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and sets the field to zero, so a second Dispose call
		/// finds zero and does not delete it twice; the base class then releases the object handle
		/// itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != global::System.IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = global::System.IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first through the base call, then the constructor reads the object's class
		/// and keeps it as a global reference.
		/// </summary>
		public IBCUIIMainFragmentPaymentCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns only a local reference, which is valid just for the current
			// JNI frame, so it is promoted to a global one before being stored.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global copy exists; deleting it
			// frees its slot in the limited local reference table.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached, static, so one delegate is shared by every instance; while it stays in the field
		/// it cannot be garbage collected.
		/// </summary>
		static Delegate cb_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the wrapper delegate on first request and returns the cached one afterwards; the
		/// Action has three IntPtr parameters: the JNI environment, the Java this, and the one
		/// object argument.
		/// </summary>
		static Delegate GetDidReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_Handler ()
		{
			if (cb_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_ == null)
				cb_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_);
			return cb_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_;
		}

		/// <summary>
		/// Java-to-managed path: the references arrive from JNI for this call only, so
		/// DoNotTransfer keeps GetObject from taking ownership of them.
		/// </summary>
		static void n_DidReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_state)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// If Java passes null, native_state is zero and GetObject gives null; the ! on the
			// next line only silences the nullable warning and the null is passed on unchanged.
			global::AT.Teltevia.Sdk.Token.BCMerchantTokenState? state = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCMerchantTokenState> (native_state, JniHandleOwnership.DoNotTransfer);
			__this.DidReceiveMerchantTokenUpdate (state!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero means the method ID has not been looked up yet; the field is per instance because
		/// it is resolved against this instance's class_ref.
		/// </summary>
		IntPtr id_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_;
		/// <summary>
		/// Managed-to-Java path: the signature names one argument of the token state class and a
		/// void return, matching the single JValue built below.
		/// </summary>
		public unsafe void DidReceiveMerchantTokenUpdate (global::AT.Teltevia.Sdk.Token.BCMerchantTokenState state)
		{
			if (id_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_ == IntPtr.Zero)
				id_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_ = JNIEnv.GetMethodID (class_ref, "didReceiveMerchantTokenUpdate", "(Lat/teltevia/sdk/token/BCMerchantTokenState;)V");
			// One stack slot is enough for the single argument; the memory is freed on return,
			// after CallVoidMethod has used it.
			JValue* __args = stackalloc JValue [1];
			// JValue carries the Java handle of the managed state object, so the Java side gets
			// that same object.
			__args [0] = new JValue (state);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_didReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed confirmation request; it follows the same lazy
		/// pattern as the token-update handler.
		/// </summary>
		static Delegate cb_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_;
#pragma warning disable 0169
		/// <summary>
		/// Built once from n_DidRequestUserConfirmation...; later calls return the stored delegate.
		/// </summary>
		static Delegate GetDidRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_Handler ()
		{
			if (cb_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_ == null)
				cb_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_);
			return cb_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_;
		}

		/// <summary>
		/// Turns the raw transaction-type handle into its managed wrapper without taking ownership,
		/// then forwards it to the managed implementation.
		/// </summary>
		static void n_DidRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.BCTransactionType? type = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTransactionType> (native_type, JniHandleOwnership.DoNotTransfer);
			__this.DidRequestUserConfirmation (type!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily filled method ID for didRequestUserConfirmation; zero until the first managed
		/// call.
		/// </summary>
		IntPtr id_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_;
		/// <summary>
		/// Calls the Java method that takes one transaction-type object and returns nothing,
		/// passing the handle of type in a one-slot argument array.
		/// </summary>
		public unsafe void DidRequestUserConfirmation (global::AT.Teltevia.Sdk.Token.BCTransactionType type)
		{
			if (id_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_ == IntPtr.Zero)
				id_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_ = JNIEnv.GetMethodID (class_ref, "didRequestUserConfirmation", "(Lat/teltevia/sdk/token/BCTransactionType;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (type);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_didRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_, __args);
		}

		/// <summary>
		/// Cached delegate for failure notifications coming from Java with a card argument.
		/// </summary>
		static Delegate cb_paymentDidFail_Lat_teltevia_sdk_token_BCCard_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the three-pointer delegate around n_PaymentDidFail... on first use.
		/// </summary>
		static Delegate GetPaymentDidFail_Lat_teltevia_sdk_token_BCCard_Handler ()
		{
			if (cb_paymentDidFail_Lat_teltevia_sdk_token_BCCard_ == null)
				cb_paymentDidFail_Lat_teltevia_sdk_token_BCCard_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PaymentDidFail_Lat_teltevia_sdk_token_BCCard_);
			return cb_paymentDidFail_Lat_teltevia_sdk_token_BCCard_;
		}

		/// <summary>
		/// Resolves both the callback peer and the card peer with DoNotTransfer, because the
		/// references belong to the JNI call.
		/// </summary>
		static void n_PaymentDidFail_Lat_teltevia_sdk_token_BCCard_ (IntPtr jnienv, IntPtr native__this, IntPtr native_card)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.BCCard? card = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCard> (native_card, JniHandleOwnership.DoNotTransfer);
			__this.PaymentDidFail (card!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for paymentDidFail, resolved on first call.
		/// </summary>
		IntPtr id_paymentDidFail_Lat_teltevia_sdk_token_BCCard_;
		/// <summary>
		/// Sends a failure notice with the given card to the wrapped Java object; the signature
		/// takes one card object and returns void.
		/// </summary>
		public unsafe void PaymentDidFail (global::AT.Teltevia.Sdk.Token.BCCard card)
		{
			if (id_paymentDidFail_Lat_teltevia_sdk_token_BCCard_ == IntPtr.Zero)
				id_paymentDidFail_Lat_teltevia_sdk_token_BCCard_ = JNIEnv.GetMethodID (class_ref, "paymentDidFail", "(Lat/teltevia/sdk/token/BCCard;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (card);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_paymentDidFail_Lat_teltevia_sdk_token_BCCard_, __args);
		}

		/// <summary>
		/// Cached delegate for success notifications coming from Java.
		/// </summary>
		static Delegate cb_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy creation as the failure handler, wrapping n_PaymentDidSucceed....
		/// </summary>
		static Delegate GetPaymentDidSucceed_Lat_teltevia_sdk_token_BCCard_Handler ()
		{
			if (cb_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_ == null)
				cb_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PaymentDidSucceed_Lat_teltevia_sdk_token_BCCard_);
			return cb_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_;
		}

		/// <summary>
		/// Forwards a Java paymentDidSucceed call to the managed implementation with the card
		/// converted to its managed wrapper.
		/// </summary>
		static void n_PaymentDidSucceed_Lat_teltevia_sdk_token_BCCard_ (IntPtr jnienv, IntPtr native__this, IntPtr native_card)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.BCCard? card = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCard> (native_card, JniHandleOwnership.DoNotTransfer);
			__this.PaymentDidSucceed (card!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for paymentDidSucceed, looked up once per instance.
		/// </summary>
		IntPtr id_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_;
		/// <summary>
		/// Calls the Java paymentDidSucceed method with the card's handle as the only argument.
		/// </summary>
		public unsafe void PaymentDidSucceed (global::AT.Teltevia.Sdk.Token.BCCard card)
		{
			if (id_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_ == IntPtr.Zero)
				id_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_ = JNIEnv.GetMethodID (class_ref, "paymentDidSucceed", "(Lat/teltevia/sdk/token/BCCard;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (card);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_paymentDidSucceed_Lat_teltevia_sdk_token_BCCard_, __args);
		}

		/// <summary>
		/// Handle of the interface class itself, taken from _members; Validate uses it for the
		/// instance check, unlike class_ref, which is the concrete class.
		/// </summary>
		private static nint java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the runtime find the JNI type information for this invoker through the shared
		/// _members.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the base class the concrete runtime class rather than the interface class.
		/// </summary>
		protected override nint ThresholdClass {
			get { return this.class_ref; }
		}

		/// <summary>
		/// Reports this invoker type as the managed type for the peer.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/interface[@name='BCUIIMainFragmentStateCallback']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback", DoNotGenerateAcw=true)]
	internal class IBCUIIMainFragmentStateCallbackInvoker : global::Java.Lang.Object, global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback {
		/// <summary>
		/// Shared type binding for the state callback interface, used in the same way as in the
		/// payment invoker above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback", typeof (IBCUIIMainFragmentStateCallbackInvoker));

		/// <summary>
		/// Global reference to the wrapped object's concrete class; the method IDs below are
		/// resolved against it and Dispose releases it.
		/// </summary>
		global::System.IntPtr class_ref;

		/// <summary>
		/// Looks up or creates the managed peer for a raw handle through the generic GetObject,
		/// following the transfer mode given.
		/// </summary>
		public static new global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback GetObject (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (handle, transfer);
		}

		/// <summary>
		/// Rejects handles whose object does not implement the state callback interface, before the
		/// base constructor stores them.
		/// </summary>
		static global::System.IntPtr Validate (global::System.IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentStateCallback"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference at most once by zeroing it afterwards, then lets the base
		/// class release the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != global::System.IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = global::System.IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Same order as the other invoker: validate, read the class as a local reference, keep a
		/// global copy, then drop the local one.
		/// </summary>
		public IBCUIIMainFragmentStateCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for a callback with no arguments, so its Action takes only the
		/// environment and this pointers.
		/// </summary>
		static Delegate cb_onBluebuyStarted;
#pragma warning disable 0169
		/// <summary>
		/// Builds the two-pointer delegate around n_OnBluebuyStarted on first use and returns the
		/// same one after that.
		/// </summary>
		static Delegate GetOnBluebuyStartedHandler ()
		{
			if (cb_onBluebuyStarted == null)
				cb_onBluebuyStarted = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBluebuyStarted);
			return cb_onBluebuyStarted;
		}

		/// <summary>
		/// Only the peer needs resolving here because the Java method passes no arguments.
		/// </summary>
		static void n_OnBluebuyStarted (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnBluebuyStarted ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument onBluebuyStarted, filled on first call.
		/// </summary>
		IntPtr id_onBluebuyStarted;
		/// <summary>
		/// The signature ()V means no arguments and a void return, so CallVoidMethod is called
		/// without an argument array.
		/// </summary>
		public void OnBluebuyStarted ()
		{
			if (id_onBluebuyStarted == IntPtr.Zero)
				id_onBluebuyStarted = JNIEnv.GetMethodID (class_ref, "onBluebuyStarted", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBluebuyStarted);
		}

		/// <summary>
		/// Cached delegate for the stop notification coming from Java.
		/// </summary>
		static Delegate cb_onBluebuyStopped;
#pragma warning disable 0169
		static Delegate GetOnBluebuyStoppedHandler ()
		{
			if (cb_onBluebuyStopped == null)
				cb_onBluebuyStopped = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBluebuyStopped);
			return cb_onBluebuyStopped;
		}

		/// <summary>
		/// Forwards a Java onBluebuyStopped call to the managed peer.
		/// </summary>
		static void n_OnBluebuyStopped (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnBluebuyStopped ();
		}
#pragma warning restore 0169

		IntPtr id_onBluebuyStopped;
		/// <summary>
		/// Looks up onBluebuyStopped once, then calls it with no arguments.
		/// </summary>
		public void OnBluebuyStopped ()
		{
			if (id_onBluebuyStopped == IntPtr.Zero)
				id_onBluebuyStopped = JNIEnv.GetMethodID (class_ref, "onBluebuyStopped", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onBluebuyStopped);
		}

		/// <summary>
		/// Cached delegate for the flash-on notification.
		/// </summary>
		static Delegate cb_onCameraFlashActivated;
#pragma warning disable 0169
		static Delegate GetOnCameraFlashActivatedHandler ()
		{
			if (cb_onCameraFlashActivated == null)
				cb_onCameraFlashActivated = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCameraFlashActivated);
			return cb_onCameraFlashActivated;
		}

		/// <summary>
		/// Resolves the peer without taking ownership and calls OnCameraFlashActivated on it.
		/// </summary>
		static void n_OnCameraFlashActivated (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCameraFlashActivated ();
		}
#pragma warning restore 0169

		IntPtr id_onCameraFlashActivated;
		/// <summary>
		/// Calls the Java onCameraFlashActivated with no arguments, resolving the method ID on
		/// first use.
		/// </summary>
		public void OnCameraFlashActivated ()
		{
			if (id_onCameraFlashActivated == IntPtr.Zero)
				id_onCameraFlashActivated = JNIEnv.GetMethodID (class_ref, "onCameraFlashActivated", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCameraFlashActivated);
		}

		/// <summary>
		/// Cached delegate for the flash-off notification.
		/// </summary>
		static Delegate cb_onCameraFlashDeactivated;
#pragma warning disable 0169
		static Delegate GetOnCameraFlashDeactivatedHandler ()
		{
			if (cb_onCameraFlashDeactivated == null)
				cb_onCameraFlashDeactivated = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCameraFlashDeactivated);
			return cb_onCameraFlashDeactivated;
		}

		/// <summary>
		/// Forwards a Java onCameraFlashDeactivated call to the managed peer.
		/// </summary>
		static void n_OnCameraFlashDeactivated (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCameraFlashDeactivated ();
		}
#pragma warning restore 0169

		IntPtr id_onCameraFlashDeactivated;
		/// <summary>
		/// Calls the Java onCameraFlashDeactivated, looking up its ID the first time.
		/// </summary>
		public void OnCameraFlashDeactivated ()
		{
			if (id_onCameraFlashDeactivated == IntPtr.Zero)
				id_onCameraFlashDeactivated = JNIEnv.GetMethodID (class_ref, "onCameraFlashDeactivated", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCameraFlashDeactivated);
		}

		/// <summary>
		/// Cached delegate for the last-card-deleted notification.
		/// </summary>
		static Delegate cb_onLastCardDeleted;
#pragma warning disable 0169
		static Delegate GetOnLastCardDeletedHandler ()
		{
			if (cb_onLastCardDeleted == null)
				cb_onLastCardDeleted = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnLastCardDeleted);
			return cb_onLastCardDeleted;
		}

		/// <summary>
		/// Forwards a Java onLastCardDeleted call to the managed peer.
		/// </summary>
		static void n_OnLastCardDeleted (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnLastCardDeleted ();
		}
#pragma warning restore 0169

		IntPtr id_onLastCardDeleted;
		/// <summary>
		/// Calls the Java onLastCardDeleted with no arguments.
		/// </summary>
		public void OnLastCardDeleted ()
		{
			if (id_onLastCardDeleted == IntPtr.Zero)
				id_onLastCardDeleted = JNIEnv.GetMethodID (class_ref, "onLastCardDeleted", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onLastCardDeleted);
		}

		/// <summary>
		/// Cached delegate for onboarding completion; unlike the neighbouring handlers it carries a
		/// card, so the Action has three pointers.
		/// </summary>
		static Delegate cb_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_;
#pragma warning disable 0169
		static Delegate GetOnOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_Handler ()
		{
			if (cb_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_ == null)
				cb_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_);
			return cb_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_;
		}

		/// <summary>
		/// Converts the card handle without taking ownership; a null card from Java arrives here as
		/// null.
		/// </summary>
		static void n_OnOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_ (IntPtr jnienv, IntPtr native__this, IntPtr native_card)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.BCCard? card = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCard> (native_card, JniHandleOwnership.DoNotTransfer);
			__this.OnOnboardingCompleted (card!);
		}
#pragma warning restore 0169

		IntPtr id_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_;
		/// <summary>
		/// Passes the card's handle as the single argument of onOnboardingCompleted, whose
		/// signature takes one card object.
		/// </summary>
		public unsafe void OnOnboardingCompleted (global::AT.Teltevia.Sdk.Token.BCCard card)
		{
			if (id_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_ == IntPtr.Zero)
				id_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_ = JNIEnv.GetMethodID (class_ref, "onOnboardingCompleted", "(Lat/teltevia/sdk/token/BCCard;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (card);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_, __args);
		}

		/// <summary>
		/// Cached delegate for the onboarding-start notification, which carries no arguments.
		/// </summary>
		static Delegate cb_onOnboardingStarted;
#pragma warning disable 0169
		static Delegate GetOnOnboardingStartedHandler ()
		{
			if (cb_onOnboardingStarted == null)
				cb_onOnboardingStarted = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnOnboardingStarted);
			return cb_onOnboardingStarted;
		}

		/// <summary>
		/// Forwards a Java onOnboardingStarted call to the managed peer.
		/// </summary>
		static void n_OnOnboardingStarted (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnOnboardingStarted ();
		}
#pragma warning restore 0169

		IntPtr id_onOnboardingStarted;
		/// <summary>
		/// Calls the Java onOnboardingStarted, resolving its method ID the first time.
		/// </summary>
		public void OnOnboardingStarted ()
		{
			if (id_onOnboardingStarted == IntPtr.Zero)
				id_onOnboardingStarted = JNIEnv.GetMethodID (class_ref, "onOnboardingStarted", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onOnboardingStarted);
		}

		/// <summary>
		/// Cached delegate for payment confirmation, which passes a card from Java.
		/// </summary>
		static Delegate cb_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_;
#pragma warning disable 0169
		static Delegate GetOnPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_Handler ()
		{
			if (cb_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_ == null)
				cb_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_);
			return cb_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_;
		}

		/// <summary>
		/// Resolves the peer and the card, then calls OnPaymentConfirmed with the card, which may
		/// be null.
		/// </summary>
		static void n_OnPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_ (IntPtr jnienv, IntPtr native__this, IntPtr native_card)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.BCCard? card = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCard> (native_card, JniHandleOwnership.DoNotTransfer);
			__this.OnPaymentConfirmed (card!);
		}
#pragma warning restore 0169

		IntPtr id_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_;
		/// <summary>
		/// Calls the Java onPaymentConfirmed with the card's handle in a one-slot argument array.
		/// </summary>
		public unsafe void OnPaymentConfirmed (global::AT.Teltevia.Sdk.Token.BCCard card)
		{
			if (id_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_ == IntPtr.Zero)
				id_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_ = JNIEnv.GetMethodID (class_ref, "onPaymentConfirmed", "(Lat/teltevia/sdk/token/BCCard;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (card);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_, __args);
		}

		/// <summary>
		/// Cached delegate for the scan-view-closed notification.
		/// </summary>
		static Delegate cb_onQrCodeScanViewClosed;
#pragma warning disable 0169
		static Delegate GetOnQrCodeScanViewClosedHandler ()
		{
			if (cb_onQrCodeScanViewClosed == null)
				cb_onQrCodeScanViewClosed = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnQrCodeScanViewClosed);
			return cb_onQrCodeScanViewClosed;
		}

		/// <summary>
		/// Forwards a Java onQrCodeScanViewClosed call to the managed peer.
		/// </summary>
		static void n_OnQrCodeScanViewClosed (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnQrCodeScanViewClosed ();
		}
#pragma warning restore 0169

		IntPtr id_onQrCodeScanViewClosed;
		/// <summary>
		/// Calls the Java onQrCodeScanViewClosed with no arguments.
		/// </summary>
		public void OnQrCodeScanViewClosed ()
		{
			if (id_onQrCodeScanViewClosed == IntPtr.Zero)
				id_onQrCodeScanViewClosed = JNIEnv.GetMethodID (class_ref, "onQrCodeScanViewClosed", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onQrCodeScanViewClosed);
		}

		/// <summary>
		/// Cached delegate for the scan-view-opened notification.
		/// </summary>
		static Delegate cb_onQrCodeScanViewOpened;
#pragma warning disable 0169
		static Delegate GetOnQrCodeScanViewOpenedHandler ()
		{
			if (cb_onQrCodeScanViewOpened == null)
				cb_onQrCodeScanViewOpened = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnQrCodeScanViewOpened);
			return cb_onQrCodeScanViewOpened;
		}

		/// <summary>
		/// Forwards a Java onQrCodeScanViewOpened call to the managed peer.
		/// </summary>
		static void n_OnQrCodeScanViewOpened (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnQrCodeScanViewOpened ();
		}
#pragma warning restore 0169

		IntPtr id_onQrCodeScanViewOpened;
		/// <summary>
		/// Calls the Java onQrCodeScanViewOpened, looking up the method ID on first use.
		/// </summary>
		public void OnQrCodeScanViewOpened ()
		{
			if (id_onQrCodeScanViewOpened == IntPtr.Zero)
				id_onQrCodeScanViewOpened = JNIEnv.GetMethodID (class_ref, "onQrCodeScanViewOpened", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onQrCodeScanViewOpened);
		}

		/// <summary>
		/// Cached delegate for the scan result, which carries a card from Java.
		/// </summary>
		static Delegate cb_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_;
#pragma warning disable 0169
		static Delegate GetOnQrCodeScanned_Lat_teltevia_sdk_token_BCCard_Handler ()
		{
			if (cb_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_ == null)
				cb_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnQrCodeScanned_Lat_teltevia_sdk_token_BCCard_);
			return cb_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_;
		}

		/// <summary>
		/// Converts the scanned card handle without taking ownership and passes it to
		/// OnQrCodeScanned.
		/// </summary>
		static void n_OnQrCodeScanned_Lat_teltevia_sdk_token_BCCard_ (IntPtr jnienv, IntPtr native__this, IntPtr native_card)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.BCCard? card = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCard> (native_card, JniHandleOwnership.DoNotTransfer);
			__this.OnQrCodeScanned (card!);
		}
#pragma warning restore 0169

		IntPtr id_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_;
		/// <summary>
		/// Sends the card's handle to the Java onQrCodeScanned as its only argument.
		/// </summary>
		public unsafe void OnQrCodeScanned (global::AT.Teltevia.Sdk.Token.BCCard card)
		{
			if (id_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_ == IntPtr.Zero)
				id_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_ = JNIEnv.GetMethodID (class_ref, "onQrCodeScanned", "(Lat/teltevia/sdk/token/BCCard;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (card);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onQrCodeScanned_Lat_teltevia_sdk_token_BCCard_, __args);
		}

		/// <summary>
		/// Handle of the state callback interface class from _members; only Validate's instance
		/// check reads it.
		/// </summary>
		private static nint java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Exposes the shared _members so the runtime can find this invoker's JNI type information.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the concrete runtime class held in class_ref, not the interface class.
		/// </summary>
		protected override nint ThresholdClass {
			get { return this.class_ref; }
		}

		/// <summary>
		/// Names this invoker as the managed type of the peer.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
