/*
 * Holds a bonus prize draw loaded from jsonBonusGewinnspiellist. loadJsonData copies the name,
 * dates, texts, points, ticket counters, favourite and registration flags and the progress value.
 * It then builds fotogalerieItem children with this item's Gnr. Spacing and SubVisible are
 * constants, and SubTitleFormat is kept out of the SQLite mapping. The settable properties other
 * than Fotos go through base.SetProperty.
 */
namespace zentero.data.sql
{
    using zentero.data.json;
    using SQLite;
    using System;
    using System.Collections.Generic;

    public class bonusGewinnspielItem : itemBase
    {
        private int _Anzahllosegesammelt;
        private int _Anzahlnaechstelos;
        private bool _Angemeldet;
        private string _Bezeichnung;
        private DateTime _Datum;
        private string _Disclaimer;
        private string _Foto;
        private DateTime _GueltigAb;
        private DateTime _GueltigBis;
        private List<fotogalerieItem> _Fotos;
        private bool _IsFavorit;
        private float _Progress;
        private decimal _Punkte;
        private string _text;

        protected override string getImage() => 
            this.Foto;

        protected override string getSubTitle() => 
            null;

        protected override string getTitle() => 
            this.Bezeichnung;

        /// <summary>
        /// Returns false for any other source type. Otherwise it overwrites all the fields listed
        /// below and returns true.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (!(source is jsonBonusGewinnspiellist))
            {
                return false;
            }
            jsonBonusGewinnspiellist list = source as jsonBonusGewinnspiellist;
            this.Bezeichnung = list.bez;
            this.Datum = list.datum;
            this.GueltigAb = list.gueltigAb;
            this.GueltigBis = list.gueltigBis;
            this.Text = list.text;
            this.Disclaimer = list.disclaimer;
            this.Punkte = list.punkte;
            this.Anzahllosegesammelt = list.anzahllosegesammelt;
            // The value comes from the JSON field anhaenlosint rather than anzahlnaechstelos, so
            // this property must be kept in step with that field name.
            this.Anzahlnaechstelos = list.anzahlnaechstelosint;
            this.Foto = list.foto;
            this.IsFavorit = list.IsFavorit;
            this.Angemeldet = list.angemeldet;
            this.Progress = list.Progress;
            // Fotos is reset first. A null JSON list leaves it null, while an empty JSON list
            // yields an empty list.
            this.Fotos = null;
            if (list.fotos != null)
            {
                this.Fotos = new List<fotogalerieItem>();
                foreach (jsonFotogalerieListItem item in list.fotos)
                {
                    fotogalerieItem item2 = new fotogalerieItem();
                    // Each photo item is given this draw's current Gnr and the same jsonIsList
                    // flag.
                    item2.loadFromJson(this.Gnr, jsonIsList, item);
                    this.Fotos.Add(item2);
                }
            }
            return true;
        }

        public int Anzahllosegesammelt
        {
            get => 
                this._Anzahllosegesammelt;
            set => 
                base.SetProperty<int>(ref this._Anzahllosegesammelt, value, null, null);
        }

        public int Anzahlnaechstelos
        {
            get => 
                this._Anzahlnaechstelos;
            set => 
                base.SetProperty<int>(ref this._Anzahlnaechstelos, value, null, null);
        }

        public bool Angemeldet
        {
            get => 
                this._Angemeldet;
            set => 
                base.SetProperty<bool>(ref this._Angemeldet, value, null, null);
        }

        public string Bezeichnung
        {
            get => 
                this._Bezeichnung;
            set => 
                base.SetProperty<string>(ref this._Bezeichnung, value, null, null);
        }

        public DateTime Datum
        {
            get => 
                this._Datum;
            set => 
                base.SetProperty<DateTime>(ref this._Datum, value, null, null);
        }

        public string Disclaimer
        {
            get => 
                this._Disclaimer;
            set => 
                base.SetProperty<string>(ref this._Disclaimer, value, null, null);
        }

        public string Foto
        {
            get => 
                this._Foto;
            set => 
                base.SetProperty<string>(ref this._Foto, value, null, null);
        }

        public DateTime GueltigAb
        {
            get => 
                this._GueltigAb;
            set => 
                base.SetProperty<DateTime>(ref this._GueltigAb, value, null, null);
        }

        public DateTime GueltigBis
        {
            get => 
                this._GueltigBis;
            set => 
                base.SetProperty<DateTime>(ref this._GueltigBis, value, null, null);
        }

        /// <summary>
        /// The setter assigns the field directly without base.SetProperty, unlike the scalar
        /// properties.
        /// </summary>
        public List<fotogalerieItem> Fotos
        {
            get => 
                this._Fotos;
            set => 
                this._Fotos = value;
        }

        public bool IsFavorit
        {
            get => 
                this._IsFavorit;
            set => 
                base.SetProperty<bool>(ref this._IsFavorit, value, null, null);
        }

        public decimal Punkte
        {
            get => 
                this._Punkte;
            set => 
                base.SetProperty<decimal>(ref this._Punkte, value, null, null);
        }

        /// <summary>
        /// The progress is a float here, whereas bonusCouponItem stores it as a double.
        /// </summary>
        public float Progress
        {
            get => 
                this._Progress;
            set => 
                base.SetProperty<float>(ref this._Progress, value, null, null);
        }

        /// <summary>
        /// The value is fixed at 3, matching the coupon spacing used when no distance is available.
        /// </summary>
        public double Spacing =>  3.0;

        /// <summary>
        /// The sqlite-net Ignore attribute keeps this property out of the stored table.
        /// </summary>
        [Ignore]
        public string SubTitleFormat { get; set; }

        /// <summary>
        /// The value is always false, since this item has no partner name to show.
        /// </summary>
        public bool SubVisible =>  false;

        public string Text
        {
            get => 
                this._text;
            set => 
                base.SetProperty<string>(ref this._text, value, null, null);
        }
    }
}
