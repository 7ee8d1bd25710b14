/*
 * Declares two suppliers of extra menu entries, one for the card menu and one for the wallet menu.
 * Each returns a list of BCCardMenuSectionItem that crosses to Java as a java.util.List, as the
 * ()Ljava/util/List; descriptors show.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {

	[Register ("at/teltevia/sdk/ui/business/entities/BCUIMainFragmentCardMenuCustomItems", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItemsInvoker")]
	public partial interface IBCUIMainFragmentCardMenuCustomItems : IJavaObject, IJavaPeerable {

		[Register ("customCardItemsForCard", "()Ljava/util/List;", "GetCustomCardItemsForCardHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItemsInvoker, BCUI")]
		System.Collections.Generic.IList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem>? CustomCardItemsForCard ();

		[Register ("customWalletItems", "()Ljava/util/List;", "GetCustomWalletItemsHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIMainFragmentCardMenuCustomItemsInvoker, BCUI")]
		System.Collections.Generic.IList<AT.Teltevia.Sdk.Token.BCCardMenuSectionItem>? CustomWalletItems ();

	}
}
