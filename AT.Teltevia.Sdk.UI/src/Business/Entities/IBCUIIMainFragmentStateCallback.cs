/*
 * Declares state notifications from the main fragment. They cover paired start and stop, open and
 * close, and activate and deactivate events, the deletion of the last card, and onboarding,
 * payment confirmation and QR scan events that carry the affected card. Apart from the four
 * card-carrying methods, every member has the descriptor ()V, taking nothing and returning
 * nothing, so their registrations differ only by Java name and handler.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {

	[Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentStateCallback", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker")]
	public partial interface IBCUIIMainFragmentStateCallback : IJavaObject, IJavaPeerable {

		[Register ("onBluebuyStarted", "()V", "GetOnBluebuyStartedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnBluebuyStarted ();

		[Register ("onBluebuyStopped", "()V", "GetOnBluebuyStoppedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnBluebuyStopped ();

		[Register ("onCameraFlashActivated", "()V", "GetOnCameraFlashActivatedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnCameraFlashActivated ();

		[Register ("onCameraFlashDeactivated", "()V", "GetOnCameraFlashDeactivatedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnCameraFlashDeactivated ();

		[Register ("onLastCardDeleted", "()V", "GetOnLastCardDeletedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnLastCardDeleted ();

		/// <summary>
		/// One of four members that take a BCCard, marked nullable in the signature.
		/// OnPaymentConfirmed and OnQrCodeScanned share this descriptor and differ only by Java
		/// name.
		/// </summary>
		[Register ("onOnboardingCompleted", "(Lat/teltevia/sdk/token/BCCard;)V", "GetOnOnboardingCompleted_Lat_teltevia_sdk_token_BCCard_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnOnboardingCompleted (AT.Teltevia.Sdk.Token.BCCard? card);

		[Register ("onOnboardingStarted", "()V", "GetOnOnboardingStartedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnOnboardingStarted ();

		[Register ("onPaymentConfirmed", "(Lat/teltevia/sdk/token/BCCard;)V", "GetOnPaymentConfirmed_Lat_teltevia_sdk_token_BCCard_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnPaymentConfirmed (AT.Teltevia.Sdk.Token.BCCard? card);

		/// <summary>
		/// Each open and close event is a separate registration, and nothing in the interface ties
		/// them to an order, so an implementation receives each call on its own.
		/// </summary>
		[Register ("onQrCodeScanViewClosed", "()V", "GetOnQrCodeScanViewClosedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnQrCodeScanViewClosed ();

		[Register ("onQrCodeScanViewOpened", "()V", "GetOnQrCodeScanViewOpenedHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnQrCodeScanViewOpened ();

		[Register ("onQrCodeScanned", "(Lat/teltevia/sdk/token/BCCard;)V", "GetOnQrCodeScanned_Lat_teltevia_sdk_token_BCCard_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentStateCallbackInvoker, BCUI")]
		void OnQrCodeScanned (AT.Teltevia.Sdk.Token.BCCard? card);

	}
}
