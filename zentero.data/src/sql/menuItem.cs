/*
 * Holds one menu tile as a row for a SQLite table and fills it from a tile entry of the JSON
 * configuration. loadJsonData copies a jsonGmdKonfig.KachelGruppeItem into the properties. On the
 * way it passes the four color strings through getColorStringNormalized and chooses between an
 * icon URL and a font glyph. The itemBase overrides then expose Text as the title and IconImage as
 * the image. Kachel_Art, HasFontAwesomeIcon, HasIconImage and GetBackgroundColor are worked out
 * from stored values each time they are read. The loader never touches GruppeReihung, GroupId,
 * LastUsed or UsedCounter, so they keep whatever other code writes into them.
 */
using System;
using zentero.data.json;
using static zentero.data.Gem2GoHttpConnection;
using SQLite;
using Xamarin.Forms;

namespace zentero.data.sql
{
    /// <summary>
    /// One configured tile: the identifying fields, layout and color settings, target function and
    /// usage counters, all kept on this object.
    /// </summary>
    public class menuItem : itemBase
        {
        private Guid _KachelGid;
        private int _MenuGroupReihung;

        private int _KachelId;
        private int _Position;
        private String _Text;
        private string _IconImage;
        private Gem2GoFunktion _funktion;

        private int _TypoOnr;
        private int _GelbeseiteTypId;
        private string _TextColor;
        private string _MenuTextColor;
        private string _BackgroundColor;
        private string _BorderColor;
        private string _BackgroundImage;
        private string _DefaultImage;
        private int _DetailOnr;
        private string _ExternalLink;
        private bool _OpenNativ;
        private bool _AdditionalFilter;
        private int _TypId;
        private bool _ShowListImage;
        private int _ListImageTyp;
        private bool _IsHighlight;
        private string _FontChar;

        private int _GroupId;

        private DateTime _lastUsed;
        private int _usedCounter;

        /// <summary>
        /// [Ignore] keeps this flag out of the table, so it lives only in memory and is false again
        /// on every row read back from the database.
        /// </summary>
        [Ignore]
        public bool isInUse { get; set; }
        
        /// <summary>
        /// [Indexed] makes SQLite keep an index on this column. Like GruppeReihung, KachelId,
        /// GroupId, LastUsed and UsedCounter, the setter writes the field directly rather than
        /// going through SetProperty.
        /// </summary>
        [Indexed]
        public Guid KachelGid
        {
            get
            {
                return this._KachelGid;
            }
            set
            {
                this._KachelGid = value;
            }
        }
        /// <summary>
        /// loadJsonData does not fill this value; it holds only what other code assigns.
        /// </summary>
        public int GruppeReihung
        {
            get
            {
                return this._MenuGroupReihung;
            }
            set
            {
                this._MenuGroupReihung = value;
            }
        }

