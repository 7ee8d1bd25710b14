/*
 * Holds one resolution document as a bindable item that is filled from its JSON counterpart.
 * loadJsonData first checks that the source is a jsonBeschluesseSolnorenItem, then copies its
 * scalar fields and builds a new SolnorenAnhaenge entry for each JSON attachment. The title and
 * subtitle overrides hand Bezeichnung and Datum to the base class, and the image is always null.
 * Every property setter goes through base.SetProperty, so a value loaded from JSON takes the same
 * path as one set by any other caller.
 */
namespace zentero.data.sql
{
    using zentero.data.json;
    using System.Collections.Generic;

    public class BeschluesseSolnorenItem : itemBase
    {
        private string _Abteilung;
        private List<SolnorenAnhaenge> _Anhaenge;
        private string _Bezeichnung;
        private string _Datei;
        private string _DateiTyp;
        private string _Datum;
        private string _DatumBis;
        private string _DatumVon;
        private string _DokumentId;
        private int _Nr;

        protected override string getImage() => 
            null;

        protected override string getSubTitle() => 
            this.Datum;

        protected override string getTitle() => 
            this.Bezeichnung;

        /// <summary>
        /// Returns false and leaves every property untouched when the source is of another type.
        /// Otherwise it overwrites all fields and returns true.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (!(source is jsonBeschluesseSolnorenItem))
            {
                return false;
            }
            jsonBeschluesseSolnorenItem item = source as jsonBeschluesseSolnorenItem;
            this.DokumentId = item.documentId;
            this.Bezeichnung = item.bez;
            this.Nr = item.nr;
            this.Datum = item.datum;
            this.DatumVon = item.onlinevon;
            this.DatumBis = item.onlinebis;
            this.Datei = item.dateiname;
            this.DateiTyp = item.fileextenstion;
            this.Abteilung = item.division;
            // A fresh list is created on each load, so reloading replaces earlier attachments and
            // does not append to them. item.anhaenge must not be null, because a foreach over null
            // throws a NullReferenceException.
            this.Anhaenge = new List<SolnorenAnhaenge>();
            foreach (jsonSolnorenAnhänge anhänge in item.anhaenge)
            {
                // Each attachment copies five JSON fields one to one. The onrgnr and onr names are
                // kept as they appear on the JSON side.
                this.Anhaenge.Add(new SolnorenAnhaenge { 
                    Bezeichnung = anhänge.bez,
                    Datei = anhänge.dateiname,
                    DateiTyp = anhänge.fileextenstion,
                    onrgnr = anhänge.onrgnr,
                    onr = anhänge.onr
                });
            }
            return true;
        }

        public string Abteilung
        {
            get => 
                this._Abteilung;
            set => 
                base.SetProperty<string>(ref this._Abteilung, value, null, null);
        }

        public List<SolnorenAnhaenge> Anhaenge
        {
            get => 
                this._Anhaenge;
            set => 
                base.SetProperty<List<SolnorenAnhaenge>>(ref this._Anhaenge, value, null, null);
        }

        public string Bezeichnung
        {
            get => 
                this._Bezeichnung;
            set => 
                base.SetProperty<string>(ref this._Bezeichnung, value, null, null);
        }

        public string Datei
        {
            get => 
                this._Datei;
            set => 
                base.SetProperty<string>(ref this._Datei, value, null, null);
        }

        public string DateiTyp
        {
            get => 
                this._DateiTyp;
            set => 
                base.SetProperty<string>(ref this._DateiTyp, value, null, null);
        }

        public string Datum
        {
            get => 
                this._Datum;
            set => 
                base.SetProperty<string>(ref this._Datum, value, null, null);
        }

        public string DatumBis
        {
            get => 
                this._DatumBis;
            set => 
                base.SetProperty<string>(ref this._DatumBis, value, null, null);
        }

        public string DatumVon
        {
            get => 
                this._DatumVon;
            set => 
                base.SetProperty<string>(ref this._DatumVon, value, null, null);
        }

        public string DokumentId
        {
            get => 
                this._DokumentId;
            set => 
                base.SetProperty<string>(ref this._DokumentId, value, null, null);
        }

        public int Nr
        {
            get => 
                this._Nr;
            set => 
                base.SetProperty<int>(ref this._Nr, value, null, null);
        }
    }
}
