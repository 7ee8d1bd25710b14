/*
 * Holds one bonus reward item read from JSON: texts, validity dates, point cost, quantity limits,
 * cooldown values, a redemption count, linked business entries, photos and map icon data. The
 * later block of properties (GelbeseiteName through BonusAreaColor, plus Funktion) has no
 * DataMember attributes. Those properties are filled and read by the app itself and never appear
 * in the JSON. Progress compares the user's points, held in UserPunkte, with the item's punkte
 * cost to give a value from 0 to 1. It reports 1 when the item costs nothing.
 */
namespace zentero.data.json
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBonusPraemienlist : jsonDataItem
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

        private int _anzahl = 0;
        [DataMember]
        public int anzahl
        {
            get { return _anzahl; }
            set { SetProperty(ref _anzahl, value); }
        }

        private int _anzahlprobenutzer = 0;
        [DataMember]
        public int anzahlprobenutzer
        {
            get { return _anzahlprobenutzer; }
            set { SetProperty(ref _anzahlprobenutzer, value); }
        }

        /// <summary>
        /// Unlike the string fields above, this one has no initial value, so it reads null until
        /// the JSON or code sets it.
        /// </summary>
        private string _rabattcode;
        [DataMember]
        public string rabattcode
        {
            get { return _rabattcode; }
            set { SetProperty(ref _rabattcode, value); }
        }

        private int _cooldownTypId = 0;
        [DataMember]
        public int cooldownTypId
        {
            get { return _cooldownTypId; }
            set { SetProperty(ref _cooldownTypId, value); }
        }

        private int _cooldownCount = 0;
        [DataMember]
        public int cooldownCount
        {
            get { return _cooldownCount; }
            set { SetProperty(ref _cooldownCount, value); }
        }

        private int _anzahleingeloest = 0;
        [DataMember]
        public int anzahleingeloest
        {
            get { return _anzahleingeloest; }
            set { SetProperty(ref _anzahleingeloest, value); }
        }

        /// <summary>
        /// Linked business entries; null when the JSON has none and no code has assigned a list, so
        /// callers must check before iterating.
        /// </summary>
        private List<jsonGelbeSeiteListItem> _gslist;
        [DataMember]
        public List<jsonGelbeSeiteListItem> gslist
        {
            get { return _gslist; }
            set { SetProperty(ref _gslist, value); }
        }

        private List<jsonFotogalerieListItem> _fotos;
        [DataMember]
        public List<jsonFotogalerieListItem> fotos
        {
            get { return _fotos; }
            set { SetProperty(ref _fotos, value); }
        }

        private string _mapicon = string.Empty;
        [DataMember]
        public string mapicon
        {
            get { return _mapicon; }
            set { SetProperty(ref _mapicon, value); }
        }

        private string _mapicondesc = string.Empty;
        [DataMember]
        public string mapicondesc
        {
            get { return _mapicondesc; }
            set { SetProperty(ref _mapicondesc, value); }
        }

        /// <summary>
        /// From here on the properties are not data members: they hold app-side state such as the
        /// chosen business, favourite flags and display distance, and are set after the item is
        /// loaded.
        /// </summary>
        private string _GelbeseiteName;
        public string GelbeseiteName
        {
            get { return _GelbeseiteName; }
            set { SetProperty(ref _GelbeseiteName, value); }
        }

        private int _GelbeseiteOnr = 0;
        public int GelbeseiteOnr
        {
            get { return _GelbeseiteOnr; }
            set { SetProperty(ref _GelbeseiteOnr, value); }
        }

        private int _GelbeseiteOnrGnr = 0;
        public int GelbeseiteOnrGnr
        {
            get { return _GelbeseiteOnrGnr; }
            set { SetProperty(ref _GelbeseiteOnrGnr, value); }
        }

        private bool _IsFavorit = false;
        public bool IsFavorit
        {
            get { return _IsFavorit; }
            set { SetProperty(ref _IsFavorit, value); }
        }

        private bool _IsGelbeseiteFavorit = false;
        public bool IsGelbeseiteFavorit
        {
            get { return _IsGelbeseiteFavorit; }
            set { SetProperty(ref _IsGelbeseiteFavorit, value); }
        }

        /// <summary>
        /// The user's current point balance, set by the app; Progress divides it by punkte.
        /// </summary>
        private int _UserPunkte = 0;
        public int UserPunkte
        {
            get { return _UserPunkte; }
            set { SetProperty(ref _UserPunkte, value); }
        }

        private bool _IsCouponAktiv = false;
        public bool IsCouponAktiv
        {
            get { return _IsCouponAktiv; }
            set { SetProperty(ref _IsCouponAktiv, value); }
        }

        private string _Distance;
        public string Distance
        {
            get { return _Distance; }
            set { SetProperty(ref _Distance, value); }
        }

        /// <summary>
        /// A System.Drawing.Color; until assigned it holds the struct's default value.
        /// </summary>
        private System.Drawing.Color _BonusAreaColor;
        public System.Drawing.Color BonusAreaColor
        {
            get { return _BonusAreaColor; }
            set { SetProperty(ref _BonusAreaColor, value); }
        }

        /// <summary>
        /// Plain auto-property without change notification, unlike every other property here, and
        /// not serialized.
        /// </summary>
        public Gem2GoHttpConnection.Gem2GoFunktion Funktion { get; set; }
        /// <summary>
        /// Fill ratio of UserPunkte to punkte. For example, 30 of 120 gives 0.25, and 200 of 120 is
        /// capped to 1.
        /// </summary>
        public double Progress
        {
            get
            {
                double f = 0.0;
                // Divides only for a positive cost. A negative punkte leaves f at 0, and the next
                // check does not change that because punkte is not zero.
                if (punkte > decimal.Zero)
                {
                    f = (double)UserPunkte / (double)punkte;
                }

                // A free item (punkte 0) counts as fully reached, and anything above 1 is clipped.
                if ((f > 1) || (punkte == decimal.Zero))
                {
                    f = 1;
                }
                return f;
            }
        }
    }
}
