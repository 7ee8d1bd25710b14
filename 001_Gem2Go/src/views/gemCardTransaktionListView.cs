using zentero.data;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class gemCardTransaktionListView : MasterListView
    {
        public gemCardTransaktionListView() : base(true, true)
        {
        }

        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return default(Gem2GoFunktion);
        }

        protected override void loadListData(Gem2GoHttpConnection connection, MasterListView.ListLoadingData data)
        {
        }
    }
}
