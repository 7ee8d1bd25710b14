/*
 * Lists the press releases of a tile. It requests the entries for the tile's KachelGuid and type,
 * turns each into a presseinfoItem on the main thread and adds it to the list. Tapping an entry
 * opens the press release detail.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class presseinfoListView : MasterListView
    {
        public presseinfoListView() : base(true) { }

        protected override bool ListHasSubtitle()
        {
            return true;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.presseinfoDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            var presseinfolist = connection.getDataList<jsonPresseinfoListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            if (presseinfolist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var p in presseinfolist)
                    {
                        var presseinfoitem = new presseinfoItem();
                        presseinfoitem.loadFromJson(connection.Gnr, true, p);
                        Items.Add(presseinfoitem);
                    }
                });
            }
        }
    }
}
