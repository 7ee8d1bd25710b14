/*
 * Loads archive entries from the server and shows them as a detail page or a list. The detail view
 * requests records by detailonr and onrgnr and builds an archivItem from the first one. It then
 * adds a file action if the item has a file, a header with title and date, the actions grid, and
 * the HTML text in a web view. The list view requests records by kachelgid and typ and appends one
 * archivItem per record. Both views wait on the request's Result, then post all control changes to
 * the main thread.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.sql;
using Xamarin.Forms;
using zentero.data.json;

namespace Gem2Go.views
{
    public class archivDetailView : MasterDetailView
    {
        /// <summary>
        /// Holds the item built from the first record of the latest detail load; each load with
        /// data replaces it.
        /// </summary>
        archivItem itemData { get; set; }
        public archivDetailView()
            : base()
        {
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {

            // The function name comes from the loading data, and the request carries the entry
            // number and its onrgnr; .Result waits for the response before any view is built.
            List<jsonArchivListItem> archivlist = connection.getDataList<jsonArchivListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // A null or empty response builds nothing, and only the first record is ever used.
            if (archivlist != null && archivlist.Count > 0)
            {
                // Control changes are posted to the main thread, because Xamarin.Forms views must
                // be changed there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    bool addedView = false;
                    itemData = new archivItem();
                    itemData.loadFromJson(connection.Gnr, false, archivlist[0]);

                    if (!string.IsNullOrEmpty(itemData.datei))
                    {
                        // The file action is added before the header, so the hasActionBarItems()
                        // check in the next call already sees it.
                        this.addActionBarItem(ActionType.File, actionData: new FileData { FileUrl = itemData.datei, FileSize = itemData.dateisize, FileBez = itemData.dateibez, FileExtension = itemData.dateiExtension }, sText: AppResourceTexts.lblFile);
                    }

                    // The date line is the lblDatum text, then ": ", then SubTitle; a null
                    // SubTitle gives no date line, but an empty one still yields the prefix with
                    // nothing after it.
                    LoadStartElements(itemData.Image, itemData.Title, itemData.SubTitle != null ? AppResourceTexts.lblDatum + ": " + itemData.SubTitle : null, !this.hasActionBarItems(), false, ShowHeader: true);

                    addActionsGrid(false);

                    if (!string.IsNullOrEmpty(itemData.text))
                    {
                        if (addedView)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        addedView = true;
                        // The item's text is HTML and is shown as the body of a full-width web
                        // view.
                        WebViewRender wRender = new WebViewRender(false);
                        wRender.HtmlBodyContent = itemData.text;
                        addContainer(ContainerType.FullWidth, wRender);
                    }
                });
            }
        }
    }

    public class archivListView : MasterListView
    {

        public archivListView()
            : base(true, true)
        {
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            // Rows tapped in this list are loaded with the archive detail function.
            return Gem2GoHttpConnection.Gem2GoFunktion.GM2GO_ARCHIV_DETAIL;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {

            // A null response adds nothing, and an empty one adds no rows.
            List<jsonArchivListItem> archivlist = connection.getDataList<jsonArchivListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            if (archivlist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonArchivListItem item in archivlist)
                    {
                        archivItem news = new archivItem();
                        // The list passes true to loadFromJson where the detail view passes false;
                        // each record becomes one row appended to Items.
                        news.loadFromJson(connection.Gnr, true, item);
                        this.Items.Add(news);
                    }
                });

            }
        }
    }

}
