/*
 * Lists the calendar types of a waste-collection tile. It requests the types for the tile's
 * KachelGuid, turns each entry into a kalenderItem on the main thread and adds it to the list.
 * Tapping a type opens the calendar list of that type; the dispatcher passes the item's onr on as
 * KatId.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public class kalenderTypListView : MasterListView
    {
        public kalenderTypListView() : base(true, false)
        {
        }

        protected override eListImageTyp ListPicturesTyp()
        {
            return eListImageTyp.None;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.awKalenderTyp;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            loadItems<jsonKalenderListItem, kalenderItem>(connection, data, new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()));
        }
    }
}
