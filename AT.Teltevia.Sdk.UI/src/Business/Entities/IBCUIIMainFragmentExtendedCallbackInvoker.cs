/*
 * Wraps a Java object that implements the SDK's main-fragment callback so managed code can call
 * it, and routes calls made from Java back to a managed implementation. Each callback has two
 * halves. A static n_ method, reached through a cached delegate, turns JNI handles into managed
 * values and forwards them to the interface method. An instance method converts managed values
 * into JNI arguments and calls the Java method through a method ID it looks up once. Every
 * instance method depends on class_ref, which the constructor fills and Dispose releases, so none
 * of them may run after disposal.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace AT.Teltevia.Sdk.UI.Business.Entities {
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback", DoNotGenerateAcw=true)]
	internal class IBCUIIMainFragmentExtendedCallbackInvoker : global::Java.Lang.Object, IBCUIIMainFragmentExtendedCallback {

		/// <summary>
		/// Binds the Java interface name to this managed type. The class handle it resolves is the
		/// interface itself, which only Validate uses; method lookups use the object's own class
		/// held in class_ref.
		/// </summary>
		static readonly   JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback", typeof (IBCUIIMainFragmentExtendedCallbackInvoker));

		/// <summary>
		/// Handle of the Java interface class, resolved through the peer members and used for the
		/// instance check in Validate.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete runtime class of the wrapped object, captured by the constructor in
		/// class_ref, rather than the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class. Every method ID below is
		/// resolved against it, and it stays valid until Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed wrapper for a Java handle; transfer decides whether the wrapper
		/// takes over the caller's reference.
		/// </summary>
		public static IBCUIIMainFragmentExtendedCallback GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IBCUIIMainFragmentExtendedCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor sees the handle. An object that does not implement the
		/// Java interface therefore fails here with an InvalidCastException naming its real class,
		/// instead of producing a wrapper whose method calls would fail later.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentExtendedCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the class reference before the base disposes the object handle. The field is
		/// then zeroed so a repeated Dispose does not delete the same global reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBCUIIMainFragmentExtendedCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that lives only in the current JNI frame.
			// It is promoted to a global reference for class_ref, and the local one is freed at
			// once to keep the local reference table small.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

	/// <summary>
	/// Delegate for Java-to-managed calls of paymentDidFail, created on the first request and
	/// reused afterwards.
	/// </summary>
	static Delegate cb_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Builds the delegate only while the field is still null. The Action type lists the JNI
	/// environment, the Java this, the int amount and three string handles, in signature order.
	/// </summary>
	static Delegate GetPaymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
	{
		if (cb_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
			cb_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr, IntPtr, IntPtr>) n_PaymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_);
		return cb_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
	}

	/// <summary>
	/// Entry point when Java invokes paymentDidFail on an object backed by managed code. It finds
	/// the managed instance for native__this and copies each Java string into a .NET string without
	/// taking ownership, because the handles belong to the JNI caller. It then forwards all four
	/// values unchanged.
	/// </summary>
	static void n_PaymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, int amount, IntPtr native_currencyCode, IntPtr native_currencySymbol, IntPtr native_merchant)
	{
		global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		string currencyCode = JNIEnv.GetString (native_currencyCode, JniHandleOwnership.DoNotTransfer);
		string currencySymbol = JNIEnv.GetString (native_currencySymbol, JniHandleOwnership.DoNotTransfer);
		string merchant = JNIEnv.GetString (native_merchant, JniHandleOwnership.DoNotTransfer);
		__this.PaymentDidFail (amount, currencyCode, currencySymbol, merchant);
	}
#pragma warning restore 0169

	/// <summary>
	/// Method ID cached per instance after the first call; zero means it has not been looked up
	/// yet.
	/// </summary>
	IntPtr id_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
	public unsafe void PaymentDidFail (int amount, string currencyCode, string currencySymbol, string merchant)
	{
		if (id_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
			id_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "paymentDidFail", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		// Each NewString creates a local reference that this method owns and must free after the
		// call.
		IntPtr native_currencyCode = JNIEnv.NewString (currencyCode);
		IntPtr native_currencySymbol = JNIEnv.NewString (currencySymbol);
		IntPtr native_merchant = JNIEnv.NewString (merchant);
		// Argument slots follow the signature order, so amount goes in slot 0 and the strings in
		// slots 1 to 3.
		JValue* __args = stackalloc JValue [4];
		__args [0] = new JValue (amount);
		__args [1] = new JValue (native_currencyCode);
		__args [2] = new JValue (native_currencySymbol);
		__args [3] = new JValue (native_merchant);
		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_paymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_, __args);
		// Frees the three local string references after Java returns, so repeated calls do not
		// exhaust the local reference table.
		JNIEnv.DeleteLocalRef (native_currencyCode);
		JNIEnv.DeleteLocalRef (native_currencySymbol);
		JNIEnv.DeleteLocalRef (native_merchant);
	}

	/// <summary>
	/// Same lazy caching as the failure delegate, here for paymentDidSucceed.
	/// </summary>
	static Delegate cb_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetPaymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
	{
		if (cb_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
			cb_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr, IntPtr, IntPtr>) n_PaymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_);
		return cb_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
	}

	/// <summary>
	/// Mirrors the failure entry point: it resolves the managed instance, copies the three strings
	/// without taking ownership, and forwards them with the amount to PaymentDidSucceed.
	/// </summary>
	static void n_PaymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, int amount, IntPtr native_currencyCode, IntPtr native_currencySymbol, IntPtr native_merchant)
	{
		global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		string currencyCode = JNIEnv.GetString (native_currencyCode, JniHandleOwnership.DoNotTransfer);
		string currencySymbol = JNIEnv.GetString (native_currencySymbol, JniHandleOwnership.DoNotTransfer);
		string merchant = JNIEnv.GetString (native_merchant, JniHandleOwnership.DoNotTransfer);
		__this.PaymentDidSucceed (amount, currencyCode, currencySymbol, merchant);
	}
#pragma warning restore 0169

	IntPtr id_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
	/// <summary>
	/// Same marshalling as PaymentDidFail but calls paymentDidSucceed. The argument layout and
	/// cleanup are identical, so a change to one should be made to both.
	/// </summary>
	public unsafe void PaymentDidSucceed (int amount, string currencyCode, string currencySymbol, string merchant)
	{
		if (id_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
			id_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "paymentDidSucceed", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		IntPtr native_currencyCode = JNIEnv.NewString (currencyCode);
		IntPtr native_currencySymbol = JNIEnv.NewString (currencySymbol);
		IntPtr native_merchant = JNIEnv.NewString (merchant);
		JValue* __args = stackalloc JValue [4];
		__args [0] = new JValue (amount);
		__args [1] = new JValue (native_currencyCode);
		__args [2] = new JValue (native_currencySymbol);
		__args [3] = new JValue (native_merchant);
		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_paymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_, __args);
		JNIEnv.DeleteLocalRef (native_currencyCode);
		JNIEnv.DeleteLocalRef (native_currencySymbol);
		JNIEnv.DeleteLocalRef (native_merchant);
	}

	/// <summary>
	/// Cached delegate for requestPaymentConfirmation, whose Java signature adds a boolean and two
	/// Kotlin function objects after the payment fields.
	/// </summary>
	static Delegate cb_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_;
#pragma warning disable 0169
	static Delegate GetRequestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_Handler ()
	{
		if (cb_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_ == null)
			cb_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr, IntPtr, IntPtr, bool, IntPtr, IntPtr>) n_RequestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_);
		return cb_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_;
	}

	/// <summary>
	/// Besides copying the strings, it wraps the accepted and denied handles as IFunction1 and
	/// IFunction0, so the managed implementation can answer the confirmation by invoking one of
	/// them. acceptsTips already arrives as a bool.
	/// </summary>
	static void n_RequestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_ (IntPtr jnienv, IntPtr native__this, int amount, IntPtr native_currencyCode, IntPtr native_currencySymbol, IntPtr native_merchant, bool acceptsTips, IntPtr native_accepted, IntPtr native_denied)
	{
		global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		string currencyCode = JNIEnv.GetString (native_currencyCode, JniHandleOwnership.DoNotTransfer);
		string currencySymbol = JNIEnv.GetString (native_currencySymbol, JniHandleOwnership.DoNotTransfer);
		string merchant = JNIEnv.GetString (native_merchant, JniHandleOwnership.DoNotTransfer);
		global::Kotlin.Jvm.Functions.IFunction1 accepted = global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Functions.IFunction1> (native_accepted, JniHandleOwnership.DoNotTransfer);
		global::Kotlin.Jvm.Functions.IFunction0 denied = global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Functions.IFunction0> (native_denied, JniHandleOwnership.DoNotTransfer);
		__this.RequestPaymentConfirmation (amount, currencyCode, currencySymbol, merchant, acceptsTips, accepted, denied);
	}
#pragma warning restore 0169

	IntPtr id_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_;
	/// <summary>
	/// Passes seven arguments in signature order: int, three Strings, boolean (Z), Function1 and
	/// Function0.
	/// </summary>
	public unsafe void RequestPaymentConfirmation (int amount, string currencyCode, string currencySymbol, string merchant, bool acceptsTips, global::Kotlin.Jvm.Functions.IFunction1 accepted, global::Kotlin.Jvm.Functions.IFunction0 denied)
	{
		if (id_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_ == IntPtr.Zero)
			id_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_ = JNIEnv.GetMethodID (class_ref, "requestPaymentConfirmation", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;ZLkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function0;)V");
		IntPtr native_currencyCode = JNIEnv.NewString (currencyCode);
		IntPtr native_currencySymbol = JNIEnv.NewString (currencySymbol);
		IntPtr native_merchant = JNIEnv.NewString (merchant);
		JValue* __args = stackalloc JValue [7];
		__args [0] = new JValue (amount);
		__args [1] = new JValue (native_currencyCode);
		__args [2] = new JValue (native_currencySymbol);
		__args [3] = new JValue (native_merchant);
		__args [4] = new JValue (acceptsTips);
		// A null callback is sent as IntPtr.Zero, which Java receives as null; otherwise the
		// handle of the existing Java object is passed.
		__args [5] = new JValue (accepted == null ? IntPtr.Zero : ((global::Java.Lang.Object) accepted).Handle);
		__args [6] = new JValue (denied == null ? IntPtr.Zero : ((global::Java.Lang.Object) denied).Handle);
		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_requestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_, __args);
		// Only the three strings created here are freed. The callback handles belong to their
		// managed wrappers and are left alone.
		JNIEnv.DeleteLocalRef (native_currencyCode);
		JNIEnv.DeleteLocalRef (native_currencySymbol);
		JNIEnv.DeleteLocalRef (native_merchant);
	}

	/// <summary>
	/// Cached delegate for showError, which carries two strings and a BCUIErrorType object.
	/// </summary>
	static Delegate cb_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_;
#pragma warning disable 0169
	static Delegate GetShowError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_Handler ()
	{
		if (cb_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_ == null)
			cb_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ShowError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_);
		return cb_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_;
	}

	/// <summary>
	/// Wraps the errorType handle as its managed BCUIErrorType peer, alongside the two copied
	/// strings, before calling ShowError.
	/// </summary>
	static void n_ShowError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title, IntPtr native_message, IntPtr native_errorType)
	{
		global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		string title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
		string message = JNIEnv.GetString (native_message, JniHandleOwnership.DoNotTransfer);
		global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType errorType = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (native_errorType, JniHandleOwnership.DoNotTransfer);
		__this.ShowError (title, message, errorType);
	}
#pragma warning restore 0169

	IntPtr id_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_;
	/// <summary>
	/// Sends title and message as new local Java strings, and errorType as its existing handle, or
	/// as null when errorType is null.
	/// </summary>
	public unsafe void ShowError (string title, string message, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType errorType)
	{
		if (id_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_ == IntPtr.Zero)
			id_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_ = JNIEnv.GetMethodID (class_ref, "showError", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;)V");
		IntPtr native_title = JNIEnv.NewString (title);
		IntPtr native_message = JNIEnv.NewString (message);
		JValue* __args = stackalloc JValue [3];
		__args [0] = new JValue (native_title);
		__args [1] = new JValue (native_message);
		__args [2] = new JValue (errorType == null ? IntPtr.Zero : ((global::Java.Lang.Object) errorType).Handle);
		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_showError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_, __args);
		// Frees only the two strings made by this call; this method does not own errorType's
		// reference.
		JNIEnv.DeleteLocalRef (native_title);
		JNIEnv.DeleteLocalRef (native_message);
	}

	}
}
