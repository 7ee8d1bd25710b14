/*
 * Builds the transactions screen in code: two date pickers, a search button, a reload button and a
 * scrolling list. Each control is bound by property name to the view model's date range, commands
 * and Transactions collection. The search bar and the search button both run the same search
 * command. Everything sits in a three-row grid.
 */
namespace Gem2Go.views.Xaml.Talberex.Detail
{
    using Gem2Go.Contracts.ViewModels.Talberex.Detail;
    using Xamarin.Forms;
    
    
    public partial class TalberexTransactionsDetailView : Gem2Go.views.Xaml.MasterDetailView
    {
        /// <summary>
        /// The bindings resolve at runtime against the page's BindingContext, which must expose
        /// these ITalberexTransactionsViewModel members.
        /// </summary>
        private View CreateTransactionsLayout()
        {
            var dateFromPicker = new DatePicker();
            // TwoWay means the picked date is written back to DateFrom, not only displayed.
            dateFromPicker.SetBinding(DatePicker.DateProperty, nameof(ITalberexTransactionsViewModel.DateFrom), BindingMode.TwoWay);

            var dateUntilPicker = new DatePicker();
            dateUntilPicker.SetBinding(DatePicker.DateProperty, nameof(ITalberexTransactionsViewModel.DateUntil), BindingMode.TwoWay);

            // Pressing return in the search bar runs the same search as the button.
            SearchBar.SetBinding(Entry.ReturnCommandProperty, nameof(ITalberexTransactionsViewModel.PerformSearchCommand));

            var searchButton = new Button { Text = "Suchen" };
            searchButton.SetBinding(Button.CommandProperty, nameof(ITalberexTransactionsViewModel.PerformSearchCommand));

            var fetchButton = new Button { Text = "Aktualisieren" };
            fetchButton.SetBinding(Button.CommandProperty, nameof(ITalberexTransactionsViewModel.FetchCommand));

            // A threshold of 1 fires FetchMoreCommand once only one unseen item remains, so
            // scrolling to the end loads more.
            var transactionsList = new CollectionView { RemainingItemsThreshold = 1 };
            transactionsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ITalberexTransactionsViewModel.Transactions));
            transactionsList.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, nameof(ITalberexTransactionsViewModel.FetchMoreCommand));

            var dateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { dateFromPicker, dateUntilPicker }
            };

            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { searchButton, fetchButton }
            };

            // The two Auto rows take only the height of the date and button rows, and the Star row
            // gives all remaining height to the list.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            grid.Children.Add(dateRow, 0, 0);
            grid.Children.Add(buttonRow, 0, 1);
            grid.Children.Add(transactionsList, 0, 2);

            return grid;
        }
    }
}
