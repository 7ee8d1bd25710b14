/*
 * Declares callbacks for the main fragment: two boolean properties, and notifications for an
 * error, a received message, a reset, and changes to the navigation bar. Each Register attribute
 * ties a member to its Java name and JNI descriptor. It also names the handler on the invoker that
 * connects a managed implementation to Java.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {

	[Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentCallback", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker")]
	public partial interface IBCUIIMainFragmentCallback : IJavaObject, IJavaPeerable {

		/// <summary>
		/// Only the getter is registered, as the Java method isSound with descriptor ()Z, a boolean
		/// result with no arguments; there is no setter.
		/// </summary>
		bool IsSound {
			[Register ("isSound", "()Z", "GetIsSoundHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
			get;
		}

		bool IsVibration {
			[Register ("isVibration", "()Z", "GetIsVibrationHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
			get;
		}

		[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OnError (global::Java.Lang.Exception exception);

		/// <summary>
		/// The descriptor maps in order: J is the long identifier, the two Strings are title and
		/// message, Z is isError, and the notification type follows, with V meaning no return
		/// value.
		/// </summary>
		[Register ("onReceiveNotification", "(JLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCNotificationType;)V", "GetOnReceiveNotification_JLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCNotificationType_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OnReceiveNotification (long identifier, string? title, string? message, bool isError, AT.Teltevia.Sdk.Token.BCNotificationType? notificationType);

		[Register ("onReset", "()V", "GetOnResetHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OnReset ();

		[Register ("overrideNavigation", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;)V", "GetOverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void OverrideNavigation (string? title, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem? leftItem, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem? rightItem);

		[Register ("resetNavigation", "()V", "GetResetNavigationHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentCallbackInvoker, BCUI")]
		void ResetNavigation ();

	}
}