        public int KachelId
        {
            get
            {
                return this._KachelId;
            }
            set
            {
                this._KachelId = value;
            }
        }
        /// <summary>
        /// Position and most properties after it are set through itemBase.SetProperty, unlike the
        /// identifying fields above.
        /// </summary>
        public int Position
        {
            get
            {
                return this._Position;
            }
            set
            {
                if (this.SetProperty(ref _Position, value))
                {
                }
            }
        }
        /// <summary>
        /// MaxLength(56) gives the Text column a declared length of 56. loadJsonData assigns
        /// icontext here as it arrives.
        /// </summary>
        [MaxLength(56)]
        public String Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                if (this.SetProperty(ref _Text, value))
                {
                }
            }
        }
        [MaxLength(1024)]
        public string IconImage
        {
            get
            {
                return _IconImage;
            }
            set
            {
                if (this.SetProperty(ref _IconImage, value))
                {
                }
            }
        }
        /// <summary>
        /// kind of the tile: SqlDatabase.tileAktuel for tiles of current news, else its function name
        /// </summary>
        [Ignore]
        public string Kachel_Art
        {
            get
            {
                // Five news-style functions share one kind. For example, KachelFunktion =
                // bonusweltnewslist yields SqlDatabase.tileAktuel, while any other value yields
                // its enum name from ToString, such as "newslistfromkat" never but the name of an
                // unlisted function.
                switch (KachelFunktion)
                {
                    case Gem2GoFunktion.newslist:
                    case Gem2GoFunktion.newslistfromkat:
                    case Gem2GoFunktion.bonusweltnews:
                    case Gem2GoFunktion.bonusweltnewslist:
                    case Gem2GoFunktion.newslistgelbeseiteforbonusslider:
                        return SqlDatabase.tileAktuel;
                    default:
                        return KachelFunktion.ToString();
                }
            }
        }

        public Gem2GoFunktion KachelFunktion
        {
            get
            {
                return this._funktion;
            }
            set
            {
                if (this.SetProperty(ref _funktion, value))
                {
                }
            }
        }

        public int TypoOnr
        {
            get
            {
                return this._TypoOnr;
            }
            set
            {
                if (this.SetProperty(ref _TypoOnr, value))
                {
                }
            }
        }
        public int GelbeseiteTypId
        {
            get
            {
                return this._GelbeseiteTypId;
            }
            set
            {
                if (this.SetProperty(ref _GelbeseiteTypId, value))
                {
                }
            }
        }
        /// <summary>
        /// The four color columns and FontChar are declared six characters long. loadJsonData
        /// stores colors here only after getColorStringNormalized has processed them.
        /// </summary>
        [MaxLength(6)]
        public string TextColor
        {
            get
            {
                return _TextColor;
            }
            set
            {
                if (this.SetProperty(ref _TextColor, value))
                {
                }
            }
        }
        [MaxLength(6)]
        public string MenuTextColor
        {
            get
            {
                return _MenuTextColor;
            }
            set
            {
                if (this.SetProperty(ref _MenuTextColor, value))
                {
                }
            }
        }
        [MaxLength(6)]
        public string BackgroundColor
        {
            get
            {
                return _BackgroundColor;
            }
            set
            {
                if (this.SetProperty(ref _BackgroundColor, value))
                {
                }
            }
        }
        [MaxLength(6)]
        public string BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                if (this.SetProperty(ref _BorderColor, value))
                {
                }
            }
        }
        /// <summary>
        /// The image and link columns allow 1024 characters, and loadJsonData copies the URLs into
        /// them unchanged.
        /// </summary>
        [MaxLength(1024)]
        public string BackgroundImage
        {
            get
            {
                return _BackgroundImage;
            }
            set
            {
                if (this.SetProperty(ref _BackgroundImage, value))
                {
                }
            }
        }
        [MaxLength(1024)]
        public string DefaultImage
        {
            get
            {
                return _DefaultImage;
            }
            set
            {
                if (this.SetProperty(ref _DefaultImage, value))
                {
                }
            }
        }
        public int DetailOnr
        {
            get
            {
                return this._DetailOnr;
            }
            set
            {
                if (this.SetProperty(ref _DetailOnr, value))
                {
                }
            }
        }
        [MaxLength(1024)]
        public string ExternalLink
        {
            get
            {
                return _ExternalLink;
            }
            set
            {
                if (this.SetProperty(ref _ExternalLink, value))
                {
                }
            }
        }
        public bool OpenNativ
        {
            get
            {
                return _OpenNativ;
            }
            set
            {
                if (this.SetProperty(ref _OpenNativ, value))
                {
                }
            }
        }
        public bool AdditionalFilter
        {
            get
            {
                return _AdditionalFilter;
            }
            set
            {
                if (this.SetProperty(ref _AdditionalFilter, value))
                {
                }
            }
        }
        public int TypId
        {
            get
            {
                return this._TypId;
            }
            set
            {
                if (this.SetProperty(ref _TypId, value))
                {
                }
            }
        }
        public bool ShowListImage
        {
            get
            {
                return _ShowListImage;
            }
            set
            {
                if (this.SetProperty(ref _ShowListImage, value))
                {
                }
            }
        }
        public int ListImageTyp
        {
            get
            {
                return this._ListImageTyp;
            }
            set
            {
                if (this.SetProperty(ref _ListImageTyp, value))
                {
                }
            }
        }
        public bool IsHighlight
        {
            get
            {
                return _IsHighlight;
            }
            set
            {
                if (this.SetProperty(ref _IsHighlight, value))
                {
                }
            }
        }
        [MaxLength(6)]
        public string FontChar
        {
            get
            {
                return _FontChar;
            }
            set
            {
                if (this.SetProperty(ref _FontChar, value))
                {
                }
            }
        }
        /// <summary>
        /// The loader does not set this value either, so group membership comes from other code.
        /// </summary>
        public int GroupId
        {
            get
            {
                return _GroupId;
            }
            set
            {
                this._GroupId = value;
            }
        }
        /// <summary>
        /// True when FontChar holds any text. In that case loadJsonData has left IconImage null.
        /// </summary>
        public Boolean HasFontAwesomeIcon
        {
            get
            {
                return !String.IsNullOrEmpty(_FontChar);
            }
        }
        /// <summary>
        /// This is only the negation of HasFontAwesomeIcon. It is therefore true whenever FontChar
        /// is null or empty, even when IconImage is null too.
        /// </summary>
        public Boolean HasIconImage
        {
            get
            {
                return !this.HasFontAwesomeIcon;
            }
        }
                /// <summary>
                /// LastUsed and UsedCounter are plain stored values outside loadJsonData, so
                /// whatever records tile usage has to set them itself.
                /// </summary>
                public DateTime LastUsed
        {
            get
            {
                return this._lastUsed;
            }
            set
            {
                this._lastUsed = value;
            }
        }
        public int UsedCounter
        {
            get
            {
                return this._usedCounter;
            }
            set
            {
                this._usedCounter = value;
            }
        }
        /// <summary>
        /// [Ignore] keeps this computed Color out of the table. Each read converts the stored
        /// BackgroundColor string with getColor, and the result equals what getColor returns,
        /// Transparent included.
        /// </summary>
        [Ignore]
        public Color GetBackgroundColor
        {
            get
            {
                Color c = getColor(this.BackgroundColor);
                if (c != Color.Transparent)
                {
                    return c;
                }
                return Color.Transparent;
            }
        }
        /// <summary>
        /// The itemBase overrides use Text as the title and IconImage as the image, and give no
        /// subtitle. The image is null for tiles loaded with a font glyph.
        /// </summary>
        protected override string getTitle()
        {
            return this.Text;
        }
        protected override string getSubTitle()
        {
            return null;
        }
        protected override string getImage()
        {
            return this.IconImage;
        }
        /// <summary>
        /// Only a jsonGmdKonfig.KachelGruppeItem is accepted. Any other source returns false and
        /// leaves every property unchanged. jsonIsList is not consulted, so list and detail
        /// payloads load the same way.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonGmdKonfig.KachelGruppeItem)
            {
                var konfig = source as jsonGmdKonfig.KachelGruppeItem;

                Guid kachelgid;
                // If kachelgid fails to parse, KachelGid keeps its previous value instead of
                // throwing.
                if (Guid.TryParse(konfig.kachelgid, out kachelgid))
                {
                    KachelGid = kachelgid;
                }
                Position = konfig.position;
                KachelId = konfig.kachelId;
                KachelFunktion = konfig.getFunktion;
                TypoOnr = konfig.typoonr;
                TypId = konfig.getTyp;
                GelbeseiteTypId = konfig.gelbeseite_typid;
                // Icon and glyph exclude each other. A non-empty fontChar drops the icon URL to
                // null, and FontChar below is set from the same value, so after loading, IconImage
                // is null exactly when HasFontAwesomeIcon is true.
                IconImage = (String.IsNullOrEmpty(konfig.fontChar) ? konfig.icon : null);
                Text = konfig.icontext;
                // Colors go through getColorStringNormalized before they land in the six-character
                // color columns. The image, link and flag values that follow are copied as they
                // come.
                TextColor = getColorStringNormalized(konfig.textcolor);
                BackgroundColor = getColorStringNormalized(konfig.bgcolor);
                BorderColor = getColorStringNormalized(konfig.borderColor);
                MenuTextColor = getColorStringNormalized(konfig.menuTextColor);
                BackgroundImage = konfig.bgimg;
                DefaultImage = konfig.defaultimg;
                DetailOnr = konfig.getDetailOnr;
                ExternalLink = konfig.externallink;
                OpenNativ = konfig.opennativ;
                AdditionalFilter = konfig.additionalFilter;
                ShowListImage = konfig.showListImage;
                ListImageTyp = konfig.listImageTyp;
                FontChar = konfig.fontChar;
                IsHighlight = konfig.ishighlight;
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// These subclasses add no members. Each is a menuItem under its own type name, with the same
    /// columns, derived properties and loading rules.
    /// </summary>
    public class menuItemGemCard : menuItem {}
    public class menuItemGemeindekarte : menuItem {}
    public class menuItemBonus : menuItem {}

    public class menuItemTalberex : menuItem {}
}
