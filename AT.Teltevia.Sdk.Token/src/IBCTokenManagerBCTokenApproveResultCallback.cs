using Android.Runtime;

namespace AT.Teltevia.Sdk.Token {

	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenApproveResultCallback']"
	[Register ("at/teltevia/sdk/token/BCTokenManager$BCTokenApproveResultCallback", "", "AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenApproveResultCallbackInvoker")]
	public partial interface IBCTokenManagerBCTokenApproveResultCallback : IJavaObject, global::Java.Interop.IJavaPeerable, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenApproveResultCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenException']]"
		[Register ("onError", "(Lat/teltevia/sdk/token/BCTokenException;)V", "GetOnError_Lat_teltevia_sdk_token_BCTokenException_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenApproveResultCallbackInvoker, BCToken")]
		void OnError (global::AT.Teltevia.Sdk.Token.BCTokenException? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenApproveResultCallback']/method[@name='onResult' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onResult", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnResult_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenApproveResultCallbackInvoker, BCToken")]
		void OnResult (string p0, string? p1);
	}
}
