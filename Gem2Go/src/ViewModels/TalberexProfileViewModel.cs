/*
 * The profile of the registered access card: LoadProfile validates the stored registration and
 * reads the card's number, info text and validity from the access API. LogoutCommand, after a
 * confirmation, tells the municipality's server that the card is signed out, clears the stored
 * registration and asks the main page to load the municipality again, so the access card world
 * starts with its registration screen.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Contracts.ViewModels.Base;
using Gem2Go.ViewModels.Base;
using MvvmHelpers.Commands;
using zentero.data;

namespace Gem2Go.ViewModels.Talberex.Detail
{
    public sealed class TalberexProfileViewModel : ViewModelBase, IContentViewModel
    {
        private readonly ITalberexRestApiClient _talberexApi;
        private string _cardNumber;
        private string _info;
        private string _validFrom;
        private string _validUntil;
        private string _deviceName;

        public TalberexProfileViewModel(busyIndicatorView busyIndicator, ITalberexRestApiClient talberexRestApiClient) : base(busyIndicator, talberexRestApiClient)
        {
            _talberexApi = talberexRestApiClient ?? new Api.TalberexMobileApi.TalberexAccessApi();
            LogoutCommand = new Command(LogoutCommandAction);
        }

        public Gem2GoHttpConnection InstanceHttpConnection { get; set; }

        public string CardNumber { get => _cardNumber; set => SetProperty(ref _cardNumber, value); }
        public string Info { get => _info; set => SetProperty(ref _info, value); }
        public string ValidFrom { get => _validFrom; set => SetProperty(ref _validFrom, value); }
        public string ValidUntil { get => _validUntil; set => SetProperty(ref _validUntil, value); }
        public string DeviceName { get => _deviceName; set => SetProperty(ref _deviceName, value); }

        public ICommand LogoutCommand { get; }

        /// <summary>
        /// True when the stored registration is valid and the card data arrived.
        /// </summary>
        public async Task<bool> LoadProfile()
        {
            var validateResult = await ValidateUser();
            if (!validateResult.IsValid)
            {
                return false;
            }

            DeviceName = LoadTalberexAuthCredentials().DeviceName;
            var (cardResponse, cardError) = await _talberexApi.GetCardData(validateResult.AuthToken);
            if (cardError != null || cardResponse == null || cardResponse.Data == null)
            {
                Logger.Log("Talberex Api - GetCardData Error - " + (cardError != null ? cardError.Code + ": " + cardError.Message : "no data"));
                return false;
            }

            CardNumber = cardResponse.Data.CardNumber;
            Info = cardResponse.Data.Info;
            ValidFrom = cardResponse.Data.ValidFrom;
            ValidUntil = cardResponse.Data.ValidUntil;
            return true;
        }

        private void LogoutCommandAction()
        {
            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblHinweisLogoutConfirm,
                App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, (s, e) =>
                {
                    if (e.ButtonClicked != App.MessageBoxButtons.Yes)
                    {
                        return;
                    }

                    ShowMainPageBusyIndicator(true);
                    Task.Run(async () =>
                    {
                        if (InstanceHttpConnection != null)
                        {
                            await InstanceHttpConnection.setUserLoggedInForTalberex(null, null, true);
                        }
                        ClearApiCredentials();
                        ShowMainPageBusyIndicator(false);
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                            OnSwitchGemeinde(((zentero.data.sql.itemBase)Tools.instanceConfig).Gnr, views.FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, reload: true));
                    });
                });
        }
    }
}
