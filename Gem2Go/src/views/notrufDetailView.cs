/*
 * Loads one notrufItem entry from the server and shows it as a titled page with a call action, a
 * contact block and its HTML text, separated by lines.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class notrufDetailView : MasterDetailView
    {
        notrufItem itemData;
        public notrufDetailView()
        {
            itemData = null;
        }
        public override bool CanShare()
        {
            return true;
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // Blocks until the request returns; the entry is selected by detailonr and onrgnr.
            var notruflist = connection.getDataList<jsonNotrufListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            // When several entries come back only the first is shown; an empty or null result
            // shows nothing.
            if (notruflist != null && notruflist.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    bool contentAdded = false;
                    itemData = new notrufItem();
                    itemData.loadFromJson(connection.Gnr, false, notruflist[0]);

                    if (!string.IsNullOrEmpty(itemData.tel))
                    {
                        // The title serves as the surname in the call action and in the contact
                        // block; the call action exists only when there is a phone number.
                        addActionBarItem(ActionType.Telefon, new ContactData() { Telefon1 = itemData.tel, Nachname = itemData.Title } );
                    }
                    // The last argument is true when no phone action was added.
                    LoadStartElements(null, itemData.Title, null, !hasActionBarItems());

                    addActionsGrid();
                    StackLayout contactBlock = addContactBlock(AppResourceTexts.contactContact, new ContactBlockData() { Nachname = itemData.Title, Telefon1=itemData.tel, Web=itemData.web }, ContactBlockVerwendung.Kontakt);
                    if (contactBlock != null)
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        addContainer(ContainerType.Content, contactBlock);
                    }

                    // The text section gets a separator only when the contact block was added
                    // before it.
                    if (!string.IsNullOrEmpty(itemData.text))
                    {
                        var webView = new WebViewRender(center: false);
                        webView.HtmlBodyContent = itemData.text;
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        addContainer(ContainerType.FullWidth, webView);
                    }
                });
            }
        }
    }
}
