/*
 * Builds the list of a tile's persons. It requests the entries for the tile's KachelGuid, passes
 * "kachelgid" and waits for the reply. On the main thread it turns each entry into a personItem
 * and adds it to the list. Tapping an entry opens the person detail.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public class personListView : MasterListView
    {
        public personListView() : base(true, false)
        {
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.personDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            loadItems<jsonPersonListItem, personItem>(connection, data, new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()));
        }
    }//end class
}//end namespace
