/*
 * Holds one entry read from a jsonPresseinfoListItem, titled by bez, subtitled by the datum string
 * and pictured by foto. The date for date-based lists comes from getDateListViewDate, which
 * returns the DateTime beginnDate as object, not the datum text. loadJsonData copies datum and
 * dtBeginnDate from separate JSON fields, so the shown text and the list date are not derived from
 * each other.
 */
using System;
using jsonData = zentero.data.json;
namespace zentero.data.sql
{
    public class presseinfoItem : itemBase
    {
        //-------------------------------------------------------------------------
        private string _bez;
        public string bez { get {return _bez;} set {SetProperty(ref _bez,value);} }
        //-------------------------------------------------------------------------
        private string _text;
        public string text { get {return _text;} set {SetProperty(ref _text,value);} }
        //-------------------------------------------------------------------------
        private string _datum;
        /// <summary>
        /// Free text shown as the subtitle; it is not parsed and nothing here ties it to
        /// beginnDate.
        /// </summary>
        public string datum { get {return _datum;} set {SetProperty(ref _datum,value);} }
        //-------------------------------------------------------------------------
        private string _foto;
        public string foto { get {return _foto;} set {SetProperty(ref _foto,value);} }
        //-------------------------------------------------------------------------
        private string _datei;
        /// <summary>
        /// datei, dateibez, dateisize and dateiExtension are kept as plain strings exactly as the
        /// JSON delivers them; no size is parsed and no extension is checked.
        /// </summary>
        public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
        //-------------------------------------------------------------------------
        private string _dateibez;
        public string dateibez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
        //-------------------------------------------------------------------------
        private string _dateisize;
        public string dateisize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
        //-------------------------------------------------------------------------
        private string _dateiExtension;
        public string dateiExtension { get { return _dateiExtension; } set { SetProperty(ref _dateiExtension, value); } }
        //-------------------------------------------------------------------------
        private DateTime _beginnDate;
        /// <summary>
        /// DateTime.MinValue until loadJsonData copies dtBeginnDate.
        /// </summary>
        public DateTime beginnDate { get { return _beginnDate; } set { SetProperty(ref _beginnDate, value); } }
        //-------------------------------------------------------------------------
        protected override string getTitle()
        {
            return this.bez;
        }
        //-------------------------------------------------------------------------
        protected override string getSubTitle()
        {
            return this.datum;
        }
        //-------------------------------------------------------------------------
        protected override string getImage()
        {
            return this.foto;
        }

        /// <summary>
        /// Returning the DateTime as object boxes it; a caller has to cast it back to DateTime.
        /// </summary>
        protected override object getDateListViewDate()
        {
            return this.beginnDate;
        }
        //-------------------------------------------------------------------------
        protected override bool loadJsonData(bool jsonIsList,zentero.data.json.jsonDataItem source)
        {
            // Returns false and leaves every field untouched for any other source type.
            if (source is zentero.data.json.jsonPresseinfoListItem)
            {
                zentero.data.json.jsonPresseinfoListItem item = source as zentero.data.json.jsonPresseinfoListItem;
                this.bez = item.bez;
                this.text = item.text;
                this.datum = item.datum;
                this.beginnDate = item.dtBeginnDate;
                this.datei = item.datei;
                this.dateibez = item.dateibez;
                this.dateisize = item.dateisize;
                this.dateiExtension = item.dateiextension;
                this.foto = item.foto;
                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------------
    }
}
