/*
 * Holds one news entry as a SQLite row and fills it from a jsonNewsListItem. loadJsonData first
 * copies the shared header fields. Then, depending on jsonIsList, it copies either the list
 * preview image or the detail-only body, file and tracking fields, so a row loaded from a list has
 * no detail text and a detail row has no preview image. The itemBase overrides turn Bezeichnung
 * into the title, an optionally formatted local date into the subtitle, and VorschauBildUrl into
 * the image. getObjektlinkUrl builds a link from ObjektLink and Objekttyp.
 */
using System;
using System.Collections.Generic;
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class newsItem : itemBase
    {
        private string _Bezeichnung;
        private string _VorschauBildUrl;
        private string _BildUrl;
        private string _NewsText;
        private string _VorschauText;
        private string _TypoBezeichnung;
        private DateTime _Datum;
        private Boolean _DatumAnzeigen;
        private string _ExternalLink;
        private int _ObjektLink;
        private string _Objekttyp;
        private int _TypId;
        private int _IsRss;
        private string _Datei;
        private string _DateiBez;
        private string _DateiSize;
        private string _DateiExtension;
        private string _RssLink;
        private string _Objekttypbez;
        private int _Extrapiwikid;
        private string _Piwikortname;
        private int _GsOnr;
        private string _Typtext;
        private List<int> _Interessen;

        /// <summary>
        /// Not stored. It is a composite format string that getSubTitle applies to the local date,
        /// which it passes as argument {0}.
        /// </summary>
        [Ignore]
        public string SubTitleFormat { get; set; }

        public string Bezeichnung { get => _Bezeichnung; set => SetProperty(ref _Bezeichnung, value); }
        public string VorschauBildUrl { get => _VorschauBildUrl; set => SetProperty(ref _VorschauBildUrl, value); }
        public string BildUrl { get => _BildUrl; set => SetProperty(ref _BildUrl, value); }
        public string NewsText { get => _NewsText; set => SetProperty(ref _NewsText, value); }
        public string VorschauText { get => _VorschauText; set => SetProperty(ref _VorschauText, value); }
        public string TypoBezeichnung { get => _TypoBezeichnung; set => SetProperty(ref _TypoBezeichnung, value); }
        public DateTime Datum { get => _Datum; set => SetProperty(ref _Datum, value); }
        public bool DatumAnzeigen { get => _DatumAnzeigen; set => SetProperty(ref _DatumAnzeigen, value); }
        public string ExternalLink { get => _ExternalLink; set => SetProperty(ref _ExternalLink, value); }
        public int ObjektLink { get => _ObjektLink; set => SetProperty(ref _ObjektLink, value); }
        public string Objekttyp { get => _Objekttyp; set => SetProperty(ref _Objekttyp, value); }
        public int TypId { get => _TypId; set => SetProperty(ref _TypId, value); }
        public int IsRss { get => _IsRss; set => SetProperty(ref _IsRss, value); }
        public string Datei { get => _Datei; set => SetProperty(ref _Datei, value); }
        public string DateiBez { get => _DateiBez; set => SetProperty(ref _DateiBez, value); }
        public string DateiSize { get => _DateiSize; set => SetProperty(ref _DateiSize, value); }
        public string DateiExtension { get => _DateiExtension; set => SetProperty(ref _DateiExtension, value); }
        public string RssLink { get => _RssLink; set => SetProperty(ref _RssLink, value); }
        public string Objekttypbez { get => _Objekttypbez; set => SetProperty(ref _Objekttypbez, value); }
        public int Extrapiwikid { get => _Extrapiwikid; set => SetProperty(ref _Extrapiwikid, value); }
        public string Piwikortname { get => _Piwikortname; set => SetProperty(ref _Piwikortname, value); }
        public int GsOnr { get => _GsOnr; set => SetProperty(ref this._GsOnr, value); }
        public string Typtext { get => _Typtext; set => SetProperty(ref this._Typtext, value); }
        /// <summary>
        /// Unlike the other properties, this setter assigns the list directly without SetProperty.
        /// </summary>
        public List<int> Interessen { get => _Interessen; set => _Interessen = value; }

        #region interface implementation
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            // A subtitle appears only when DatumAnzeigen is set and Datum is neither MinValue nor
            // MaxValue; otherwise it is null. ToLocalTime treats an Unspecified-kind value as UTC.
            // Without SubTitleFormat the text is a two-digit day, a dot, a two-digit month, a dot
            // and a four-digit year. With SubTitleFormat "{0:HH:mm}" only the hours and minutes
            // appear.
            if (DatumAnzeigen && this.Datum != DateTime.MinValue && this.Datum != DateTime.MaxValue)
            {
                return String.IsNullOrEmpty(SubTitleFormat) ? this.Datum.ToLocalTime().ToString("dd.MM.yyyy") : String.Format(SubTitleFormat, this.Datum.ToLocalTime());
            }
            return null;
        }

        protected override string getImage()
        {
            return this.VorschauBildUrl;
        }

        public override string getObjektlinkUrl()
        {
            return buildObjektlinkUrl(this.ObjektLink, this.Objekttyp);
        }

        /// <summary>
        /// Returns false and leaves the item untouched unless the source is a jsonNewsListItem.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonNewsListItem)
            {
                var news = source as jsonNewsListItem;
                this.Bezeichnung = news.bez;
                this.TypoBezeichnung = news.typobez;
                this.Datum = news.datum;
                this.DatumAnzeigen = news.showdate;
                this.ExternalLink = news.externallink;
                this.ObjektLink = news.objektlink;
                this.Objekttyp = news.objekttyp;
                this.TypId = news.typid;
                this.IsRss = news.isrss;
                this.VorschauText = news.vorschautext;
                this.GsOnr = news.gsonr;
                this.Typtext = news.typtext;
                // Interessen is reset to null first, so an item reloaded from a source without
                // interests drops its old list. A non-null source list, even an empty one, is
                // copied element by element into a new list, so later changes to news.interessen
                // do not reach this item.
                this.Interessen = null;
                if (news.interessen != null)
                {
                    this.Interessen = new List<int>();
                    foreach (var interesse in news.interessen)
                    {
                        this.Interessen.Add(interesse);
                    }
                }

                if (jsonIsList)
                {
                    // List rows use foto as the preview and fall back to icon when foto is null or
                    // empty. Detail loading never sets VorschauBildUrl, and list loading never
                    // sets the fields below.
                    this.VorschauBildUrl = String.IsNullOrEmpty(news.foto) ? news.icon : news.foto;
                }
                else
                {
                    this.BildUrl = news.foto;
                    this.NewsText = news.text;
                    this.Datei = news.datei;
                    this.DateiBez = news.dateibez;
                    this.DateiSize = news.dateisize;
                    this.DateiExtension = news.dateiextension;
                    this.RssLink = news.rsslink;
                    this.Objekttypbez = news.objekttypbez;
                    this.Extrapiwikid = news.extrapiwikid;
                    this.Piwikortname = news.piwikortname;
                }

                return true;
            }
            return false;
        }
        #endregion
    }
}
