/*
 * Holds one point of interest built from a jsonPoiListItem, together with display values derived
 * from its stored fields. loadJsonData copies the JSON fields one by one. It then builds nested
 * poiKat and ratingItem lists through each child's own loadFromJson, passing this item's Gnr, and
 * computes RatingAverage from the ratings. HasRatings, RatingValue, OpenColor, SubVisible and
 * Farbe have no setters and are worked out on each read. getSubTitle also depends on
 * SubTitleFormat and QrGpsString, which callers set and which [Ignore] keeps out of the sqlite-net
 * table mapping.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class poiItem : itemBase
    {

        //-------------------------------------------------------------------------
        private string _bez;
        public string bez { get {return _bez;} set {SetProperty(ref _bez,value);} }
        //-------------------------------------------------------------------------
        private string _katid;
        public string katid { get {return _katid;} set {SetProperty(ref _katid,value);} }
        //-------------------------------------------------------------------------
        private string _text;
        public string text { get {return _text;} set {SetProperty(ref _text,value);} }
        //-------------------------------------------------------------------------
        private string _web;
        public string web { get { return _web; } set { SetProperty(ref _web, value); } }
        //-------------------------------------------------------------------------
        private string _foto;
        public string foto { get {return _foto;} set {SetProperty(ref _foto,value);} }
        //-------------------------------------------------------------------------
        private string _lat;
        public string lat { get {return _lat;} set {SetProperty(ref _lat,value);} }
        //-------------------------------------------------------------------------
        private string _lng;
        public string lng { get {return _lng;} set {SetProperty(ref _lng,value);} }
        //-------------------------------------------------------------------------
        private string _strasse;
        public string strasse { get {return _strasse;} set {SetProperty(ref _strasse,value);} }
        //-------------------------------------------------------------------------
        private string _hnr;
        public string hnr { get {return _hnr;} set {SetProperty(ref _hnr,value);} }
        //-------------------------------------------------------------------------
        private string _plz;
        public string plz { get {return _plz;} set {SetProperty(ref _plz,value);} }
        //-------------------------------------------------------------------------
        private string _ort;
        public string ort { get {return _ort;} set {SetProperty(ref _ort,value);} }
        //-------------------------------------------------------------------------
        private string _mail;
        public string mail { get {return _mail;} set {SetProperty(ref _mail,value);} }
        //-------------------------------------------------------------------------
        private string _tel;
        public string tel { get {return _tel;} set {SetProperty(ref _tel,value);} }
        //-------------------------------------------------------------------------
        private int _querverweis;
        public int querverweis { get { return _querverweis; } set { SetProperty(ref _querverweis, value); } }
        //-------------------------------------------------------------------------
        private string _querverweisobjekttyp;
        public string querverweisobjekttyp { get { return _querverweisobjekttyp; } set { SetProperty(ref _querverweisobjekttyp, value); } }
        //-------------------------------------------------------------------------
        private string _color;
        /// <summary>
        /// Colour as a string; Farbe turns it into a Xamarin.Forms.Color through getColor on each
        /// read.
        /// </summary>
        public string color { get { return _color; } set { SetProperty(ref _color, value);  } }
        //-------------------------------------------------------------------------
        private double _Latitude;
        /// <summary>
        /// Latitude and Longitude are doubles copied from different JSON fields than the lat and
        /// lng strings; loadJsonData sets both pairs independently and nothing here keeps them in
        /// step.
        /// </summary>
        public double Latitude { get { return _Latitude; } set { SetProperty(ref _Latitude, value); } }
        //-------------------------------------------------------------------------
        private double _Longitude;
        public double Longitude { get { return _Longitude; } set { SetProperty(ref _Longitude, value); } }
        //-------------------------------------------------------------------------
        private int _punkte;
        public int punkte { get { return _punkte; } set { SetProperty(ref _punkte, value); } }
        //-------------------------------------------------------------------------
        private int _userpunkte;
        /// <summary>
        /// Not filled by loadJsonData; getSubTitle shows it before punkte as userpunkte/punkte.
        /// </summary>
        public int userpunkte { get { return _userpunkte; } set { SetProperty(ref _userpunkte, value); } }
        //----------------------------------------------------------
        private int _sicherheitsstufe;
        public int sicherheitsstufe { get { return _sicherheitsstufe; } set { SetProperty(ref _sicherheitsstufe, value); } }
        //-------------------------------------------------------------------------
        private int _maxDistance;
        public int maxDistance { get { return _maxDistance; } set { SetProperty(ref _maxDistance, value); } }
        //-------------------------------------------------------------------------
        private string _ortname;
        public string ortname { get { return _ortname; } set { SetProperty(ref _ortname, value); } }
        //-------------------------------------------------------------------------
        private string _Oeffnungszeitenue;

        public string Oeffnungszeitenue { get { return _Oeffnungszeitenue; } set { SetProperty(ref _Oeffnungszeitenue, value); } }
        //-------------------------------------------------------------------------
        private string _Oeffnungszeiten;
        public string Oeffnungszeiten { get { return _Oeffnungszeiten; } set { SetProperty(ref _Oeffnungszeiten, value); } }
        //-------------------------------------------------------------------------
        private Oeffnungsstatus _Oeffnungsstatus;
        /// <summary>
        /// Set from an integer cast in loadJsonData; OpenColor maps only open and closed to a
        /// colour.
        /// </summary>
        public Oeffnungsstatus Oeffnungsstatus { get { return _Oeffnungsstatus; } set { SetProperty(ref _Oeffnungsstatus, value); } }
        //-------------------------------------------------------------------------
        private string _Oeffnungstext;
        public string Oeffnungstext { get { return _Oeffnungstext; } set { SetProperty(ref _Oeffnungstext, value); } }
        //-------------------------------------------------------------------------
        private string _Distance;
        /// <summary>
        /// Not set by loadJsonData; any non-empty value makes SubVisible true on its own.
        /// </summary>
        public string Distance { get { return _Distance; } set { SetProperty(ref _Distance, value); } }
        //-------------------------------------------------------------------------
        private string _VorHtml;
        public string VorHtml { get { return _VorHtml; } set { SetProperty(ref _VorHtml, value); } }
        //-------------------------------------------------------------------------
        private string _mapIcon;
        public string mapIcon { get { return _mapIcon; } set { SetProperty(ref _mapIcon, value); } }
        //-------------------------------------------------------------------------
        private string _mapIconDesc;
        public string mapIconDesc { get { return _mapIconDesc; } set { SetProperty(ref _mapIconDesc, value); } }
        //-------------------------------------------------------------------------
        private string _instanceId;
        public string instanceId { get { return _instanceId; } set { SetProperty(ref _instanceId, value); } }
        //-------------------------------------------------------------------------
        private int _beacondistance;
        public int beacondistance { get { return _beacondistance; } set { SetProperty(ref _beacondistance, value); } }
        //-------------------------------------------------------------------------
        private int _quizOnr;
        public int quizOnr { get { return _quizOnr; } set { SetProperty(ref _quizOnr, value); } }
        private int _themaReihung;
        //-------------------------------------------------------------------------
        public int themaReihung { get { return _themaReihung; } set { SetProperty(ref _themaReihung, value); } }
        //-------------------------------------------------------------------------
        private List<poiKat> _themen;

        /// <summary>
        /// themen and ratings assign the field directly rather than through SetProperty, and
        /// loadJsonData replaces the whole list, so changing list contents passes through no
        /// setter.
        /// </summary>
        public List<poiKat> themen { get { return _themen; } set { _themen = value; } }
        //-------------------------------------------------------------------------
        private List<ratingItem> _ratings;

        public List<ratingItem> ratings { get { return _ratings; } set { _ratings = value; } }

        //-------------------------------------------------------------------------
        private double _RatingAverage;
        /// <summary>
        /// Only written by loadJsonData when at least one rating exists; otherwise it keeps its
        /// previous value, which is 0 on a fresh instance.
        /// </summary>
        public double RatingAverage { get { return _RatingAverage; } set { SetProperty(ref _RatingAverage, value); } }
        //-------------------------------------------------------------------------

        public bool HasRatings
        {
            get
            {
                // False for both a null list and an empty one, and loadJsonData can leave either.
                return (ratings != null && ratings.Count > 0);
            }
        }
        public string RatingValue
        {
            get
            {
                // Math.Round rounds half to even by default, then "f1" always prints one decimal
                // in the current culture: 3.666 gives "3.7", and 4 gives "4.0", or "4,0" under a
                // comma-decimal culture.
                return Math.Round(RatingAverage, 1).ToString("f1");
            }
        }
        public Xamarin.Forms.Color OpenColor
        {
            get
            {
                // Any other value, including integers from item.open that match no member, falls
                // to Transparent, which SubVisible treats as no status.
                switch (Oeffnungsstatus)
                {
                    case Oeffnungsstatus.open: return Color.Green;
                    case Oeffnungsstatus.closed: return Color.Red;
                    default: return Color.Transparent;
                }
            }
        }
        public bool SubVisible
        {
            get
            {
                // Shows the sub line when any one of three things is present: a known open or
                // closed state, a distance text, or at least one rating.
                return OpenColor != Color.Transparent || !string.IsNullOrEmpty(this.Distance) || HasRatings;
            }
        }
        public Xamarin.Forms.Color Farbe
        {
            get
            {
                return getColor(color);
            }
        }
        //-------------------------------------------------------------------------
        protected override string getTitle()
        {
            return this.bez;
        }
        //-------------------------------------------------------------------------
        protected override string getSubTitle()
        {
            // Joins two optional parts. The score part appears only when SubTitleFormat is
            // non-empty, the QrGpsString part only when that is non-empty, and the ",  " separator
            // only when both are. With SubTitleFormat "A", userpunkte 3, punkte 10 and QrGpsString
            // "B" the result is "A: 3/10,  B"; with both empty it is an empty string, not null.
            return (!string.IsNullOrEmpty(this.SubTitleFormat) ? this.SubTitleFormat + ": " + this.userpunkte.ToString() + "/" + this.punkte.ToString() : "") + (!string.IsNullOrEmpty(this.QrGpsString) ? (!string.IsNullOrEmpty(this.SubTitleFormat) ? ",  " : "") + this.QrGpsString : "");
        }
        //-------------------------------------------------------------------------
        protected override string getImage()
        {
            return this.foto;
        }

        /// <summary>
        /// [Ignore] keeps this and QrGpsString out of the sqlite-net mapping, so neither survives
        /// storing and reading the item back and the caller must set them again.
        /// </summary>
        [Ignore]
        public string SubTitleFormat
        {
            get; set;
        }

        [Ignore]
        public string QrGpsString
        {
            get; set;
        }
        //-------------------------------------------------------------------------
        protected override bool loadJsonData(bool jsonIsList,zentero.data.json.jsonDataItem source)
        {
            // Any other source type returns false and changes nothing, so the return value tells
            // whether fields were copied.
            if (source is zentero.data.json.jsonPoiListItem)
            {
                zentero.data.json.jsonPoiListItem item = source as zentero.data.json.jsonPoiListItem;
                this.bez = item.bez;
                this.katid = item.katid;
                this.text = item.text;
                this.web = item.web;
                this.lat = item.lat;
                this.lng = item.lng;
                this.strasse = item.strasse;
                this.hnr = item.hnr;
                this.plz = item.plz;
                this.ort = item.ort;
                this.mail = item.mail;
                this.tel = item.tel;
                this.color = item.color;
                this.Latitude = item.latitude;
                this.Longitude = item.longitude;
                this.querverweisobjekttyp = item.querverweisobjekttyp;
                this.querverweis = item.querverweis;
                this.punkte = item.punkte;
                this.sicherheitsstufe = item.sicherheitsstufe;
                this.maxDistance = item.maxDistance;
                this.beacondistance = item.beacondistance;
                this.instanceId = item.instanceId;
                this.quizOnr = item.quizOnr;

                // Stores the JSON gnr as text in onrgnr.
                this.onrgnr = item.gnr.ToString();
                this.ortname = item.ortname;
                this.Oeffnungszeitenue = item.oeffnungszeitenue;
                this.Oeffnungszeiten = item.oeffnungszeiten;
                // Cast without a range check: an undefined number becomes an unnamed enum value,
                // which OpenColor shows as Transparent.
                this.Oeffnungsstatus = (Oeffnungsstatus)item.open;
                this.Oeffnungstext = item.opentext;
                this.VorHtml = item.vorhtml;
                this.mapIcon = item.mapicon;
                this.mapIconDesc = item.mapicondesc;
                // Reset to null first so a reused instance keeps no themes from an earlier load;
                // it stays null when the JSON list is null or empty.
                themen = null;
                if (item.themen != null && item.themen.Count > 0)
                {
                    themen = new List<poiKat>();
                    foreach (zentero.data.json.jsonPoiKatListItem poikat in item.themen)
                    {
                        poiKat gp = new poiKat();
                        // Each child receives this item's Gnr and the same jsonIsList flag as the
                        // parent load.
                        gp.loadFromJson(this.Gnr, jsonIsList, poikat);
                        themen.Add(gp);
                    }
                }
                this.themaReihung = item.themaReihung;

                // Unlike themen, an empty JSON list here yields an empty list rather than null;
                // HasRatings treats both the same.
                ratings = null;
                if (item.ratings != null)
                {
                    ratings = new List<ratingItem>();
                    foreach (zentero.data.json.jsonRating rating in item.ratings)
                    {
                        ratingItem gr = new ratingItem();
                        gr.loadFromJson(this.Gnr, jsonIsList, rating);
                        ratings.Add(gr);
                    }
                }
                if (ratings != null && ratings.Any())
                {
                    // Sum is cast to double before dividing by Count, so ratings 4, 5 and 5 give
                    // 14 / 3 = 4.67, which RatingValue then shows as 4.7.
                    RatingAverage = (double)ratings.Sum(s => s.rating) / ratings.Count;
                }
                if (jsonIsList)
                {
                    this.foto = item.foto;
                }
                else
                {
                    this.foto = item.foto;
                }

                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------------
    }
}
