/*
 * Loads the official dates for a tile from the server, turns each JSON record into an
 * amtlicherTerminItem added to Items, and leads taps to the appAmtlicherTerminDetail function.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class amtlicherTerminListView : MasterListView
    {

        public amtlicherTerminListView() : base(true, true) { }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() { return Gem2GoHttpConnection.Gem2GoFunktion.amtlicherTerminDetail; }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {

            // Blocks on Result; the tile's GUID is sent as kachelgid.
            List<jsonAmtlicherTermin> aemtlicherTermin = connection.getDataList<jsonAmtlicherTermin>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;
            // A null result adds nothing, and an empty list leaves Items unchanged as well.
            if (aemtlicherTermin != null)
            {
                // Appending is queued on the main thread and completes after this method returns.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonAmtlicherTermin jsonitem in aemtlicherTermin)
                    {
                        amtlicherTerminItem item = new amtlicherTerminItem();
                        item.loadFromJson(connection.Gnr, true, jsonitem);
                        this.Items.Add(item);
                    }
                });
            }
        }
    }
}
