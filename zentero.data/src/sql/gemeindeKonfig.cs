/*
 * Holds one app-configuration record as a SQLite-mapped itemBase, with every setter going through
 * SetProperty. loadJsonData copies a jsonGmdKonfig into the properties: it normalizes colour
 * strings, range-checks numbers and fills in defaults. The start-page photos are kept in one
 * '#'-joined string column, which StartseitenBilderList splits into fotoinfoItem objects on first
 * read. Properties marked [Ignore] stay out of the table. Four of them are plain flags; the others
 * are AppLayout, the photo list, and GetBackgroundColor and GetBorderColor, which turn stored
 * colour strings into Xamarin.Forms colours with Gray as fallback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class gemeindeKonfig : itemBase
    {
        private string _HeaderTitle;
        private string _MobileName;
        private bool _HasApp;
        private string _Domain;
        private int _MobilePiwikId;
        private string _StartImage;
        private string _BackgroundColor1;
        private string _BackgroundColor2;
        private string _TextColor1;
        private string _MenuTextColor;
        private string _TextColor2;
        private string _HeaderIcon;
        private bool _hasBuergermeldung;
        private bool _anfrageAdresseRequired;
        private bool _hasWikitude;
        private double _latitude;
        private double _longitude;
        private bool _HasBaseMap;
        private bool _HasRole;
        private bool _IsShell;
        private DateTime _LastModifyDate;
        private bool _HasStrassenPush;
        private int _NrOfHighlightEntries;
        private int _StartseitenInterval;
        private string _StartseitenBilder;
        private string _LightTextColor;
        private string _DarkTextColor;
        private bool _DisableTeltevia;
        private bool _HasLogin;
        private bool _EnableHandicappedScreenStartup;
        private string _HandicappedBgFoto;
        private string _PreviewHeader;
        private string _AmtsBezOffiziell;
        private bool _HasBonusWelt;
        private bool _HasTalberexWelt;
        private bool _HasGemeindekarte;
        private bool _HasGemCard;

        /// <summary>
        /// [MaxLength] gives sqlite-net the declared column length, but loadJsonData copies
        /// headertitle without shortening it, so longer values are not cut here.
        /// </summary>
        [MaxLength(56)]
        public string HeaderTitle
        {
            get { return _HeaderTitle; }
            set { SetProperty(ref _HeaderTitle, value); }
        }
        public string MobileName
        {
            get { return _MobileName; }
            set { SetProperty(ref _MobileName, value); }
        }
        public bool HasApp
        {
            get { return _HasApp; }
            set { SetProperty(ref _HasApp, value); }
        }
        public string Domain
        {
            get { return _Domain; }
            set { SetProperty(ref _Domain, value); }
        }
        public int MobilePiwikId
        {
            get { return _MobilePiwikId; }
            set { SetProperty(ref _MobilePiwikId, value); }
        }
        [MaxLength(1024)]
        public string StartImage
        {
            get { return _StartImage; }
            set { SetProperty(ref _StartImage, value); }
        }
        /// <summary>
        /// Backed by _BackgroundColor1 and filled with the getColorStringNormalized result;
        /// GetBackgroundColor is the Xamarin.Forms view of it.
        /// </summary>
        public string BackgroundColor
        {
            get { return _BackgroundColor1; }
            set { SetProperty(ref _BackgroundColor1, value); }
        }
        /// <summary>
        /// Backed by _BackgroundColor2 despite its name; GetBorderColor converts it with the same
        /// Gray fallback.
        /// </summary>
        public string BorderColor
        {
            get { return _BackgroundColor2; }
            set { SetProperty(ref _BackgroundColor2, value); }
        }
        public string TextColor1
        {
            get { return _TextColor1; }
            set { SetProperty(ref _TextColor1, value); }
        }
        public string MenuTextColor
        {
            get { return _MenuTextColor; }
            set { SetProperty(ref _MenuTextColor, value); }
        }
        public string TextColor2
        {
            get { return _TextColor2; }
            set { SetProperty(ref _TextColor2, value); }
        }
        public string HeaderIcon
        {
            get { return _HeaderIcon; }
            set { SetProperty(ref _HeaderIcon, value); }
        }
        /// <summary>
        /// Filled from the json field hasBuergermeldungen.
        /// </summary>
        public bool HatBuergermeldung
        {
            get { return _hasBuergermeldung; }
            set { SetProperty(ref _hasBuergermeldung, value); }
        }
        public bool AnfrageAdresseRequired
        {
            get { return _anfrageAdresseRequired; }
            set { SetProperty(ref _anfrageAdresseRequired, value); }
        }
        public bool HasWikitude
        {
            get { return _hasWikitude; }
            set { SetProperty(ref _hasWikitude, value); }
        }
        public double Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value); }
        }
        public double Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value); }
        }

        public bool HasBaseMap
        {
            get { return _HasBaseMap; }
            set { SetProperty(ref _HasBaseMap, value); }
        }
        public bool HasRole
        {
            get { return _HasRole; }
            set { SetProperty(ref _HasRole, value); }
        }
        public bool IsShell
        {
            get { return _IsShell; }
            set { SetProperty(ref _IsShell, value); }
        }
        public DateTime LastModifyDate
        {
            get { return _LastModifyDate; }
            set { SetProperty(ref _LastModifyDate, value); }
        }

        public bool HasStrassenPush
        {
            get { return _HasStrassenPush; }
            set { SetProperty(ref _HasStrassenPush, value); }
        }

        /// <summary>
        /// loadJsonData stores 25 when the json value is int.MinValue; any other json value is
        /// stored as is, including zero or negatives.
        /// </summary>
        public int NrOfHighlightEntries
        {
            get { return _NrOfHighlightEntries; }
            set { SetProperty(ref _NrOfHighlightEntries, value); }
        }
        /// <summary>
        /// loadJsonData turns negative json values into 5 and keeps zero.
        /// </summary>
        public int StartseitenInterval
        {
            get { return _StartseitenInterval; }
            set { SetProperty(ref _StartseitenInterval, value); }
        }
        /// <summary>
        /// Photo names joined by '#', for example a.jpg#b.jpg; StartseitenBilderList is the split
        /// form.
        /// </summary>
        public string StartseitenBilder
        {
            get { return _StartseitenBilder; }
            set { SetProperty(ref _StartseitenBilder, value); }
        }
        public string LightTextColor
        {
            get { return _LightTextColor; }
            set { SetProperty(ref _LightTextColor, value); }
        }
        public string DarkTextColor
        {
            get { return _DarkTextColor; }
            set { SetProperty(ref _DarkTextColor, value); }
        }

        public bool DisableTeltevia
        {
            get { return _DisableTeltevia; }
            set { SetProperty(ref _DisableTeltevia, value); }
        }

        public bool HasLogin
        {
            get { return _HasLogin; }
            set { SetProperty(ref _HasLogin, value); }
        }

        /// <summary>
        /// int.MinValue marks that no reduction is set. loadJsonData also stores it for any factor
        /// outside 30 to 99, so after loading, a positive value lies in that range.
        /// </summary>
        private int _ReduceSize = int.MinValue;
        public int ReduceSize
        {
            get { return _ReduceSize; }
            set { SetProperty(ref _ReduceSize, value); }
        }
        /// <summary>
        /// loadJsonData sets this only when ReduceSize is positive, so it needs a valid reduction
        /// factor as well as the json flag.
        /// </summary>
        public bool EnableHandicappedScreenStartup
        {
            get { return _EnableHandicappedScreenStartup; }
            set { SetProperty(ref _EnableHandicappedScreenStartup, value); }
        }
        public string HandicappedBgFoto
        {
            get { return _HandicappedBgFoto; }
            set { SetProperty(ref _HandicappedBgFoto, value); }
        }
        [MaxLength(50)]
        public string PreviewHeader
        {
            get { return _PreviewHeader; }
            set { SetProperty(ref _PreviewHeader, value); }
        }

        public string AmtsBezOffiziell
        {
            get { return _AmtsBezOffiziell; }
            set { SetProperty(ref _AmtsBezOffiziell, value); }
        }

        /// <summary>
        /// These four flags are not stored in the table and not set by loadJsonData, so they stay
        /// false unless assigned from outside this class.
        /// </summary>
        [Ignore]
        public bool HasBonusWelt
        {
            get { return _HasBonusWelt; }
            set { SetProperty(ref _HasBonusWelt, value); }
        }

        [Ignore]
        public bool HasTalberexWelt
        {
            get { return _HasTalberexWelt; }
            set { SetProperty(ref _HasTalberexWelt, value); }
        }

        [Ignore]
        public bool HasGemeindekarte
        {
            get { return _HasGemeindekarte; }
            set { SetProperty(ref _HasGemeindekarte, value); }
        }

        [Ignore]
        public bool HasGemCard
        {
            get { return _HasGemCard; }
            set { SetProperty(ref _HasGemCard, value); }
        }

        /// <summary>
        /// Cache for StartseitenBilderList. It is built once and then kept, so later changes to
        /// StartseitenBilder do not rebuild it.
        /// </summary>
        private List<fotoinfoItem> _StartseitenBilderList;
        [Ignore]
        public List<fotoinfoItem> StartseitenBilderList
        {
            get
            {
                // The split runs only on the first read; a null or empty StartseitenBilder yields
                // an empty list, never null.
                if (_StartseitenBilderList == null)
                {
                    if (StartseitenBilder != null && !string.IsNullOrEmpty(StartseitenBilder))
                    {
                        _StartseitenBilderList = new List<fotoinfoItem>();
                        // Each '#'-separated piece becomes one fotoinfoItem, in order: a.jpg#b.jpg
                        // gives two items with foto a.jpg and b.jpg.
                        foreach (string f in StartseitenBilder.Split('#'))
                        {
                            _StartseitenBilderList.Add(new fotoinfoItem() { foto = f });
                        }
                    }
                    else
                        _StartseitenBilderList = new List<fotoinfoItem>();
                }

                return _StartseitenBilderList;
            }
        }

        /// <summary>
        /// True whenever HeaderIcon is non-null. loadJsonData stores null for an empty json
        /// headericon, so a loaded record without an icon reports false.
        /// </summary>
        public bool HasWappen
        {
            get { return HeaderIcon != null; }
        }

        /// <summary>
        /// The layout of the app the municipality is shown in; the standard one unless set.
        /// </summary>
        [Ignore]
        public Config.LayoutType AppLayout { get; set; }

        /// <summary>
        /// itemBase receives HeaderTitle as the title and null for both subtitle and image.
        /// </summary>
        protected override string getTitle()
        {
            return HeaderTitle;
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
        /// getColor parses the stored string, and any Transparent result is replaced by Gray, so
        /// this getter never returns Transparent.
        /// </summary>
        [Ignore]
        public Xamarin.Forms.Color GetBackgroundColor
        {
            get { Xamarin.Forms.Color c = getColor(BackgroundColor); if (c == Xamarin.Forms.Color.Transparent) { return Xamarin.Forms.Color.Gray; } return c; }
        }

        /// <summary>
        /// The same conversion for BorderColor, again with Gray in place of Transparent.
        /// </summary>
        [Ignore]
        public Xamarin.Forms.Color GetBorderColor
        {
            get { Xamarin.Forms.Color c = getColor(BorderColor); if (c == Xamarin.Forms.Color.Transparent) { return Xamarin.Forms.Color.Gray; } return c; }
        }

        /// <summary>
        /// Copies the json fields into the stored properties and returns true; any other source
        /// returns false and changes nothing. Domain is assigned before HeaderIcon, and ReduceSize
        /// before EnableHandicappedScreenStartup, because those later lines read them.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGmdKonfig)
            {
                jsonGmdKonfig jk = source as jsonGmdKonfig;
                HeaderTitle = jk.headertitle;
                Domain = jk.domain;
                MobileName = jk.mobilename;
                // All seven colour strings pass through getColorStringNormalized before storage,
                // so the colour getters read the normalized form.
                BackgroundColor = getColorStringNormalized(jk.bgcolor);
                BorderColor = getColorStringNormalized(jk.borderColor);
                TextColor1 = getColorStringNormalized(jk.textcolor1);
                TextColor2 = getColorStringNormalized(jk.textcolor2);
                MenuTextColor = getColorStringNormalized(jk.menuTextColor);
                LightTextColor = getColorStringNormalized(jk.lightTextColor);
                DarkTextColor = getColorStringNormalized(jk.darkTextColor);
                StartImage = jk.imgStart;
                HatBuergermeldung = jk.hasBuergermeldungen;
                AnfrageAdresseRequired = jk.anfrageAdresseRequired;
                HasWikitude = jk.hasWikitude;
                Latitude = jk.latitude;
                Longitude = jk.longitude;
                HasApp = jk.hasApp;
                HasLogin = jk.hasLogin;
                // Only factors from 30 to 99 are accepted: 50 stays 50, while 29 or 100 become
                // int.MinValue.
                ReduceSize = (jk.reduzeSizeFaktor < 100 && jk.reduzeSizeFaktor >= 30) ? jk.reduzeSizeFaktor : int.MinValue;
                // Reads the ReduceSize set just above. For example, factor 100 gives int.MinValue,
                // so the handicapped start screen stays off even if the json enables it.
                EnableHandicappedScreenStartup = ReduceSize > 0 && jk.enableHandicappedScreenStartup;
                HandicappedBgFoto = jk.handicappedBgFoto;
                LastModifyDate = jk.lastModifyDate;
                HasBaseMap = jk.hasbasemap;
                HasRole = jk.hasRole;
                IsShell = jk.isShell;
                MobilePiwikId = jk.mobilepiwikid;
                // int.MinValue in the json means unset and yields 25.
                NrOfHighlightEntries = jk.nrofhighlightentries != int.MinValue ? jk.nrofhighlightentries : 25;
                // -1 gives 5; 0 and 10 are kept.
                StartseitenInterval = (jk.startseitenInterval >= 0) ? jk.startseitenInterval : 5;
                // If the json list is null, StartseitenBilder keeps its current value.
                if (jk.startseitenBilder != null)
                {
                    foreach (jsonFotoInfo j in jk.startseitenBilder)
                    {
                        // Empty photo names are skipped, and each kept one gets a trailing '#'.
                        // The += starts from the current StartseitenBilder, with null acting as
                        // empty.
                        if (!string.IsNullOrEmpty(j.foto))
                            StartseitenBilder += j.foto + "#";
                    }
                    // Drops the trailing separator: fotos a.jpg, empty and b.jpg build
                    // a.jpg#b.jpg# and end as a.jpg#b.jpg.
                    if (!string.IsNullOrEmpty(StartseitenBilder)) StartseitenBilder = StartseitenBilder.TrimEnd('#');
                }
                if (!string.IsNullOrEmpty(jk.headericon))
                {
                    // Values starting with http are kept as given; others get Domain prefixed, so
                    // icons/w.png becomes Domain followed by icons/w.png. Domain was already set
                    // above from the same json.
                    HeaderIcon = (jk.headericon.StartsWith("http") ? "" : Domain) + jk.headericon;
                }
                else
                {
                    HeaderIcon = null;
                }
                HasStrassenPush = jk.hasStrassenPush;
                DisableTeltevia = jk.disableTeltevia;
                PreviewHeader = jk.previewHeader;
                AmtsBezOffiziell = jk.amtsbezoffiziell;
                return true;
            }
            return false;
        }
    }

}
