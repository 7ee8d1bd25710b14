using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The app's collection view; a selection acts as a tap. With setRowHeight every row takes
    /// the height of the first one. isMenu marks the collection that holds the menu's tiles.
    /// </summary>
    public class TorreviaColletionView : CollectionView
    {
        public TorreviaColletionView(bool setRowHeight = false)
        {
            this.setRowHeight = setRowHeight;
            SelectionMode = SelectionMode.Single;
            ItemSizingStrategy = setRowHeight ? ItemSizingStrategy.MeasureFirstItem : ItemSizingStrategy.MeasureAllItems;
        }

        public bool setRowHeight { get; }
        public bool isMenu { get; set; }
    }
}
