/*
 * Lets .NET code implement a Java nested callback interface and receive four kinds of
 * notifications from Java; the runtime finds each managed handler through the connector string in
 * its Register attribute, converting JNI arguments such as java.lang.String and int into string
 * and int.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Token
{
	[global::Android.Runtime.Register("at/teltevia/sdk/token/BCTokenWebSocketManager$BCTokenWebSocketPaymentCallback", "", "AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerBCTokenWebSocketPaymentCallbackInvoker")]
	public interface IBCTokenWebSocketManagerBCTokenWebSocketPaymentCallback : IJavaObject, IJavaPeerable
	{
		/// <summary>
		/// Receives a single BCMerchantTokenMessage; the signature returns void, so nothing flows
		/// back to Java.
		/// </summary>
		[global::Android.Runtime.Register("onMerchantTokenUpdate", "(Lat/teltevia/sdk/token/BCMerchantTokenMessage;)V", "GetOnMerchantTokenUpdate_Lat_teltevia_sdk_token_BCMerchantTokenMessage_Handler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerBCTokenWebSocketPaymentCallbackInvoker, BCToken")]
		void OnMerchantTokenUpdate(global::AT.Teltevia.Sdk.Token.BCMerchantTokenMessage p0);

		/// <summary>
		/// The JNI signature is String, int, String, String, String, matching p0 through p4 in
		/// order; the success callback below has the same shape.
		/// </summary>
		[global::Android.Runtime.Register("onPaymentDidFail", "(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnPaymentDidFail_Ljava_lang_String_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerBCTokenWebSocketPaymentCallbackInvoker, BCToken")]
		void OnPaymentDidFail(string p0, int p1, string p2, string p3, string p4);

		[global::Android.Runtime.Register("onPaymentDidSucceed", "(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnPaymentDidSucceed_Ljava_lang_String_ILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerBCTokenWebSocketPaymentCallbackInvoker, BCToken")]
		void OnPaymentDidSucceed(string p0, int p1, string p2, string p3, string p4);

		/// <summary>
		/// Signature ()V: a bare notification with no data passed from Java.
		/// </summary>
		[global::Android.Runtime.Register("onReceiveLoyaltyNotification", "()V", "GetOnReceiveLoyaltyNotificationHandler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerBCTokenWebSocketPaymentCallbackInvoker, BCToken")]
		void OnReceiveLoyaltyNotification();
	}

}
