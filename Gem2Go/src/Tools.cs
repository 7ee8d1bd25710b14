/*
 * Acts as a shared static hub for the app. It holds the active community configuration, the
 * current themed world and the notification list that views bind to, and offers helpers around
 * them. GetStartParameter turns a deep-link URL into a start-parameter object whose Worlds number
 * matches the Worlds enum, and RedirectToWorld later switches eWorlds, which drives landscape
 * permission and button colours. GetNewNotifications merges server messages, local read markers
 * and recently added tiles into the shared collection, guarded by the nachrichtenDienstLoading
 * flag, and GetNewNotificationsAsync runs it in the background. Background tasks also send
 * favourites, preload large lists once a token is available, and maintain the bonus neighbour
 * mapping in the local database.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Gem2Go.views;
using Plugin.NFC;
using Syncfusion.SfRotator.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;

namespace Gem2Go
{
    /// <summary>
    /// Mixes process-wide static state with a few instance members (PreLoadLargeLists,
    /// GetLastUsedGnr, the debug helpers and GetNewNotificationsAsync), so callers need an instance
    /// only for those.
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// The numeric values line up with the Worlds number that GetStartParameter sets: 1 for any
        /// ordinary function and 2 to 5 for the themed worlds. The 0 used there for "no function"
        /// has no member here.
        /// </summary>
        public enum Worlds
        {
            Default = 1,
            Bonuswelt = 2,
            Talberex = 3,
            Gemeindekarte=4,
            GemCard=5
        }

        /// <summary>
        /// Current world for the whole process. The Is...World properties, AllowLandscape and
        /// GetBonusWorldButtonColor read it, and RedirectToWorld changes it.
        /// </summary>
        public static Tools.Worlds eWorlds = Tools.Worlds.Default;

        /// <summary>
        /// Starts as an empty object rather than null. Several members below read it without a null
        /// check.
        /// </summary>
        public static zentero.data.sql.gemeindeKonfig instanceConfig = new zentero.data.sql.gemeindeKonfig();
        public static zentero.data.PiwikTracking piwikTracker;

        /// <summary>
        /// Read on every access, so it follows whatever configuration is currently assigned.
        /// PreloadList passes it as the root domain of its HTTP connections.
        /// </summary>
        public static string instanceRootDomain
        {
            get
            {
                return instanceConfig.Domain;
            }
        }

        /// <summary>
        /// Shared list for the message views. GetNewNotifications clears and fills it only through
        /// Device.BeginInvokeOnMainThread, so every change runs on the UI thread.
        /// </summary>
        public static ObservableCollection<notificationItem> notifications = new ObservableCollection<notificationItem>();
        /// <summary>
        /// Set while GetNewNotifications loads. A second call made during that time skips loading
        /// and returns false; with force it first waits up to 5 s.
        /// </summary>
        public static bool nachrichtenDienstLoading = false;
        private static readonly object nachrichtenDienstLock = new object();
        public static Thickness safeArea = new Thickness(0, 0, 0, 0);

        /// <summary>
        /// Returns null unless both coordinates are set, with 0 and double.MinValue both counting
        /// as unset. For example, Latitude 47.1 with Longitude 0 yields null.
        /// </summary>
        public static App.GpsLocation gemeindeLocation
        {
            get
            {
                if (instanceConfig != null && 
                    instanceConfig.Latitude!=0 && 
                    instanceConfig.Latitude != double.MinValue && 
                    instanceConfig.Longitude != 0 &&
                    instanceConfig.Longitude != double.MinValue)
                {
                    return new App.GpsLocation
                    {
                        lat = instanceConfig.Latitude,
                        lng = instanceConfig.Longitude
                    };
                }
                return null;
            }
        }

        /// <summary>
        /// True only when eWorlds is none of the four themed worlds, which for the declared values
        /// means Default.
        /// </summary>
        public static bool AllowLandscape
        {
            get
            {
                return !Tools.IsBonusWorld && !Tools.IsTalberexWorld && !Tools.IsGemeindekarteWorld && !IsGemCardWorld;
            }
        }

        public static bool IsBonusWorld
        {
            get
            {
                return Tools.eWorlds == Tools.Worlds.Bonuswelt;
            }
        }

        public static bool IsTalberexWorld
        {
            get
            {
                return Tools.eWorlds == Tools.Worlds.Talberex;
            }
        }
        public static bool IsGemeindekarteWorld
        {
            get
            {
                return Tools.eWorlds == Tools.Worlds.Gemeindekarte;
            }
        }

        public static bool IsGemCardWorld
        {
            get
            {
                return Tools.eWorlds == Tools.Worlds.GemCard;
            }
        }

        /// <summary>
        /// Gemeindekarte and GemCard have no colour of their own here and fall through to
        /// GemInfoColor, like Default.
        /// </summary>
        public static Xamarin.Forms.Color GetBonusWorldButtonColor()
        {
            switch (eWorlds)
            {
                case Tools.Worlds.Bonuswelt:
                    return ThemeColor.Instance.BonusweltColor;
                case Tools.Worlds.Talberex:
                    return ThemeColor.Instance.TalberexWeltColor;
                default:
                    return ThemeColor.Instance.GemInfoColor;
            }
        }

        /// <summary>
        /// A getColor result of Color.Transparent counts as "not configured", and the layout action
        /// colour is used instead. The configured colour is resolved twice, once for the test and
        /// once for the result.
        /// </summary>
        public static Xamarin.Forms.Color LightAction
        {
            get
            {
                if (Tools.instanceConfig != null
                    && instanceConfig.getColor(Tools.instanceConfig.LightTextColor) != Color.Transparent)
                        return Tools.instanceConfig.getColor(Tools.instanceConfig.LightTextColor);

                return LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorAction);
            }
        }

        /// <summary>
        /// Same fallback rule as LightAction, but the default is the layout white colour.
        /// </summary>
        public static Xamarin.Forms.Color DarkAction
        {
            get
            {
                if (Tools.instanceConfig != null
                    && instanceConfig.getColor(Tools.instanceConfig.DarkTextColor) != Color.Transparent)
                    return Tools.instanceConfig.getColor(Tools.instanceConfig.DarkTextColor);

                return LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorWhite);
            }
        }

        /// <summary>
        /// The three flags are ranked so that at most one is true: app first, then Amtswege, then
        /// Mapfinder. With HasApp, HasAmtswege and HasMapfinder all true, only HasApp stays set,
        /// while for 2949 with HasApp only HasAmtswege is set. Width is the container width at call
        /// time.
        /// </summary>
        public static gemeindeFavorite GetFavoriteFromGemeindeItem(gemeindeListItem gmd, DateTime lastUsed)
        {
            return new gemeindeFavorite
            {
                Gnr = gmd.Gnr,
                Name = gmd.Name,
                HasApp = gmd.HasApp && gmd.Gnr != 2949, //Fix to force details for this member until it has an app
                HasAmtswege = (gmd.HasAmtswege && !gmd.HasApp) || (gmd.Gnr == 2949 && gmd.HasApp), //Fix to force details for this member until it has an app
                HasMapfinder = gmd.HasMapfinder && !gmd.HasAmtswege && !gmd.HasApp,
                LastUsed = lastUsed,
                FavImage = gmd.FavImage,
                nachbarn = gmd.nachbarn,
                Width = LayoutSettings.appContainerWidthCurrent
            };
        }

        /// <summary>
        /// A municipality name for running text: without surrounding blanks and with line breaks
        /// and runs of blanks inside it as one space.
        /// </summary>
        public static string cleanUpGemeindename(string name)
        {
            return string.IsNullOrEmpty(name) ? name : Regex.Replace(name.Trim(), @"\s+", " ");
        }

        /// <summary>
        /// True when a file of that name lies in the app's own folder, where the files it ships
        /// with are; with alsoDataFolder, a copy in the app's data folder counts too.
        /// </summary>
        public static bool isFileInLocalFileSoftware(string fileName, bool alsoDataFolder)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            if (System.IO.File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, fileName)))
                return true;
            return alsoDataFolder && System.IO.File.Exists(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), fileName));
        }

        /// <summary>
        /// Gets the start parameter.
        /// </summary>
        /// <returns>The start parameter.</returns>
        /// <param name="url">URL to parse.</param>
        public static App.AppStartParameter GetStartParameter(string url)
        {
            int gnr;
            int onr=0;
            int onrgnr = 0;
            int typ = 0;
            int menukachelid = 0;
            int redirectonr = 0;
            int senderonr = 0;
            int providerid=0;
            string onrs = null;
            string header = null;
            Match match;
            Match match_onr;
            Match match_typ;
            Match match_menukid;
            Match match_oronrgnr;
            Match match_oronrs;
            Match match_category;
            Match match_header;
            Match match_kachelgid;
            Match match_schnitzeljagd;
            Match match_contentid;
            Match match_instance;
            Match match_follow;
            Match match_msgid;
            Match match_redirectonr;
            Match match_senderonr;
            Match match_providerid;
            Match match_pcardid;
            Match match_bonuspromotionid;
            Match match_bonusqrpromotionid;
            Match match_pushid;

            // Stays int.MinValue when the URL has no pushId, and this value is what PushId carries
            // in that case.
            int pushId = int.MinValue;
            bool isPush = false;
            bool hasAllPushes = false;
            string contentId = null;
            string instanceId = null;
            Guid kachelGid = Guid.Empty;
            Guid msgId = Guid.Empty;
            bool b_schnitzeljagd = false;
            zentero.data.Gem2GoHttpConnection.Gem2GoFunktion funktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.undefined;
            int iWorlds = 0;
            string lk = null;
            string pCardId = null;
            string bonuspromotionid = null;
            string bonusqrpromotionid = null;
            bool IsListCampain = false;
            // The loop runs at most once and serves as a breakable block. Every parse failure
            // breaks out so the method returns null, and a complete pass returns from inside the
            // loop.
            while (url != null)
            {
                match = Regex.Match(url, @"(\w+)://(\w+)/?\?");
                if (!match.Success)
                {
                    break;
                }
                url = url.Substring(url.IndexOf(match.Value));
                // gnr must be preceded by ? or & and is mandatory. Without a match,
                // Groups[1].Value is empty, TryParse fails and the method returns null.
                match = Regex.Match(url, @"[\?&]gnr=(\d+)");
                match_onr = Regex.Match(url, @"[\?&]onr=(\d+)");
                // Unlike gnr, onr and pushId, these patterns have no [?&] in front of the name, so
                // they also match where the name is the tail of a longer parameter name.
                match_typ = Regex.Match(url, @"typ=(\d+)");
                match_menukid = Regex.Match(url, @"menukachelid=(\d+)");
                match_oronrgnr = Regex.Match(url, @"onrgnr=(\d+)");
                // Captures a comma-separated list such as "4,5,6", which is kept as raw text.
                match_oronrs = Regex.Match(url, @"onrs=(((\d+),?)+)");
                match_category = Regex.Match(url, @"category=(\w+)");
                // header is URL-decoded below. contentid, instanceid, lk, msgId, pcardid and the
                // promotion ids are taken as they appear in the URL.
                match_header = Regex.Match(url, "header=([^&?]+)");
                match_kachelgid = Regex.Match(url, "kachelgid=([^&?]+)");
                match_schnitzeljagd = Regex.Match(url, "schnitzeljagd=([^&?]+)");
                match_contentid = Regex.Match(url, "contentid=([^&?]+)");
                match_instance = Regex.Match(url, "instanceid=([^&?]+)");
                match_follow = Regex.Match(url, "lk=([^&?]+)");
                // Regex matching is case-sensitive, so msgId and providerId must use exactly this
                // casing and "providerid=" would not be found.
                match_msgid = Regex.Match(url, "msgId=([^&?]+)");
                match_redirectonr = Regex.Match(url, @"redirectonr=(\d+)");
                match_senderonr = Regex.Match(url, @"senderonr=(\d+)");
                match_providerid = Regex.Match(url, @"providerId=(\d+)");
                match_pcardid = Regex.Match(url, @"pcardid=([^&?]+)");
                match_bonuspromotionid = Regex.Match(url, @"bonuspromotionid=([^&?]+)");
                match_bonusqrpromotionid = Regex.Match(url, @"bonusqrpromotionid=([^&?]+)");
                match_pushid = Regex.Match(url, @"[\?&]pushId=(\d+)");
                // autoSwitched stays false if parsing stops early. It is set to true only just
                // before a parameter object is returned.
                App.autoSwitched = false;

                // onr and onrgnr are optional but must parse when present. A digit run too large
                // for int also fails TryParse and rejects the URL.
                if (
                    !int.TryParse(match.Groups[1].Value, out gnr)
                    || (match_onr.Success && !int.TryParse(match_onr.Groups[1].Value, out onr))
                    || (match_oronrgnr.Success && !int.TryParse(match_oronrgnr.Groups[1].Value, out onrgnr))
                    )
                {
                    break;
                }
                
                if (match_oronrs.Success)
                {
                    onrs = match_oronrs.Groups[1].Value;
                }

                // category must parse as a value of the function enum, case-sensitively. An
                // unknown name rejects the whole URL instead of being ignored.
                if (match_category.Success && !Enum.TryParse(match_category.Groups[1].Value, out funktion))
                {
                    break;
                }

                if (match_header.Success)
                {
                    header = WebUtility.UrlDecode(match_header.Groups[1].Value);
                }

                // Each of these is optional, but one that is present with an unparsable value
                // rejects the URL. Examples are schnitzeljagd=yes (bool.TryParse accepts only
                // true/false) or a malformed kachelgid.
                if (
                    (match_typ.Success && !int.TryParse(match_typ.Groups[1].Value, out typ))
                    || (match_menukid.Success && !int.TryParse(match_menukid.Groups[1].Value, out menukachelid))
                    || (match_kachelgid.Success && !Guid.TryParse(match_kachelgid.Groups[1].Value, out kachelGid))
                    || (match_schnitzeljagd.Success && !bool.TryParse(match_schnitzeljagd.Groups[1].Value, out b_schnitzeljagd))
                    || (match_msgid.Success && !Guid.TryParse(match_msgid.Groups[1].Value, out msgId))
                    || (match_pushid.Success && !int.TryParse(match_pushid.Groups[1].Value, out pushId))
                    )
                {
                    break;
                }

                if (match_contentid.Success)
                {
                    contentId = match_contentid.Groups[1].Value;
                }

                if (match_instance.Success)
                {
                    instanceId = match_instance.Groups[1].Value;
                }

                if (match_follow.Success)
                {
                    lk = match_follow.Groups[1].Value;
                }

                if (match_redirectonr.Success && !int.TryParse(match_redirectonr.Groups[1].Value, out redirectonr))
                {
                    break;
                }

                if (match_senderonr.Success && !int.TryParse(match_senderonr.Groups[1].Value, out senderonr))
                {
                    break;
                }

                if (match_providerid.Success && !int.TryParse(match_providerid.Groups[1].Value, out providerid))
                {
                    break;
                }

                if (match_pcardid.Success)
                {
                    pCardId = match_pcardid.Groups[1].Value;
                }

                // All checks that can reject the URL have already run at this point. The promotion
                // ids are therefore stored per community in the settings table only for URLs that
                // yield a parameter object, and an empty id is not stored.
                if (match_bonuspromotionid.Success)
                {
                    bonuspromotionid = match_bonuspromotionid.Groups[1].Value;
                    if (!string.IsNullOrEmpty(bonuspromotionid))
                    {
                        SqlDatabase.setSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.BonusPromotionId,
                            bonuspromotionid);
                    }
                }
                if (match_bonusqrpromotionid.Success)
                {
                    bonusqrpromotionid = match_bonusqrpromotionid.Groups[1].Value;
                    if (!string.IsNullOrEmpty(bonusqrpromotionid))
                    {
                        SqlDatabase.setSetting<string>(gnr, zentero.data.sql.userSetting.SettingType.BonusQrPromotionId,
                            bonusqrpromotionid);
                    }
                }

                // These are plain substring tests on the whole URL. startType and hasAllPushes
                // need a leading &, so they are not found when they are the first query parameter.
                isPush = url.Contains("&startType=Push");
                hasAllPushes = url.Contains("&hasAllPushes=true");
                IsListCampain = url.Contains("islistcampain=true");

                // Fix for Quiz-Start - onr is the scanned QR-Code (0) -> senderOnr is the last Std-Point (where Quiz should start_
                if (b_schnitzeljagd && senderonr <= 0 && App.nextPoi > 0)
                {
                    // The quiz list is the hunt player's (nickname and e-mail). The adjustment
                    // below applies only when the URL's onr equals App.nextPoi and that point has
                    // an active, unsent, unsolved quiz.
                    var spList = SqlDatabase.SchnitzelJagdList(gnr,
                        SqlDatabase.getSetting<string>(0, zentero.data.sql.userSetting.SettingType.SNUser, ""),
                        SqlDatabase.getSetting<string>(0, zentero.data.sql.userSetting.SettingType.SNEmail, "")
                        );
                    if (App.nextPoi == onr
                        && spList != null 
                        && spList.Any(a=> a.poiOnr.Equals(onr) && a.aktiv && !a.sent && a.isQuiz && !a.quizSolved))
                    {
                        // The first matching point drives the change. When it has a quiz,
                        // redirectonr becomes the point, onr becomes the quiz and the function is
                        // forced to the quiz detail. senderonr and App.solvingQuiz are set even
                        // when quizOnr is 0.
                        var p = spList.FirstOrDefault(a => a.poiOnr.Equals(onr) && a.aktiv && !a.sent && a.isQuiz && !a.quizSolved);
                        if (p.quizOnr > 0)
                        {
                            funktion = Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd_standpunkte_details;
                            redirectonr = p.poiOnr;
                            onr = p.quizOnr;
                        }
                        senderonr = p.onrAsInt;
                        App.solvingQuiz = true;
                    }
                }

                // The world comes from substrings of the function name, tested in this order, so
                // the first matching word wins. An ordinary function gives 1 and no category gives
                // 0.
                if (funktion.ToString().Contains("bonuswelt"))
                {
                    iWorlds = 2;
                }
                else if (funktion.ToString().Contains("talberexwelt"))
                {
                    iWorlds = 3;
                }
                else if (funktion.ToString().Contains("gemeindekarte"))
                {
                    iWorlds = 4;
                }
                else if (funktion.ToString().Contains("gemcard"))
                {
                    iWorlds = 5;
                }
                else if (funktion == Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                {
                    iWorlds = 0;
                }
                else
                {
                    iWorlds = 1;
                }

                App.autoSwitched = true;

                return new App.AppStartParameter
                {
                    Gnr = gnr,
                    Onr = onr,
                    RedirectOnr = redirectonr,
                    ProviderId = providerid,
                    SenderOnr = senderonr,
                    OnrGnr = onrgnr > 0 ? onrgnr : gnr,
                    Onrs = onrs,
                    Funktion = string.IsNullOrEmpty(onrs) 
                                || Gem2GoHttpConnection.IfVersionId < 300
                                || Device.RuntimePlatform == "WPF"
                        ? funktion : Gem2GoHttpConnection.Gem2GoFunktion.nachrichtenzentrale,
                    Header = header,
                    Typ = typ > 0 ? typ : 0,
                    Schnitzeljagd = b_schnitzeljagd,
                    KachelGid = kachelGid,
                    isPush = isPush,
                    ContentId = contentId,
                    Lk = lk,
                    MsgId = msgId,
                    PushId = pushId,
                    PushSwitchStatus = hasAllPushes ? zentero.data.sql.itemBase.SwitchStatus.On : zentero.data.sql.itemBase.SwitchStatus.Off,
                    InstanceId = instanceId,
                    MenuKachelId = menukachelid > 0 ? menukachelid : 0,
                    PCardId = pCardId,
                    IsListCampain = IsListCampain,
                    Worlds = iWorlds
                };
            }
            return null;
        }

        /// <summary>
        /// Gets the new notifications.
        /// </summary>
        /// <returns><c>true</c> if the notifications were loaded; otherwise, <c>false</c>.</returns>
        /// <param name="ShowInfo">If set to <c>true</c> show info.</param>
        /// <param name="force">If set to <c>true</c> force.</param>
        public static async Task<bool> GetNewNotifications(Gem2GoHttpConnection con, bool ShowInfo = false, bool force = false)
        {
            // WPF never loads notifications and always reports false.
            if (Device.RuntimePlatform == "WPF")
            {
                return false;
            }

            bool acquired = false;
            try
            {
                // With force, the method waits up to 10 × 500 ms = 5 s for a running load to end.
                // If that load is still running afterwards, this call loads nothing and returns
                // false.
                if (force == true)
                {
                    for (int Retry = 10; (Retry > 0 && Tools.nachrichtenDienstLoading == true); Retry--)
                    {
                        await Task.Delay(TimeSpan.FromMilliseconds(500));
                    }
                }

                // Only one load fills the collection at a time. The finally block clears the flag
                // on every exit path of the call that set it, including exceptions.
                lock (nachrichtenDienstLock)
                {
                    if (Tools.nachrichtenDienstLoading == false)
                    {
                        Tools.nachrichtenDienstLoading = true;
                        acquired = true;
                    }
                }
                if (acquired)
                {

                    // The clear is posted before any of the adds below, so the fresh result
                    // replaces the old list instead of being appended to it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Tools.notifications.Clear();
                    });

                        // Days >= 2 means at least 48 hours since LastReceived. No community
                        // filter is applied to this list.
                        var PushMsgList = SqlDatabase.GetPushMsgList().Where (w => (DateTime.Now - w.LastReceived).Days >= 2).ToList ();
                    if (PushMsgList != null)
                    {
                        foreach (var PushMsgItem in PushMsgList)
                        {
                            SqlDatabase.DelPushMsgList(PushMsgItem);
                        }
                    };

                    List<pushMsgRead> pushMsgReadListAll = SqlDatabase.GetPushMsgRead(con.Gnr);
                    // Read markers of this community that are at least two days old (compared in
                    // UTC) are deleted. The list is then reloaded so that the read check below
                    // sees the remaining markers.
                    var pushMsgReadList = pushMsgReadListAll.Where(w => (DateTime.UtcNow - w.ReadDate).Days >= 2).ToList();
                    if (pushMsgReadList != null)
                    {
                        foreach (var PushMsgItem in pushMsgReadList)
                        {
                            SqlDatabase.pushMsgReadDel(PushMsgItem);
                        }
                    }
                    pushMsgReadList = SqlDatabase.GetPushMsgRead(con.Gnr);

                    List<KeyValuePair<string, string>> reqParams = new List<KeyValuePair<string, string>>();
                    // pgid is sent only when a push GID exists. deviceRegId is escaped, or sent
                    // empty when no device id is known, and the push platform is sent as its
                    // integer value.
                    if (zentero.data.Gem2GoHttpConnection.PushGid != null)
                        reqParams.Add(new KeyValuePair<string, string>("pgid",
                            zentero.data.Gem2GoHttpConnection.PushGid.ToString()));
                    reqParams.Add(new KeyValuePair<string, string>("deviceRegId", 
                        !string.IsNullOrEmpty(zentero.data.Gem2GoHttpConnection.AppDeviceId) ? 
                         Uri.EscapeDataString(zentero.data.Gem2GoHttpConnection.AppDeviceId) : ""));
                    reqParams.Add(new KeyValuePair<string, string>("platformid",
                        ((int)zentero.data.Gem2GoHttpConnection.AppPushPlatform).ToString()));
                    reqParams.Add(new KeyValuePair<string, string>("appName",
                        Uri.EscapeDataString(zentero.data.Gem2GoHttpConnection.PkgAppName)));

                    // chkversion is added when the stored BosVersion (default -1) is below the
                    // interface version. An unparsable IfVersion gives 0, so with nothing stored,
                    // -1 < 0 still adds the flag.
                    int ifVersion=0;
                    int.TryParse (zentero.data.Gem2GoHttpConnection.IfVersion, out ifVersion);
                    if (SqlDatabase.getSetting<int>(0, zentero.data.sql.userSetting.SettingType.BosVersion, -1) < ifVersion)
                    {
                        reqParams.Add(new KeyValuePair<string, string>("chkversion", "true"));
                    }

                    // ShowInfo selects the info variant of the message centre call, and both
                    // variants send the same parameters.
                    var jsonItems = await con.getDataList<jsonNotificationListItem>
                        (ShowInfo ? zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.nachrichtenzentrale_info.ToString() : zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.nachrichtenzentrale.ToString()

                         , reqParams.ToArray());

                    if (jsonItems != null && jsonItems.Count > 0)
                    {
                        // Messages without a photo get the FavImage of this community's local list
                        // entry. If the community is not in that list, they get an empty string.
                        string placeholder = "";
                        var favs = SqlDatabase.gemeindeListItemGetList();
                        if (favs != null && favs.Any(a => a.Gnr == con.Gnr))
                            placeholder = favs.FirstOrDefault(a => a.Gnr == con.Gnr).FavImage;
                        
                        foreach (var jsonItem in jsonItems)
                        {
                            // loadFromJson receives the community number and the raw item. The
                            // read check, fallbacks and text replacement below all work on the
                            // loaded notificationItem.
                            notificationItem sni = new notificationItem();
                            sni.loadFromJson(con.Gnr, true, jsonItem);

                            // Check whether message has already been read. If so, we do not have to show it any more...
                            if (pushMsgReadList != null &&
                                pushMsgReadList.Any(a => ((a.MsgId != Guid.Empty && a.MsgId == sni.MsgId)
                                || (a.PushId > 0 && a.PushId == sni.PushId))
                                && a.Onr == (sni.onrAsInt == 0 ? int.MinValue : sni.onrAsInt)))
                            {
                                // A marker matches by a non-empty MsgId or a positive PushId,
                                // together with an equal Onr, where a notification onr of 0 is
                                // compared as int.MinValue. Matched items that are not slider
                                // messages stay in the list, flagged as read.
                                if (sni.ShowInSlider == true)
                                    continue; // Slider Messages are never displayed if they are read
                                sni.Gelesen = true;
                            }

                            //Show Message with Placeholder or Error Messages
                            if (string.IsNullOrEmpty(sni.Foto))
                                sni.Foto = placeholder;
                            // A blank or whitespace header falls back to the app title resource.
                            if (string.IsNullOrWhiteSpace(sni.Header))
                                sni.Header = AppResourceTexts.appTitle;

                            //Set App-Name instead of Member if it is info
                            if (sni.onrAsInt == int.MinValue && sni.onrGnrAsInt == int.MinValue && !string.IsNullOrEmpty(sni.Bezeichnung) && ShowInfo)
                            {
                                // For info items with neither onr nor onrGnr, "{0}" in Bezeichnung
                                // is replaced by the configured mobile name. Without a mobile
                                // name, the whole text is cleared.
                                if (!string.IsNullOrEmpty(Tools.instanceConfig.MobileName))
                                {
                                    sni.Bezeichnung = sni.Bezeichnung.Replace("{0}", Tools.instanceConfig.MobileName);
                                }
                                else
                                    sni.Bezeichnung = "";
                            }

                            // sni is a new local in each iteration, so each posted lambda adds its
                            // own item and not the last one.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Tools.notifications.Add(sni);
                            });
                        }

                        // New-feature tiles are added only in the default world. Because this
                        // block sits inside the check above, they are also added only when the
                        // server returned at least one message.
                        if (eWorlds == Worlds.Default)
                        {
                            var intKachelId = new List<int>();
                            // A tile qualifies when its LastUsed is at least one day ago, it has a
                            // function and it has a FontChar. intKachelId keeps only the first
                            // entry per KachelId.
                            foreach (var newItem in SqlDatabase.gemeindeKachelGetListNew(con.Gnr))
                            {
                                if (DateTime.Now.AddDays(-1) >= newItem.LastUsed && 
                                    newItem.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.undefined &&
                                    !string.IsNullOrEmpty(newItem.FontChar))
                                {
                                    if (!intKachelId.Any(a => a.Equals(newItem.KachelId)) &&
                                        newItem.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                                    {
                                        intKachelId.Add(newItem.KachelId);

                                        notificationItem sni = new notificationItem();
                                        sni.loadMenuItem(newItem);
                                        // Foto is cleared for tile entries, so they never show the
                                        // community placeholder image.
                                        sni.Foto = null;
                                        if (string.IsNullOrWhiteSpace(sni.Header))
                                            sni.Header = AppResourceTexts.lblFunkion;

                                        //Manage different Backgroundcolors
                                        sni.BackgroundColor = newItem.getColor(newItem.BackgroundColor);
                                        // Transparent means "no colour of its own". Background and
                                        // border fall back to the instance configuration
                                        // independently of each other.
                                        if (sni.BackgroundColor == Color.Transparent)
                                            sni.BackgroundColor = Tools.instanceConfig.GetBackgroundColor;
                                        //Manage different Bordercolors
                                        sni.BorderColor = newItem.getColor(newItem.BorderColor);
                                        if (sni.BorderColor == Color.Transparent)
                                            sni.BorderColor = Tools.instanceConfig.GetBorderColor;
                                        sni.HeaderInfo = AppResourceTexts.lblUdate;

                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Tools.notifications.Add(sni);
                                        });
                                    }
                                }
                            }
                        }
                        
                    }
                    // The badge is reset after every load that gets this far, even when the server
                    // returned no messages.
                    Gem2GoBotBarController.SetBadge(false);
                    Tools.nachrichtenDienstLoading = false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the method then returns false.
                Logger.Log(String.Format("Notifications could not be loaded: {0}", ex.ToString()));
            }
            finally
            {
                if (acquired)
                    Tools.nachrichtenDienstLoading = false;
            }
            return false;
        }

        public static void SetFavorit(int gnr, bool removed=false)
        {
            // A non-zero KioskGnr means kiosk mode, and in that case nothing is sent at all.
            if (App.KioskGnr == 0) //Don't send Favorites in Kiosk-Mode
            {
                // Runs in the background, so the caller returns at once and errors reach only the
                // log.
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        await Task.Delay(TimeSpan.FromMilliseconds(0));
                        
                        //Abfrage, ob bereits innerhalb der letzten 7 Tage ein Favorit gesetzt wurde
                        bool ToggRemove = false;
                        // An add is sent only if none was ever recorded (long.MinValue) or the
                        // last one is more than 7 days old. For example, an add sent 3 days ago
                        // causes this one to be skipped.
                        if (!removed)
                        {
                            long lastSendFav = SqlDatabase.getSetting<long>(gnr, zentero.data.sql.userSetting.SettingType.LastFavSended, long.MinValue);
                            ToggRemove = (lastSendFav == long.MinValue || (DateTime.Now - new DateTime(lastSendFav)).TotalDays > 7);
                        }

                        if (removed || ToggRemove)
                        {
                            // The second connection copies Gnr and SprachId from the first, and
                            // the request is made through it.
                            var ltsHttpCon = new Gem2GoHttpConnection((int)gnr, (int)App.CurrentLanguage, null, false);
                            var ltsHttpConInstance = new Gem2GoHttpConnection(ltsHttpCon.Gnr, ltsHttpCon.SprachId, null, false);
                            var Fav = ltsHttpConInstance.setFavorit(gnr, removed).Result;

                            // A removal resets the stored time to long.MinValue, so the next add
                            // for this community is always sent. An add stores DateTime.Now in
                            // ticks.
                            SqlDatabase.setSetting<long>(gnr, zentero.data.sql.userSetting.SettingType.LastFavSended,
                                removed ? long.MinValue : DateTime.Now.Ticks);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Determines whether the specified input is invalid.
        /// </summary>
        /// <returns><c>true</c> if the specified input is invalid; otherwise, <c>false</c>.</returns>
        /// <param name="input">Input.</param>
        /// <param name="Value">Value.</param>
        public static bool IsInputInvalid(InputView input, string validationExpression, out string Value)
        {
            // Value is always assigned. Input types other than these two renderers, or empty text,
            // give an empty string, which then counts as invalid.
            Value = "";
            if (input is EditorRender && !string.IsNullOrEmpty(((EditorRender)input).Text))
                Value = ((EditorRender)input).Text.Trim();
            if (input is EntryRender && !string.IsNullOrEmpty(((EntryRender)input).Text))
                Value = ((EntryRender)input).Text.Trim();

            // Trim removes outer whitespace and Replace removes every inner space, so "12 34 " is
            // validated and returned as "1234". Inner tabs or other whitespace stay.
            Value = Value.Replace(" ", "");
            // An empty value is invalid whatever the expression. On failure the field turns red
            // with white placeholder and text, and on success the default colours are restored.
            if (string.IsNullOrEmpty(Value) || !Regex.IsMatch(Value, validationExpression))
            {
                SetInputEditorColor(input, "ColorRed", "White", "White");
                return true;
            }
            SetInputEditorColor(input);
            return false;
        }

        /// <summary>
        /// The colours are bound to theme keys rather than set once, so they follow later theme
        /// changes. The default arguments give the normal, valid state.
        /// </summary>
        private static void SetInputEditorColor(InputView input, string color = "ColorBackgroundOdd", string placeholderColor = "ColorDetailText", string textColor = "ColorBlack")
        {
            input.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(color));
            input.SetBinding(Editor.PlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(placeholderColor));
            input.SetBinding(Editor.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(textColor));
        }

        /// <summary>
        /// Sets German default texts for the NFC plugin on the shared CrossNFC.Current, so they
        /// apply to every NFC session that follows.
        /// </summary>
        public static void SetNFCLanguage()
        {
            var config = new Plugin.NFC.NfcConfiguration
            {
                DefaultLanguageCode = "de",
                Messages = new Plugin.NFC.UserDefinedMessages
                {
                    NFCSessionInvalidated = "Sitzung für ungültig erklärt",
                    NFCSessionInvalidatedButton = "OK",
                    NFCWritingNotSupported = "Das Schreiben von NFC TAGs wird auf diesem Gerät nicht unterstützt",
                    NFCDialogAlertMessage = "Bewegen Sie Ihr Gerät näher an das NFC-Tag heran",
                    NFCErrorRead = "Lesefehler. Bitte versuchen Sie es erneut",
                    NFCErrorEmptyTag = "Dieses Tag ist leer",
                    NFCErrorReadOnlyTag = "Dieses Tag ist nicht beschreibbar",
                    NFCErrorCapacityTag = "Die Kapazität dieses TAGs ist zu gering",
                    NFCErrorMissingTag = "Kein Tag gefunden",
                    NFCErrorMissingTagInfo = "Keine Informationen zum Schreiben auf das Tag",
                    NFCErrorNotSupportedTag = "Dieses Tag wird nicht unterstützt",
                    NFCErrorNotCompliantTag = "Dieses Tag ist nicht NDEF-kompatibel",
                    NFCErrorWrite = "Keine Informationen auf das Tag zu schreiben",
                    NFCSuccessRead = "Erfolgreiches Lesen",
                    NFCSuccessWrite = "Schreiben erfolgreich",
                    NFCSuccessClear = "Erfolgreiche Löschung"
                }
            };
            CrossNFC.Current.SetConfiguration(config);
        }

        /// <summary>
        /// Removes rows pointing at gnr, then rows pointing at each bonus neighbour, and only then
        /// inserts new rows. Each new row has the neighbour as Gnr and nb.Gnr as onrgnr, and an
        /// entry whose onrGnr equals gnr itself is skipped.
        /// </summary>
        public static void AddBonusNeighborsGemeinde(int gnr)
        {
            ClearBonusNeighborsGemeinde(gnr);

            var nachb = SqlDatabase.gemeindeNeighboursBonusGetList(gnr);
            if (nachb != null)
            {
                //Clear all neighbours first to avoid key duplication
                foreach (var nb in nachb)
                {
                    ClearBonusNeighborsGemeinde(nb.onrGnrAsInt);
                }

                foreach (var nb in nachb)
                {
                    if(nb.onrGnrAsInt != gnr)
                        SqlDatabase.neighboursBonusGemeindeAdd(new neighboursBonusGemeinde
                        {
                            Gnr = nb.onrGnrAsInt,
                            onrgnr = nb.Gnr.ToString()
                        });
                }
            }
        }

        /// <summary>
        /// Reads the whole table, filters it in memory and deletes each row whose onrGnr equals
        /// gnr. An empty table deletes nothing.
        /// </summary>
        public static void ClearBonusNeighborsGemeinde(int gnr)
        {
            var map = SqlDatabase.neighboursBonusGemeindeGetList().Where(w => w.onrGnrAsInt == gnr).ToList();
            if (map != null)
            {
                foreach (var nb in map)
                {
                    SqlDatabase.neighboursBonusGemeindeDel(nb);
                }
            }
        }

        /// <summary>
        /// Finds the row whose Gnr is the active community and returns its onrGnr if that is
        /// positive, otherwise the active community itself. Example: with active community 11 and a
        /// row (Gnr 11, onrgnr "10"), the result is 10.
        /// </summary>
        public static int GetBonusNeighborsGemeinde()
        {
            var test = SqlDatabase.neighboursBonusGemeindeGetList();
            var ActualGemeindeMap = SqlDatabase.neighboursBonusGemeindeGetList().Where (w => w.Gnr == Tools.instanceConfig.Gnr).FirstOrDefault ();
            if (ActualGemeindeMap != null && ActualGemeindeMap.onrGnrAsInt > 0)
                return ActualGemeindeMap.onrGnrAsInt;

            return Tools.instanceConfig.Gnr;
        }

        /// <summary>
        /// Sets the eWorld, if a redirect should take place (return value).
        /// </summary>
        /// <returns><c>true</c>, if function should redirect to a world, <c>false</c> otherwise.</returns>
        /// <param name="funktion">Funktion.</param>
        public static bool RedirectToWorld(Gem2GoHttpConnection.Gem2GoFunktion funktion)
        {
            // Branches are tested in order and only the first match switches eWorlds. Each themed
            // world also needs its Has... flag in the configuration, and no match leaves eWorlds
            // unchanged and returns false.
            bool bRet = false;
            // The plain bonuswelt function never redirects from here. Only other functions whose
            // names contain "bonuswelt" do.
            if (!Tools.IsBonusWorld && Tools.instanceConfig.HasBonusWelt 
                                    && funktion != Gem2GoHttpConnection.Gem2GoFunktion.bonuswelt
                                    && funktion.ToString().Contains("bonuswelt"))
            {
                bRet = true;
                eWorlds = Worlds.Bonuswelt;
            }
            else if (!Tools.IsTalberexWorld && funktion.ToString().Contains("talberexwelt") && Tools.instanceConfig.HasTalberexWelt)
            {
                bRet = true;
                eWorlds = Worlds.Talberex;
            }
            else if (!Tools.IsGemeindekarteWorld && funktion.ToString().Contains("gemeindekarte") && Tools.instanceConfig.HasGemeindekarte)
            {
                bRet = true;
                eWorlds = Worlds.Gemeindekarte;
            }
            else if (!Tools.IsGemCardWorld && funktion.ToString().Contains("gemcard") && Tools.instanceConfig.HasGemCard)
            {
                bRet = true;
                eWorlds = Worlds.GemCard;
            }
            else if (Tools.IsBonusWorld && funktion == Gem2GoHttpConnection.Gem2GoFunktion.startseite && Tools.instanceConfig.HasBonusWelt)
            {
                bRet = true;
                eWorlds = Worlds.Default;
            }
            return bRet;
        }

        public static bool preFillTrigger = false;
        public static AutoResetEvent arePushTagSync = null;
        public static AutoResetEvent areIdleTimer = null;
        public static GemeindekarteAccessApi GemeindekarteAccessApiApiInstance = new GemeindekarteAccessApi();

        /// <summary>
        /// Runs in the background and returns at once. At most one list of each kind is preloaded,
        /// taken from the first tile with the matching function.
        /// </summary>
        public void PreLoadLargeLists(int gnr, int sprachId, List<menuItem> instanceMenuItems)
        {
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Waits up to 15 × 1 s until an interface code exists and the token is still
                    // valid. After that it continues even if neither holds.
                    for (int Retry = 15; Retry > 0 && (string.IsNullOrEmpty(zentero.data.Gem2GoHttpConnection.IfCode)
                                                      || DateTime.Now >= Gem2GoHttpConnection.TokenValidUntil); Retry--)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }

                    menuItem kalenderItem = null;
                    if (
                        instanceMenuItems != null
                       ) {
                        if (instanceMenuItems.Any(a => a.KachelFunktion == zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.magazintermin0_liste))
                            kalenderItem = instanceMenuItems.FirstOrDefault(a => a.KachelFunktion == zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.magazintermin0_liste);
                    }
                    if (kalenderItem != null)
                    {
                        // The event calendar and the waste calendar both load as calendar items,
                        // while the yellow pages use their own item type.
                        this.PreloadList<jsonKalenderListItem>(gnr, sprachId, kalenderItem);
                    }

                    menuItem abfuhrkalender = null;
                    if (
                        instanceMenuItems != null)
                    {
                        if (instanceMenuItems.Any(a => a.KachelFunktion == zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.muellkalender_liste))
                            abfuhrkalender = instanceMenuItems.FirstOrDefault(a => a.KachelFunktion == zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.muellkalender_liste);
                    }
                    if (abfuhrkalender != null)
                    {
                        this.PreloadList<jsonKalenderListItem>(gnr, sprachId, abfuhrkalender);
                    }

                    menuItem gelbeSeiteItem = null;
                    if (
                        instanceMenuItems != null)
                    {
                        if (instanceMenuItems.Any(a => a.KachelFunktion == zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiten_firmen_liste))
                            gelbeSeiteItem = instanceMenuItems.FirstOrDefault(a => a.KachelFunktion == zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiten_firmen_liste);
                    }
                    if (gelbeSeiteItem != null)
                    {
                        this.PreloadList<jsonGelbeSeiteListItem>(gnr, sprachId, gelbeSeiteItem);
                    }

                }
                catch (Exception e)
                {
                    Logger.Log("preloadlist error: " + e.ToString());
                }
            });
        }

        /// <summary>
        /// The fetched list is only counted for the log. It is neither stored nor returned here.
        /// </summary>
        private void PreloadList<T>(int gnr, int sprachId, menuItem menuItem) where T : jsonDataItem
        {
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(0));
                    List<T> jsonItems = null;
                    // The waste calendar needs two requests: first its street list, then the
                    // calendar list filtered by waste types.
                    if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muellkalender_liste)
                    {
                        //1. request types from muellkalender_strassenliste, regardless of whether street or house number is set
                        var man = await new Gem2GoHttpConnection(gnr, sprachId, instanceRootDomain, false)
                            .getDataList<jsonMuellkalenderStrassen>
                            (menuItem.KachelFunktion.ToString(), null);
                        // Only the first street and its first house-number entry supply the type
                        // ids.
                        var hnrlist = man.FirstOrDefault().hnrs;
                        var types = hnrlist.FirstOrDefault().muellkalendertypoonrs;
                            // The second request goes to magazintermin0_liste with the tile's
                            // kachelgid and the type ids joined by commas. For example, types 3
                            // and 7 give "3,7", and no types give an empty string.
                            jsonItems = await new Gem2GoHttpConnection(gnr, sprachId, instanceRootDomain, false).getDataList<T>(
                           Gem2GoHttpConnection.Gem2GoFunktion.magazintermin0_liste.ToString(),
                           new KeyValuePair<string, string>("kachelgid", menuItem.KachelGid.ToString()),
                           new KeyValuePair<string, string>("typeids", (types != null ? string.Join(",", types) : ""))
                           );
                    }
                    else
                    {
                        List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                        list.Add(new KeyValuePair<string, string>("kachelgid", menuItem.KachelGid.ToString()));
                        // kachelid is sent only for the calendar and yellow pages functions.
                        // kachelgid is always sent.
                        if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.magazintermin0_liste
                            || menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiten_firmen_liste)
                            list.Add(new KeyValuePair<string, string>("kachelid", menuItem.KachelId.ToString()));
                        if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiten_firmen_liste)
                        {
                            // For the yellow pages, typ is the first positive value of TypoOnr and
                            // TypId, otherwise GelbeseiteTypId even when that is 0. Every other
                            // function always sends TypoOnr.
                            if (menuItem.TypoOnr > 0)
                                list.Add(new KeyValuePair<string, string>("typ", menuItem.TypoOnr.ToString()));
                            else if (menuItem.TypId > 0)
                                list.Add(new KeyValuePair<string, string>("typ", menuItem.TypId.ToString()));
                            else
                                list.Add(new KeyValuePair<string, string>("typ", menuItem.GelbeseiteTypId.ToString()));
                        }
                        else
                        {
                            list.Add(new KeyValuePair<string, string>("typ", menuItem.TypoOnr.ToString()));
                        }
                        jsonItems = await new Gem2GoHttpConnection(gnr, sprachId, instanceRootDomain, false).getDataList<T>(
                            menuItem.KachelFunktion.ToString(), list.ToArray());
                    }

                    Logger.Log("preload " + menuItem.KachelFunktion.ToString() + ": " + (jsonItems != null ? jsonItems.Count : 0));
                }
                catch (Exception e)
                {
                    Logger.Log("preload " + menuItem.KachelFunktion.ToString() + ": " + e.ToString());
                }
            });
        }

        /// <summary>
        /// Joins stored favourites with the community list by Gnr, so favourites missing from that
        /// list drop out, and sorts the result by LastUsed, newest first. Returns 0 when either
        /// list is null or empty or nothing matches.
        /// </summary>
        public int GetLastUsedGnr(Gem2GoHttpConnection.Gem2GoFunktion funktionToOpen)
        {
            GemeindeData GemeindeData = new GemeindeData(App.IndependentGnr);
            List<gemeindeListItem> gemeindeDetails = GemeindeData.GetGemeindeList(false, false);
            List<gemeindeFavorite> gemeindeFavoriteList = SqlDatabase.gemeindeFavoriteGetList();

            if (gemeindeFavoriteList != null && gemeindeFavoriteList.Any()
                && gemeindeDetails != null && gemeindeDetails.Any())
            {
                var ret = new ObservableCollection<gemeindeFavorite>(
                gemeindeFavoriteList.Join(gemeindeDetails,
                    fav => fav.Gnr,
                    gmd => gmd.Gnr,
                    (fav, gmd) => GetFavoriteFromGemeindeItem(gmd, fav.LastUsed)
                    ).OrderByDescending(x => x.LastUsed));

                gemeindeFavorite selectedGemeinde = null;
                
                // bonus_light picks the most recent non-Pro favourite, and a Pro-only function
                // picks the most recent Pro one. If no such favourite exists, the most recent
                // favourite of any kind is used.
                if(IsLightOnlyFunktion(funktionToOpen)) { selectedGemeinde = ret.Where(w => !w.IsPro).FirstOrDefault(); }
                else if (IsProOnlyFunktion(funktionToOpen)) { selectedGemeinde = ret.Where(w => w.IsPro).FirstOrDefault(); }

                if (selectedGemeinde == null )
                    selectedGemeinde = ret.FirstOrDefault();

                return selectedGemeinde != null ? selectedGemeinde.Gnr : 0;
            }
            return 0;
        }
        public bool IsLightOnlyFunktion(Gem2GoHttpConnection.Gem2GoFunktion funktion) { return funktion == Gem2GoHttpConnection.Gem2GoFunktion.bonus_light; }
        /// <summary>
        /// True for every function outside the listed ones, including Nothing. bonus_light is in
        /// the list, so it is never Pro-only.
        /// </summary>
        public bool IsProOnlyFunktion(Gem2GoHttpConnection.Gem2GoFunktion funktion) { return !(funktion == Gem2GoHttpConnection.Gem2GoFunktion.barcodereader || funktion == Gem2GoHttpConnection.Gem2GoFunktion.bons || 
                funktion == Gem2GoHttpConnection.Gem2GoFunktion.gutscheinpin || funktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd_geo ||
                funktion == Gem2GoHttpConnection.Gem2GoFunktion.shop_main || funktion == Gem2GoHttpConnection.Gem2GoFunktion.bonus_veranstaltungskalender_standort || 
                funktion == Gem2GoHttpConnection.Gem2GoFunktion.bonus_auftragstatus || funktion == Gem2GoHttpConnection.Gem2GoFunktion.bonus_light ||
                funktion == Gem2GoHttpConnection.Gem2GoFunktion.bonus_gutscheine); }

        public static int idleTimeout = 0;
        public static bool KioskEndTask=false;

        #region DEBUG HELPER
        /// <summary>
        /// DEBUG helper.
        /// </summary>
        public void printViewContainerInfo(string info, List<MainPageViewContainer> viewContainers)
        {
            // Logs one line per container with the content's type name or NULL, its ContentType
            // and its park position, followed by a blank line.
            Logger.Log("Aktuelle ViewContainer (" + info + "):");
            foreach (var x in viewContainers)
            {
                Logger.Log("type: " + (x.Content != null ? x.Content?.GetType().Name : "NULL") + " / content: " + x.ContentType + "  / pos: " + x.ParkPosition.ToString());
            }
            Logger.Log("");
        }

        /// <summary>
        /// DEBUG helper.
        /// </summary>
        public void LogViewContainerStatus(List<MainPageViewContainer> viewContainers, [CallerMemberName] string caller = "")
        {
            // Collects all containers into a single log entry. Each line is prefixed with the
            // calling member's name, which CallerMemberName fills in.
            StringBuilder builder = new StringBuilder();

            foreach (MainPageViewContainer x in viewContainers)
            {
                builder.AppendLine(string.Format("{0} -content: {1}, content-type: {2}, park-position: {3}",
                    caller, x.Content != null ? x.Content.GetType().Name : "NULL", x.ContentType, x.ParkPosition));
            }

            Logger.Log(builder.ToString());
        }
        #endregion DEBUG HELPER

        public static int nextFotoTimer = 0;

        /// <summary>
        /// Returns at once. In the background it waits up to 10 × 1 s for an interface code and
        /// then refreshes notifications, unless the last container already shows the message
        /// centre.
        /// </summary>
        public void GetNewNotificationsAsync(List<MainPageViewContainer> viewContainers, zentero.data.Gem2GoHttpConnection instanceHttpConnection)
        {
            Task.Factory.StartNew(async () =>
            {
                for (int Retry = 10; (Retry > 0 && string.IsNullOrEmpty(Gem2GoHttpConnection.IfCode)); Retry--)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }

                MainPageViewContainer view = null;
                if (viewContainers != null && viewContainers.Any ())
                {
                    // The last container counts as the current view. With no containers, or a
                    // container without content, nothing is loaded.
                    view = viewContainers.Last();
                }

                // message center is not shown, so lets update notifications
                if (view != null && view.Content != null && !(view.Content is nachrichtencenterView))
                {
                    // Calls without info mode and without force, so nothing is loaded while
                    // another load is running.
                    await Tools.GetNewNotifications(instanceHttpConnection, false, false);
                }
            });
        }

        public static bool aliveTrigger = false;
    }
}
