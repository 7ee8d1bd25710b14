/*
 * Maps a jsonZeitungListItem onto an itemBase entry with a title, a date, a picture and attached
 * file metadata. loadJsonData fills the properties from the source. getSubTitle turns the stored
 * Datum into a local day.month.year string, and getTitle and getImage return Bezeichnung and Foto.
 */
using zentero.data.json;
using SQLite;
using System;

namespace zentero.data.sql
{
    public class zeitungItem : itemBase
    {
        #region property
        private string _Bezeichnung;
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty<string>(ref _Bezeichnung, value); }
        }
        private string _Foto;
        public string Foto
        {
            get { return _Foto; }
            set { SetProperty<string>(ref _Foto, value); }
        }
        /// <summary>
        /// This holds the DateTime copied straight from the source, and getSubTitle treats
        /// DateTime.MinValue and DateTime.MaxValue as having no date.
        /// </summary>
        private DateTime _Datum;
        public DateTime Datum
        {
            get { return _Datum; }
            set { SetProperty<DateTime>(ref _Datum, value); }
        }
        private string _Datei;
        public string Datei
        {
            get { return _Datei; }
            set { SetProperty<string>(ref _Datei, value); }
        }
        private string _DateiSize;
        public string DateiSize
        {
            get { return _DateiSize; }
            set { SetProperty<string>(ref _DateiSize, value); }
        }
        private string _DateiBez;
        public string DateiBez
        {
            get { return _DateiBez; }
            set { SetProperty<string>(ref _DateiBez, value); }
        }
        private string _DateiExtension;
        public string DateiExtension
        {
            get { return _DateiExtension; }
            set { SetProperty<string>(ref _DateiExtension, value); }
        }
        
        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { SetProperty<string>(ref _Text, value); }
        }
        #endregion
        #region base member
        protected override string getTitle()
        {
            return this.Bezeichnung;
        }
        protected override string getSubTitle()
        {
            // Both extremes give a null subtitle, so year 0001 or 9999 never appears as text.
            if(Datum != DateTime.MinValue && Datum != DateTime.MaxValue)
            {
                // The value is converted to local time before formatting, so a UTC value late in
                // the day can show the next day in a zone east of UTC. The dots are literal
                // characters, giving a two-digit day and month and a four-digit year.
                return Datum.ToLocalTime().ToString("dd.MM.yyyy");
            }
            return null;
        }
        protected override string getImage()
        {
            return this.Foto;
        }
        /// <summary>
        /// Any other source type returns false and changes nothing. Datum is copied as-is, and the
        /// local-time conversion happens only when getSubTitle formats it.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonZeitungListItem)
            {
                jsonZeitungListItem srcData = (source as jsonZeitungListItem);
                this.Bezeichnung = srcData.bez;
                this.Foto = srcData.foto;
                this.Datum = srcData.datum;
                this.Datei = srcData.datei;
                this.DateiSize = srcData.dateisize;
                this.DateiBez = srcData.dateibez;
                this.DateiExtension = srcData.dateiextension;
                this.Text = srcData.text;
                if (jsonIsList)
                {
                    this.Foto = srcData.foto;
                }
                else
                {
                    this.Foto = srcData.foto;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
