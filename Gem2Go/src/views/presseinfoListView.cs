/*
 * Lists the press releases of a tile. It requests the entries for the tile's KachelGuid and type,
 * turns each into a presseinfoItem on the main thread and adds it to the list. Tapping an entry
 * opens the press release detail.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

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
            loadItems<jsonPresseinfoListItem, presseinfoItem>(connection, data, new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString()));
        }
    }
}
