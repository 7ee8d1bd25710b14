/*
 * Shows one press release: loadDetailData fetches the entry over the shared connection and posts
 * the UI work to the main thread. There the entry becomes a presseinfoItem; an action bar with an
 * optional file download, a header with image, title and date, and an HTML text block are built.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class presseinfoDetailView : MasterDetailView
    {
        /// <summary>
        /// The loaded entry; empty until a record arrives.
        /// </summary>
        presseinfoItem itemData = new presseinfoItem();

        public presseinfoDetailView()
        {
        }

        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Nothing is shown unless the fetch returns exactly one entry.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonPresseinfoListItem> presseinfolist = connection.getDataList<jsonPresseinfoListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (presseinfolist != null && presseinfolist.Count == 1)
            {
                Device.BeginInvokeOnMainThread(delegate
                {
                    itemData.loadFromJson(connection.Gnr, false, presseinfolist[0]);

                    // Datei Download
                    if (!string.IsNullOrEmpty(itemData.datei))
                    {
                        addActionBarItem(ActionType.File, new FileData
                        {
                            FileUrl = itemData.datei,
                            FileSize = itemData.dateisize,
                            FileBez = itemData.dateibez,
                            FileExtension = itemData.dateiExtension
                        }, AppResourceTexts.lblFile);
                    }

                    LoadStartElements(itemData.foto, itemData.Title, itemData.SubTitle, !hasActionBarItems());
                    addActionsGrid();

                    if (!string.IsNullOrEmpty(itemData.text))
                    {
                        WebViewRender htmlView = new WebViewRender();
                        htmlView.HtmlBodyContent = itemData.text;
                        addContainer(ContainerType.FullWidth, htmlView, null, null, null);
                    }
                });
            }
        }
    }
}
