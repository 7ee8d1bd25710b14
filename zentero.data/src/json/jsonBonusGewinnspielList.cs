/*
 * Holds one prize-draw entry read from JSON: title, dates, texts, the point cost, a count and
 * photos, with each setter going through SetProperty from the base. IsFavorit and the two computed
 * properties carry no DataMember attribute, so they are never read from or written to the JSON.
 * Progress combines punkte and anzahlnaechstelos into a fill value from 0 to 1, using
 * anzahlnaechstelosint as a guard.
 */
namespace zentero.data.json
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBonusGewinnspiellist : jsonDataItem
    {
        private string _bez = string.Empty;
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }
        private DateTime _datum = new DateTime();
        [DataMember]
        public DateTime datum
        {
            get { return _datum; }
            set { SetProperty(ref _datum, value); }
        }
        private DateTime _gueltigBis = new DateTime();
        [DataMember]
        public DateTime gueltigBis
        {
            get { return _gueltigBis; }
            set { SetProperty(ref _gueltigBis, value); }
        }
        private DateTime _gueltigAb = new DateTime();
        [DataMember]
        public DateTime gueltigAb
        {
            get { return _gueltigAb; }
            set { SetProperty(ref _gueltigAb, value); }
        }
        private string _text = string.Empty;
        [DataMember]
        public string text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }
        private string _disclaimer = string.Empty;
        [DataMember]
        public string disclaimer
        {
            get { return _disclaimer; }
            set { SetProperty(ref _disclaimer, value); }
        }
        private decimal _punkte = decimal.Zero;
        [DataMember]
        public decimal punkte
        {
            get { return _punkte; }
            set { SetProperty(ref _punkte, value); }
        }
        private decimal _anzahlnaechstelos = decimal.Zero;
        [DataMember]
        public decimal anzahlnaechstelos
        {
            get { return _anzahlnaechstelos; }
            set { SetProperty(ref _anzahlnaechstelos, value); }
        }
        /// <summary>
        /// Integer view of anzahlnaechstelos. Negative values become 0 and others are truncated
        /// toward zero, so 3.8 gives 3.
        /// </summary>
        public int anzahlnaechstelosint
        {
            get
            {
                return _anzahlnaechstelos < decimal.Zero ? 0 : (int)_anzahlnaechstelos;
            }
        }
        private int _anzahllosegesammelt = 0;
        [DataMember]
        public int anzahllosegesammelt
        {
            get { return _anzahllosegesammelt; }
            set { SetProperty(ref _anzahllosegesammelt, value); }
        }
        private bool _angemeldet = false;
        [DataMember]
        public bool angemeldet
        {
            get { return _angemeldet; }
            set { SetProperty(ref _angemeldet, value); }
        }
        private List<jsonFotogalerieListItem> _fotos;
        [DataMember]
        public List<jsonFotogalerieListItem> fotos
        {
            get { return _fotos; }
            set { SetProperty(ref _fotos, value); }
        }
        /// <summary>
        /// Client-side flag only; it has no DataMember attribute and stays out of the JSON.
        /// </summary>
        private bool _IsFavorit = false;
        public bool IsFavorit
        {
            get { return _IsFavorit; }
            set { SetProperty(ref _IsFavorit, value); }
        }
        /// <summary>
        /// Share of punkte already covered, computed as punkte minus anzahlnaechstelos over punkte.
        /// For example, punkte 10 and anzahlnaechstelos 4 give 6 / 10 = 0.6.
        /// </summary>
        public float Progress
        {
            get
            {
                float f = 0.0f;
                // Computes only when the whole-number punkte is positive and not below the integer
                // count. A zero punkte therefore never reaches the division, and the result stays
                // 0.
                if (((int)punkte > 0) && (((int)punkte - anzahlnaechstelosint) >= 0))
                {
                    f = (float)(punkte - anzahlnaechstelos) / (int)punkte;
                }

                // Caps the value at 1. With punkte 10 and anzahlnaechstelos -2, the guard passes
                // (10 - 0 >= 0) and f would be 12 / 10 = 1.2.
                if (f > 1)
                {
                    f = 1;
                }
                return f;
            }
        }
    }
}
