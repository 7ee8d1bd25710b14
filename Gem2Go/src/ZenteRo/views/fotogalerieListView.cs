/*
 * Fetches the gallery list for a tile and type, and fills the base list's Items on the main thread
 * with one entry per server item. Tapping an entry requests the gallery detail function.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class fotogalerieListView : MasterListView
    {
        public fotogalerieListView() : base(true, false)
        {

        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.fotogalerie_links_detail_2019;
        }

        protected override bool ListHasSubtitle()
        {
            return true;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Blocks on Result until the request finishes; a null result adds nothing to the list.
            List<jsonFotogalerieListItem> fotogalerielist = connection.getDataList<jsonFotogalerieListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;
            if(fotogalerielist != null)
            {
                    // All items are added in one main-thread pass, in server order, with no
                    // filtering.
                    Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonFotogalerieListItem listItem in fotogalerielist)
                    {
                        fotogalerieItem item = new fotogalerieItem();
                        item.loadFromJson(connection.Gnr, true, (jsonDataItem)listItem);
                        Items.Add(item);
                    }
                });
                
            }            
        }
    }
}
