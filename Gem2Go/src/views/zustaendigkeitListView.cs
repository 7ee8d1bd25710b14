/*
 * Loads the area-of-responsibility entries for one tile: loadListData requests them by the tile's
 * GUID, converts each into a zustaendigkeitItem and appends it to Items on the main thread. A
 * tapped entry opens with getzustaendigkeitDetails, and rows show no subtitle.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class zustaendigkeitListView : MasterListView
    {
        public zustaendigkeitListView() : base(true, true)
        {
        }
        protected override bool ListHasSubtitle() { return false; }

        /// <summary>
        /// nach MasterListView im tap-Event
        /// </summary>
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() { return Gem2GoHttpConnection.Gem2GoFunktion.kontaktDetail; }

        /// <summary>
        /// Waits synchronously for the list. A null result adds nothing, and entries are added in
        /// the order they arrive. Each one is loaded with true as the second argument, where the
        /// detail view passes false.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<jsonZustaendigkeitListItem> zustaendigkeitlist = connection.getDataList<jsonZustaendigkeitListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;

            if (zustaendigkeitlist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var item in zustaendigkeitlist)
                    {
                        zustaendigkeitItem newBaseItem = new zustaendigkeitItem();
                        newBaseItem.loadFromJson(connection.Gnr, true, item);

                        Items.Add(newBaseItem);
                    }
                });
            }
        }
    }
}
