/*
 * Loading the transactions page: the bound view model fetches the first page of the card's
 * transactions for the chosen period. The search field built with the page is kept here, and its
 * clear icon empties it.
 */
using System;
using Gem2Go.Contracts.ViewModels.Talberex.Detail;
using Xamarin.Forms;
using zentero.data;

namespace Gem2Go.views.Xaml.Talberex.Detail
{
    public partial class TalberexTransactionsDetailView : MasterDetailView
    {
        private EntryRender SearchBar;

        private void OnClearSearchbarTapGestureRecognizerTapped(object sender, EventArgs args) => SearchBar.Text = string.Empty;

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (BindingContext is ITalberexTransactionsViewModel viewModel && viewModel.FetchCommand.CanExecute(null))
                {
                    viewModel.FetchCommand.Execute(null);
                }
            });
        }
    }
}
