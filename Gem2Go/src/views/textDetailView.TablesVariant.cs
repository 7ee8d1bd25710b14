/*
 * Shows one text entry in the detail page. navigateToItemAsync builds it from the first linked
 * target item, and loadExistingTables builds it from the first entry of the stored body named
 * "text". Both then run on the GUI through updteGuiAsync. There they set the title as the start
 * element and add a full-width web view only when the text is not empty.
 */
using zentero.data.json;
using zentero.data.sql;
using System;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class textDetailView:MasterDetailView
    {
        protected async override void navigateToItemAsync(selectLinkedItemDetailsEventArgs e)
        {
            var textItem = new textItem();
            // Only the first target item is read; any further items in TargetItem are ignored.
            textItem.loadFromJson(connection.Gnr, false, e.TargetItem[0]);
            await updteGuiAsync(()=> {
                masterDetail.LoadStartElements(null, textItem.Title, null, false, false, true, false, null);

                if(!string.IsNullOrEmpty(textItem.Text))
                {
                    var webview = new WebViewRender(false, false, true) { HtmlBodyContent = textItem.Text };
                    masterDetail.addContainer(ContainerType.FullWidth, webview);
                }
            });
        }

        protected async override void loadExistingTables()
        {
            var text = getDetailViewBody<jsonTextListItem>("text");
            await updteGuiAsync(() => {
                var textItem = new textItem();
                // text[0] requires the stored "text" body to hold at least one entry.
                textItem.loadFromJson(connection.Gnr, false, text[0]);                
                masterDetail.LoadStartElements(null, textItem.Title, null, false, false, true, false, null);
                if (!string.IsNullOrEmpty(textItem.Text))
                {
                    var webView = new WebViewRender(false, false, true) { HtmlBodyContent = textItem.Text };
                    masterDetail.addContainer(ContainerType.FullWidth, webView);
                }
            });
        }
    }
}
