/*
 * Fetches the department list from the server for the tile named in the loading data. Each JSON
 * entry becomes an abteilungItem that is appended to Items on the main thread. Tapping an entry
 * requests the ABTEILUNGDETAIL function.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class abteilungListView : MasterListView
    {

        public abteilungListView() : base(true) { }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() { return Gem2GoHttpConnection.Gem2GoFunktion.ABTEILUNGDETAIL; }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {

            // Blocks on Result until the list arrives. The request is named after data.Funktion
            // and sends the tile's GUID as kachelgid.
            List<jsonAbteilungListItem> abteilunglist = connection.getDataList<jsonAbteilungListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;
            if (abteilunglist != null)
            {
                // The conversion and appending are queued on the main thread, so they complete
                // after this method has returned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonAbteilungListItem jsonitem in abteilunglist)
                    {
                        abteilungItem item = new abteilungItem();
                        item.loadFromJson(connection.Gnr, true, jsonitem);
                        this.Items.Add(item);
                    }
                });
            }
        }
          

    }
}
