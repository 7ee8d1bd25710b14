/*
 * Lists additional pages for one tile. loadListData fetches them by tile guid, tile id and type,
 * blocking on the result. On the main thread it converts each JSON entry into a zusatzseiteItem,
 * appends it to Items, and collects a title for the action bar. Rows have no subtitle, and a tap
 * opens the zusatzseite function.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using zentero.data.json;
using zentero.data;
using zentero.data.sql;
using FFImageLoading.Forms;
using ZXing;

namespace Gem2Go.views {
	public class zusatzseiteListView : MasterListView {

		public zusatzseiteListView() : base(true, false) {

		}

        protected override bool ListHasSubtitle() {
            return false;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() {
            return Gem2GoHttpConnection.Gem2GoFunktion.zusatzseite;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, MasterListView.ListLoadingData data) {

            var zusatzseitelist = connection.getDataList<jsonZusatzseiteListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            // A null result adds no rows and no action bar item.
            if (zusatzseitelist != null) {

                Device.BeginInvokeOnMainThread(() => {

                    string title = null;

                    foreach (var z in zusatzseitelist) {

                        // The first non-empty typtext wins. For example, entries with typtext "",
                        // "A" and "B" give the title "A".
                        if (title == null && !string.IsNullOrEmpty(z.typtext)) {
                            title = z.typtext;
                        }

                        var zs = new zusatzseiteItem();
                        // Passes true here, whereas the detail view passes false for the same item
                        // type.
                        zs.loadFromJson(connection.Gnr, true, z);
                        Items.Add(zs);
                    }


                    // The Info action and actions grid are added only if some entry had type text,
                    // so an empty list gets neither.
                    if (!string.IsNullOrEmpty(title)) {

                        addActionBarItem(ActionType.Info, title, null);
                        addActionsGrid(false);
                    }


                });

            }

        }
    }
}
