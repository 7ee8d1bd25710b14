/*
 * Loads one meeting-minutes record from the server and builds its detail page: a header with
 * image, title and formatted date, an optional file action, then the HTML text in a full-width web
 * view. The fetch blocks the calling thread, and every UI change is posted to the main thread.
 * Only the first returned record is shown, and a null or empty result leaves the page unchanged.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class linkDetailView : MasterDetailView
    {
        #region properties
        private sitzungsprotokollItem itemData { get; set; }
        #endregion
        public linkDetailView() { }

        public override bool CanShare() { return true; }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // The request names the function and passes the detail's onr and onrgnr; .Result waits
            // here until the response arrives.
            List<jsonSitzungsprotokollListItem> sitzungsprotokolllist = connection.getDataList<jsonSitzungsprotokollListItem>(data.Funktion.ToString(),
                   new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                   new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            if (sitzungsprotokolllist != null && sitzungsprotokolllist.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    bool separateLine = false;
                    itemData = new sitzungsprotokollItem();
                    itemData.loadFromJson(connection.Gnr, false, sitzungsprotokolllist[0]);
                    // The file action has to be added before LoadStartElements, because that
                    // call's last argument comes from hasActionBarItems().
                    if (!String.IsNullOrEmpty(itemData.datei))
                        addActionBarItem(ActionType.File, new FileData() { FileUrl = itemData.datei, FileSize = itemData.dateisize, FileBez = itemData.dateibez, FileExtension = itemData.dateiExtension }, AppResourceTexts.lblFile);

                    // A date of 5 March 2021, for example, is shown as the date label followed by
                    // ": 05.03.2021".
                    LoadStartElements(
                        itemData.Image,
                        itemData.Title,
                        (AppResourceTexts.lblDatum + ": " + itemData.datum.ToString("dd.MM.yyyy")),
                        !hasActionBarItems());

                    addActionsGrid();

                    // An empty or missing text adds no web view at all.
                    if (!String.IsNullOrEmpty(itemData.text))
                    {
                        if (separateLine)
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        separateLine = true;
                        addContainer(ContainerType.FullWidth, new WebViewRender(false, false, true) { HtmlBodyContent = itemData.text });
                    }
                    return;
                });
            }
        }
    }
}
