/*
 * Lists the office-hours entries of one tile, queried by the tile GUID; tapping an entry uses the
 * office-hours detail function.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class sprechzeitenListView : MasterListView
    {
        public sprechzeitenListView() : base(true, false) { }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.amtsdetail_sprechzeitendetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // .Result blocks the loader thread. A null list leaves Items untouched, and an empty
            // list adds nothing. Each entry is loaded as a gelbeseiteItem and added on the main
            // thread, since Items backs the displayed list.
            List<zentero.data.json.jsonsprechzeiten> sprechzeitenlist = connection.getDataList<zentero.data.json.jsonsprechzeiten>(data.Funktion.ToString(),
                                                                              new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;

            if (sprechzeitenlist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (zentero.data.json.jsonsprechzeiten jst in sprechzeitenlist)
                    {
                        gelbeseiteItem item = new gelbeseiteItem();
                        item.loadFromJson(connection.Gnr, true, jst);
                        Items.Add(item);
                    }
                });
            }
        }
    }
}
