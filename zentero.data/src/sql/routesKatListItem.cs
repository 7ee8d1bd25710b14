/*
 * Models a route category with a name, id, color text, icon, sort value and the routes it
 * contains, loaded from a jsonRoutesKatListItem. Each JSON route becomes a routesListListItem that
 * receives this category's Gnr. Such a route can itself hold categories, so one load fills as many
 * levels as the JSON nests.
 */
using zentero.data.json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class routesKatListItem : itemBase
    {
        private string _bez;

        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        private string _katid;

        public string katid
        {
            get { return _katid; }
            set { SetProperty(ref _katid, value); }
        }

        private string _color;

        public string color
        {
            get { return _color; }
            set { SetProperty(ref _color, value); }
        }

        private string _icon;

        public string icon
        {
            get { return _icon; }
            set { SetProperty(ref _icon, value); }
        }

        /// <summary>
        /// Converted through getColor on every read rather than stored, so it always reflects the
        /// current color text.
        /// </summary>
        public Xamarin.Forms.Color Farbe
        {
            get
            {
                return getColor(this.color);
            }
        }

        /// <summary>
        /// Copied as given; nothing in this class sorts by it.
        /// </summary>
        private int _themaReihung;

        public int themaReihung
        {
            get { return _themaReihung; }
            set { SetProperty(ref _themaReihung, value); }
        }

        private List<routesListListItem> _routes;

        public List<routesListListItem> routes
        {
            get { return _routes; }
            set { _routes = value; }
        }


        /// <summary>
        /// Always false, because categories carry no ratings; the name matches the HasRatings
        /// property on the route items.
        /// </summary>
        public bool HasRatings
        {
            get
            {
                return false;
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
            return this.icon;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonRoutesKatListItem)
            {
                var jranwk = source as jsonRoutesKatListItem;

                this.bez = jranwk.bez;
                this.katid = jranwk.katid;
                this.color = jranwk.color;
                this.icon = jranwk.icon;
                this.themaReihung = jranwk.themaReihung;

                // Reset before loading; it stays null for a missing or empty JSON route list, so
                // it is never an empty list after loading.
                this.routes = null;
                if (jranwk.routes != null && jranwk.routes.Count > 0)
                {
                    this.routes = new List<routesListListItem>();

                    foreach (var jranw in jranwk.routes)
                    {
                        var ranw = new routesListListItem();
                        ranw.loadFromJson(this.Gnr, jsonIsList, jranw);
                        this.routes.Add(ranw);
                    }

                }
                return true;
            }

            // Other source types return false and change nothing.
            return false;
        }
    }
}
