/*
 * Shows one industry's detail page. The industry is requested from the server by the detail object
 * number and its municipality number, and only the first returned entry is used. That entry is
 * loaded into BranchenItem on the main thread, and its image and title go to LoadStartElements.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;


namespace Gem2Go.views
{
    public class branchenDetailView : MasterDetailView
    {
        public branchenItem BranchenItem { get; set; }

        public branchenDetailView() : base()
        {
            // Created up front so BranchenItem is never null, even when the request returns
            // nothing.
            BranchenItem = new branchenItem();
        }


        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // .Result blocks until the response arrives, so the view update below is marshalled to
            // the main thread.
            List<jsonBranchenListItem> branchenlist = connection.getDataList<jsonBranchenListItem>(data.Funktion.ToString()
                , new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // A null or empty result leaves the detail view unfilled.
            if (branchenlist != null && branchenlist.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    BranchenItem.loadFromJson(connection.Gnr, false, branchenlist[0]);
                    LoadStartElements(BranchenItem.Image, BranchenItem.Title, null, false, false);
                });
            }
        }
    }
}
