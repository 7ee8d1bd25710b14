/*
 * Restores a saved access registration from local settings and decides which view fills
 * ContentView: the dashboard when the stored token still checks out or a fresh one is obtained,
 * otherwise a new login view. OnViewAppeared drives the whole flow and relies on
 * LoadApiCredentials having filled the private credential fields first, since the token check and
 * the re-authentication both read them. Each pass builds a new LoginViewModel but carries over its
 * P-card visibility and HTTP connection. The login view's ReloadPage event reruns the whole flow,
 * and NFC scanning on the current LoginViewModel is stopped when the view disappears or reloads.
 */
using System;
using System.Threading.Tasks;
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Contracts.ViewModels.Base;
using Gem2Go.Contracts.ViewModels.Talberex;
using Gem2Go.Contracts.Views;
using Gem2Go.ViewModels.Base;
using Gem2Go.views.Xaml.Talberex;
using zentero.data;
using zentero.data.sql;
using MvvmHelpers;
using Xamarin.Forms;
using Exception = System.Exception;

namespace Gem2Go.ViewModels
{
    /// <summary>
    /// Swaps ContentView between the dashboard and the login view; the same instance serves both
    /// and keeps its state across appearances.
    /// </summary>
    public sealed class TalberexStartViewModel : ViewModelBase, ITalberexStartViewModel, IContentViewModel
    {
        /// <summary>
        /// Set through IsRegistered so that IsNotRegistered always follows as its inverse; writing
        /// IsNotRegistered directly does not update this.
        /// </summary>
        private bool _isRegistered;
        private string _authToken;
        private DateTime _autTokenExpiry;
        private bool _isPCard;
        private bool _isNotRegistered;
        private ContentView _contentView;
        /// <summary>
        /// These credential fields hold whatever LoadApiCredentials last read and are overwritten
        /// on every appearance.
        /// </summary>
        private int _clientIdInt;
        private string _rfId;
        private string _deviceId;
        private string _deviceName;

        public TalberexStartViewModel(IGemeindeStartView gemeindeStartView, busyIndicatorView busyIndicator, ITalberexRestApiClient talberexRestApiClient)
            : base(busyIndicator, talberexRestApiClient)
        {
            GemeindeStartView = gemeindeStartView;
            ShortCutItems = new ObservableRangeCollection<menuItem>();

            // Falls back to a new TalberexAccessApi when no client is injected, so TalberexAccessApi
            // itself is never null.
            TalberexAccessApi = talberexRestApiClient ?? new Api.TalberexMobileApi.TalberexAccessApi();

            // Created once and reused; each successful pass only replaces its ShortCutItems and
            // wraps it in a new dashboard view.
            DashboardViewModel = new DashboardViewModel(this, busyIndicator);
        }

        public bool IsRegistered
        {
            get => _isRegistered;
            set
            {
                SetProperty(ref _isRegistered, value);
                IsNotRegistered = !_isRegistered;
            }
        }

        public bool IsNotRegistered
        {
            get => _isNotRegistered;
            set => SetProperty(ref _isNotRegistered, value);
        }

        public ContentView ContentView
        {
            get => _contentView;
            set => SetProperty(ref _contentView, value);
        }

        public ILoginViewModel LoginViewModel { get; set; }
        public IDashboardViewModel DashboardViewModel { get; set; }

        public ITalberexRestApiClient TalberexAccessApi { get; }
        public ObservableRangeCollection<menuItem> ShortCutItems { get; set; }
        public IGemeindeStartView GemeindeStartView { get; }

        /// <summary>
        /// Explicit interface implementation that forwards to the base Title, so both names share
        /// one value.
        /// </summary>
        string IContentViewModel.Title
        {
            get => base.Title;
            set => base.Title = value;
        }

