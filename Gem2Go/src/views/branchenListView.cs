/*
 * Shows a plain list of businesses for one tile. The entries are fetched from the server by the
 * tile's GUID and parsed as jsonGelbeSeiteListItem. Each one is converted into a gelbeseiteItem on
 * the main thread and appended to Items. A tap opens the GelbeSeite function for the tapped entry.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;


namespace Gem2Go.views
{
    public class branchenListView : MasterListView
    {


        public branchenListView() : base(true, false)
        {
        }

        protected override bool ListHasSubtitle() { return false; }
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() { return Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite; }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // .Result blocks until the download completes, so Items is only changed inside the
            // main-thread callback below.
            List<jsonGelbeSeiteListItem> branchenlist = connection.getDataList<jsonGelbeSeiteListItem>(data.Funktion.ToString()
               , new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())
               ).Result;

            // A null result adds nothing to the list.
            if (branchenlist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var tumdbe in branchenlist)
                    {
                        gelbeseiteItem sni = new gelbeseiteItem();
                        // Converted the same way as in the bonus business list, so both views
                        // produce gelbeseiteItem entries.
                        sni.loadFromJson(connection.Gnr, true, tumdbe);
                        Items.Add(sni);
                    }

                });
            }
        }
    }
}
