/*
 * Holds one entry with a time range, a person's name, an address, coordinates and contact fields
 * as a SQLite row filled from a jsonNotdienstListItem. loadJsonData copies these fields, then sets
 * Typ differently for list and detail payloads. The title comes from Bezeichnung or, failing that,
 * from the name parts. The subtitle comes from a VeranstaltungDatum built from Von and Bis plus
 * three unstored formatting settings.
 */
using System;
using System.Text;
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class notdienstItem : itemBase
    {
        private string _Bezeichnung;
        private Int32 _Typ;
        private DateTime _Von;
        private DateTime _Bis;
        private string _Titel;
        private string _Vorname;
        private string _Name;
        private string _Strasse;
        private string _HNr;
        private string _Plz;
        private string _Ort;
        private string _Info;
        private string _Tel;
        private string _Zeiten;
        private double _Latitude;
        private double _Longitude;
        private string _VorHtml;

        /// <summary>
        /// Built anew on every read and never stored. It carries Von, Bis, IsList and both format
        /// strings into VeranstaltungDatum, whose ToString supplies the subtitle, so those settings
        /// must be assigned before the subtitle is requested.
        /// </summary>
        [Ignore]
        public VeranstaltungDatum DienstZeiten { get => new VeranstaltungDatum { datumvon = Von, datumbis = Bis, AllDayLongFormatString = this.AllDayLongFormatString, IsList = this.IsList, UntilEndOfDayFormatString = this.UntilEndOfDayFormatString }; }

        [Ignore]
        public String AllDayLongFormatString { get; set; }
        [Ignore]
        public String UntilEndOfDayFormatString { get; set; }
        /// <summary>
        /// loadJsonData sets this to true for list payloads. Detail loading leaves it as it was.
        /// </summary>
        [Ignore]
        public Boolean IsList { get; set; }

        public string Bezeichnung { get => _Bezeichnung; set => SetProperty(ref _Bezeichnung, value); }

        public int Typ { get => _Typ; set => SetProperty(ref _Typ, value); }

        public DateTime Von { get => _Von; set => SetProperty(ref _Von, value); }

        public DateTime Bis { get => _Bis; set => SetProperty(ref _Bis, value); }

        public string Titel { get => _Titel; set => SetProperty(ref _Titel, value); }

        public string Vorname { get => _Vorname; set => SetProperty(ref _Vorname, value); }

        public string Name { get => _Name; set => SetProperty(ref _Name, value); }

        public string Strasse { get => _Strasse; set => SetProperty(ref _Strasse, value); }

        public string HNr { get => _HNr; set => SetProperty(ref _HNr, value); }

        public string Plz { get => _Plz; set => SetProperty(ref _Plz, value); }

        public string Ort { get => _Ort; set => SetProperty(ref _Ort, value); }

        public string Info { get => _Info; set => SetProperty(ref _Info, value); }

        public string Tel { get => _Tel; set => SetProperty(ref _Tel, value); }

        public string Zeiten { get => _Zeiten; set => SetProperty(ref _Zeiten, value); }

        public double Latitude { get => _Latitude; set => SetProperty(ref _Latitude, value); }
        public double Longitude { get => _Longitude; set => SetProperty(ref _Longitude, value); }
        public string VorHtml { get => _VorHtml; set => SetProperty(ref _VorHtml, value); }
        #region interface implementation
        protected override string getTitle()
        {
            // A non-empty Bezeichnung takes priority. Otherwise the non-empty Titel, Vorname and
            // Name are joined with single spaces. For example, Titel "T", no Vorname and Name "N"
            // build "T N ", and TrimEnd gives "T N". If all three are empty, the result is an
            // empty string.
            if (!String.IsNullOrEmpty(this.Bezeichnung))
            {
                return this.Bezeichnung;
            }
            
            var sb = new StringBuilder();
            if (!String.IsNullOrEmpty(this.Titel))
                sb.AppendFormat("{0} ", this.Titel);
            if (!String.IsNullOrEmpty(this.Vorname))
                sb.AppendFormat("{0} ", this.Vorname);
            if (!String.IsNullOrEmpty(this.Name))
                sb.AppendFormat("{0} ", this.Name);
            
            return sb.ToString().TrimEnd();
        }

        protected override string getSubTitle()
        {
            return DienstZeiten.ToString();
        }

        protected override string getImage()
        {
            return null;
        }
        /// <summary>
        /// Returns false and changes nothing unless the source is a jsonNotdienstListItem.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonNotdienstListItem)
            {
                var notdienst = source as jsonNotdienstListItem;
                this.Bezeichnung = notdienst.bez;
                this.Von = notdienst.von;
                this.Bis = notdienst.bis;
                this.Titel = notdienst.titel;
                this.Vorname = notdienst.vorname;
                this.Name = notdienst.name;
                this.Latitude = notdienst.latitude;
                this.Longitude = notdienst.longitude;
                this.Strasse = notdienst.strasse;
                this.HNr = notdienst.hnr;
                this.Plz = notdienst.plz;
                this.Ort = notdienst.ort;
                this.Info = notdienst.info;
                this.Tel = notdienst.tel;
                this.Zeiten = notdienst.zeiten;
                this.VorHtml = notdienst.vorhtml;

                // In list mode, Typ comes from parsing the typid string, and a value that does not
                // parse leaves Typ unchanged. Detail mode takes onrAsInt instead and does not
                // touch IsList.
                if (jsonIsList)
                {
                    this.IsList = true;
                    Int32 intVal;
                    if (Int32.TryParse(notdienst.typid, out intVal)) {
                        this.Typ = intVal;
                    }
                }
                else {
                    this.Typ = notdienst.onrAsInt;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
