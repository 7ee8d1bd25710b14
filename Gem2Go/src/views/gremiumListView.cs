/*
 * Fetches the committees for the current tile, identified by KachelGuid, and converts each into a
 * gremiumItem appended to Items on the main thread. Tapping an item opens the committee detail.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using zentero.data;
using zentero.data.json;
using zentero.data.sql;

using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class gremiumListView : MasterListView
    {

        #region Constructor
        public gremiumListView() : base(true, false)
        {
        }
        #endregion

        #region Methode
        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.ausschusslisteDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Blocks until the request finishes; a null result leaves the list empty.
            List<jsonGremiumItem> gremiumlist = connection.getDataList<jsonGremiumItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;

            if (gremiumlist != null)
            {

                // Here the conversion also runs on the main thread, because the items are added to
                // Items inside the same queued action.
                Device.BeginInvokeOnMainThread(new Action(() =>
                {

                    foreach (jsonGremiumItem idata in gremiumlist)
                    {
                        var item = new gremiumItem();
                        item.loadFromJson(connection.Gnr, true, idata);
                        Items.Add(item);
                    }
                }));
            }
        }
        #endregion
    }
}
