/*
 * Declares card-based payment callbacks: a merchant token state update, a request for user
 * confirmation of a transaction type, and payment success or failure for a BCCard. Each member is
 * bound to its Java method through the descriptor in its Register attribute.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {

	[Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentPaymentCallback", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallbackInvoker")]
	public partial interface IBCUIIMainFragmentPaymentCallback : IJavaObject, IJavaPeerable {

		[Register ("didReceiveMerchantTokenUpdate", "(Lat/teltevia/sdk/token/BCMerchantTokenState;)V", "GetDidReceiveMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenState_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallbackInvoker, BCUI")]
		void DidReceiveMerchantTokenUpdate (AT.Teltevia.Sdk.Token.BCMerchantTokenState? state);

		[Register ("didRequestUserConfirmation", "(Lat/teltevia/sdk/token/BCTransactionType;)V", "GetDidRequestUserConfirmation_Lat_teltevia_sdk_token_BCTransactionType_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallbackInvoker, BCUI")]
		void DidRequestUserConfirmation (AT.Teltevia.Sdk.Token.BCTransactionType? type);

		/// <summary>
		/// The Java name paymentDidFail is also registered in the extended callback, with an int
		/// and three Strings. Only the descriptor, which here takes a single BCCard, tells the two
		/// registrations apart.
		/// </summary>
		[Register ("paymentDidFail", "(Lat/teltevia/sdk/token/BCCard;)V", "GetPaymentDidFail_Lat_teltevia_sdk_token_BCCard_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallbackInvoker, BCUI")]
		void PaymentDidFail (AT.Teltevia.Sdk.Token.BCCard? card);

		[Register ("paymentDidSucceed", "(Lat/teltevia/sdk/token/BCCard;)V", "GetPaymentDidSucceed_Lat_teltevia_sdk_token_BCCard_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentPaymentCallbackInvoker, BCUI")]
		void PaymentDidSucceed (AT.Teltevia.Sdk.Token.BCCard? card);

	}
}
