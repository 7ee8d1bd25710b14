/*
 * Fills the detail page for one official. It asks the connection for a list using the request's
 * function name, detailonr and onrgnr, waiting for the reply. Only when exactly one entry comes
 * back does it fill the item on the main thread, show the image and title, and add a text block
 * with the Funktion when that is set.
 */
using System.Collections.Generic;
using Gem2Go;
using Newtonsoft.Json;
using Xamarin.Forms;
using Gem2Go.Api.TalberexMobileApi;

namespace Gem2Go.views
{
    public class fuehrungspersonDetailView : MasterDetailView
    {
        /// <summary>
        /// Created once in the constructor and refilled by loadFromJson. The value false is passed,
        /// where the list view passes true.
        /// </summary>
        zentero.data.sql.fuehrungspersonItem FuehrungsPersonItem { get; set; }

        private TextLabel lbl;

        public fuehrungspersonDetailView() : base()
        {
            FuehrungsPersonItem = new zentero.data.sql.fuehrungspersonItem();
        }

        /// <summary>
        /// Sharing is always offered for this page.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }

        protected override void loadDetailData(zentero.data.Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // .Result waits for the reply on the calling thread. All UI changes are then posted to
            // the main thread.
            List<zentero.data.json.jsonFuehrungsPersonListItem> fuehrungsPersonlist = connection.getDataList<zentero.data.json.jsonFuehrungsPersonListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            // An empty or null reply, or one with several entries, leaves the page without
            // content.
            if (fuehrungsPersonlist != null && fuehrungsPersonlist.Count == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FuehrungsPersonItem.loadFromJson(connection.Gnr, false, fuehrungsPersonlist[0]);
                    this.LoadStartElements(FuehrungsPersonItem.Image, FuehrungsPersonItem.Title, null);
                    if (!string.IsNullOrEmpty(FuehrungsPersonItem.Funktion))
                    {
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        lbl.Text = FuehrungsPersonItem.Funktion;
                        this.addContainer(ContainerType.Content, lbl, null, null, null);
                    }
                });
            }
        }

    }//end class
}//end namespace
