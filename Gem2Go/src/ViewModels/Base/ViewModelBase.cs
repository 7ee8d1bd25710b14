/*
 * Abstract base for content view models that keeps Talberex API credentials in settings keyed by
 * the gnr of Tools.instanceConfig, validates the user through the API client, and offers
 * busy-indicator and GemeindeSwitch hooks to subclasses. SetApiCredentials writes the credential
 * fields and LoadTalberexAuthCredentials reads them back under the same keys. ValidateUser loads
 * them, sends them to the API and, on success, writes them back with the returned token and
 * expiry. ClearApiCredentials resets every field by calling SetApiCredentials with no arguments.
 * OnViewAppeared copies QueryParams.Title into Title, so QueryParams should be filled in before
 * the view appears.
 */
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Contracts.Models.Api.AccessControl;
using Gem2Go.ViewModels.Navigation;
using Gem2Go.views;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Gem2Go.views.FavoritenView;

namespace Gem2Go.ViewModels.Base
{
    public abstract class ViewModelBase : BaseViewModel, Contracts.ViewModels.Base.IContentViewModel
    {

        #region Members

        protected readonly busyIndicatorView _busyIndicatorView;
        private readonly ITalberexRestApiClient _talberexApi;
        #endregion


        #region Constructor

        protected ViewModelBase(busyIndicatorView busyIndicatorView, ITalberexRestApiClient talberexRestApiClient)
        {
            _busyIndicatorView = busyIndicatorView;
            // Without a client from the caller, a new TalberexAccessApi is created, so
            // _talberexApi is never null after construction.
            _talberexApi = talberexRestApiClient ?? new Api.TalberexMobileApi.TalberexAccessApi();

            // Starts as an empty instance so OnViewAppeared can read its Title even if no caller
            // has assigned QueryParams.
            QueryParams = new QueryParams();
        }
        #endregion

        public QueryParams QueryParams { get; set; }
        #region Public Methods

        public virtual Task OnViewAppeared()
        {
            Title = QueryParams.Title;
            return Task.CompletedTask;
        }

        public virtual Task OnViewDisappeared()
        {
            return Task.CompletedTask;
        }
        #endregion
        #region Protected Methods

        /// <summary>
        /// Every parameter has a default, so a call with no arguments stores 0, null strings, the
        /// default time and false; ClearApiCredentials depends on this to wipe all seven settings.
        /// </summary>
        protected void SetApiCredentials(long clientIdInt = 0, string rfId = null, string deviceId = null,
                                         string deviceName = null, string authToken = null,
                                         DateTimeOffset expiration = default, bool isPCard = false)
        {
            var gnr = ((zentero.data.sql.itemBase)Tools.instanceConfig).Gnr;

            zentero.data.SqlDatabase.setSetting<long>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiClientId, clientIdInt);
            zentero.data.SqlDatabase.setSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiRfId, rfId);
            zentero.data.SqlDatabase.setSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiDeviceId, deviceId);
            zentero.data.SqlDatabase.setSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiDeviceName, deviceName);
            zentero.data.SqlDatabase.setSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiAuthToken, authToken);
            // Only the DateTime part of the offset value is stored, so the offset is dropped:
            // 10:00 at +02:00 is stored as 10:00.
            zentero.data.SqlDatabase.setSetting<DateTime>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiAuthTokenExpiration, expiration.DateTime);
            zentero.data.SqlDatabase.setSetting<bool>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiIsPCard, isPCard);
        }

        public delegate void SwitchGemeinde(int gnr, GemeindeSwitchMode switchMode, Action afterPrepare = null,
            App.AppStartParameter appStartParameter = null, bool reload = false, bool isRedirect = false);

        public event SwitchGemeinde GemeindeSwitch;
        protected virtual void OnSwitchGemeinde(int gnr, GemeindeSwitchMode switchMode, Action afterPrepare = null,
            App.AppStartParameter appStartParameter = null, bool reload = false, bool isRedirect = false)
        {
            // The null-conditional call makes this a no-op when nothing has subscribed to
            // GemeindeSwitch.
            GemeindeSwitch?.Invoke(gnr, switchMode, afterPrepare, appStartParameter, reload, isRedirect);
        }

        protected void ShowMainPageBusyIndicator(bool busy)
        {
            // The change is queued onto the main thread and this method returns at once, so the
            // indicator updates later than the call.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    _busyIndicatorView.setLoading(busy);
                }
                catch (Exception exc)
                {
                    zentero.data.Logger.Log(exc.Message);
                    try
                    {
                        _busyIndicatorView.setLoading(false);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            });
        }

        /// <summary>
        /// Reads each credential field under the same gnr and setting keys that SetApiCredentials
        /// writes, and bundles them into one credentials object.
        /// </summary>
        protected static TalberexAuthCredentials LoadTalberexAuthCredentials()
        {
            var gnr = ((zentero.data.sql.itemBase)Tools.instanceConfig).Gnr;

            var clientId = zentero.data.SqlDatabase.getSetting<int>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiClientId);
            var rfId = zentero.data.SqlDatabase.getSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiRfId);
            var deviceId = zentero.data.SqlDatabase.getSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiDeviceId);
            var deviceName = zentero.data.SqlDatabase.getSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiDeviceName);
            var oldToken = zentero.data.SqlDatabase.getSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiAuthToken);
            var expiration = zentero.data.SqlDatabase.getSetting<DateTime>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiAuthTokenExpiration);
            var isPCard = zentero.data.SqlDatabase.getSetting<bool>(gnr, zentero.data.sql.userSetting.SettingType.TalberexApiIsPCard);

            return new TalberexAuthCredentials(clientId, rfId, deviceId, deviceName, oldToken, expiration, isPCard);
        }

        /// <summary>
        ///     Validate the current user and store auth_token
        /// </summary>
        protected async Task<ValidateUserResult> ValidateUser()
        {
            var authCredentials = LoadTalberexAuthCredentials();

            var validateResult = await _talberexApi.ValidateUser(authCredentials);

            // On an invalid result, each error that is present is logged and the result is
            // returned without touching the stored credentials, so the previous token stays in
            // place.
            if (!validateResult.IsValid)
            {
                if (validateResult.ApiError != null)
                {
                    zentero.data.Logger.Log("Talberex Api - validateResult Api-Error - " +
                                           $"Code: {validateResult.ApiError.Code}, " +
                                           $"Message: {validateResult.ApiError.Message}");
                }
                if (validateResult.AuthError != null)
                {
                    zentero.data.Logger.Log("Talberex Api - validateResult Auth-Error - " +
                                           $"Code: {validateResult.AuthError.Code}, " +
                                           $"Message: {validateResult.AuthError.Message}");
                }

                return validateResult;
            }

            // On success the stored client id, RfId, device fields and IsPCard flag are written
            // back unchanged, while the token and its expiration are replaced with the values from
            // the API result.
            SetApiCredentials(authCredentials.ClientIdInt, authCredentials.RfId, authCredentials.DeviceId,
                              authCredentials.DeviceName, validateResult.AuthToken, validateResult.ExpiresIn,
                              authCredentials.IsPCard);

            return validateResult;
        }

        protected void ClearApiCredentials()
        {
            SetApiCredentials();
        }

        #endregion
        /// <summary>
        /// Explicit interface implementation that forwards the interface's Title to the Title
        /// property inherited from BaseViewModel.
        /// </summary>
        string Contracts.ViewModels.Base.IContentViewModel.Title { get => Title; set => Title = value; }
    }
}
