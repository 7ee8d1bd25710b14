/*
 * Holds a bonus coupon loaded from jsonBonusCouponlist, along with display helpers derived from
 * it. loadJsonData copies the coupon's counters, validity dates, points, colour and favourite
 * flags. It then builds child gelbeseiteItem and fotogalerieItem objects by calling loadFromJson
 * on each one with this item's Gnr. The computed properties BonusAreaProgressColor,
 * IsProgressVisible, PunkteString, Spacing and SubVisible read the loaded values on each access
 * and store nothing. Fotos and GelbeSeiteList assign their fields directly, while the other
 * settable properties go through base.SetProperty.
 */
namespace zentero.data.sql
{
    using zentero.data.json;
    using SQLite;
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;

    public class bonusCouponItem : itemBase
    {
        private int _Anzahl;
        private int _AnzahlEingeloest;
        private int _AnzahlProBenutzer;
        private string _Bezeichnung;
        private Color _BonusAreaColor;
        private int _CooldownCount;
        private int _CooldownTypId;
        private string _Disclaimer;
        private DateTime _Datum;
        private string _Distance;
        private string _Foto;
        private DateTime _GueltigAb;
        private DateTime _GueltigBis;
        private List<fotogalerieItem> _Fotos;
        private string _GelbeseiteName;
        private List<gelbeseiteItem> _GelbeSeiteList;
        private int _GelbeseiteOnr;
        private bool _IsCouponAktiv;
        private bool _IsFavorit;
        private bool _IsGelbeseiteFavorit;
        private string _MapIcon;
        private string _MapIconDesc;
        private double _Progress;
        private decimal _Punkte;
        private string _Rabattcode;
        private string _text;
        private int _UserPunkte;

        protected override string getImage() => 
            this.Foto;

        protected override string getSubTitle() => 
            null;

        protected override string getTitle() => 
            this.Bezeichnung;

        /// <summary>
        /// Any other source type makes this return false and leaves the coupon unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (!(source is jsonBonusCouponlist))
            {
                return false;
            }
            jsonBonusCouponlist list = source as jsonBonusCouponlist;
            this.Bezeichnung = list.bez;
            this.Datum = list.datum;
            this.GueltigAb = list.gueltigAb;
            this.GueltigBis = list.gueltigBis;
            this.Text = list.text;
            this.Disclaimer = list.disclaimer;
            this.Punkte = list.punkte;
            this.Anzahl = list.anzahl;
            this.AnzahlProBenutzer = list.anzahlprobenutzer;
            this.Rabattcode = list.rabattcode;
            this.CooldownTypId = list.cooldownTypId;
            this.CooldownCount = list.cooldownCount;
            this.Foto = list.foto;
            this.AnzahlEingeloest = list.anzahleingeloest;
            // The list is cleared before it is rebuilt. A reload with no entries therefore leaves
            // it null instead of keeping the old entries.
            this.GelbeSeiteList = null;
            this.IsFavorit = list.IsFavorit;
            this.UserPunkte = list.UserPunkte;
            this.Progress = list.Progress;
            this.IsGelbeseiteFavorit = list.IsGelbeseiteFavorit;
            this.GelbeseiteName = list.GelbeseiteName;
            this.GelbeseiteOnr = list.GelbeseiteOnr;
            // An explicit cast turns the JSON value into a Xamarin.Forms Color.
            this.BonusAreaColor = (Color) list.BonusAreaColor;
            this.IsCouponAktiv = list.IsCouponAktiv;
            this.Distance = list.Distance;
            this.MapIcon = list.mapicon;
            this.MapIconDesc = list.mapicondesc;
            // The partner list is built only when gslist is present and has at least one entry. An
            // empty JSON list therefore leaves GelbeSeiteList null.
            if ((list.gslist != null) && (list.gslist.Count > 0))
            {
                this.GelbeSeiteList = new List<gelbeseiteItem>();
                foreach (jsonGelbeSeiteListItem item in list.gslist)
                {
                    gelbeseiteItem item2 = new gelbeseiteItem();
                    // Each child receives the Gnr value this coupon holds at this point, along
                    // with the same jsonIsList flag.
                    item2.loadFromJson(this.Gnr, jsonIsList, item);
                    this.GelbeSeiteList.Add(item2);
                }
            }
            // Unlike GelbeSeiteList, Fotos becomes an empty list when list.fotos is present but
            // empty. It stays null only when the JSON field is null.
            this.Fotos = null;
            if (list.fotos != null)
            {
                this.Fotos = new List<fotogalerieItem>();
                foreach (jsonFotogalerieListItem item3 in list.fotos)
                {
                    fotogalerieItem item4 = new fotogalerieItem();
                    item4.loadFromJson(this.Gnr, jsonIsList, item3);
                    this.Fotos.Add(item4);
                }
            }
            return true;
        }

