/*
 * Lists the votes of a televoting tile. It requests the votes for the tile's KachelGuid, turns each
 * entry into a televotingItem on the main thread and adds it to the list. Tapping a vote opens the
 * televoting detail, where the vote is cast.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public class televotingListView : MasterListView
    {
        public televotingListView() : base(true, false)
        {
        }

        protected override eListImageTyp ListPicturesTyp()
        {
            return eListImageTyp.None;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.televoting;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            loadItems<jsonTelevotingListItem, televotingItem>(connection, data, new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()));
        }
    }
}