        public override async Task OnViewAppeared()
        {
            try
            {
                // Busy is raised before any API call; the finally block clears it on every path,
                // including the early returns.
                IsBusy = true;
                ShowMainPageBusyIndicator(IsBusy);

                await base.OnViewAppeared();

                // Must run before the checks below because it fills the fields they send to the
                // API.
                IsRegistered = LoadApiCredentials();

                // Try restore Auth
                if (IsRegistered)
                {
                    // A missing token skips validation and goes straight to re-authentication with
                    // the stored identifiers.
                    if (_authToken != null)
                    {
                        // Validate Token
                        var (goodResponse, badResponse) = await TalberexAccessApi.CheckValid(_authToken, _deviceId, default);

                        // Both conditions must hold; a bad response or any code other than 200
                        // falls through to re-authentication.
                        if (badResponse == null && goodResponse?.Code == 200)
                        {
                            // Token is Valid -> Forwards to Talberex Dashboard
                            Logger.Log($"[TalberexStartViewModel] Successful verified registered DeviceId {_deviceId} with " +
                                $"{{ client Id: {_clientIdInt}, rf Id: {_rfId} }}");
                            // Esure Menu are Updated
                            DashboardViewModel.ShortCutItems =
                                new ObservableRangeCollection<menuItem>(ShortCutItems);

                            ContentView =
                                new TalberexDashboardView { BindingContext = DashboardViewModel };

                            return;
                        }
                    }

                    //ActivatePhone Api
                    var clientId = (_clientIdInt == 0 || _clientIdInt == 0 || _isPCard) ? (long?)null : _clientIdInt;
                    // Sends a client id only for a non-zero, non-P-card registration, e.g. 1234
                    // with _isPCard false sends 1234, while 0 sends null and sets the fourth flag
                    // to true.
                    var (goodResponse2, badResponse2) =
                        await TalberexAccessApi.Authenticate(clientId, _rfId, _deviceId, _deviceName, _clientIdInt == 0, _isPCard, default);


                    if (badResponse2 != null)
                    {
                        // Appends the missing field when present, e.g. Message "Invalid" and
                        // MissingInput "rfid" give "Invalid. missing input: rfid"; with no missing
                        // input a null Message becomes an empty string.
                        var message = !string.IsNullOrWhiteSpace(badResponse2.MissingInput) ? badResponse2.Message + ". missing input: " + badResponse2.MissingInput : badResponse2.Message ?? "";
                        // Marshalled to the main thread so the dialog is always shown on the UI
                        // thread; after the dialog the current ContentView is left
                        // unchanged.
                        await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitelHinweis, message,
                                App.MessageBoxButtons.Ok, null);
                        });
                        return;
                    }

                    // Thrown into the catch below, which logs the message and leaves the view as
                    // it was.
                    if (goodResponse2 == null)
                        throw new InvalidOperationException(
                            "[TalberexStartViewModel] Api response mustn't be null on Auth Call. " +
                            $"Query Params: client_id: {_clientIdInt}, rfid_card_id: {_rfId}, device_id: {_deviceId}, device_name: {_deviceName}");

                    if (goodResponse2.Code == 200)
                    { 
                        //Save Auth
                        var token = goodResponse2.Data.AccessToken;
                        var expiry = goodResponse2.Data.ExpiresIn;
                        // Persists the new token and expiry together with the unchanged
                        // identifiers so the next appearance can validate it.
                        SetApiCredentials(_clientIdInt, _rfId, _deviceId, _deviceName, token, expiry, _isPCard);

                        IsRegistered = true;

                        Logger.Log($"[TalberexStartViewModel] Successful re-auth of registered DeviceId {_deviceId} with " +
                            $"{{ client Id: {_clientIdInt}, rf Id: {_rfId} }}");

                        // Esure Menu are Updated
                        DashboardViewModel.ShortCutItems =
                            new ObservableRangeCollection<menuItem>(ShortCutItems);

                        ContentView = new TalberexDashboardView { BindingContext = DashboardViewModel };

                        return;
                    }
                    else
                    {
                        // A non-200 code only logs and continues to the login view below.
                        Logger.Log($"[TalberexStartViewModel] Auth Api call is not Ok (200). " +
                            $"Actual Http Response Code: {goodResponse2.Code} " +
                            $"with message: {goodResponse2.Message}");
                    }



                }

