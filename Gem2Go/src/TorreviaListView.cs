using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The app's list view: long lists recycle their row views, the short lists embedded in
    /// detail pages (recycleElements false) keep them.
    /// </summary>
    public class TorreviaListView : ListView
    {
        public TorreviaListView(bool recycleElements = true)
            : base(recycleElements ? ListViewCachingStrategy.RecycleElement : ListViewCachingStrategy.RetainElement)
        {
            SeparatorVisibility = SeparatorVisibility.None;
            SeparatorColor = Color.Transparent;
            BackgroundColor = Color.Transparent;
        }

        /// <summary>
        /// False for lists sized to all their rows inside a scrolling page: no scroll bar.
        /// </summary>
        public bool CanScroll
        {
            get => VerticalScrollBarVisibility != ScrollBarVisibility.Never;
            set => VerticalScrollBarVisibility = value ? ScrollBarVisibility.Default : ScrollBarVisibility.Never;
        }
    }
}
