/*
 * Lists notrufItem entries for a tile; tapping one opens the notrufnummernDetail function, and the
 * list shows no subtitles.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class notrufListView : MasterListView
    {
        public notrufListView() : base(true, true)
        {
        }
        protected override bool ListHasSubtitle()
        {
            return false;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.notrufnummernDetail;
        }
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Only the tile GUID is sent; .Result blocks until the list arrives, and a null list
            // adds nothing.
            var notruflist = connection.getDataList<jsonNotrufListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())
                ).Result;
            if (notruflist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Each entry is converted and appended on the main thread, in server order.
                    foreach (var n in notruflist)
                    {
                        var newItem = new notrufItem();
                        newItem.loadFromJson(connection.Gnr, true, n);
                        Items.Add(newItem);
                    }
                });
            }
        }
    }
}
