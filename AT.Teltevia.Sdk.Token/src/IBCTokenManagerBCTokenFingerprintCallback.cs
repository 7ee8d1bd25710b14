using Android.Runtime;

namespace AT.Teltevia.Sdk.Token {

	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenFingerprintCallback']"
	[Register ("at/teltevia/sdk/token/BCTokenManager$BCTokenFingerprintCallback", "", "AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallbackInvoker")]
	public partial interface IBCTokenManagerBCTokenFingerprintCallback : IJavaObject, global::Java.Interop.IJavaPeerable, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenFingerprintCallback']/method[@name='onAuthenticationError' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenFingerprintException']]"
		[Register ("onAuthenticationError", "(Lat/teltevia/sdk/token/BCTokenFingerprintException;)V", "GetOnAuthenticationError_Lat_teltevia_sdk_token_BCTokenFingerprintException_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallbackInvoker, BCToken")]
		void OnAuthenticationError (global::AT.Teltevia.Sdk.Token.BCTokenFingerprintException? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenFingerprintCallback']/method[@name='onAuthenticationFailed' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenFingerprintException']]"
		[Register ("onAuthenticationFailed", "(Lat/teltevia/sdk/token/BCTokenFingerprintException;)V", "GetOnAuthenticationFailed_Lat_teltevia_sdk_token_BCTokenFingerprintException_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallbackInvoker, BCToken")]
		void OnAuthenticationFailed (global::AT.Teltevia.Sdk.Token.BCTokenFingerprintException p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenFingerprintCallback']/method[@name='onAuthenticationSucceeded' and count(parameter)=0]"
		[Register ("onAuthenticationSucceeded", "()V", "GetOnAuthenticationSucceededHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallbackInvoker, BCToken")]
		void OnAuthenticationSucceeded ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenFingerprintCallback']/method[@name='onUnlockError' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenException']]"
		[Register ("onUnlockError", "(Lat/teltevia/sdk/token/BCTokenException;)V", "GetOnUnlockError_Lat_teltevia_sdk_token_BCTokenException_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallbackInvoker, BCToken")]
		void OnUnlockError (global::AT.Teltevia.Sdk.Token.BCTokenException p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager.BCTokenFingerprintCallback']/method[@name='onUnlockResult' and count(parameter)=1 and parameter[1][@type='java.lang.Boolean']]"
		[Register ("onUnlockResult", "(Ljava/lang/Boolean;)V", "GetOnUnlockResult_Ljava_lang_Boolean_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallbackInvoker, BCToken")]
		void OnUnlockResult (global::Java.Lang.Boolean? p0);
	}
}
