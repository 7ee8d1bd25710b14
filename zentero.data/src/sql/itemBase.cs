/*
 * Provides the shared base for the list and detail records: a sqlite-net mapped row identity
 * (DataRecordId, Gnr, onr, onrgnr), display properties for bindings, and URL and color helpers.
 * Subclasses supply the content through the abstract getTitle, getSubTitle, getImage and
 * loadJsonData hooks. The Title, SubTitle, Image and HasImage properties call these hooks on every
 * read, so nothing is cached. loadFromJson is the public load entry: it sets the keys first and
 * then passes the source to the subclass. Properties marked [Ignore] are skipped by sqlite-net and
 * exist only for display.
 */
using zentero.data.json;
using SQLite;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public abstract class itemBase : BindableBase
    {
        [PrimaryKey, AutoIncrement]
        public int DataRecordId { get; set; }
        
        private int _Gnr = default(int);

        [Indexed]
        public int Gnr
        {
            get { return _Gnr; }
            set { SetProperty(ref _Gnr, value); }
        }

        private string _onrgnr = string.Empty;
        private string _onr = string.Empty;

        /// <summary>
        /// Caches for the parsed keys, where 0 means not parsed yet. The setters reset them, so a
        /// new string is parsed on the next read.
        /// </summary>
        private int _onrAsInt = 0;
        private int _onrGnrAsInt = 0;
        public string onr
        {
            get { return _onr; }
            set
            {
                _onrAsInt = 0;
                SetProperty(ref _onr, value);
            }
        }

        [Ignore]
        public virtual int onrAsInt
        {
            // TryParse writes 0 on failure, and a cached 0 counts as not parsed. A non-numeric,
            // empty or "0" onr is therefore parsed again on every read and gives 0.
            get
            {
                if (_onrAsInt == 0)
                {
                    int.TryParse(_onr, out _onrAsInt);
                }

                return _onrAsInt;
            }
        }
        public string onrgnr
        {
            get { return _onrgnr; }
            set
            {
                _onrGnrAsInt = 0;
                SetProperty(ref _onrgnr, value);
            }
        }

        [Ignore]
        public virtual int onrGnrAsInt
        {
            get
            {
                if (_onrGnrAsInt == 0)
                {
                    int.TryParse(_onrgnr, out _onrGnrAsInt);
                }

                return _onrGnrAsInt;
            }
        }
        /// <summary>
        /// Each alias has the numeric value of its base state, so parsing any alias name gives that
        /// same value. Turning a value back into text can return any of the names that share it.
        /// </summary>
        public enum SwitchStatus
        {
            Aktiv = 0,
            Inaktiv = 1,
            Disabled = 2,
            // the names the screens and switches use for the same states
            On = Aktiv, on = Aktiv, ON = Aktiv, SWITCH_ON = Aktiv, Checked = Aktiv, Set = Aktiv, TRUE = Aktiv, Enabled = Aktiv,
            Off = Inaktiv, off = Inaktiv, OFF = Inaktiv, SWITCH_OFF = Inaktiv, NotChecked = Inaktiv, Unchecked = Inaktiv, NotSet = Inaktiv, FALSE = Inaktiv,
            ReadOnly = Disabled, disabled = Disabled, AllOn = Disabled, SwitchedOff = Disabled
        }

        protected abstract string getTitle();
        /// <summary>
        /// Reads the subclass image on every access and falls back to the URL from setDefaultImage
        /// only when the subclass returns null. An empty string is returned as it is.
        /// </summary>
        [Ignore]
        public string Image
        {
            get
            {
                return Item.getImage() ?? _defaultImage;
            }
        }

        /// <summary>
        /// False when both the subclass image and the default are null. It is also false when the
        /// subclass returns an empty string, because the fallback applies only to null.
        /// </summary>
        [Ignore]
        public bool HasImage
        {
            get
            {
                return !string.IsNullOrEmpty(Item.getImage() ?? _defaultImage);
            }
        }

        private string _defaultFAImage = null;
        [Ignore]
        public string FAImage
        {
            get
            {
                return _defaultFAImage;
            }
        }

       
        /// <summary>
        /// True only when a FA character was set through setDefaultFAImage and there is no image,
        /// so a real image takes precedence over it.
        /// </summary>
        [Ignore]
        public bool FAHasImage
        {
            get
            {
                return !string.IsNullOrEmpty(_defaultFAImage) && !HasImage;
            }
        }

        [Ignore]
        public string Title
        {
            get
            {
                return getTitle();
            }
        }

        [Ignore]
        public object DateListViewDate
        {
            get
            {
                return getDateListViewDate();
            }
        }

        protected virtual object getDateListViewDate()
        {
            return null;
        }

        [Ignore]
        public string Suchbegriffe
        {
            get
            {
                return getSeachText();
            }
        }

        protected virtual string getSeachText()
        {
            return null;
        }

        protected abstract string getSubTitle();
        [Ignore]
        public string SubTitle
        {
            get
            {
                return getSubTitle();
            }
        }

        [Ignore]
        public bool SubTitleVisible
        {
            get
            {
                return !string.IsNullOrEmpty(this.SubTitle);
            }
        }

        [Ignore]
        public itemBase Item { get { return this; } }
        private SwitchStatus _PushSwitchStatus;

        [Ignore]
        public SwitchStatus PushSwitchStatus { get { return _PushSwitchStatus; } set { SetProperty(ref _PushSwitchStatus, value); } }

        [Ignore]
        public string GemeindeName { get; set; }

        [Ignore]
        public bool GemeindeNameVisible
        {
            get
            {
                return !String.IsNullOrEmpty(GemeindeName);
            }
        }

        private double _CustomFontSize = 0;
        [Ignore]
        public double CustomFontSize { get { return _CustomFontSize; } set { SetProperty(ref _CustomFontSize, value); } }

        /// <summary>
        /// Accepts a six-character hex string, or seven characters with the first one dropped, so
        /// "#FF8800" becomes "FF8800". The first character is removed whatever it is. Any other
        /// length, as well as null or empty, gives Transparent.
        /// </summary>
        public Color getColor(string color)
        {
            if (!String.IsNullOrEmpty(color))
            {
                if (color.Length == 6)
                {
                    return Color.FromHex(color);
                }
                else if (color.Length == 7)
                {
                    return Color.FromHex(color.Substring(1));
                }
            }
            return Color.Transparent;
        }

        /// <summary>
        /// Strips every leading '#' and returns the rest only if it is exactly six characters, so
        /// "##00AA11" gives "00AA11"; anything else gives null. The characters are not checked for
        /// being hex digits.
        /// </summary>
        protected string getColorStringNormalized(string color)
        {
            if (!string.IsNullOrEmpty(color))
            {
                color = color.TrimStart('#');
                if (color.Length == 6)
                {
                    return color;
                }
            }

            return null;
        }

        /// <summary>
        /// Rewrites an image handler URL into a thumbnail request of the wanted size. It returns
        /// the input unchanged when the URL has no key=value query, names another handler, or lacks
        /// the needed ids. currentUrl must not be null, because Regex.Match throws on null.
        /// </summary>
        public string getResizedImageUrl(string currentUrl, int width, int height, bool useCentering = true, bool usePredefined = true)
        {
            int x = 0;

            // Group 1 is the path before '?'. Groups 4 and 5 collect one capture per key and per
            // value in the same order, so capture x of group 4 is the key for capture x of group
            // 5. The pattern is not anchored at the end, so trailing text that does not fit is
            // ignored.
            Match m = Regex.Match(currentUrl, @"^([^\?]+)\?(((\w+)=([^&]+))&?)+");

            if (m.Success && m.Groups.Count > 1)
            {
                if (usePredefined)
                {
                    int maxSize = Math.Max(width, height);
                    // Takes the smallest preset strictly larger than the bigger side and uses it
                    // for both width and height. With presets 160, 320 and 640, a request of 300
                    // by 200 becomes 320 by 320, and 320 by 100 becomes 640 by 640. A request of
                    // 700 by 100 finds none, FirstOrDefault gives 0, and the last listed preset is
                    // used.
                    int preset = PredefinedSizes.preDefinedImgSizes.Where(w => w > maxSize).OrderBy(o => o).FirstOrDefault();
                    if (preset <= 0)
                    {
                        preset = PredefinedSizes.preDefinedImgSizes.LastOrDefault();
                    }
                    width = preset;
                    height = preset;
                }
                // Handler names are compared in lower case, so the match ignores case; the query
                // keys are compared the same way.
                if (m.Groups[1].Value.ToLower().EndsWith("getimage.ashx"))
                {
                    int fileid = 0;
                    long cts = 0;
                    // A repeated key is overwritten by its later occurrence. A missing or
                    // non-numeric cts stays 0 and is still written into the new URL.
                    for (x = 0; x < m.Groups[4].Captures.Count; x++)
                    {
                        if (m.Groups[4].Captures[x].Value.ToLower() == "fileid")
                        {
                            int.TryParse(m.Groups[5].Captures[x].Value, out fileid);
                        }
                        else if (m.Groups[4].Captures[x].Value.ToLower() == "cts")
                        {
                            long.TryParse(m.Groups[5].Captures[x].Value, out cts);
                        }
                    }

                    // Only a parsed, non-zero fileid produces a rewritten URL. The path is passed
                    // through Rebase, and cropping is left empty when useCentering is false.
                    if (fileid != 0 && fileid != int.MinValue)
                    {
                        return string.Format("{0}?fileid={1}&mode=T&width={2}&height={3}&cropping={4}&cts={5}", Gem2GoServer.Rebase(m.Groups[1].Value),
                        fileid, width, height, (useCentering ? "CENTER" : ""), cts);
                    }
                }
                else if (m.Groups[1].Value.ToLower().EndsWith("getremoteimage.ashx"))
                {
                    int objId = 0;
                    string id = null;
                    for (x = 0; x < m.Groups[4].Captures.Count; x++)
                    {
                        if (m.Groups[4].Captures[x].Value.ToLower() == "objid")
                        {
                            int.TryParse(m.Groups[5].Captures[x].Value, out objId);
                        }
                        else if (m.Groups[4].Captures[x].Value.ToLower() == "id")
                        {
                            id = m.Groups[5].Captures[x].Value;
                        }
                    }

                    // Needs both a positive objid and a non-empty id. The id is inserted as
                    // captured, without re-encoding.
                    if (objId > 0 && !String.IsNullOrEmpty(id))
                    {
                        return string.Format("{0}?id={1}&objid={2}&mode=T&width={3}&height={4}", Gem2GoServer.Rebase(m.Groups[1].Value),
                        id, objId, width, height);
                    }
                }
            }
            return currentUrl;
        }

        [Ignore]
        public string additionalHeader { get; set; }

        /// <summary>
        /// Appends "&amp;onr=" and the number to objektTyp, so "typ" and 42 give "typ&amp;onr=42".
        /// A zero onr or an empty type gives null.
        /// </summary>
        protected string buildObjektlinkUrl(int objektOnr, string objektTyp)
        {
            if (objektOnr != 0 && !String.IsNullOrEmpty(objektTyp))
            {
                return objektTyp + "&onr=" + objektOnr.ToString();
            }

            return null;
        }

        public virtual string getObjektlinkUrl()
        {
            return null;
        }

        private string _defaultImage = null;
        public void setDefaultImage(string imgUrl)
        {
            _defaultImage = imgUrl;
        }

        public void setDefaultFAImage(string fAChar)
        {
            _defaultFAImage = fAChar;
        }

        protected abstract string getImage();

        /// <summary>
        /// Sets Gnr, onr and onrgnr before the subclass copy, so loadJsonData can already use them,
        /// as inseratItem does with Gnr for its children. A null source throws at source.onr. When
        /// loadJsonData returns false, the keys have already been overwritten.
        /// </summary>
        public bool loadFromJson(int gnr, bool jsonIsList, jsonDataItem source)
        {
            Gnr = gnr;
            this.onr = source.onr;
            this.onrgnr = source.onrgnr;
            
            return loadJsonData(jsonIsList, source);
        }

        protected abstract bool loadJsonData(bool jsonIsList, jsonDataItem source);
    }
}
