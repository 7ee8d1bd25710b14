using Android.Runtime;

namespace AT.Teltevia.Sdk.Token {

	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenLoyalityCallback']"
	[Register ("at/teltevia/sdk/token/BCTokenManager$BCTokenLoyalityCallback", "", "AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallbackInvoker")]
	public partial interface IBCTokenManagerBCTokenLoyalityCallback : IJavaObject, global::Java.Interop.IJavaPeerable, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenLoyalityCallback']/method[@name='onReceiveLoyaltyNotification' and count(parameter)=0]"
		[Register ("onReceiveLoyaltyNotification", "()V", "GetOnReceiveLoyaltyNotificationHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallbackInvoker, BCToken")]
		void OnReceiveLoyaltyNotification ();
	}
}
