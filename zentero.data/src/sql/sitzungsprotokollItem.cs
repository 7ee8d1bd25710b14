/*
 * Holds one sitzungsprotokoll entry with text, two DateTime values and file details, filled from a
 * json.jsonSitzungsprotokollListItem. The copy is type-guarded and returns false for any other
 * source. The title is bez, there is no image, and the subtitle is a formatted date.
 */
using System;
using SQLite;
namespace zentero.data.sql
{
    public class sitzungsprotokollItem : itemBase
    {
        private string _bez;
        private string _text;
        private DateTime _datum;
        private DateTime _jahr;
        private string _datei;
        private string _dateibez;
        private string _dateisize;
        private string _dateiExtension;

        public string bez  { get {return _bez; } set { SetProperty(ref _bez, value); } }
        public string text { get { return _text; } set { SetProperty(ref _text, value); } }
        public DateTime datum { get {return _datum; } set { SetProperty(ref _datum, value); } }
        public DateTime jahr { get {return _jahr; } set { SetProperty(ref _jahr, value); } }
        public string datei { get {return _datei; } set { SetProperty(ref _datei, value); } }
        public string dateibez { get {return _dateibez; } set { SetProperty(ref _dateibez, value); } }
        public string dateisize { get {return _dateisize; } set { SetProperty(ref _dateisize, value); } }
        public string dateiExtension { get {return _dateiExtension; } set { SetProperty(ref _dateiExtension, value); } }


        protected override string getTitle()
        {
            return bez;
        }
        protected override string getSubTitle()
        {
            // datum wins when it is set; DateTime.MinValue, the default of an unassigned DateTime,
            // marks it as absent and falls back to just the year of jahr. The MinValue test runs
            // on the raw value, before ToLocalTime. ToLocalTime treats a value of Unspecified kind
            // as UTC, which can move the shown day or year across local midnight.
            if (datum != DateTime.MinValue)
                return datum.ToLocalTime().ToString("dd.MM.yyyy");
            return jahr.ToLocalTime().ToString("yyyy");
        }
        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Copies the eight members one-to-one from a json.jsonSitzungsprotokollListItem; for any
        /// other source it returns false and leaves every property unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is json.jsonSitzungsprotokollListItem)
            {
                json.jsonSitzungsprotokollListItem js = source as json.jsonSitzungsprotokollListItem;
                this.bez = js.bez;
                this.text = js.text;
                this.datum = js.datum;
                this.jahr = js.jahr;
                this.datei = js.datei;
                this.dateibez = js.dateibez;
                this.dateisize = js.dateisize;
                this.dateiExtension = js.dateiextension;
                return true;
            }
            return false;
        }
    }
}
