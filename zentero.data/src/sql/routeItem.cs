/*
 * Models one route with its descriptive text, trail attributes, address, position, map icon and
 * several child lists. loadJsonData accepts only a jsonRouteListItem. It copies the scalar fields,
 * then rebuilds the points of interest, the polygon parsed from a ';'-separated string, the
 * ratings and the elevation data, giving each child this route's Gnr, and finally averages the
 * ratings. HasRatings and RatingValue read the results back for display, and the title and image
 * come from bez and foto.
 */
using zentero.data.json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zentero.data.sql
{
    public class routeItem : itemBase
    {
        private string _bez;

        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }
        private string _destination;

        public string destination
        {
            get { return _destination; }
            set { SetProperty(ref _destination, value); }
        }
        private List<gpsLocation> _polygon;

        public List<gpsLocation> polygon
        {
            get { return _polygon; }
            set { SetProperty(ref _polygon, value); }
        }

        private string _web;

        public string web
        {
            get { return _web; }
            set { SetProperty(ref _web, value); }
        }

        private string _startort;

        public string startort
        {
            get { return _startort; }
            set { SetProperty(ref _startort, value); }
        }

        private string _foto;

        public string foto
        {
            get { return _foto; }
            set { SetProperty(ref _foto, value); }
        }

        private string _length;

        public string length
        {
            get { return _length; }
            set { SetProperty(ref _length, value); }
        }

        private string _time;

        public string time
        {
            get { return _time; }
            set { SetProperty(ref _time, value); }
        }

        private string _highest;

        public string highest
        {
            get { return _highest; }
            set { SetProperty(ref _highest, value); }
        }

        private string _lowest;

        public string lowest
        {
            get { return _lowest; }
            set { SetProperty(ref _lowest, value); }
        }

        private string _text;

        public string text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        private int _wildpaths;

        public int wildpaths
        {
            get { return _wildpaths; }
            set { SetProperty(ref _wildpaths, value); }
        }

        private int _garvalpaths;

        public int garvalpaths
        {
            get { return _garvalpaths; }
            set { SetProperty(ref _garvalpaths, value); }
        }

        private int _asphaltpahts;

        public int asphaltpahts
        {
            get { return _asphaltpahts; }
            set { SetProperty(ref _asphaltpahts, value); }
        }

        private bool _familyfriendly;

        public bool familyfriendly
        {
            get { return _familyfriendly; }
            set { SetProperty(ref _familyfriendly, value); }
        }

        private int _difficulttypid;

        public int difficulttypid
        {
            get { return _difficulttypid; }
            set { SetProperty(ref _difficulttypid, value); }
        }

        private bool _kinderwagentauglich;

        public bool kinderwagentauglich
        {
            get { return _kinderwagentauglich; }
            set { SetProperty(ref _kinderwagentauglich, value); }
        }

        private bool _wildwasser;

        public bool wildwasser
        {
            get { return _wildwasser; }
            set { SetProperty(ref _wildwasser, value); }
        }

        private bool _hindernisse;

        public bool hindernisse
        {
            get { return _hindernisse; }
            set { SetProperty(ref _hindernisse, value); }
        }

        private bool _ladestation;

        public bool ladestation
        {
            get { return _ladestation; }
            set { SetProperty(ref _ladestation, value); }
        }

        private bool _beschilderung;

        public bool beschilderung
        {
            get { return _beschilderung; }
            set { SetProperty(ref _beschilderung, value); }
        }

        private bool _gefahren;

        public bool gefahren
        {
            get { return _gefahren; }
            set { SetProperty(ref _gefahren, value); }
        }

        private bool _geraeumt;

        public bool geraeumt
        {
            get { return _geraeumt; }
            set { SetProperty(ref _geraeumt, value); }
        }

        private string _bootstype;

        public string bootstype
        {
            get { return _bootstype; }
            set { SetProperty(ref _bootstype, value); }
        }

        private double _Latitude;

        public double Latitude
        {
            get { return _Latitude; }
            set { SetProperty(ref _Latitude, value); }
        }

        private double _Longitude;

        public double Longitude
        {
            get { return _Longitude; }
            set { SetProperty(ref _Longitude, value); }
        }

        private string _strasse;

        public string strasse
        {
            get { return _strasse; }
            set { SetProperty(ref _strasse, value); }
        }

        private string _hnr;

        public string hnr
        {
            get { return _hnr; }
            set { SetProperty(ref _hnr, value); }
        }

        private string _plz;

        public string plz
        {
            get { return _plz; }
            set { SetProperty(ref _plz, value); }
        }

        private string _ort;

        public string ort
        {
            get { return _ort; }
            set { SetProperty(ref _ort, value); }
        }

        private string _anstieg;

        public string anstieg
        {
            get { return _anstieg; }
            set { SetProperty(ref _anstieg, value); }
        }

        /// <summary>
        /// After loadJsonData this is null when the JSON has no points of interest or an empty
        /// list; it is never an empty list.
        /// </summary>
        private List<poiItem> _pois;

        public List<poiItem> pois
        {
            get { return _pois; }
            set { SetProperty(ref _pois, value); }
        }

        private int _punkte;

        public int punkte
        {
            get { return _punkte; }
            set { SetProperty(ref _punkte, value); }
        }

        private int _schnitzeljagdtyp;

        public int schnitzeljagdtyp
        {
            get { return _schnitzeljagdtyp; }
            set { SetProperty(ref _schnitzeljagdtyp, value); }
        }


        private string _MapIcon;

        public string MapIcon
        {
            get { return _MapIcon; }
            set { SetProperty(ref _MapIcon, value); }
        }

        private string _MapIconDesc;

        public string MapIconDesc
        {
            get { return _MapIconDesc; }
            set { SetProperty(ref _MapIconDesc, value); }
        }

        /// <summary>
        /// Assigned directly, as Elevations is, while the other properties go through SetProperty;
        /// after loading it is null when the JSON has no list, and it can be empty when the JSON
        /// list is empty.
        /// </summary>
        private List<ratingItem> _Ratings;

        public List<ratingItem> Ratings
        {
            get { return _Ratings; }
            set { _Ratings = value; }
        }

        private List<elevationItem> _Elevations;

        public List<elevationItem> Elevations
        {
            get { return _Elevations; }
            set { _Elevations = value; }
        }

        /// <summary>
        /// Set only when at least one rating was loaded; with no ratings, loadJsonData leaves it
        /// untouched, so a fresh object reads 0.
        /// </summary>
        private double _RatingAverage;

        public double RatingAverage
        {
            get { return _RatingAverage; }
            set { SetProperty(ref _RatingAverage, value); }
        }

        /// <summary>
        /// False both for a null list and for an empty one.
        /// </summary>
        public bool HasRatings
        {
            get
            {
                return this.Ratings != null && this.Ratings.Count > 0;
            }
        }

        /// <summary>
        /// Math.Round uses banker's rounding and f1 formats in the current culture, e.g. an average
        /// of 4.25 rounds to 4.2 and shows as 4.2, or as 4,2 under a culture with a decimal comma.
        /// </summary>
        public string RatingValue
        {
            get
            {
                return Math.Round(RatingAverage, 1).ToString("f1");
            }
        }

        protected override string getTitle()
        {
            return this.bez;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return this.foto;
        }

        /// <summary>
        /// Returns false for any other source type without touching the properties; otherwise it
        /// always returns true, even when nested lists are empty or polygon points fail to parse.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonRouteListItem)
            {
                var jrl = source as jsonRouteListItem;

                this.bez = jrl.bez;
                this.destination = jrl.destination; 
                this.text = jrl.text; 
                this.web = jrl.web; 
                this.foto = jrl.foto; 
                this.startort = jrl.startort; 
                this.length = jrl.length; 
                this.time = jrl.time; 
                this.highest = jrl.highest;
                this.lowest = jrl.lowest; 
                this.wildpaths = jrl.wildpaths; 
                this.garvalpaths = jrl.garvalpaths; 
                this.asphaltpahts = jrl.asphaltpahts;
                this.familyfriendly = jrl.familyfriendly; 
                this.difficulttypid = jrl.difficulttypid; 
                this.anstieg = jrl.anstieg; 
                this.kinderwagentauglich = jrl.kinderwagentauglich;
                this.wildwasser = jrl.wildwasser; 
                this.hindernisse = jrl.hindernisse; 
                this.ladestation = jrl.ladestation; 
                this.beschilderung = jrl.beschilderung;
                this.gefahren = jrl.gefahren; 
                this.geraeumt = jrl.geraeumt; 
                this.bootstype = jrl.bootstype; 
                Latitude = jrl.latitude; 
                Longitude = jrl.longitude;
                this.strasse = jrl.strasse; 
                this.hnr = jrl.hnr; 
                this.plz = jrl.plz; 
                this.ort = jrl.ort; 
                this.schnitzeljagdtyp = jrl.schnitzeljagdtyp;

                this.MapIcon = jrl.mapicon;
                this.MapIconDesc = jrl.mapicondesc;

                // Each child list is reset to null before it is rebuilt, so a reload never mixes
                // old and new entries.
                this.pois = null;
                // Unlike Ratings and Elevations, an empty JSON list is treated here like a missing
                // one.
                if (jrl.pois != null && jrl.pois.Count > 0)
                {
                    this.pois = new List<poiItem>();

                    foreach (var jpoi in jrl.pois)
                    {
                        var nPoi = new poiItem();
                        // Each point of interest is loaded with the route's Gnr and the same
                        // jsonIsList flag.
                        nPoi.loadFromJson(this.Gnr, jsonIsList, jpoi);
                        this.pois.Add(nPoi);
                    }

                }

                this.polygon = null;
                // A null or empty polygon string leaves polygon null.
                if (!String.IsNullOrEmpty(jrl.polygon))
                {
                    this.polygon = new List<gpsLocation>();
                    // The counter rises for every piece, parsed or not, so titles follow piece
                    // positions: for a;b;c, where readFromString rejects b, the list holds Pos 1
                    // and Pos 3.
                    int pc = 1;
                    // A trailing ';' produces an empty last piece, which is kept only if
                    // readFromString accepts it.
                    foreach (var pos in jrl.polygon.Split(';'))
                    {
                        var apos = new gpsLocation() { Title="Pos " + pc++.ToString() };
                        // Pieces that readFromString rejects are dropped, so the list can end up
                        // empty but not null.
                        if (apos.readFromString(pos))
                        {
                            this.polygon.Add(apos);
                        }
                    }
                }


                // The ratings are built before the average below, which reads the new list.
                this.Ratings = null;
                if (jrl.ratings != null)
                {
                    this.Ratings = new List<ratingItem>();

                    foreach (var jr in jrl.ratings)
                    {
                        var ri = new ratingItem();
                        ri.loadFromJson(this.Gnr, jsonIsList, jr);
                        this.Ratings.Add(ri);
                    }

                }

                // Any() guards the division; with ratings 4, 5 and 5, the int sum 14 is cast to
                // double before dividing by 3, giving 4.666..., which RatingValue shows as 4.7.
                if (this.Ratings != null && this.Ratings.Any())
                {
                    this.RatingAverage = (double)this.Ratings.Sum(s => s.rating) / this.Ratings.Count;
                }


                this.Elevations = null;
                // Any non-null list, even an empty one, yields a list with one elevationItem per
                // JSON entry.
                if (jrl.elevationData != null)
                {
                    this.Elevations = new List<elevationItem>();

                    foreach (var jr in jrl.elevationData)
                    {
                        var ri = new elevationItem();
                        ri.loadFromJson(this.Gnr, jsonIsList, jr);
                        this.Elevations.Add(ri);
                    }

                }


                return true;
            }

            return false;
        }
    }
}
