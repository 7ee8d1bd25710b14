using Android.Runtime;

namespace AT.Teltevia.Sdk.Token {

	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenPaymentCallback']"
	[Register ("at/teltevia/sdk/token/BCTokenManager$BCTokenPaymentCallback", "", "AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallbackInvoker")]
	public partial interface IBCTokenManagerBCTokenPaymentCallback : IJavaObject, global::Java.Interop.IJavaPeerable, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenPaymentCallback']/method[@name='onMerchantTokenUpdate' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCMerchantTokenMessage']]"
		[Register ("onMerchantTokenUpdate", "(Lat/teltevia/sdk/token/BCMerchantTokenMessage;)V", "GetOnMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenMessage_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallbackInvoker, BCToken")]
		void OnMerchantTokenUpdate (global::AT.Teltevia.Sdk.Token.BCMerchantTokenMessage? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenPaymentCallback']/method[@name='onPaymentDidFail' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("onPaymentDidFail", "(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnPaymentDidFail_Ljava_lang_String_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallbackInvoker, BCToken")]
		void OnPaymentDidFail (string? p0, int p1, string? p2, string? p3, string? p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenPaymentCallback']/method[@name='onPaymentDidSucceed' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("onPaymentDidSucceed", "(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnPaymentDidSucceed_Ljava_lang_String_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallbackInvoker, BCToken")]
		void OnPaymentDidSucceed (string? p0, int p1, string? p2, string? p3, string? p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenPaymentCallback']/method[@name='onReceiveNotification' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='at.teltevia.sdk.token.BCNotificationType']]"
		[Register ("onReceiveNotification", "(Ljava/lang/String;JLjava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCNotificationType;)V", "GetOnReceiveNotification_Ljava_lang_String_JLjava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCNotificationType_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallbackInvoker, BCToken")]
		void OnReceiveNotification (string? p0, long p1, string? p2, string? p3, global::AT.Teltevia.Sdk.Token.BCNotificationType p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenPaymentCallback']/method[@name='onRequestPaymentConfirmation' and count(parameter)=10 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long'] and parameter[3][@type='boolean'] and parameter[4][@type='int'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='boolean'] and parameter[9][@type='int[]'] and parameter[10][@type='at.teltevia.sdk.token.BCTransactionType']]"
		[Register ("onRequestPaymentConfirmation", "(Ljava/lang/String;JZILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Z[ILat/teltevia/sdk/token/BCTransactionType;)V", "GetOnRequestPaymentConfirmation_Ljava_lang_String_JZILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayILat_teltevia_sdk_token_BCTransactionType_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallbackInvoker, BCToken")]
		void OnRequestPaymentConfirmation (string? p0, long p1, bool p2, int p3, string? p4, string? p5, string? p6, bool p7, int[]? p8, global::AT.Teltevia.Sdk.Token.BCTransactionType? p9);
	}
}
