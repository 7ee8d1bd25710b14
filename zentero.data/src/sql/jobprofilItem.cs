/*
 * Represents one job profile, filled from a jsonJobProfil through itemBase.loadFromJson, which
 * copies each field one to one. The subtitle comes from BDatum and can be formatted with a
 * SubTitleFormat set by the caller. ADatum is stored but not used for display here. The title and
 * image hooks return Bezeichnung and Foto.
 */
using zentero.data.json;
using SQLite;
using System;

namespace zentero.data.sql
{
    public class jobprofilItem : itemBase
    {

        private string _Bezeichnung = default;
        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        private string _VorschauText = default;
        public string VorschauText { get { return _VorschauText; } set { SetProperty(ref _VorschauText, value); } }
        private string _Text = default;
        public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
        private string _Firma = default;
        public string Firma { get { return _Firma; } set { SetProperty(ref _Firma, value); } }
        private DateTime _ADatum = default;
        public DateTime ADatum { get { return _ADatum; } set { SetProperty(ref _ADatum, value); } }
        private DateTime _BDatum = default;
        public DateTime BDatum { get { return _BDatum; } set { SetProperty(ref _BDatum, value); } }
        private string _Ortname = default;
        public string Ortname { get { return _Ortname; } set { SetProperty(ref _Ortname, value); } }
        private string _Link = default;
        public string Link { get { return _Link; } set { SetProperty(ref _Link, value); } }
        private int _GsOnr = default;
        public int GsOnr { get { return _GsOnr; } set { SetProperty(ref _GsOnr, value); } }
        private int _GsGnr = default;
        public int GsGnr { get { return _GsGnr; } set { SetProperty(ref _GsGnr, value); } }
        private int _TypId = default;
        public int TypId { get { return _TypId; } set { SetProperty(ref _TypId, value); } }
        private string _TypBez = default;
        public string TypBez { get { return _TypBez; } set { SetProperty(ref _TypBez, value); } }
        private int _TypoOnr = default;
        public int TypoOnr { get { return _TypoOnr; } set { SetProperty(ref _TypoOnr, value); } }
        private string _TypoBez = default;
        public string TypoBez { get { return _TypoBez; } set { SetProperty(ref _TypoBez, value); } }
        private string _Foto = default;
        public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }

        /// <summary>
        /// Composite format applied to the local BDatum as argument 0, for example "bis
        /// {0:dd.MM.yyyy}"; a malformed format makes string.Format throw. [Ignore] keeps it out of
        /// the table, so an instance read back from the database has it null until it is set again.
        /// </summary>
        [Ignore]
        public string SubTitleFormat { get; set; }
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// Shows BDatum only when it lies strictly between the two bounds. DateTime.MaxValue.Date
        /// is midnight of the last day, so that whole day is excluded, along with MinValue. A null
        /// or empty SubTitleFormat falls back to dd.MM.yyyy, and a null result hides the subtitle.
        /// </summary>
        protected override string getSubTitle()
        {
            if (this.BDatum > DateTime.MinValue.Date && this.BDatum < DateTime.MaxValue.Date)
            {
                return string.IsNullOrEmpty(SubTitleFormat) ? this.BDatum.ToLocalTime().ToString("dd.MM.yyyy") : string.Format(SubTitleFormat, this.BDatum.ToLocalTime());
            }
            return null;
        }

        protected override string getImage()
        {
            return this.Foto;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            // Other source types return false and leave the fields unchanged; jsonIsList is not
            // read.
            if (source is jsonJobProfil)
            {
                var _source = (source as jsonJobProfil);
                this.ADatum = _source.adatum;
                this.BDatum = _source.bdatum;
                this.Bezeichnung = _source.bez;
                this.Foto = _source.foto;
                this.VorschauText = _source.vorschautext;
                this.Text = _source.text;
                this.Firma = _source.firma;
                this.Ortname = _source.ortname;
                this.Link = _source.link;
                this.GsOnr = _source.gsonr;
                this.GsGnr = _source.gsgnr;
                this.TypId = _source.typid;
                this.TypBez = _source.typbez;
                this.TypoOnr = _source.typoonr;
                this.TypoBez = _source.typobez;

                return true;
            }
            return false;
        }
    }

}
