/*
 * Loads a list of downloadable files for one tile and type from the server and shows them as
 * dateiItem rows. Tapping a row uses home58_get.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class dateiListView : MasterListView
    {
        public dateiListView() : base(true, false)
        {
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.home58_get;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // The call blocks on .Result until the server answers; kachelgid and typ come from the
            // tile and type in the loading data.
            List<jsonDateiListItem> dateilist = connection.getDataList<jsonDateiListItem>(
                data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            // A null result leaves the list empty.
            if (dateilist != null)
            {
                // Items are bound to the UI, so they are added on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonDateiListItem itemData in dateilist)
                    {
                        dateiItem item = new dateiItem();
                        item.loadFromJson(connection.Gnr, true, itemData);
                        this.Items.Add(item);
                    }
                });
            }
        }
    }
}
