/*
 * Declares callbacks for the outcome of a payment, a request to confirm a payment, and an error to
 * display. Each payment is described by amount, currency code, currency symbol and merchant rather
 * than by a card object.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {

	[Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedCallback", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallbackInvoker")]
	public partial interface IBCUIIMainFragmentExtendedCallback : IJavaObject, IJavaPeerable {

		[Register ("paymentDidFail", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetPaymentDidFail_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallbackInvoker, BCUI")]
		void PaymentDidFail (int amount, string? currencyCode, string? currencySymbol, string? merchant);

		[Register ("paymentDidSucceed", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetPaymentDidSucceed_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallbackInvoker, BCUI")]
		void PaymentDidSucceed (int amount, string? currencyCode, string? currencySymbol, string? merchant);

		/// <summary>
		/// The implementation receives two Kotlin function objects: accepted takes one argument and
		/// denied takes none. Both are Java objects seen through the IFunction1 and IFunction0
		/// bindings, and acceptsTips is the Z just before them in the descriptor.
		/// </summary>
		[Register ("requestPaymentConfirmation", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;ZLkotlin/jvm/functions/Function1;Lkotlin/jvm/functions/Function0;)V", "GetRequestPaymentConfirmation_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZLkotlin_jvm_functions_Function1_Lkotlin_jvm_functions_Function0_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallbackInvoker, BCUI")]
		void RequestPaymentConfirmation (int amount, string? currencyCode, string? currencySymbol, string? merchant, bool acceptsTips, global::Kotlin.Jvm.Functions.IFunction1? accepted, global::Kotlin.Jvm.Functions.IFunction0? denied);

		[Register ("showError", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;)V", "GetShowError_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIErrorType_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedCallbackInvoker, BCUI")]
		void ShowError (string? title, string? message, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType? errorType);

	}
}
