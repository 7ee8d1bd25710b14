/*
 * Holds one kiosk tile entry loaded from a jsonKioskItem, with Bezeichnung as title, Datum as
 * subtitle and Foto as image. During loading the display date is taken from a ready-made date
 * string if there is one. Failing that, a usable beginndate is formatted in local time, and
 * otherwise the date is null. The preview text falls back to the body text. StrippedDateString
 * derives a shorter date text from Datum, and KioskWetter is neither filled here nor part of the
 * SQLite table.
 */
using System;
using System.Collections.Generic;
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class kioskItem : itemBase
    {

        #region Properties

        private string _Bezeichnung;
        private string _AltBez;
        private string _Foto;
        private string _Datum;
        private string _datei;
        private string _DateiExtension;
        private string _Videourl;
        private string _VorschauText;
        private string _Funktion;
        private int _ExitScreensaverKachelId;
        private bool _ShowImage;

        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }

        public string AltBez { get { return _AltBez; } set { SetProperty(ref _AltBez, value); } }

        public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }

        public string Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }

        public string Datei { get { return _datei; } set { SetProperty(ref _datei, value); } }

        public string DateiExtension { get { return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }

        public string Videourl { get { return _Videourl; } set { SetProperty(ref _Videourl, value); } }

        public string VorschauText { get { return _VorschauText; } set { SetProperty(ref _VorschauText, value); } }

        public string Funktion { get { return _Funktion; } set { SetProperty(ref _Funktion, value); } }

        public int ExitScreensaverKachelId { get { return _ExitScreensaverKachelId; } set { SetProperty(ref _ExitScreensaverKachelId, value); } }

        public bool ShowImage { get { return _ShowImage; } set { SetProperty(ref _ShowImage, value); } }

        private List<kioskWetterItem> _KioskWetter;
        /// <summary>
        /// [Ignore] keeps this list out of the sqlite-net table mapping. loadJsonData never assigns
        /// it.
        /// </summary>
        [Ignore]
        public List<kioskWetterItem> KioskWetter { get { return _KioskWetter; } set { SetProperty(ref _KioskWetter, value); } }

        #endregion // Properties

        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            return Datum;
        }

        protected override string getImage()
        {
            return Foto;
        }

        /// <summary>
        /// Strips the fixed phrases in the Replace chain, cuts at the first '-' and trims trailing
        /// spaces. Example: "A - B und weitere Termine" loses the phrase, splits to "A ", and
        /// returns "A". A Datum without '-' keeps all remaining text, and a null Datum returns
        /// null.
        /// </summary>
        public string StrippedDateString
        {
            get
            {
                if (Datum != null)
                {
                    return Datum.Replace("und weitere Termine", "").Replace("e date successive", "").Replace("Ganztägig", "").Replace("All Day", "").Replace("tutto il giorno", "").Split('-')[0].TrimEnd(' ');
                }
                else { return Datum; }

            }
        }

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        /// <summary>
        /// Returns false and changes nothing when source is not a jsonKioskItem. jsonIsList plays
        /// no part.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {

            if (source is zentero.data.json.jsonKioskItem)
            {

                zentero.data.json.jsonKioskItem item = source as zentero.data.json.jsonKioskItem;

                Bezeichnung = item.bez;
                AltBez = item.altbez;
                Foto = item.foto;
                ShowImage = item.showImage;
                // A non-empty datestring wins. Otherwise beginndate counts only when it is neither
                // DateTime.MinValue nor DateTime.MaxValue. It is then converted with ToLocalTime
                // and formatted as dd.MM.yyyy. Either extreme value gives a null Datum.
                if (!String.IsNullOrEmpty(item.datestring)) { Datum = item.datestring; }
                else if (item.beginndate != DateTime.MinValue && item.beginndate != DateTime.MaxValue)
                {
                    Datum = item.beginndate.ToLocalTime().ToString("dd.MM.yyyy");
                }
                else { Datum = null; }

                Datei = item.datei;
                DateiExtension = item.dateiextension;

                Videourl = item.videourl;

                // A null or empty vorschautext falls back to text, which may itself be null.
                if (!String.IsNullOrEmpty(item.vorschautext))
                {
                    VorschauText = item.vorschautext;
                }
                else
                {
                    VorschauText = item.text;
                }

                return true;
            }
            return false;
        }
        #endregion // Referenced Methods




    }
}
