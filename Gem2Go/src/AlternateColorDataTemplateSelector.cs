using System.Collections;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// Gives the rows of a list alternating templates: EvenTemplate for the rows at even positions
    /// (the first row is 0), OddTemplate for the others. In the favourites' list a municipality
    /// gets the template that can be swiped away (...EnableSwipe), a shell municipality the one
    /// for shells (...EnableSwipeForShell), the "add" entry (no Gnr) the plain one.
    /// </summary>
    public class AlternateColorDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EvenTemplate { get; set; }
        public DataTemplate OddTemplate { get; set; }
        public DataTemplate EvenTemplateEnableSwipe { get; set; }
        public DataTemplate OddTemplateEnableSwipe { get; set; }
        public DataTemplate EvenTemplateEnableSwipeForShell { get; set; }
        public DataTemplate OddTemplateEnableSwipeForShell { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            IEnumerable source = null;
            if (container is ListView listView)
            {
                source = listView.ItemsSource;
            }
            else if (container is ItemsView itemsView)
            {
                source = itemsView.ItemsSource;
            }
            else if (container != null)
            {
                source = BindableLayout.GetItemsSource(container);
            }

            var even = IndexOf(source, item) % 2 == 0;
            if (item is gemeindeFavorite favorite && favorite.HasGnr)
            {
                var swipeTemplate = App.IsShell(favorite.Gnr)
                    ? (even ? EvenTemplateEnableSwipeForShell : OddTemplateEnableSwipeForShell)
                    : (even ? EvenTemplateEnableSwipe : OddTemplateEnableSwipe);
                if (swipeTemplate != null)
                {
                    return swipeTemplate;
                }
            }

            return even ? EvenTemplate : OddTemplate;
        }

        private static int IndexOf(IEnumerable source, object item)
        {
            if (source is IList list)
            {
                return list.IndexOf(item);
            }

            var index = 0;
            if (source != null)
            {
                foreach (var entry in source)
                {
                    if (Equals(entry, item))
                    {
                        return index;
                    }
                    index++;
                }
            }
            return 0;
        }
    }
}