                // Verify Official Login Button Settings
                // but only if we don't log out because it has already been set.
                var isPCardVisible = false;
                // Read from the previous LoginViewModel before it is replaced, so a reload keeps
                // the P-card option and connection.
                Gem2GoHttpConnection oldHttpConnection = null;
                if (LoginViewModel != null)
                {
                    isPCardVisible = LoginViewModel.IsPCardVisible;
                    oldHttpConnection = LoginViewModel.InstanceHttpConnection;
                }

                // A new instance on every pass; the values captured above are copied onto it
                // afterwards.
                LoginViewModel = new LoginViewModel(this, _busyIndicatorView);
                var view = new TalberexLoginView(Tools.instanceConfig) { BindingContext = LoginViewModel };

                // set back to old value
                if (isPCardVisible)
                {
                    LoginViewModel.IsPCardVisible = isPCardVisible;
                }

                if (oldHttpConnection != null)
                {
                    LoginViewModel.InstanceHttpConnection = oldHttpConnection;
                }

                // Stops NFC first, then reruns and awaits the full flow on the main thread;
                // OnViewAppeared catches its own exceptions.
                view.ReloadPage += delegate
                {
                    Device.BeginInvokeOnMainThread(new Action(async () =>
                    {
                        StopNfcScanning();
                        await OnViewAppeared();
                    }
                    ));
                };

                // Called before the view becomes ContentView.
                view.CheckPermission();

                ContentView = view;
            }
            catch (Exception ex)
            {
                // Only the message is logged; the finally block still clears the busy state.
                Logger.Log(ex.Message);
            }
            finally
            {
                IsBusy = false;
                ShowMainPageBusyIndicator(IsBusy);
            }
        }

        /// <summary>
        /// NFC is stopped before the base handler runs.
        /// </summary>
        public override async Task OnViewDisappeared()
        {
            // Stop Nfc Listener
            StopNfcScanning();

            await base.OnViewDisappeared();
        }

        /// <summary>
        /// Affects only the current LoginViewModel and does nothing if no login view has been built
        /// yet.
        /// </summary>
        private void StopNfcScanning()
        {
            if (LoginViewModel != null)
            {
                LoginViewModel.IsNfcScanning = false;
            }
        }

        /// <summary>
        /// Reads every value under the key Tools.instanceConfig.Gnr, defaulting to 0, null,
        /// default(DateTime) or false when a setting is absent.
        /// </summary>
        private bool LoadApiCredentials()
        {
            var clientId = Tools.instanceConfig.Gnr;
            _clientIdInt = SqlDatabase.getSetting<int>(clientId, userSetting.SettingType.TalberexApiClientId, 0);
            _rfId = SqlDatabase.getSetting<string>(clientId, userSetting.SettingType.TalberexApiRfId, null);
            _deviceId = SqlDatabase.getSetting<string>(clientId, userSetting.SettingType.TalberexApiDeviceId, null);
            _deviceName = SqlDatabase.getSetting<string>(clientId, userSetting.SettingType.TalberexApiDeviceName, null);
            _authToken = SqlDatabase.getSetting<string>(clientId, userSetting.SettingType.TalberexApiAuthToken, null);
            _autTokenExpiry = SqlDatabase.getSetting<DateTime>(clientId, userSetting.SettingType.TalberexApiAuthTokenExpiration, default(DateTime));
            _isPCard = SqlDatabase.getSetting<bool>(clientId, userSetting.SettingType.TalberexApiIsPCard, false);

            // Returns if Credentails has been set
            if (_clientIdInt == 0 && _rfId == null && _deviceId == null && _deviceName == null && string.IsNullOrWhiteSpace(_authToken))
            {
                // Reached only when no identifier or token is stored, so a stored expiry alone
                // still counts as registered; any other stored value returns true below.
                return _autTokenExpiry != default;
            }

            return true;
        }
    }
}
