/*
 * Two record types loaded from JSON: pushStrassenHnr from jsonMuellkalenderStrassenHnr and
 * pushStrassenItem from jsonMuellkalenderStrassen. Both copy bez into Bezeichnung, use it as the
 * title and take onr from the JSON. pushStrassenItem builds its Hnrs list only through the
 * three-argument loadJsonData with force set to true. The override passes false, so a load through
 * the override leaves Hnrs as it was.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class pushStrassenHnr : itemBase
    {
        //-------------------------------------------------------------------------
        private string _Bezeichnung;
        public string Bezeichnung { get { return this._Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        //-------------------------------------------------------------------------
        private int _StrassenId;
        /// <summary>
        /// Copied from strassenid; nothing here checks it against any pushStrassenItem.
        /// </summary>
        public int StrassenId { get { return this._StrassenId; } set { SetProperty(ref _StrassenId, value); } }

        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return this.Bezeichnung;
        }

        protected override bool loadJsonData(bool jsonIsList, zentero.data.json.jsonDataItem source)
        {
            // Other source types return false and leave the fields as they were.
            if (source is zentero.data.json.jsonMuellkalenderStrassenHnr)
            {
                zentero.data.json.jsonMuellkalenderStrassenHnr item = source as zentero.data.json.jsonMuellkalenderStrassenHnr;
                Bezeichnung = item.bez;
                onr = item.onr;
                StrassenId = item.strassenid;
                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------------
    }

    public class pushStrassenItem : itemBase
    {
        //-------------------------------------------------------------------------
        private string _Bezeichnung;
        public string Bezeichnung { get { return this._Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        //-------------------------------------------------------------------------
        private string _Fraktion;
        public string Fraktion { get { return this._Fraktion; } set { SetProperty(ref _Fraktion, value); } }
        //-------------------------------------------------------------------------
        private string _Ort;
        public string Ort { get { return this._Ort; } set { SetProperty(ref _Ort, value); } }
        //-------------------------------------------------------------------------
        private string _Plz;
        public string Plz { get { return this._Plz; } set { SetProperty(ref _Plz, value); } }
        //-------------------------------------------------------------------------
        private List<pushStrassenHnr> _Hnrs;
        /// <summary>
        /// Unlike the list properties in poiItem, this one goes through SetProperty.
        /// </summary>
        public List<pushStrassenHnr> Hnrs { get { return this._Hnrs; } set { SetProperty(ref _Hnrs, value); } }
        //-------------------------------------------------------------------------

        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return this.Bezeichnung;
        }
        protected override bool loadJsonData(bool jsonIsList, zentero.data.json.jsonDataItem source)
        {
            // The explicit false matters: without it, overload resolution would prefer this
            // two-parameter method over the one with a default, and the call would recurse until
            // the stack overflows.
            return loadJsonData(jsonIsList, source, false);
        }
        protected bool loadJsonData(bool jsonIsList, zentero.data.json.jsonDataItem source, bool force = false)
        {
            if (source is zentero.data.json.jsonMuellkalenderStrassen)
            {
                zentero.data.json.jsonMuellkalenderStrassen item = source as zentero.data.json.jsonMuellkalenderStrassen;
                Bezeichnung = item.bez;
                Fraktion = item.fraktion;
                Ort = item.ort;
                Plz = item.plz;
                onr = item.onr;
                // When force is true, item.hnrs must not be null or the loop throws
                // NullReferenceException; a fresh list replaces any earlier Hnrs.
                if (force)
                {
                    Hnrs = new List<pushStrassenHnr>();
                    pushStrassenHnr ph;
                    foreach (zentero.data.json.jsonMuellkalenderStrassenHnr jh in item.hnrs)
                    {
                        ph = new pushStrassenHnr();
                        // House numbers are always loaded with jsonIsList false, whatever was
                        // passed in.
                        ph.loadFromJson(this.Gnr, false, jh);
                        Hnrs.Add(ph);
                    }
                }
                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------------
    }
}
