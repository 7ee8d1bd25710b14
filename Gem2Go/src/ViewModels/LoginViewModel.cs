/*
 * Drives a login screen that registers the user for access control. A card identifier comes in
 * from an NFC tag, a scanned QR code, manual input or the P-card button. It is stored in
 * RfIdCardId, with ClientId where needed, and RegisterUser sends it with device data to
 * Authenticate. On Android a background loop checks every second whether NFC is enabled and
 * attaches or detaches the tag handler to match, sharing isNfcListening with the IsNfcScanning
 * setter under _nfcLock. A successful login stores the credentials, marks the start view model
 * registered, switches its content to the dashboard and ends the NFC loop.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts;
using Gem2Go.Contracts.Models.Api.AccessControl.Auth;
using Gem2Go.Contracts.ViewModels.Base;
using Gem2Go.Contracts.ViewModels.Talberex;
using Gem2Go.views.Xaml.Talberex;
using zentero.data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.NFC;
using ITagInfo = Plugin.NFC.ITagInfo;
using ZXing;
using System.Text.RegularExpressions;
using Gem2Go.ViewModels.Base;

namespace Gem2Go.ViewModels
{
    public sealed class LoginViewModel : ViewModelBase,
        ILoginViewModel, IContentViewModel
    {
        private readonly ITalberexStartViewModel _talberexStartViewModel;
        private readonly Contracts.Api.AccessControl.ITalberexRestApiClient _talberexApi;
        #region Variables
        /// <summary>
        /// True while Current_OnMessageReceived is attached and StartListening has been called;
        /// both the polling loop and the IsNfcScanning setter read and reset it.
        /// </summary>
        private bool isNfcListening = false;
        /// <summary>
        /// Serializes attaching in the polling loop with detaching in the IsNfcScanning setter, so
        /// a stop that races with a start cannot leave the handler attached.
        /// </summary>
        private readonly object _nfcLock = new object();
        private bool _isClientIdVisible;

        private bool _isPCardVisible;

        private string _isClientId = null;

        private string _rfIdCardId = null;

        private bool _isRfIdCardIdVisible;

        /// <summary>
        /// Set while a scan is handled; the RfIdCardId setter hides the client number field when it
        /// is true, and the scan handler resets it to false afterwards.
        /// </summary>
        private bool _isMobile;
        private bool _isPCard;

        private zentero.data.Gem2GoHttpConnection _instanceHttpConnection;
        #endregion Variables

        #region Konstruktor
        /// <summary>
        /// The base receives the start view model's API as it is, while _talberexApi falls back to
        /// a new TalberexAccessApi when that value is null.
        /// </summary>
        public LoginViewModel(ITalberexStartViewModel talberexStartViewModel, busyIndicatorView busyIndicator) : base(busyIndicator, talberexStartViewModel.TalberexAccessApi)
        {
            _talberexStartViewModel = talberexStartViewModel;
            _talberexApi = _talberexStartViewModel.TalberexAccessApi ?? new Api.TalberexMobileApi.TalberexAccessApi();

            QrCodeScanCommand = new AsyncCommand(QrCodeScanCommandAction);
            ScanResultCommand = new AsyncCommand(ScanResultCommandAction);
            RegisterCommand = new AsyncCommand(RegisterCommandAction);
            ManualInputCommand = new AsyncCommand(ManualInputCommandAction);

            PCardCommand = new AsyncCommand(PCardCommandAction);

            // The NFC polling loop is only started on Android; elsewhere NfcText is never
            // refreshed by it.
            if (Device.RuntimePlatform == "Android") InitNfc();

        }
        #endregion Konstruktor

        #region NFC

        private void InitNfc()
        {
            if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable)
            {
                // Runs the loop off the UI thread; SafeFireAndForget receives a handler that logs
                // a fault of the task.
                Utils.SafeFireAndForget(Task.Run(async () =>
                                {
                                    // IsNfcScanning is set to true before the loop starts, so
                                    // setting it to false elsewhere is what ends the loop, within
                                    // about a second.
                                    isNfcListening = false;
                                    IsNfcScanning = true;
                                    try
                                    {
                                        while (IsNfcScanning)
                                        {
                                            if (CrossNFC.Current.IsEnabled)
                                            {
                                                // Already listening: nothing to do until the next
                                                // check.
                                                if (isNfcListening)
                                                {
                                                    await Task.Delay(1000);
                                                    continue;
                                                }

                                                lock (_nfcLock)
                                                {
                                                    // Checked again inside the lock because the setter
                                                    // may have stopped scanning since the while
                                                    // condition was read.
                                                    if (!IsNfcScanning) break;
                                                    CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;
                                                    CrossNFC.Current.StartListening();
                                                    isNfcListening = true;
                                                }
                                                Logger.Log("[NFC] - Start Listening");
                                            }
                                            else if (isNfcListening)
                                            {
                                                // NFC was switched off in the system while
                                                // listening: detach, so that enabling it again
                                                // attaches the handler exactly once.
                                                CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
                                                CrossNFC.Current.StopListening();
                                                isNfcListening = false;
                                                Logger.Log("[NFC] - Stopped Listening");
                                            }

                                            // Raised every second so the NFC status label follows
                                            // changes to the system setting.
                                            OnPropertyChanged(nameof(NfcText));

                                            await Task.Delay(1000);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Log(ex.Message);
                                    }
                                }),
                                ex =>
                                {
                                    Logger.Log(ex.Message);
                                });
            }
            else
            {
                // NFC is unsupported or unavailable here, so the label is refreshed once and never
                // again.
                OnPropertyChanged(nameof(NfcText));

            }
        }

        /// <summary>
        /// Turns the tag identifier into a decimal card number: each byte i is OR'ed in at bit
        /// position 8*i, least significant byte first.
        /// </summary>
        private void Current_OnMessageReceived(ITagInfo tagInfo)
        {
            if (tagInfo == null)
            {
                Logger.Log("No tag found");
                return;
            }

            var ByteArray = tagInfo.Identifier;
            if (ByteArray != null && ByteArray.Any())
            {
                // Example: identifier bytes {0x01, 0x02} give 1 | (2 << 8) = 513, stored as "513".
                // C# masks a long shift count to its low six bits, so a ninth byte would be OR'ed
                // into the lowest bits again.
                long lDez = 0;
                for (int i = 0; i < ByteArray.Length; i++)
                {
                    lDez |= ((long)ByteArray[i]) << i * 8;
                }
                Logger.Log($"RFID [DEC]: {lDez}");
                // Through the setter, this also makes the card field visible and shows the client
                // number field unless _isMobile is set.
                RfIdCardId = lDez.ToString();
            }

        }
        #endregion NFC

        #region eigene Methoden - Commands


        /// <summary>
        /// Set from outside; while it is null the P-card command does nothing and no login
        /// notification is sent after a successful registration.
        /// </summary>
        public zentero.data.Gem2GoHttpConnection InstanceHttpConnection
        {
            get => _instanceHttpConnection;
            set
            {
                _instanceHttpConnection = value;

            }
        }

        public bool IsClientIdVisible
        {
            get => _isClientIdVisible;
            set => SetProperty(ref _isClientIdVisible, value);
        }

        public bool IsPCardVisible
        {
            get => _isPCardVisible;
            set => SetProperty(ref _isPCardVisible, value);
        }

        public string ClientId
        {
            get => _isClientId;
            set => SetProperty(ref _isClientId, value);
        }

        /// <summary>
        /// Every assignment, including the null written after a successful login, makes the card
        /// field visible and shows the client number field unless _isMobile is true at that moment.
        /// </summary>
        public string RfIdCardId
        {
            get => _rfIdCardId;
            set
            {
                SetProperty(ref _rfIdCardId, value);
                IsClientIdVisible = !_isMobile;
                IsRfIdCardIdVisible = true;
            }
        }

        public bool IsRfIdCardIdVisible
        {
            get => _isRfIdCardIdVisible;
            set => SetProperty(ref _isRfIdCardIdVisible, value);
        }

        /// <summary>
        /// Builds a new label text on each read from the current NFC enabled state: red request
        /// text when disabled, green text otherwise.
        /// </summary>
        public FormattedString NfcText
        {
            get
            {
                if (!CrossNFC.Current.IsEnabled)
                {
                    return new FormattedString
                    {
                        Spans =
                        {
                            new Span
                            {
                                TextColor = Color.Crimson,
                                Text = "Bitte NFC aktiveren :-)",
                            }
                        }
                    };
                }

                return new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            TextColor = Color.Green,
                            Text = $"NFC aktiv",
                        }
                    }
                };
            }
        }

        public ICommand QrCodeScanCommand { get; }
        public ICommand ManualInputCommand { get; }
        public ICommand PCardCommand { get; }

        private bool _isScanning;

        public bool IsScanning
        {
            get => _isScanning;
            set => SetProperty(ref _isScanning, value);
        }

        private bool _isNfcScanning;

        /// <summary>
        /// Setting false stops the polling loop at its next check and, if the handler is attached,
        /// detaches it and stops listening at once.
        /// </summary>
        public bool IsNfcScanning
        {
            get => _isNfcScanning;
            set
            {
                SetProperty(ref _isNfcScanning, value);
                lock (_nfcLock)
                {
                    if (!value && isNfcListening)
                    {
                        CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
                        CrossNFC.Current.StopListening();
                        isNfcListening = false;
                        Logger.Log("[NFC] - Stopped Listening");
                    }
                }
            }
        }

        /// <summary>
        /// Hides both input fields and starts the camera scanner, either at once when
        /// CheckPermission returns true or later when its callback reports the permission as
        /// allowed.
        /// </summary>
        private Task QrCodeScanCommandAction()
        {
            IsClientIdVisible = false;
            IsRfIdCardIdVisible = false;

            Logger.Log(nameof(LoginViewModel) + " QrCodeScanCommandAction invoked");
            if (App.CheckPermission(new[] { App.AppPermission.Camera }, true, allowed =>
            {
                if (allowed)
                {
                    IsScanning = true;
                }
            }))
            {
                IsScanning = true;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows both fields for typing and closes the scanner if it is open.
        /// </summary>
        private Task ManualInputCommandAction()
        {
            IsClientIdVisible = true;
            IsRfIdCardIdVisible = true;
            if (IsScanning) IsScanning = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the card value from the connection's UserOnr and Gnr followed by PCardCode; e.g.
        /// UserOnr 12 and Gnr 34 give "1234" + PCardCode, and RegisterUser strips the suffix and
        /// sends "1234" as a P-card login.
        /// </summary>
        private async Task PCardCommandAction()
        {
            if (InstanceHttpConnection != null)
            {
                IsClientIdVisible = false;
                IsRfIdCardIdVisible = false;
                string qrCode = InstanceHttpConnection.UserOnr.ToString() + InstanceHttpConnection.Gnr.ToString() + TalberexAccessApi.PCardCode;
                await RegisterUser(qrCode);
            }
        }

        #region Scan

        public ICommand ScanResultCommand { get; }
        private object _scanResult;

        public object ScanResult
        {
            get => _scanResult;
            set => SetProperty(ref _scanResult, value);
        }

        /// <summary>
        /// Starts at a third of the container height, e.g. 900 gives 300.
        /// </summary>
        int _scannerSize = (int)(LayoutSettings.appContainerHeight / 3d);
        public int ScannerSize 
        {
            get => _scannerSize;
            set => SetProperty(ref _scannerSize, value);
        }


        /// <summary>
        /// Reads the text of a ZXing result and turns it into RfIdCardId; anything else in
        /// ScanResult yields a null text. Exceptions are logged only.
        /// </summary>
        private async Task ScanResultCommandAction()
        {
            try
            {
                IsScanning = false;
                var scanResult = ScanResult as ZXing.Result;
                var parsedText = scanResult?.Text;
                var gem2goPCardURLSchema =
                   !string.IsNullOrWhiteSpace(parsedText) &&
                   parsedText.StartsWith("gem2go://") &&
                   parsedText.Contains("pcard");


                if (gem2goPCardURLSchema)
                {
                    // Only for these two Gnr values is a gem2go pcard link turned into a card
                    // number; for every other value the link falls through to the general handling
                    // below.
                    if (Tools.instanceConfig.Gnr == 1967 || Tools.instanceConfig.Gnr == 3070)
                    {
                        var gnr = Int32.MinValue;
                        var onr = Int32.MinValue;

                        var regexGnr = Regex.Match(parsedText, @"[\?&]gnr=(\d+)");
                        var regexOnr = Regex.Match(parsedText, @"[\?&]onr=(\d+)");

                        // Both numbers must parse; if either is missing, the link is handled by
                        // the general path instead.
                        if (Int32.TryParse(regexGnr.Groups[1].Value, out gnr) && Int32.TryParse(regexOnr.Groups[1].Value, out onr))
                        {
                            _isMobile = false;
                            RfIdCardId = ClientId = onr.ToString() + gnr.ToString();
                            return;
                        }
                    }
                }

                // isValid is only written to the log; it does not stop the value from being used.
                var isValid =
                    !string.IsNullOrWhiteSpace(parsedText) &&
                    (
                        Int32.TryParse(parsedText, out _) ||
                        parsedText.EndsWith(Api.TalberexMobileApi.TalberexAccessApi.MobileQrCode)
                    );

                Logger.Log($"{nameof(ScanResult)}: {parsedText ?? "null"}, {nameof(isValid)}: {isValid}");

                if (!string.IsNullOrWhiteSpace(parsedText))
                {
                    _isMobile = parsedText.EndsWith(Api.TalberexMobileApi.TalberexAccessApi.MobileQrCode);
                    // Replace removes every occurrence of the mobile code, not only the trailing
                    // one.
                    parsedText = parsedText.Replace(Api.TalberexMobileApi.TalberexAccessApi.MobileQrCode, "");
                }
                // A mobile code keeps the full scanned text, suffix included, so RegisterUser can
                // recognise it as mobile; other text is used with any occurrence of the code
                // removed, and empty text is stored unchanged.
                RfIdCardId = _isMobile ? scanResult.Text : parsedText;
                // Reset so the next manual entry or scan is not treated as mobile.
                _isMobile = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
        }
        #endregion Scan

        public ICommand RegisterCommand { get; }

        private async Task RegisterCommandAction()
        {
            await RegisterUser();
        }

        /// <summary>
        /// A non-empty PCardRfId replaces RfIdCardId as the card value. Validation failures show a
        /// dialog and return; exceptions show a generic error dialog; the busy indicator is cleared
        /// on every path.
        /// </summary>
        private async Task RegisterUser(string PCardRfId = null)
        {
            try
            {
                IsBusy = true;

                ShowMainPageBusyIndicator(IsBusy);

                var isclientIdNumeric = long.TryParse(ClientId, out long clientIdInt);
                // The client number is only required while its field is visible; otherwise
                // clientIdInt stays 0 when parsing fails.
                if (IsClientIdVisible && !isclientIdNumeric)
                {
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        App.GetMessageBoxDialog("Hinweis", "Bitte geben Sie eine gültige Kundennummer ein!");
                    });
                    return;
                }

                var rfId = !String.IsNullOrEmpty(PCardRfId) ? PCardRfId : RfIdCardId;

                var isMobileUser = false;
                var isPCard = false;
                if (rfId?.EndsWith(TalberexAccessApi.MobileQrCode) == true)
                {
                    // For a mobile code only the part before the first '-' is kept, and the client
                    // number is dropped.
                    rfId = rfId.Split('-').FirstOrDefault();
                    isMobileUser = true;
                    isclientIdNumeric = false;
                    clientIdInt = 0;
                }
                else if (rfId?.EndsWith(TalberexAccessApi.PCardCode) == true)
                {
                    // For a P-card the suffix is removed and the client number is dropped as well.
                    rfId = rfId.Replace(TalberexAccessApi.PCardCode, ""); //remove pcard code
                    isPCard = true;
                    isclientIdNumeric = false;
                    clientIdInt = 0;

                }
                if (string.IsNullOrWhiteSpace(rfId))
                {
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        App.GetMessageBoxDialog("Hinweis", "Bitte geben Sie die RFID der Karte ein!");
                    });
                    return;
                }

                var deviceId = zentero.data.Gem2GoHttpConnection.AppUniqueDeviceId;
                var deviceName = DeviceInfo.Model;
                if (string.IsNullOrEmpty(rfId))
                {
                    Logger.Log("[TalberexStartViewModel] invalid params " +
                               $" - client_id: {clientIdInt}, " +
                               $"rfid_card_id: {rfId}, " +
                               $"device_id: {deviceId}, " +
                               $"device_name: {deviceName}");
                    return;
                }

                // Mobile and P-card logins send no client number; the other logins send the parsed
                // value.
                var (data, errorResponse) = await _talberexApi.Authenticate(clientIdInt: isMobileUser || isPCard ? null : (long?)clientIdInt,
                    rfIdCardId: rfId,
                    deviceId: deviceId,
                    deviceName: deviceName, isMobileUser, isPCard).ConfigureAwait(true);

                if (errorResponse != null)
                {
                    // The server message is shown, with any missing input field name appended.
                    var errorValue = errorResponse.Message + 
                        (!string.IsNullOrWhiteSpace(errorResponse.MissingInput) ? $". missing input: {errorResponse.MissingInput}" : "") ?? "";
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitelHinweis, errorValue);
                    });
                    return;
                }

                // Neither data nor an error came back; the exception is caught below, logged, and
                // reported with the generic error dialog.
                if (data == null)
                {
                    throw new InvalidOperationException("[TalberexStartViewModel] Api response mustn't be null on Auth Call. Query Params: " +
                        $"client_id: {clientIdInt}, " +
                        $"rfid_card_id: {rfId}, " +
                        $"device_id: {deviceId}, " +
                        $"device_name: {deviceName}");
                }

                // Success is decided by the code in the response body, not by the transport.
                if (data.Code == 200)
                {
                    var assessToken = data.Data.AccessToken;
                    var expireTime = data.Data.ExpiresIn;
                    SetApiCredentials(
                        clientIdInt: clientIdInt,
                        rfId: rfId,
                        deviceId: deviceId,
                        deviceName: deviceName,
                        authToken: assessToken,
                        expiration: expireTime,
                        isPCard);

                    // Clearing the inputs also makes both fields visible again through the
                    // RfIdCardId setter.
                    ClientId = null;
                    RfIdCardId = null;

                    _talberexStartViewModel.IsRegistered = true;
                    Logger.Log("[TalberexStartViewModel] " +
                               $"Successfully registered Client: {clientIdInt} with {{ RfId={rfId} }}");

                    if (InstanceHttpConnection != null && !string.IsNullOrEmpty(InstanceHttpConnection.SessionId))
                    {
                        // The server session is told about the login in the background, but only
                        // when a session id exists; a failure is only logged.
                        Utils.SafeFireAndForget(Task.Run(async () =>
                        {
                            await InstanceHttpConnection.setUserLoggedInForTalberex(rfId, isclientIdNumeric ? clientIdInt.ToString() : null);
                        }),
                        ex =>
                        {
                            Logger.Log(ex.Message);
                        });
                    }

                    if (_talberexStartViewModel.DashboardViewModel != null)
                    {
                        _talberexStartViewModel.DashboardViewModel.ShortCutItems = new ObservableRangeCollection<zentero.data.sql.menuItem>(_talberexStartViewModel.ShortCutItems);
                        _talberexStartViewModel.ContentView = new TalberexDashboardView
                        {
                            BindingContext = _talberexStartViewModel.DashboardViewModel
                        };
                        // Ends the NFC loop and detaches the handler once the dashboard is shown.
                        IsNfcScanning = false;
                    }
                    else
                    {
                        Logger.Log("DashboardViewModel must not be null.");
                    }
                }
                else
                {
                    // A non-200 code is only logged; the user sees no dialog.
                    Logger.Log("[TalberexStartViewModel] Auth Api call is not Ok (200). " +
                               $"Actual Http Response Code: {data.Code} " +
                               $"with message: {data.Message}");
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData);
                });
            }
            finally
            {
                IsBusy = false;
                ShowMainPageBusyIndicator(IsBusy);
            }
        }

        #endregion eigene Methoden

        /// <summary>
        /// Exposes the base Title through the interface without a separate backing field.
        /// </summary>
        string IContentViewModel.Title { get => base.Title; set => base.Title = value; }
    }
}
