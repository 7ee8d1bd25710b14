/*
 * Builds the list of a tile's officials. It requests the entries for the tile's KachelGuid, passes
 * "kachelgid" and waits for the reply. On the main thread it turns each entry into an item and
 * adds only those that have at least one Person. Tapping an entry opens FuehrungspersonDetail.
 */
using System.Collections.Generic;
using Gem2Go;
using Newtonsoft.Json;
using Xamarin.Forms;
using Gem2Go.Api.TalberexMobileApi;

namespace Gem2Go.views
{
    public class fuehrungspersonListView : MasterListView
    {
        public fuehrungspersonListView() : base(true, false)
        {
        }

        protected override zentero.data.Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.FuehrungspersonDetail;
        }

        protected override void loadListData(zentero.data.Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<zentero.data.json.jsonFuehrungsPersonListItem> fuehrungspersonlist = connection.getDataList<zentero.data.json.jsonFuehrungsPersonListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;
            // A null reply adds nothing to the list.
            if (fuehrungspersonlist != null)
            {
                // Items is changed only on the main thread, because it feeds the visible list.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (zentero.data.json.jsonFuehrungsPersonListItem lst in fuehrungspersonlist)
                    {
                        zentero.data.sql.fuehrungspersonItem fpItem = new zentero.data.sql.fuehrungspersonItem();
                        fpItem.loadFromJson(connection.Gnr, true, lst);
                        // Entries whose Person is null or empty are dropped, not shown as empty
                        // rows.
                        if (fpItem != null && fpItem.Person != null && fpItem.Person.Count > 0)
                        {
                            this.Items.Add(fpItem);
                        }
                    }
                });
            }
        }
    }//end class
}//end namespace
