/*
 * Holds the application object and static members shared across screens. These include small enums
 * and data types, delegates the platform fills with device services, and run state such as run
 * mode, language and kiosk number. The lifecycle overrides forward start, sleep and resume to the
 * main page once InitMainPage has created it. Two background loops poll on their own cancellation
 * sources: the scavenger-hunt loop compares stations read from the database with GPS and beacons
 * and sends notifications, and the beacon scanner reports each new beacon id once. Helpers
 * download images and files and run timed actions on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using zentero.data;
using zentero.data.sql;

namespace Gem2Go
{
    /// <summary>
    /// The application: its run mode and state shared by all screens, the device services the
    /// platform hands in as delegates (permissions, dialogs, camera, GPS, beacons, calendar,
    /// contacts, ...), the scavenger-hunt and beacon tasks, and the main page.
    /// </summary>
    public class App : Application
    {
        #region types
        public enum AppRunAs
        {
            Gem2Go,
            Gem2GoPro,
            Gem2GoSOLNOREN,
            Gem2GoSOLNORENShell,
            ZenteRoSOLNOREN,
            ZenteRoSOLNORENShell,
            ZenteRoVienna,
            Shell,
            Valvolio,
            IxraLio,
            Kommunalmesse,
            TVBRalsaZa,
            RalsaZa,
            Torrotra,
            TalroNo,
            Company,
            CompanyGreen,
            KioskMode,
            EasyClick,
            service
        }

        public enum Gem2GoLaunchMode
        {
            Default,
            RailCard,
            ChargeCard
        }

        /// <summary>
        /// The language of the texts; the value is the language id the server is asked with.
        /// </summary>
        public enum Language
        {
            /// <summary>
            /// These values are stored as the language setting and passed as the language id to
            /// Gem2GoHttpConnection, so renumbering them changes both stored settings and requests.
            /// </summary>
            German = 0,
            English = 1,
            Italian = 2
        }

        public enum AppPermission
        {
            Camera,
            FilesRead,
            FilesWrite,
            Location,
            Contacts,
            CalendarRead,
            CalendarWrite,
            BluetoothScan,
            BluetoothConnect
        }

        /// <summary>
        /// This is a flags enum, so a dialog can offer several buttons at once. Each single button
        /// is its own bit, and the combined names are unions; for example, OkCancel is 1 | 2 = 3.
        /// </summary>
        [Flags]
        public enum MessageBoxButtons
        {
            None = 0,
            Ok = 1,
            Cancel = 2,
            Yes = 4,
            No = 8,
            Retry = 16,
            Open = 32,
            Download = 64,
            CancelNo = 128,
            Facebook = 256,
            Delete = 512,
            OkCancel = Ok | Cancel,
            YesNo = Yes | No,
            DeleteCancel = Delete | Cancel
        }

        public enum GpsAccurracy
        {
            UNKNOWN,
            UNAVAILABLE,
            BAD,
            MODERATE,
            PERFEKT
        }

        /// <summary>
        /// The button the user chose in a dialog, and the text entered where the dialog asks for one.
        /// </summary>
        public class MessageBoxResult : EventArgs
        {
            public MessageBoxButtons ButtonClicked { get; set; }
            public string Text { get; set; }
        }

        public class FotoData
        {
            public string FileName { get; set; }
            public MemoryStream msFileData { get; set; }
        }

        public class GpsLocation
        {
            public double lat { get; set; }
            public double lng { get; set; }
            public GpsAccurracy accuracy { get; set; }
        }

        /// <summary>
        /// What an app link (gem2go://…, push, campaign, QR code) asks to open; Tools.GetStartParameter
        /// reads it from the address.
        /// </summary>
        public class AppStartParameter : itemBase
        {
            public int Onr { get; set; }
            public int OnrGnr { get; set; }
            public int RedirectOnr { get; set; }
            public int SenderOnr { get; set; }
            public int ProviderId { get; set; }
            public string Onrs { get; set; }
            public Gem2GoHttpConnection.Gem2GoFunktion Funktion { get; set; }
            public Guid FunktionGid { get; set; }
            public Guid UrlGid { get; set; }
            public string Header { get; set; }
            public int Typ { get; set; }
            public bool Schnitzeljagd { get; set; }
            public Guid KachelGid { get; set; }
            public int MenuKachelId { get; set; }
            public bool isPush { get; set; }
            public string ContentId { get; set; }
            public string Lk { get; set; }
            public Guid MsgId { get; set; }
            public int PushId { get; set; }
            public string InstanceId { get; set; }
            public string PCardId { get; set; }
            public bool IsListCampain { get; set; }
            public int Worlds { get; set; }

            /// <summary>
            /// A start parameter is titled by its Header, and it has neither a subtitle nor an
            /// image.
            /// </summary>
            protected override string getTitle()
            {
                return Header;
            }

            protected override string getSubTitle()
            {
                return null;
            }

            protected override string getImage()
            {
                return null;
            }

            /// <summary>
            /// This returns false without reading source, because the values are filled from the
            /// link address instead.
            /// </summary>
            protected override bool loadJsonData(bool jsonIsList, zentero.data.json.jsonDataItem source)
            {
                return false;
            }
        }
        #endregion

        #region delegates set by the platform
        public delegate bool CheckPermissionDelegate(AppPermission[] permissions, bool enableToast = true, PermissionCheckCallback pc = null);
        public delegate void PermissionCheckCallback(bool granted);
        public delegate void FotoLauncherCallback(FotoData[] fotos);
        public delegate void FotoLauncherDelegate(bool allowMultiSelect, FotoLauncherCallback callback);
        public delegate void CameraLauncherDelegate(FotoLauncherCallback callback);
        public delegate GpsLocation GpsLocationDelegate(bool useLastPosition);
        public delegate void MessageBoxButtonCallback(object sender, MessageBoxResult e);
        public delegate void MessageBoxDialogDelegate(string title, string text, MessageBoxButtons buttons = MessageBoxButtons.Ok, MessageBoxButtonCallback callback = null);
        public delegate void PhoneDialerDelegate(string phoneNumber, string callToName);
        public delegate int TextWidthDelegate(string text, double size, string fontName);
        public delegate void LocalNotificationDelegate(string message, string link, string picture);

        /// <summary>
        /// These delegates are null until the platform assigns them. Every call in this class uses
        /// ?.Invoke, so an unset service is simply skipped.
        /// </summary>
        public static CheckPermissionDelegate CheckPermission;
        public static FotoLauncherDelegate GetFotoLauncher;
        public static CameraLauncherDelegate GetCameraLauncher;
        public static Action<bool> SetScreenOrientation;
        public static GpsLocationDelegate GetGpsLocation;
        public static Action AddGpsListener;
        public static Action RemoveGpsListener;
        public static MessageBoxDialogDelegate GetMessageBoxDialog;
        public static MessageBoxDialogDelegate GetPasswordDialog;
        public static MessageBoxButtonCallback GetMessageBoxButtonCallback;
        public static PhoneDialerDelegate GetPhoneDialer;
        public static Action<ContactData> GetContactManager;
        public static Action<CalendarData> GetCalendarManager;
        public static Action<string> GetUriLauncher;
        public static Action<string> GetEmailLaucher;
        public static LocalNotificationDelegate SendLocalNotificaton;
        public static Action<string> DirektRedirect;
        public static Action OpenAppSettings;
        public static Action SendPopupMessage;
        public static Func<Dictionary<string, string>> GetUserCalender;
        public static Action AddBeaconListener;
        public static Action RemoveBeaconListener;
        public static Func<Dictionary<string, Beacon>> GetBeacons;
        public static Action CloseKeyboard;
        public static Action RateApp;
        public static Func<bool> IsPushEnabled;
        public static Func<bool> IsAnimationEnabled;
        public static Func<bool> IsDarkMode;
        public static Action RedirectToBatteryOptimization;
        public static Action RedirectToUpdateApp;
        public static Func<int> SDKVersion;
        public static TextWidthDelegate CalculateTextWidth;
        public static Action<string, Dictionary<string, string>> LogEvent;
        public static Action ChangeStatusBarTheme;
        public static Action<string, string> ShareUrl;
        public static Action<bool> AllowScreenshot;
        /// <summary>
        /// Set by a variant that asks for the user's authorisation before the first start.
        /// </summary>
        public static Action ReloadInitialization;
        #endregion

        #region state
        public static AppRunAs ApplicationRunAs = AppRunAs.Gem2Go;
        public static Gem2GoLaunchMode LaunchMode = Gem2GoLaunchMode.Default;
        public static Language CurrentLanguage = Language.German;
        /// <summary>
        /// The municipality of the kiosk terminal; 0 when the app is no kiosk.
        /// </summary>
        public static int KioskGnr;
        /// <summary>
        /// The number under which data not bound to a municipality is kept.
        /// </summary>
        public static int IndependentGnr = 0;
        public static bool IsAppCenterLoggingEnabled;
        public static bool SPECIALBUILD;
        public static bool SchnellStart;
        public static bool PopUpVisible;
        /// <summary>
        /// A municipality is being loaded.
        /// </summary>
        public static bool LoadingGemeinde;
        public static bool autoSwitched;
        /// <summary>
        /// OnSleep sets this, and OnStart and OnResume clear it. OnResume only resumes tasks when
        /// it is set.
        /// </summary>
        public static bool appIsSleeping;
        public static bool solvingQuiz;
        /// <summary>
        /// The next station of the running scavenger hunt; int.MinValue when the hunt is done.
        /// </summary>
        public static int nextPoi;
        /// <summary>
        /// Both background tasks write this value when they start, so it holds the municipality of
        /// whichever task was started last.
        /// </summary>
        public static int ScannerGnr;
        public static int SchnitzeljagdOnr;
        public static Task taskSchnitzelJagd;
        public static Task taskBeaconScanner;
        public static OfflineDownloader offlineDownloader;
        public static views.MasterListView BeaconView;

        /// <summary>
        /// Each loop has its own cancellation source, so stopping one loop does not cancel the
        /// other.
        /// </summary>
        private static CancellationTokenSource ctsSchnitzelJagd;
        private static CancellationTokenSource ctsBeaconScanner;
        private static views.schnitzeljagdListView schnitzeljagdView;
        #endregion

        public App()
        {
            Resources.MergedDictionaries.Add(new Styles.ThemePalette());
            // the platform chose the theme before the app existed: its colours go into the resources now
            ThemeColor.Instance.ChangeMode(ThemeColor.Instance.eThemeMode, true, false);
        }

        /// <summary>
        /// The main page; null until InitMainPage.
        /// </summary>
        public views.MainPage AppMainPage { get; private set; }

        public void InitMainPage()
        {
            // The page is fully initialised before it becomes MainPage. Until this method runs,
            // AppMainPage is null, so the lifecycle overrides and loadContentFromUrl do nothing
            // through ?.
            AppMainPage = new views.MainPage();
            AppMainPage.InitMainPage();
            MainPage = AppMainPage;
        }

        /// <summary>
        /// Opens what an app link asks for; null opens the start.
        /// </summary>
        public void loadContentFromUrl(string url)
        {
            AppMainPage?.loadContentFromUrl(Tools.GetStartParameter(url));
        }

        /// <summary>
        /// The head of an HTML page the app shows itself: fitted to the screen width, no page margins.
        /// </summary>
        public static string GetSmallClearHeader()
        {
            return "<head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"><style>body{margin:0;padding:0;}</style></head>";
        }

        #region lifecycle
        protected override void OnStart()
        {
            appIsSleeping = false;
            AppMainPage?.OnAppStart();
        }

        protected override void OnSleep()
        {
            appIsSleeping = true;
            // The main page's background work is stopped while the app is in the background.
            AppMainPage?.StopTasks();
        }

        protected override void OnResume()
        {
            // A resume with no sleep before it, such as a second OnResume in a row, is ignored, so
            // tasks are not resumed twice.
            if (!appIsSleeping)
                return;
            appIsSleeping = false;
            AppMainPage?.ResumeTasks();
            AppMainPage?.CheckResumeRedirect();
        }
        #endregion

        #region municipality and language
        /// <summary>
        /// True when the municipality's configuration is a region that holds several municipalities.
        /// </summary>
        public static bool IsShell(int gnr)
        {
            // The loaded instance configuration is reused when its number matches; otherwise the
            // configuration is read from the database. A number with no configuration counts as
            // not a shell.
            gemeindeKonfig konfig = Tools.instanceConfig != null && Tools.instanceConfig.Gnr == gnr ? Tools.instanceConfig : SqlDatabase.gemeindeKonfigGet(gnr);
            return konfig != null && konfig.IsShell;
        }

        /// <summary>
        /// Switches the language of texts and server requests and keeps it for the next start.
        /// </summary>
        public static void ChangeLanguage(Language language)
        {
            CurrentLanguage = language;
            // The language is stored under user 0 as the enum's integer; for example, Italian is
            // stored as 2.
            SqlDatabase.setSetting(0, userSetting.SettingType.LANGUAGE_ID, (int)language);

            CultureInfo culture;
            // Any value other than English or Italian falls back to de-DE.
            switch (language)
            {
                case Language.English: culture = new CultureInfo("en-GB"); break;
                case Language.Italian: culture = new CultureInfo("it-IT"); break;
                default: culture = new CultureInfo("de-DE"); break;
            }
            // The resource culture, the default UI culture for new threads and the current
            // thread's UI culture are all set together. This switches texts on the current thread
            // and on threads started later.
            AppResourceTexts.Culture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
        #endregion

        #region scavenger hunt
        /// <summary>
        /// Lists the hunt's stations that raise the user's points from now on.
        /// </summary>
        public static void subscribeForSchnitzeljagd(views.schnitzeljagdListView listView)
        {
            // Only one list is held at a time. A later subscription replaces the earlier one, and
            // the hunt loop updates whichever list is held when it posts.
            schnitzeljagdView = listView;
        }

        /// <summary>
        /// Runs the scavenger hunt of the municipality (onr: only that hunt, int.MinValue: all):
        /// watches the position and the beacons in reach and, when the user comes within a station's
        /// distance or its beacon's, sends a notification that opens the station; stations scored meanwhile update the subscribed list.
        /// </summary>
        public static void StartSchnitzelJagdTask(int gnr, int onr)
        {
            // Stopping first ensures at most one hunt loop runs; each new start gets a fresh
            // token.
            StopSchnitzelJagdTask();

            ScannerGnr = gnr;
            SchnitzeljagdOnr = onr;
            ctsSchnitzelJagd = new CancellationTokenSource();
            CancellationToken token = ctsSchnitzelJagd.Token;
            // The listeners are switched on before the loop starts, so positions and beacons can
            // be available on its first pass.
            AddGpsListener?.Invoke();
            AddBeaconListener?.Invoke();

            taskSchnitzelJagd = Task.Run(async () =>
            {
                // This set lives only as long as this loop. A station is announced at most once
                // per run, and can be announced again after a restart.
                HashSet<int> notified = new HashSet<int>();
                // This is null on the first pass, so stations already scored when the hunt starts
                // become the baseline and are not pushed to the list.
                HashSet<int> scored = null;
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // The stations are re-read from the database on every pass, using the
                        // stored user name and email, so a change to a station's sent flag is seen
                        // on the next pass. Inactive stations are dropped, and when onr names a
                        // single hunt, stations of other hunts are dropped too.
                        List<schnitzeljagdUserPunkteItem> stations = SqlDatabase.SchnitzelJagdList(gnr,
                            SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNUser, ""),
                            SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNEmail, ""))
                            .Where(s => s.aktiv && (onr == int.MinValue || s.onrAsInt == onr))
                            .ToList();

                        HashSet<int> scoredNow = new HashSet<int>(stations.Where(s => s.sent).Select(s => s.poiOnr));
                        if (scored != null && schnitzeljagdView != null)
                        {
                            // Only stations that became sent since the previous pass are pushed to
                            // the list, each through the main thread.
                            foreach (schnitzeljagdUserPunkteItem station in stations.Where(s => s.sent && !scored.Contains(s.poiOnr)))
                            {
                                // The field is copied to a local, so the queued lambda uses the
                                // list subscribed at this moment even if the field changes before
                                // the lambda runs.
                                views.schnitzeljagdListView listView = schnitzeljagdView;
                                Device.BeginInvokeOnMainThread(() => listView.UpdateSchnitzeljadgPoints(station));
                            }
                        }
                        scored = scoredNow;

                        // The last known position is tried first, and a fresh position is asked
                        // for only when that gives null.
                        GpsLocation location = GetGpsLocation?.Invoke(true) ?? GetGpsLocation?.Invoke(false);
                        Dictionary<string, Beacon> beacons = GetBeacons?.Invoke();
                        if (location != null)
                        {
                            // The coordinates are stored as invariant text, so the decimal
                            // separator does not depend on the device culture.
                            SqlDatabase.setSetting(0, userSetting.SettingType.LastLatitude, location.lat.ToString(CultureInfo.InvariantCulture));
                            SqlDatabase.setSetting(0, userSetting.SettingType.LastLongitude, location.lng.ToString(CultureInfo.InvariantCulture));
                        }
                        if (location != null || beacons?.Count > 0)
                        {
                            // a station is reached within its distance of the position, or when its beacon is in reach within the beacon's distance
                            foreach (schnitzeljagdUserPunkteItem station in stations.Where(s => !s.sent && !notified.Contains(s.poiOnr)))
                            {
                                // The distance is multiplied by 1000 before it is compared with
                                // maxDistance. For example, 0.05 becomes 50, which reaches a
                                // station whose maxDistance is 50 or more.
                                bool byGps = location != null && gpsTools.Distance2Postition(location.lat, location.lng, station.Latitude, station.Longitude) * 1000 <= station.maxDistance;
                                // Beacon ids are compared ignoring case. A station without an
                                // instance id can only be reached by GPS.
                                bool byBeacon = !string.IsNullOrEmpty(station.instanceId) && beacons != null
                                    && beacons.Values.Any(b => string.Equals(b.Id, station.instanceId, StringComparison.OrdinalIgnoreCase) && b.Distance <= station.beaconDistance);
                                if (byGps || byBeacon)
                                {
                                    notified.Add(station.poiOnr);
                                    // The link opens the station's detail in scavenger-hunt mode,
                                    // with the hunt as sender. For example, gnr 10, station 7 and
                                    // hunt 3 give gnr=10, onr=7 and senderonr=3.
                                    SendLocalNotificaton?.Invoke(AppResourceTexts.lblSnPush,
                                        "gem2go://detailview?gnr=" + gnr + "&onr=" + station.poiOnr + "&category=" + Gem2GoHttpConnection.Gem2GoFunktion.poiDetail + "&schnitzeljagd=true&senderonr=" + station.onrAsInt,
                                        null);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // An error ends only the current pass. It is logged, and the loop tries
                        // again after the delay.
                        Logger.Log("Schnitzeljagd: " + exc.Message);
                    }
                    try
                    {
                        // The delay waits on the token, so a stop ends the wait at once. The
                        // cancellation is swallowed here, and the while condition then ends the
                        // loop.
                        await Task.Delay(TimeSpan.FromSeconds(5), token);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                }
            });
        }

        public static void StopSchnitzelJagdTask()
        {
            // This does nothing when no hunt is running.
            if (taskSchnitzelJagd == null)
                return;
            ctsSchnitzelJagd?.Cancel();
            ctsSchnitzelJagd = null;
            taskSchnitzelJagd = null;
            RemoveGpsListener?.Invoke();
            // the beacon list's scanner goes on
            if (taskBeaconScanner == null)
                RemoveBeaconListener?.Invoke();
        }
        #endregion

        #region beacons
        /// <summary>
        /// The beacon list that reports found beacons while it is open.
        /// </summary>
        public static void subscribeForBeacon(views.beaconListView listView)
        {
            // Only one list is held at a time, and a later subscription replaces the earlier one.
            // The scanner reads the field on every beacon it reports.
            BeaconView = listView;
        }

        /// <summary>
        /// Scans for beacons for the municipality: each beacon found is reported to the server once
        /// and announced with a notification that opens its content.
        /// </summary>
        public static void StartBeaconScannerTask(int gnr)
        {
            // Stopping first ensures at most one scanner loop runs, each with its own token.
            StopBeaconScannerTask();

            ScannerGnr = gnr;
            ctsBeaconScanner = new CancellationTokenSource();
            CancellationToken token = ctsBeaconScanner.Token;
            AddBeaconListener?.Invoke();

            taskBeaconScanner = Task.Run(async () =>
            {
                // This set lives only as long as this loop. Each beacon id is handled once per
                // run, and a restart reports all beacons again.
                HashSet<string> reported = new HashSet<string>();
                // The connection is created on first need and reused for the rest of the run.
                Gem2GoHttpConnection connection = null;
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        Dictionary<string, Beacon> beacons = GetBeacons?.Invoke();
                        if (beacons != null)
                        {
                            // Beacons without an id are skipped. The loop enumerates a copied list
                            // rather than the dictionary while it awaits the reports.
                            foreach (Beacon beacon in beacons.Values.Where(b => !string.IsNullOrEmpty(b.Id) && !reported.Contains(b.Id)).ToList())
                            {
                                // The id is marked before it is reported. If a report throws, that
                                // beacon is not retried in this run, and the remaining beacons of
                                // this pass wait for the next pass.
                                reported.Add(beacon.Id);
                                // While the beacon list is subscribed, the report goes through the
                                // list; otherwise it goes straight to the server through the
                                // shared connection.
                                if (BeaconView is views.beaconListView listView)
                                {
                                    await listView.SetBeaconFoundAsync(beacon.Id, beacon.Voltage, false);
                                }
                                else
                                {
                                    connection = connection ?? new Gem2GoHttpConnection(gnr, (int)CurrentLanguage);
                                    await connection.setBeaconDiscovered(beacon.Id, beacon.Voltage, false);
                                }
                                SendLocalNotificaton?.Invoke(AppResourceTexts.lblBeaconHint,
                                    "gem2go://detailview?gnr=" + gnr + "&category=" + Gem2GoHttpConnection.Gem2GoFunktion.Inbox + "&instanceid=" + beacon.Id,
                                    null);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.Log("BeaconScanner: " + exc.Message);
                    }
                    try
                    {
                        // Beacons are polled every 2 seconds, more often than the hunt's 5-second
                        // cycle.
                        await Task.Delay(TimeSpan.FromSeconds(2), token);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                }
            });
        }

        public static void StopBeaconScannerTask()
        {
            // This does nothing when no scanner is running.
            if (taskBeaconScanner == null)
                return;
            ctsBeaconScanner?.Cancel();
            ctsBeaconScanner = null;
            taskBeaconScanner = null;
            RemoveBeaconListener?.Invoke();
        }
        #endregion

        #region files and timers
        /// <summary>
        /// Runs action on the main thread every interval milliseconds until the token is cancelled.
        /// </summary>
        public static Task SetIntervalAsync(Action action, int interval, CancellationToken token)
        {
            // The delay comes before each call, so the first call happens one interval after the
            // start; for example, an interval of 1000 runs action at about 1 s, 2 s, 3 s, and so
            // on.
            return Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        await Task.Delay(interval, token);
                    }
                    catch (TaskCanceledException)
                    {
                        // A cancellation during the wait ends the loop at once, with no final
                        // call.
                        break;
                    }
                    // The action is posted, not awaited, so the next delay starts without waiting
                    // for the action to finish.
                    Device.BeginInvokeOnMainThread(action);
                }
            });
        }

        /// <summary>
        /// Loads an image (a map tile) into the file cache under the name the map reads it by.
        /// </summary>
        public static bool SaveImage(string url)
        {
            if (string.IsNullOrEmpty(url) || zentero.data.FileInfo.NativeFile == null)
                return false;

            // Every character other than a letter, digit or underscore becomes "_", so the same
            // URL always maps to the same name, and the name holds no path separators. For
            // example, "a/b.png" gives "a_b_png.img".
            string fileName = Regex.Replace(url, "[^\\w]", "_") + ".img";
            try
            {
                // An image that is already cached counts as success and is not fetched again.
                if (zentero.data.FileInfo.NativeFile(zentero.data.FileInfo.StreamMode.WriteTime, fileName, int.MinValue).FileExists)
                    return true;

                byte[] data;
                using (HttpClient client = new HttpClient())
                {
                    data = client.GetByteArrayAsync(url).Result;
                }
                using (Stream stream = zentero.data.FileInfo.NativeFile(zentero.data.FileInfo.StreamMode.Write, fileName, int.MinValue).FileStream)
                {
                    stream.Write(data, 0, data.Length);
                }
                return true;
            }
            catch (Exception exc)
            {
                Logger.Log("SaveImage " + url + ": " + exc.Message);
                // Any failure, whether in the download or the write, is logged and gives false.
                return false;
            }
        }

        /// <summary>
        /// Downloads a file into the user's download folder; statusText tells the user it is there.
        /// </summary>
        public static void DownloadFile(string url, string statusText)
        {
            Task.Run(async () =>
            {
                try
                {
                    // The file name is the last segment of the URL path. A path ending in "/"
                    // gives an empty name, and a new GUID is used instead.
                    string fileName = Path.GetFileName(new Uri(url).LocalPath);
                    if (string.IsNullOrEmpty(fileName))
                        fileName = Guid.NewGuid().ToString();
                    // The Download folder under the personal folder is created when it is missing;
                    // CreateDirectory does nothing if it already exists.
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Download");
                    Directory.CreateDirectory(folder);

                    // File.Create overwrites an existing file of the same name.
                    using (HttpClient client = new HttpClient())
                    using (Stream source = await client.GetStreamAsync(url))
                    using (FileStream target = File.Create(Path.Combine(folder, fileName)))
                    {
                        await source.CopyToAsync(target);
                    }
                    // On success, statusText only goes to the log together with the full path; no
                    // dialog is shown.
                    Logger.Log(statusText + ": " + Path.Combine(folder, fileName));
                }
                catch (Exception exc)
                {
                    Logger.Log("DownloadFile " + url + ": " + exc.Message);
                    // This code runs on a pool thread, so the error dialog is posted to the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        GetMessageBoxDialog?.Invoke(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, MessageBoxButtons.Ok, null);
                    });
                }
            });
        }
        #endregion
    }
}
