using Xamarin.Forms;

namespace ListBoxHelper
{
    /// <summary>
    /// One entry of a filter or picker list: the shown Text and the Value the caller filters by
    /// (a number, a key or a text).
    /// </summary>
    public class ListBoxEntry
    {
        public object Value { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Row cell of the language list.
    /// </summary>
    public class ViewCellLang : ViewCell
    {
    }

    /// <summary>
    /// Header cell of a list view.
    /// </summary>
    public class ViewCellHeaderItem : ViewCell
    {
    }
}
