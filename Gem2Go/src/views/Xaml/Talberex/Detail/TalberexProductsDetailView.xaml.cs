/*
 * Product detail view whose data load only logs, and whose search bar can be cleared and
 * refocused. Both search handlers queue focus onto the main thread and do nothing when SearchBar
 * is null.
 */
using System;
using Gem2Go.Contracts.ViewModels.Talberex.Detail;
using zentero.data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex.Detail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalberexProductsDetailView : MasterDetailView
    {
        public TalberexProductsDetailView()
        {
            InitializeComponent();
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // Only logs; connection and data go unused, so no detail content is loaded here.
            Logger.Log("TalberexProductsDetailView.loadDetailData invoked ...");
        }

        private void OnClearSearchbarTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            if (SearchBar != null)
            {
                SearchBar.Text = "";
                // Focus is queued after the text is emptied, not set right away.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SearchBar.Focus();
                });
            }
        }

        public override bool toggleSearch()
        {
            if (SearchBar != null)
            {
                Device.BeginInvokeOnMainThread( () =>
                    {
                        SearchBar.Focus();
                    });
            }

            // Reports true even when SearchBar is null and nothing was focused.
            return true;
        }
        
    }
}
