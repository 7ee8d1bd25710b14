/*
 * Models one entry of a route list with a name, place, photo, position, map icon, polygon,
 * categories and ratings, loaded from a jsonRoutesListListItem. loadJsonData copies the scalar
 * fields and writes the JSON gnr as text into onrgnr. It then parses the ';'-separated polygon
 * into gpsLocation points, builds nested routesKatListItem categories and ratingItem entries with
 * this item's Gnr, and averages the ratings. HasRatings and RatingValue expose that result for
 * display.
 */
using zentero.data.json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class routesListListItem : itemBase
    {
        private string _bez;

        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        private string _ortname;

        public string ortname
        {
            get { return _ortname; }
            set { SetProperty(ref _ortname, value); }
        }

        

        private string _foto;

        public string foto
        {
            get { return _foto; }
            set { SetProperty(ref _foto, value); }
        }

        private List<gpsLocation> _polygon;

        public List<gpsLocation> polygon
        {
            get { return _polygon; }
            set { SetProperty(ref _polygon, value); }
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


        private int _themaReihung;

        public int themaReihung
        {
            get { return _themaReihung; }
            set { SetProperty(ref _themaReihung, value); }
        }

        /// <summary>
        /// Each category can hold routesListListItem entries again, so the two classes load each
        /// other recursively, as deep as the JSON goes.
        /// </summary>
        private List<routesKatListItem> _Themen;

        public List<routesKatListItem> Themen
        {
            get { return _Themen; }
            set { _Themen = value; }
        }

        /// <summary>
        /// Assigned directly instead of through SetProperty, as Themen is.
        /// </summary>
        private List<ratingItem> _Ratings;

        public List<ratingItem> Ratings
        {
            get { return _Ratings; }
            set { _Ratings = value; }
        }

        /// <summary>
        /// Set only when ratings exist; otherwise loadJsonData leaves it untouched, so a fresh
        /// object reads 0.
        /// </summary>
        private double _RatingAverage;

        public double RatingAverage
        {
            get { return _RatingAverage; }
            set { SetProperty(ref _RatingAverage, value); }
        }

        public bool HasRatings
        {
            get
            {
                return this.Ratings != null && this.Ratings.Count > 0;
            }
        }

        /// <summary>
        /// Banker's rounding to one decimal, then formatting in the current culture, e.g. 3.75
        /// becomes 3.8 and shows as 3.8 or 3,8.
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

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonRoutesListListItem)
            {
                var jranw = source as jsonRoutesListListItem;

                this.bez = jranw.bez;
                this.foto = jranw.foto;
                // The JSON gnr is turned into text and stored in onrgnr, while the children below
                // are given this item's own Gnr.
                this.onrgnr = jranw.gnr.ToString();
                this.ortname = jranw.ortname;

                this.Latitude = jranw.latitude;
                this.Longitude = jranw.longitude;

                // Cleared before parsing so that a reload never keeps old points; a null or empty
                // polygon string leaves it null.
                this.polygon = null;
                this.MapIcon = jranw.mapicon;
                this.MapIconDesc = jranw.mapicondesc;
                 

                if (!String.IsNullOrEmpty(jranw.polygon))
                {
                    this.polygon = new List<gpsLocation>();
                    // The counter advances for every piece, so a piece that readFromString rejects
                    // leaves a gap in the Pos numbering, e.g. Pos 1, Pos 3.
                    int pc = 1;
                    foreach (var pos in jranw.polygon.Split(';'))
                    {
                        var apos = new gpsLocation() { Title = "Pos " + pc++.ToString() };
                        if (apos.readFromString(pos))
                        {
                            this.polygon.Add(apos);
                        }
                    }
                }


                this.Themen = null;
                // A missing JSON category list and an empty one both leave Themen null.
                if (jranw.themen != null && jranw.themen.Count > 0)
                {
                    this.Themen = new List<routesKatListItem>();

                    foreach (var jranwk in jranw.themen)
                    {
                        var ranwk = new routesKatListItem();
                        ranwk.loadFromJson(this.Gnr, jsonIsList, jranwk);
                        this.Themen.Add(ranwk);
                    }

                }

                this.themaReihung = jranw.themaReihung;



                this.Ratings = null;
                // Any non-null JSON list, even an empty one, gives a list, but HasRatings still
                // reports false for an empty one.
                if (jranw.ratings != null)
                {
                    this.Ratings = new List<ratingItem>();

                    foreach (var jr in jranw.ratings)
                    {
                        var ri = new ratingItem();
                        ri.loadFromJson(this.Gnr, jsonIsList, jr);
                        this.Ratings.Add(ri);
                    }

                }

                // Sum adds the int ratings first, and the cast makes the division fractional:
                // ratings 2 and 3 give 5.0 / 2 = 2.5 rather than 2.
                if (this.Ratings != null && this.Ratings.Any())
                {
                    this.RatingAverage = (double)this.Ratings.Sum(s => s.rating) / this.Ratings.Count;
                }

                return true;
            }

            // Other source types return false and change nothing.
            return false;
        }
    }
}
