/*
 * Stores settings as SQLite rows, each pairing a Gnr with a SettingType and a string Value.
 * Booleans, numbers and dates must therefore be converted to and from text by the caller. id is
 * auto-incremented and Gnr is indexed. The SettingType enum names every key, and several members
 * from 92 onward reuse the number of an earlier member.
 */
using SQLite;
using Newtonsoft.Json;
using zentero.data.json;

namespace zentero.data.sql
{
    public class userSetting
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }
        [Indexed]
        public int Gnr { get; set; }
        /// <summary>
        /// When the enum is stored as its number, two names that share a number read back as the
        /// same setting.
        /// </summary>
        public SettingType Setting { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Values 1 to 91 are each distinct. After that, alias members take the number of the
        /// member they name. Calling ToString on a shared number yields one of its names, and which
        /// one is not to be relied on.
        /// </summary>
        public enum SettingType
        {
            LastAskedPush = 1,
            MuellkalenderStrasse = 2, //bezeichnet strasse im müllkalender
            MuellkalenderHnr = 3, //bezeichnet hausnummer im müllkalender
            HelpOverlayShown = 4,
            PoiGmdFilter = 5, //Prod.Sehenswuerdigkeiten: Gemeinde Filter
            RouteGmdFilter = 6, //Prod.Routen: Gemeinde Filter
            ShoppingCardNr = 7,
            ShoppingCardControlNr = 8,
            ShoppingCardSavedDate = 9,
            Language = 10,
            KioskGnr = 11,
            GsGmdFilter = 12, //Gemeindeadressbuch: Gemeinde Filter
            VaGmdFilter = 13, //Vereine: Gemeinde Filter
            PushStraßeSelected = 14, //letzte ausgewählte strasse bezogen auf  push anmeldung
            PushStrassenList = 15, //letzte strassenliste bezogen auf push anmeldung
            MapType = 16, //Karten: Liste oder Karte?
            UserCalender = 17, //Datum im Kalender für den der ausgewählte user angezeigt wird (persönlicher Kalender, Vereine)
            UseGPSGemeindesuche = 18, //Gemeindesuche: GPS aktiv oder nicht
            UseGPSKartensuche = 19, //Kartensuche: GPS aktiv oder nicht
            FundamtUmkreis = 20, //Fundamt: Umkreis von GPS
            FontSizeFaktor = 21, //FontGröße
            LastVersionCheck = 22, //letzte versionsabfrage zum update
            Beaconscannerstarted = 23, //wurde beeconscanner aufgerufen?
            InsertHomeFav = 24, //User das erste mal angemeldet und Home-Icon in Favoriten einfügen?
            WikitudeIntro = 25, //wurde wikitude das erste mal aufgerufen?
            Initialized = 26, //true, wenn die Datensätze der gewählten Gemeinde initial heruntergeladen sind
            AuthentificationUser = 27,
            AuthentificationAlter = 28,
            AuthentificationGeschlecht = 29,
            RatingNextRemindDate = 30,
            RatingLaunchTimes = 31,
            RatingMenuCount = 32,
            ShowRating = 33,
            EnableCaching = 34,
            Token = 35,
            AnfrageName = 36,
            AnfrageAnschrift = 37,
            AnfrageTelefon = 38,
            AnfrageEmail = 39,
            ThemenGmdFilter = 40,
            GewinnspielSubmit = 41,
            GewinnspielLastSeenDate = 42,
            NewsGmdFilter = 43,
            ZeitungGmdFilter = 44,
            SehenswuerdigkeitGmdFilter = 45,
            KioskPlayerOnr = 46,
            SNUser = 47,
            SNEmail = 48,
            EnableOfflineMode = 49,
            LastMapDataDownloaded = 50,
            ThemeMode = 51,
            InseratTypo = 52,
            InseratRubrik = 53,
            InseratTyp = 54,
            InseratGmdFilter = 55,
            FavUpdated = 56,
            Telteviastarted = 57,
            KalenderGmdFilter = 58,
            ShowTeltevia = 59,
            JobprofilGmdFilter = 60,
            JobGmdFilter = 61,
            EnableLogging = 62,
            Heimatgemeinde = 63,
            LastIntent = 64, //speichert die Adresse, mit der die App das letzte mal über einen Deep-Link geöffnet wurde
            LastMapDownload = 65,
            PushTagSprache = 66,
            PushGid = 67,
            RefreshToken = 68,
            IOSTranparentTracking = 69,
            IOSTranparentTrackingTrack = 70,
            TalberexApiClientId = 71,
            TalberexApiRfId = 72,
            TalberexApiDeviceId = 73,
            TalberexApiDeviceName = 74,
            TalberexApiAuthToken = 75,
            TalberexApiAuthTokenExpiration = 76,
            BonusPromotionId = 77,
            BonusQrPromotionId = 78,
            BonusCouponGmdFilter = 79,
            TalberexApiIsPCard = 80,
            BonusStempelpassGmdFilter = 81,
            BonusGewinnspielGmdFilter = 82,
            GemeindeKarteCitizenId = 83,
            GemCardId = 84,
            AnimationQRCodeGemCard = 85,
            HelpOverlayBonusweltShown = 86,
            UseTestserverUrl = 87,
            RememberUserData = 88,
            ClearCacheAutomatically = 89,
            LastClearCache = 90,
            LastUpdateCheck = 91,
            // settings the app's screens and the Android head keep beside the ones above
            ACCEPT_DBINFO = 92,
            /// <summary>
            /// Equal to KioskGnr (11), so rows written under either name are the same setting, and
            /// 93 belongs to no member.
            /// </summary>
            ANDROID_KIOSK_GNR = KioskGnr, // the kiosk municipality as the Android head reads it
            AddGmdGnr = 94,
            AgeRestrict = 95,
            AgeRestrictTyp = 96,
            Appdevice_id = 97,
            /// <summary>
            /// Same as RefreshToken (68), as is neverSentToken further down, so these three names
            /// denote one stored setting; 98 goes unused.
            /// </summary>
            Appdevice_id_changed = RefreshToken,
            BosVersion = 99,
            BusinessRangeGemeinde = 100,
            /// <summary>
            /// Refers forward to lastUsedCalender, which C# allows in an enum as long as there is
            /// no cycle, giving 158; 101 is unused.
            /// </summary>
            CALENDAR_ID = lastUsedCalender,
            ClientSessionId = 102,
            DOWNLOAD_MAP_DATA_TICKS = 103,
            DisableTeltevia = 104,
            /// <summary>
            /// Same as FontSizeFaktor (21); 105 is unused.
            /// </summary>
            Dynamic_TEXT_MULTIPLICATOR = FontSizeFaktor,
            GemeindeDirekt = 106,
            GemeindeName = 107,
            Gnr = 108,
            HasFoundBeaconFeature = 109,
            IntroStatus = 110,
            KalenderAnbindungsoperation = 111,
            KalenderTypeId = 112,
            KioskDetailOnr = 113,
            LANGUAGE_ID = 114,
            LAST_APP_UPDATE_CHECK = 115,
            LastFavSended = 116,
            LastGnr = 117,
            LastLatitude = 118,
            LastLongitude = 119,
            LastMapView = 120,
            /// <summary>
            /// LastRequestedFilter1 and LastRequestedFilter2 equal SNUser (47) and SNEmail (48),
            /// leaving 121 and 122 unused.
            /// </summary>
            LastRequestedFilter1 = SNUser,
            LastRequestedFilter2 = SNEmail,
            LastSelectedGemeinde = 123,
            LastUpdate = 124,
            LastUsedGemeinde = 125,
            LastUsedGnr = 126,
            LastUsedPoiKategorie = 127,
            LetzeTorreviaGemeindeId = 128,
            LetzteGemeindeFilter = 129,
            MapGemeinde = 130,
            MapViewMapType = 131,
            /// <summary>
            /// Same as EnableCaching (34), as is showSales below, so three names share one setting;
            /// 132 is unused.
            /// </summary>
            NetworkConnectCachingAllowReviews = EnableCaching,
            PUSH_MSG_CLICKED_ID = 133,
            PushAuswahlAktiv = 134,
            RatingCounterAppOpenBackground = 135,
            /// <summary>
            /// SP507 and SP508 equal BonusPromotionId (77) and BonusQrPromotionId (78); 136 and 137
            /// are unused.
            /// </summary>
            SP507 = BonusPromotionId,
            SP508 = BonusQrPromotionId,
            SelectedCommunity = 138,
            SelectedGemeindeGnr = 139,
            ServerSessionId = 140,
            ShellOrgNo = 141,
            ShellSelectedGemeinde = 142,
            StandardMapType = 143,
            StartLoadingMode = 144,
            TelteViaDisableIntro = 145,
            TrackingEnabled = 146,
            TrackingTriggered = 147,
            UI_DARK_MODE = 148,
            UserIsUsingApp = 149,
            ValvolioDefaultGmdForTravelInfo = 150,
            ValvolioStandortDefault = 151,
            authLoginDone = 152,
            conGemeindeOnrGnr = 153,
            debugGnr = 154,
            /// <summary>
            /// Same as Appdevice_id (97); 155 is unused.
            /// </summary>
            deviceToken = Appdevice_id,
            eventFilterGnr = 156,
            hashKey = 157,
            lastUsedCalender = 158,
            licancaKey = 159,
            licancaNo = 160,
            mapperBezirkGnr = 161,
            /// <summary>
            /// Also RefreshToken (68); 162 is unused.
            /// </summary>
            neverSentToken = RefreshToken,
            /// <summary>
            /// Same as BosVersion (99); 163 is unused.
            /// </summary>
            noappUpdate = BosVersion,
            refreshListData = 164,
            shellGemeinde = 165,
            showBonusweltOverlay = 166,
            /// <summary>
            /// Same as EnableCaching (34); 167 is unused.
            /// </summary>
            showSales = EnableCaching,
            standardGnr = 168,
            ui_last_selected_filter_ort = 169,
            va = 170,
            defaultHomeMenu = 171,
            /// <summary>
            /// The highest value is 172. The numbers skipped at alias positions, such as 93 or 98,
            /// belong to no member, so a new member should take a number not already in use.
            /// </summary>
            localMobileMenu = 172,
        }
    }
}
