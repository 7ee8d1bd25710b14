using Syncfusion.ListView.XForms;

namespace Gem2Go
{
    /// <summary>
    /// The favourites' list with swipe actions.
    /// </summary>
    public class TorreviaSfListView : SfListView
    {
        public TorreviaSfListView()
        {
            AllowSwiping = true;
        }
    }
}
