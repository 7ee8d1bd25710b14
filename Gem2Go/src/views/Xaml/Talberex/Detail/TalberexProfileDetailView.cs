/*
 * The profile of the registered access card: card number, info text, validity and the device it
 * is registered on, and a button that signs the card out. The view model (bound by the dispatcher)
 * loads the card data; the view is built once that has run.
 */
using Gem2Go.ViewModels.Talberex.Detail;
using Xamarin.Forms;
using zentero.data;

namespace Gem2Go.views.Xaml.Talberex.Detail
{
    public class TalberexProfileDetailView : MasterDetailView
    {
        public TalberexProfileDetailView()
        {
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            TalberexProfileViewModel viewModel = BindingContext as TalberexProfileViewModel;
            bool loaded = viewModel != null && viewModel.LoadProfile().Result;

            Device.BeginInvokeOnMainThread(() =>
            {
                LoadStartElements(null, AppResourceTexts.lblProfil, null, true, false, true);
                if (!loaded)
                {
                    ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    return;
                }

                StackLayout slProfil = new StackLayout();
                addProfilZeile(slProfil, AppResourceTexts.lblKarte, nameof(TalberexProfileViewModel.CardNumber));
                addProfilZeile(slProfil, AppResourceTexts.lblWeitereInformationen, nameof(TalberexProfileViewModel.Info));
                addProfilZeile(slProfil, AppResourceTexts.lblBonusGueltigAb, nameof(TalberexProfileViewModel.ValidFrom));
                addProfilZeile(slProfil, AppResourceTexts.lblBonusGueltigBis, nameof(TalberexProfileViewModel.ValidUntil));
                addProfilZeile(slProfil, AppResourceTexts.lblDevice, nameof(TalberexProfileViewModel.DeviceName));
                addContainer(ContainerType.Content, slProfil);

                Button btnLogout = LayoutSettings.getLayoutButton();
                btnLogout.Text = AppResourceTexts.frmLogout;
                btnLogout.SetBinding(Button.CommandProperty, nameof(TalberexProfileViewModel.LogoutCommand));
                addContainer(ContainerType.Content, new StackLayout { Children = { btnLogout } });
            });
        }

        /// <summary>
        /// A caption with the bound value of the view model below it.
        /// </summary>
        private static void addProfilZeile(StackLayout slProfil, string caption, string valuePath)
        {
            TextLabel lblCaption = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            lblCaption.Text = caption;
            lblCaption.HorizontalTextAlignment = TextAlignment.Start;
            TextLabel lblValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblValue.SetBinding(Label.TextProperty, valuePath);
            lblValue.HorizontalTextAlignment = TextAlignment.Start;
            slProfil.Children.Add(lblCaption);
            slProfil.Children.Add(lblValue);
        }
    }
}
