/*
 * Declares the single callback for showing a card menu, given a BCCardMenu and a card id string.
 * The invoker named in the Register attribute wraps Java objects that implement it.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {

	[Register ("at/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenu", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuInvoker")]
	public partial interface IBCUIMainFragmentCardMenu : IJavaObject, IJavaPeerable {

		[Register ("showCardMenu", "(Lat/teltevia/sdk/token/BCCardMenu;Ljava/lang/String;)V", "GetShowCardMenu_Lat_teltevia_sdk_token_BCCardMenu_Ljava_lang_String_Handler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuInvoker, BCUI")]
		void ShowCardMenu (AT.Teltevia.Sdk.Token.BCCardMenu? cardMenu, string? cardId);

	}
}
