/*
 * Exposes a Java token-manager interface to managed code as a .NET for Android binding. Each
 * member carries a Register attribute holding three things: the Java method name, its JNI
 * signature, and a connector that names a handler on IBCTokenManagerInvoker in the BCToken
 * assembly, which the runtime uses to route a managed call to the Java method. About two thirds of
 * the operations take one of the callback interfaces declared later in this document.
 * GetCardDetail, GetCards and RequestBarcodeForCard also return a value directly. The loyalty,
 * payment and reset callback types each have both a set method and an unregister method. The
 * properties are read-only wrappers over Java getX and isX methods.
 */
using Android.Runtime;

namespace AT.Teltevia.Sdk.Token {

	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']"
	[Register ("at/teltevia/sdk/token/BCTokenManager", "", "AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker")]
	public partial interface IBCTokenManager : IJavaObject, global::Java.Interop.IJavaPeerable, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='acknowledgeNotification' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='at.teltevia.sdk.token.BCAcknowledgeType'] and parameter[3][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("acknowledgeNotification", "(JLat/teltevia/sdk/token/BCAcknowledgeType;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetAcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void AcknowledgeNotification (long p0, global::AT.Teltevia.Sdk.Token.BCAcknowledgeType p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='approvePayment' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenApproveResultCallback']]"
		[Register ("approvePayment", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenApproveResultCallback;)V", "GetApprovePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void ApprovePayment (string? p0, string p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenApproveResultCallback? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='approvePayment' and count(parameter)=4 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("approvePayment", "(JLjava/lang/String;ILat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetApprovePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void ApprovePayment (long p0, string? p1, int p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='cancelPayment' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("cancelPayment", "(JLjava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetCancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void CancelPayment (long p0, string? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='changePin' and count(parameter)=4 and parameter[1][@type='byte[]'] and parameter[2][@type='byte[]'] and parameter[3][@type='boolean'] and parameter[4][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("changePin", "([B[BZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetChangePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void ChangePin (byte[] p0, byte[] p1, bool p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='clearLoyaltyNotification' and count(parameter)=0]"
		[Register ("clearLoyaltyNotification", "()V", "GetClearLoyaltyNotificationHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void ClearLoyaltyNotification ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='deactivateFingerprint' and count(parameter)=0]"
		[Register ("deactivateFingerprint", "()Z", "GetDeactivateFingerprintHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		bool DeactivateFingerprint ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getBottomSheetWebViewUrl' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("getBottomSheetWebViewUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetGetBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void GetBottomSheetWebViewUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getCardDetail' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("getCardDetail", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)Lat/teltevia/sdk/token/BCCard;", "GetGetCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		global::AT.Teltevia.Sdk.Token.BCCard GetCardDetail (string p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getCards' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("getCards", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)Ljava/util/List;", "GetGetCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		global::System.Collections.Generic.IList<global::AT.Teltevia.Sdk.Token.BCCard> GetCards (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getNewCardUrl' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("getNewCardUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetGetNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void GetNewCardUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getPortalUrl' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("getPortalUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetGetPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void GetPortalUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getRetailerDetail' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("getRetailerDetail", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetGetRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void GetRetailerDetail (string p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='lock' and count(parameter)=0]"
		[Register ("lock", "()Z", "GetLockHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		bool Lock ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='postQRCode' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("postQRCode", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetPostQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void PostQRCode (string p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='postQRCode' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("postQRCode", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetPostQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void PostQRCode (string p0, string? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='removeCard' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("removeCard", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetRemoveCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void RemoveCard (string p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='requestBarcodeForCard' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("requestBarcodeForCard", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)Ljava/lang/String;", "GetRequestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		string? RequestBarcodeForCard (string p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='requestCardMenuItemsForCard' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("requestCardMenuItemsForCard", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetRequestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void RequestCardMenuItemsForCard (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='requestCardRequestToken' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("requestCardRequestToken", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetRequestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void RequestCardRequestToken (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='requestLoyaltyClaimToken' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("requestLoyaltyClaimToken", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetRequestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void RequestLoyaltyClaimToken (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='requestOnboardingUrl' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("requestOnboardingUrl", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetRequestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void RequestOnboardingUrl (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='requestPortalUrlForCard' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='at.teltevia.sdk.token.BCPortalDeepLink'] and parameter[4][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("requestPortalUrlForCard", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCPortalDeepLink;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetRequestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void RequestPortalUrlForCard (string p0, string? p1, global::AT.Teltevia.Sdk.Token.BCPortalDeepLink p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='requestTermsOfConditionsUrl' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("requestTermsOfConditionsUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetRequestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void RequestTermsOfConditionsUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void Reset ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='setCardIndex' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setCardIndex", "(I)V", "GetSetCardIndex_IHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void SetCardIndex (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='setLoyalityCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenLoyalityCallback']]"
		[Register ("setLoyalityCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenLoyalityCallback;)V", "GetSetLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void SetLoyalityCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='setPaymentCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenPaymentCallback']]"
		[Register ("setPaymentCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenPaymentCallback;)V", "GetSetPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void SetPaymentCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='setResetCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResetCallback']]"
		[Register ("setResetCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResetCallback;)V", "GetSetResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void SetResetCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='setupPin' and count(parameter)=4 and parameter[1][@type='byte[]'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean'] and parameter[4][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("setupPin", "([BLjava/lang/String;ZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetSetupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void SetupPin (byte[] p0, string? p1, bool p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='setupPin' and count(parameter)=5 and parameter[1][@type='byte[]'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean'] and parameter[5][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("setupPin", "([BLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetSetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void SetupPin (byte[] p0, string? p1, string? p2, bool p3, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback? p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='setupPin' and count(parameter)=6 and parameter[1][@type='byte[]'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean'] and parameter[5][@type='byte[]'] and parameter[6][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("setupPin", "([BLjava/lang/String;Ljava/lang/String;Z[BLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetSetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void SetupPin (byte[] p0, string? p1, string? p2, bool p3, byte[] p4, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback? p5);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='stopUnlockWithBiometric' and count(parameter)=0]"
		[Register ("stopUnlockWithBiometric", "()V", "GetStopUnlockWithBiometricHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void StopUnlockWithBiometric ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='stopUnlockWithFingerprint' and count(parameter)=0]"
		[Register ("stopUnlockWithFingerprint", "()V", "GetStopUnlockWithFingerprintHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void StopUnlockWithFingerprint ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='unlockWithBiometric' and count(parameter)=3 and parameter[1][@type='androidx.fragment.app.FragmentActivity'] and parameter[2][@type='at.teltevia.sdk.token.BCBiometricPromptInfo'] and parameter[3][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenFingerprintCallback']]"
		[Register ("unlockWithBiometric", "(Landroidx/fragment/app/FragmentActivity;Lat/teltevia/sdk/token/BCBiometricPromptInfo;Lat/teltevia/sdk/token/BCTokenManager$BCTokenFingerprintCallback;)V", "GetUnlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void UnlockWithBiometric (global::AndroidX.Fragment.App.FragmentActivity p0, global::AT.Teltevia.Sdk.Token.BCBiometricPromptInfo? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='unlockWithFingerprint' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenFingerprintCallback']]"
		[Register ("unlockWithFingerprint", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenFingerprintCallback;)V", "GetUnlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void UnlockWithFingerprint (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='unlockWithPin' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='boolean'] and parameter[3][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResultCallback']]"
		[Register ("unlockWithPin", "([BZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V", "GetUnlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void UnlockWithPin (byte[] p0, bool p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='unregisterLoyaltyCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenLoyalityCallback']]"
		[Register ("unregisterLoyaltyCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenLoyalityCallback;)V", "GetUnregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void UnregisterLoyaltyCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='unregisterPaymentCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenPaymentCallback']]"
		[Register ("unregisterPaymentCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenPaymentCallback;)V", "GetUnregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void UnregisterPaymentCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='unregisterResetCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCTokenManager.BCTokenResetCallback']]"
		[Register ("unregisterResetCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResetCallback;)V", "GetUnregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
		void UnregisterResetCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback p0);

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getActiveUserId' and count(parameter)=0]"
		public string? ActiveUserId {
			// The signature "()Ljava/lang/String;" means no arguments and a java.lang.String
			// result, which the binding turns into a .NET string. The string? annotation tells
			// callers that a Java null arrives as a C# null, so check it before use. The attribute
			// sits on the get accessor because the Java side has only the getter method and no
			// setter is registered. If the Java name or the signature stops matching the Java
			// method, or the named handler is renamed, the runtime can no longer resolve the call.
			[Register ("getActiveUserId", "()Ljava/lang/String;", "GetGetActiveUserIdHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getTelteViaID' and count(parameter)=0]"
		public string? TelteViaID {
			// This uses the same no-argument, string-returning shape as ActiveUserId and can also
			// yield null. Every read is a fresh call to getTelteViaID, and nothing in this
			// declaration caches the result. Where a value must stay the same across several uses,
			// copy it into a local once instead of reading the property repeatedly. The C# name
			// keeps the capitalisation of the Java getter with the "get" prefix removed. Renaming
			// it is harmless to the runtime, since the Register string carries the Java name.
			// Changing that string is not harmless.
			[Register ("getTelteViaID", "()Ljava/lang/String;", "GetGetTelteViaIDHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getEnvironment' and count(parameter)=0]"
		public global::AT.Teltevia.Sdk.Token.BCTokenManagerEnvironment Environment {
			// In the return descriptor "Lat/teltevia/sdk/token/BCTokenManager$Environment;", the $
			// marks Environment as a type nested inside the Java BCTokenManager. The binding
			// surfaces that nested type as the flat C# name BCTokenManagerEnvironment. The result
			// is an object reference, not a primitive. Its missing ? is only a compile-time
			// nullability hint and is not checked at runtime. The connector must keep naming
			// GetGetEnvironmentHandler exactly, because the runtime looks the handler up by that
			// text.
			[Register ("getEnvironment", "()Lat/teltevia/sdk/token/BCTokenManager$Environment;", "GetGetEnvironmentHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='isFingerprintActive' and count(parameter)=0]"
		public bool IsFingerprintActive {
			// "()Z" is a Java boolean, so this maps to a plain C# bool with no null case. The C#
			// name keeps the Java "is" prefix as written. This value and IsFingerprintAvailable
			// come from two separate Java methods. Reading both produces two independent results
			// taken at different moments, not one combined snapshot. Code that branches on both
			// should read each once and act on those copies. It should not re-read them between
			// decisions.
			[Register ("isFingerprintActive", "()Z", "GetIsFingerprintActiveHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='isFingerprintAvailable' and count(parameter)=0]"
		public bool IsFingerprintAvailable {
			// This is another boolean getter bound to isFingerprintAvailable, returning a C# bool
			// that can never be null. The interface declares only the accessor, so availability
			// cannot be set from managed code through this member. Fingerprint work here goes
			// through separate members: UnlockWithFingerprint, StopUnlockWithFingerprint and
			// DeactivateFingerprint. The declaration states no link between those calls and this
			// value, so re-read it rather than assume it changed.
			[Register ("isFingerprintAvailable", "()Z", "GetIsFingerprintAvailableHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='isShowCardSettings' and count(parameter)=0]"
		public bool IsShowCardSettings {
			// The Java getter isShowCardSettings keeps its "is" prefix, which gives the C# name
			// IsShowCardSettings as it stands. The "()Z" descriptor means a boolean with no
			// arguments, and the result is a value type that cannot be null. Like every getter
			// here, each read is a separate Java call rather than a stored field. The handler name
			// in the connector, GetIsShowCardSettingsHandler, is looked up by its exact text at
			// run time.
			[Register ("isShowCardSettings", "()Z", "GetIsShowCardSettingsHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='isShowDefaultCard' and count(parameter)=0]"
		public bool IsShowDefaultCard {
			// This is bound to isShowDefaultCard with signature "()Z", so it returns a C# bool and
			// never null. Nothing in this declaration ties it to the card-related members:
			// GetCards, GetCardDetail, SetCardIndex and LastCardIndex. Treat it as an independent
			// flag read from the Java object on each access. If the Java method is renamed, or its
			// return type changes away from boolean, both the name and the descriptor in this
			// attribute must change with it, or binding fails.
			[Register ("isShowDefaultCard", "()Z", "GetIsShowDefaultCardHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='isUnlocked' and count(parameter)=0]"
		public bool IsUnlocked {
			// This returns the Java boolean from isUnlocked as a C# bool. The interface offers
			// several members around locking: UnlockWithPin, UnlockWithFingerprint,
			// UnlockWithBiometric, Lock, and the two stop calls. None of their declarations states
			// when this flag changes. A value read earlier is never updated in place, because each
			// access is its own call. Read the property again after any of those calls rather than
			// reuse an older result.
			[Register ("isUnlocked", "()Z", "GetIsUnlockedHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getLastCardIndex' and count(parameter)=0]"
		public int LastCardIndex {
			// "()I" is a Java int, which is a signed 32-bit value, the same range as C# int, so
			// nothing is widened or narrowed on the way across. The property is read-only.
			// SetCardIndex(int) takes the same type, but this declaration does not state that the
			// two refer to one stored value. The shown code gives no range for the index, so check
			// it against the list GetCards returns before using it as a position.
			[Register ("getLastCardIndex", "()I", "GetGetLastCardIndexHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getNumOfFailedUnlocks' and count(parameter)=0]"
		public int NumOfFailedUnlocks {
			// This is an int getter bound to getNumOfFailedUnlocks, using the same 32-bit signed
			// type as in Java, so no overflow arises in the transfer itself. This count and
			// NumOfMaxUnlockAttempts come from two distinct Java calls. Arithmetic that combines
			// them compares values read at different moments. To use them together, read each into
			// a local once and work from those copies.
			[Register ("getNumOfFailedUnlocks", "()I", "GetGetNumOfFailedUnlocksHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getNumOfMaxUnlockAttempts' and count(parameter)=0]"
		public int NumOfMaxUnlockAttempts {
			// This returns the Java int from getNumOfMaxUnlockAttempts unchanged as a C# int. It
			// is read-only: no setter method is registered, and the interface declares no method
			// that writes this limit. Comparing it with NumOfFailedUnlocks takes two separate
			// calls, so the pair is not read atomically. The connector text
			// GetGetNumOfMaxUnlockAttemptsHandler must match the handler exactly, or the runtime
			// cannot dispatch the call.
			[Register ("getNumOfMaxUnlockAttempts", "()I", "GetGetNumOfMaxUnlockAttemptsHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getPinLength' and count(parameter)=0]"
		public int PinLength {
			// This is an int read through getPinLength, using the same signed 32-bit range as C#.
			// The PIN parameters of SetupPin, ChangePin and UnlockWithPin are plain byte arrays
			// whose types carry no length. These declarations therefore enforce no match between
			// an array's size and this value. Any check of, say, a 4-element array against a
			// PinLength of 6 has to be written by the caller.
			[Register ("getPinLength", "()I", "GetGetPinLengthHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getState' and count(parameter)=0]"
		public global::AT.Teltevia.Sdk.Token.BCSdkState State {
			// The descriptor "()Lat/teltevia/sdk/token/BCSdkState;" returns a Java object
			// reference, surfaced as the bound type BCSdkState rather than a primitive. The type
			// has no ? annotation, but nullable reference annotations are not enforced at runtime.
			// A Java null returned by getState would still reach C# as null. Each read asks the
			// Java object again, so a state read before a call such as Reset or Lock does not
			// follow later changes.
			[Register ("getState", "()Lat/teltevia/sdk/token/BCSdkState;", "GetGetStateHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getUiSdkConfig' and count(parameter)=0]"
		public global::AT.Teltevia.Sdk.Token.BCUiSdkConfig UiSdkConfig {
			// This returns the Java BCUiSdkConfig object from getUiSdkConfig, wrapped for managed
			// use, with no arguments passed. The missing ? is a compile-time hint only. The
			// interface declares no setter and no method that takes this type, so in this
			// interface the configuration can only be read. Keep the JNI descriptor in step with
			// the Java return type, because a mismatched class name stops the runtime from binding
			// the accessor.
			[Register ("getUiSdkConfig", "()Lat/teltevia/sdk/token/BCUiSdkConfig;", "GetGetUiSdkConfigHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='at.teltevia.sdk.token']/interface[@name='BCTokenManager']/method[@name='getValidatedLoyaltyNotification' and count(parameter)=0]"
		public global::AT.Teltevia.Sdk.Token.BCLoyaltyNotification? ValidatedLoyaltyNotification {
			// This is marked nullable, so a Java null from getValidatedLoyaltyNotification arrives
			// as null and must be checked. ClearLoyaltyNotification and the loyalty callback
			// members sit nearby, but their declarations do not say how they affect this value.
			// The Java names spell "Loyality" in the callback members and "Loyalty" elsewhere.
			// Each Register string must keep the exact spelling it has. Because the interface
			// extends IDisposable and IJavaPeerable, an instance holds a Java peer handle, and
			// disposing it drops that handle.
			[Register ("getValidatedLoyaltyNotification", "()Lat/teltevia/sdk/token/BCLoyaltyNotification;", "GetGetValidatedLoyaltyNotificationHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerInvoker, BCToken")]
			get;
		}
	}
}
