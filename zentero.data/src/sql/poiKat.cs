/*
 * Represents a category read from a jsonPoiKatListItem, with an optional list of poiItem children
 * loaded through their own loadFromJson under this category's Gnr. poiItem in turn builds poiKat
 * objects for its themen, so the two types nest into each other to whatever depth the JSON
 * carries. Farbe is computed from the color string on each read, and HasRatings is constant false.
 */
using jsonData = zentero.data.json;
using Xamarin.Forms;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class poiKat : itemBase
    {
        private string _bez;
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
        //-------------------------------------------------------------------------
        private string _katid;
        public string katid { get { return _katid; } set { SetProperty(ref _katid, value); } }
        //-------------------------------------------------------------------------
        private string _color;
        public string color { get { return _color; } set { SetProperty(ref _color, value); } }
        //-------------------------------------------------------------------------
        private string _icon;
        public string icon { get { return _icon; } set { SetProperty(ref _icon, value); } }
        //-------------------------------------------------------------------------
        public Xamarin.Forms.Color Farbe { get { return getColor(color); } }
        //-------------------------------------------------------------------------
        private int _themaReihung;
        public int themaReihung { get { return _themaReihung; } set { SetProperty(ref _themaReihung, value); } }
        //-------------------------------------------------------------------------
        private List<poiItem> _pois;

        /// <summary>
        /// Assigned directly, not through SetProperty; loadJsonData replaces the whole list on each
        /// load.
        /// </summary>
        public List<poiItem> pois { get { return _pois; } set { _pois = value; } }
        //-------------------------------------------------------------------------
        protected override string getTitle()
        {
            return this.bez;
        }
        //-------------------------------------------------------------------------
        protected override string getSubTitle()
        {
            return null;
        }
        //-------------------------------------------------------------------------
        protected override string getImage()
        {
            return this.icon;
        }

        public bool HasRatings { get { return false; } }
        //-------------------------------------------------------------------------
        protected override bool loadJsonData(bool jsonIsList,zentero.data.json.jsonDataItem source)
        {
            // Any other source type returns false with nothing changed.
            if (source is zentero.data.json.jsonPoiKatListItem)
            {
                zentero.data.json.jsonPoiKatListItem item = source as zentero.data.json.jsonPoiKatListItem;
                this.bez = item.bez;
                this.katid = item.katid;
                this.color = item.color;
                this.icon = item.icon;
                this.themaReihung = item.themaReihung;

                // Cleared first and left null when the JSON list is null or empty, so callers must
                // check for null before iterating.
                pois = null;
                if (item.pois != null && item.pois.Count > 0)
                {
                    pois = new List<poiItem>();
                    foreach (zentero.data.json.jsonPoiListItem poi in item.pois)
                    {
                        poiItem gp = new poiItem();
                        // Children get this category's Gnr and the same jsonIsList flag as the
                        // parent load.
                        gp.loadFromJson(this.Gnr,jsonIsList, poi);
                        pois.Add(gp);
                    }
                }
                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------------
    }
}