        public int Anzahl
        {
            get => 
                this._Anzahl;
            set => 
                base.SetProperty<int>(ref this._Anzahl, value, null, null);
        }

        public int AnzahlEingeloest
        {
            get => 
                this._AnzahlEingeloest;
            set => 
                base.SetProperty<int>(ref this._AnzahlEingeloest, value, null, null);
        }

        public int AnzahlProBenutzer
        {
            get => 
                this._AnzahlProBenutzer;
            set => 
                base.SetProperty<int>(ref this._AnzahlProBenutzer, value, null, null);
        }

        public string Bezeichnung
        {
            get => 
                this._Bezeichnung;
            set => 
                base.SetProperty<string>(ref this._Bezeichnung, value, null, null);
        }

        public Color BonusAreaColor
        {
            get => 
                this._BonusAreaColor;
            set => 
                base.SetProperty<Color>(ref this._BonusAreaColor, value, null, null);
        }

        /// <summary>
        /// Yields white only when several conditions all hold, and Transparent in every other case.
        /// For example, with 1 of 3 redemptions used, GueltigBis unset, Progress 0.5 and the area
        /// colour equal to 4d0099, the result is white. With Progress 1.0, or with 3 of 3
        /// redemptions used, it is Transparent.
        /// </summary>
        public Color BonusAreaProgressColor
        {
            get
            {
                // The redemption count must be below the per-user limit. GueltigBis must also be
                // either DateTime.MinValue, meaning no end date, or not yet past once it is
                // converted to local time.
                if ((this.AnzahlEingeloest < this.AnzahlProBenutzer) && ((this.GueltigBis == DateTime.MinValue) || (this.GueltigBis.ToLocalTime() >= DateTime.Now)))
                {
                    // Progress must lie strictly between 0 and 1, and the colours are compared by
                    // their hex strings rather than as Color values.
                    if (((this._Progress > 0.0) && (this._Progress < 1.0)) && (this.BonusAreaColor.ToHex() == Color.FromHex("4d0099").ToHex()))
                    {
                        return Color.FromHex("FFFFFF");
                    }
                }
                return Color.Transparent;
            }
        }

        public int CooldownCount
        {
            get => 
                this._CooldownCount;
            set => 
                base.SetProperty<int>(ref this._CooldownCount, value, null, null);
        }

        public int CooldownTypId
        {
            get => 
                this._CooldownTypId;
            set => 
                base.SetProperty<int>(ref this._CooldownTypId, value, null, null);
        }

        public string Disclaimer
        {
            get => 
                this._Disclaimer;
            set => 
                base.SetProperty<string>(ref this._Disclaimer, value, null, null);
        }

        public DateTime Datum
        {
            get => 
                this._Datum;
            set => 
                base.SetProperty<DateTime>(ref this._Datum, value, null, null);
        }

        public string Distance
        {
            get => 
                this._Distance;
            set => 
                base.SetProperty<string>(ref this._Distance, value, null, null);
        }

