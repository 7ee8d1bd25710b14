/*
 * Lists the image credits of the current municipality: each row shows a photo with its copyright
 * holder as title and its source as subtitle. The entries are requested with the list function's
 * name and turned into fotoinfoItems on the main thread. A credit opens nothing, so taps are
 * ignored.
 */
using System;
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public class bildnachweisListView : MasterListView
    {
        public bildnachweisListView() : base(true, false)
        {
        }

        protected override bool ListHasSubtitle()
        {
            return true;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.bildnachweislist;
        }

        protected override void DoSwitchContent(object sender, EventArgs e)
        {
        }

        public override string getPageTitle()
        {
            return base.getPageTitle() ?? AppResourceTexts.lblBildnachweis;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            loadItems<jsonFotoInfo, fotoinfoItem>(connection, data);
        }
    }
}
