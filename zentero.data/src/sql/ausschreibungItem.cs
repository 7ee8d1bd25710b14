/*
 * Maps a jsonAusschreibungListItem into a bindable item with seven string properties, each of
 * which passes through base.SetProperty. loadJsonData rejects any other source type by returning
 * false. Otherwise it copies the fields one to one, and bez and datum then act as title and
 * subtitle. No image is supplied.
 */
namespace zentero.data.sql
{
    using zentero.data.json;

    public class ausschreibungItem : itemBase
    {
        private string _bez;
        private string _datei;
        private string _dateibez;
        private string _dateiExtension;
        private string _dateisize;
        private string _datum;
        private string _text;

        protected override string getImage() => 
            null;

        protected override string getSubTitle() => 
            this.datum;

        protected override string getTitle() => 
            this.bez;

        /// <summary>
        /// The jsonIsList flag is not read here, so list and detail sources load the same way.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (!(source is jsonAusschreibungListItem))
            {
                return false;
            }
            jsonAusschreibungListItem item = source as jsonAusschreibungListItem;
            this.bez = item.bez;
            this.text = item.text;
            this.datum = item.datum;
            this.datei = item.datei;
            this.dateibez = item.dateibez;
            this.dateisize = item.dateisize;
            // The JSON field is spelled dateiextension in lower case, while the property here uses
            // a capital E.
            this.dateiExtension = item.dateiextension;
            return true;
        }

        public string bez
        {
            get => 
                this._bez;
            set => 
                base.SetProperty<string>(ref this._bez, value, null, null);
        }

        public string datei
        {
            get => 
                this._datei;
            set => 
                base.SetProperty<string>(ref this._datei, value, null, null);
        }

        public string dateibez
        {
            get => 
                this._dateibez;
            set => 
                base.SetProperty<string>(ref this._dateibez, value, null, null);
        }

        public string dateiExtension
        {
            get => 
                this._dateiExtension;
            set => 
                base.SetProperty<string>(ref this._dateiExtension, value, null, null);
        }

        public string dateisize
        {
            get => 
                this._dateisize;
            set => 
                base.SetProperty<string>(ref this._dateisize, value, null, null);
        }

        /// <summary>
        /// The date is kept as the raw string from JSON and is handed to the subtitle unparsed. No
        /// date format is checked or applied.
        /// </summary>
        public string datum
        {
            get => 
                this._datum;
            set => 
                base.SetProperty<string>(ref this._datum, value, null, null);
        }

        public string text
        {
            get => 
                this._text;
            set => 
                base.SetProperty<string>(ref this._text, value, null, null);
        }
    }
}