        /// <summary>
        /// Is true for any non-empty Distance string, whatever its content.
        /// </summary>
        public bool DistanceAvailable =>  !string.IsNullOrEmpty(this.Distance);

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
        /// The setter assigns the field directly and skips base.SetProperty, so whatever
        /// SetProperty does on a change does not happen here.
        /// </summary>
        public List<fotogalerieItem> Fotos
        {
            get => 
                this._Fotos;
            set => 
                this._Fotos = value;
        }

        public string GelbeseiteName
        {
            get => 
                this._GelbeseiteName;
            set => 
                base.SetProperty<string>(ref this._GelbeseiteName, value, null, null);
        }

        public List<gelbeseiteItem> GelbeSeiteList
        {
            get => 
                this._GelbeSeiteList;
            set => 
                this._GelbeSeiteList = value;
        }

        public int GelbeseiteOnr
        {
            get => 
                this._GelbeseiteOnr;
            set => 
                base.SetProperty<int>(ref this._GelbeseiteOnr, value, null, null);
        }

        public bool IsCouponAktiv
        {
            get => 
                this._IsCouponAktiv;
            set =>  
                base.SetProperty<bool>(ref this._IsCouponAktiv, value, null, null);
        }

        public bool IsFavorit
        {
            get => 
                this._IsFavorit;
            set => 
                base.SetProperty<bool>(ref this._IsFavorit, value, null, null);
        }

        public bool IsGelbeseiteFavorit
        {
            get => 
                this._IsGelbeseiteFavorit;
            set => 
                base.SetProperty<bool>(ref this._IsGelbeseiteFavorit, value, null, null);
        }

        /// <summary>
        /// Depends entirely on BonusAreaProgressColor, so it is true exactly when that property
        /// returns white.
        /// </summary>
        public bool IsProgressVisible =>  this.BonusAreaProgressColor != Color.Transparent;

        public string MapIcon
        {
            get => 
                this._MapIcon;
            set => 
                base.SetProperty<string>(ref this._MapIcon, value, null, null);
        }

        public string MapIconDesc
        {
            get => 
                this._MapIconDesc;
            set => 
                base.SetProperty<string>(ref this._MapIconDesc, value, null, null);
        }

        public double Progress
        {
            get => 
                this._Progress;
            set => 
                base.SetProperty<double>(ref this._Progress, value, null, null);
        }

        public decimal Punkte
        {
            get => 
                this._Punkte;
            set => 
                base.SetProperty<decimal>(ref this._Punkte, value, null, null);
        }

        /// <summary>
        /// A positive value is truncated toward zero, so 12.7 gives "12". Zero or a negative value
        /// gives "0". A value above int.MaxValue makes the cast throw an OverflowException.
        /// </summary>
        public string PunkteString
        {
            get
            {
                if (this.Punkte > 0M)
                {
                    return ((int)this.Punkte).ToString();
                }
                return "0";
            }
        }

        public string Rabattcode
        {
            get => 
                this._Rabattcode;
            set => 
                base.SetProperty<string>(ref this._Rabattcode, value, null, null);
        }

        /// <summary>
        /// The spacing is 0 when a distance is shown and 3 when none is.
        /// </summary>
        public double Spacing =>  this.DistanceAvailable ? 0.0 : 3.0;

        /// <summary>
        /// The sqlite-net Ignore attribute keeps this property out of the table mapping, so its
        /// value is not stored.
        /// </summary>
        [Ignore]
        public string SubTitleFormat { get; set; }

        /// <summary>
        /// Is true when a partner name is present.
        /// </summary>
        public bool SubVisible =>  !string.IsNullOrEmpty(this.GelbeseiteName);

        public string Text
        {
            get => 
                this._text;
            set => 
                base.SetProperty<string>(ref this._text, value, null, null);
        }

        public int UserPunkte
        {
            get => 
                this._UserPunkte;
            set => 
                base.SetProperty<int>(ref this._UserPunkte, value, null, null);
        }
    }
}
