/*
 * Holds one bonus reward entry for display and local storage, filled from a jsonBonusPraemienlist
 * record by loadJsonData. loadJsonData copies the scalar fields one by one and builds child
 * gelbeseiteItem and fotogalerieItem lists from the record's nested lists. Most properties wrap a
 * backing field through the base class SetProperty, and the rest are values computed on each read.
 * BonusAreaProgressColor combines redemption count, expiry, Progress and BonusAreaColor, and
 * IsProgressVisible is derived from it, so those inputs must be loaded before a view reads either.
 * getTitle and getImage pass Bezeichnung and Foto to the base class.
 */
using zentero.data.json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public partial class bonusPraemienItem : itemBase
    {
        private string _Bezeichnung;
        private Color _BonusAreaColor;
        /// <summary>
        /// DateTime.MinValue marks a date as unset, and BonusAreaProgressColor skips the expiry
        /// check while GueltigBis still holds it.
        /// </summary>
        private DateTime _Datum = DateTime.MinValue;
        private DateTime _GueltigBis = DateTime.MinValue;
        private DateTime _GueltigAb = DateTime.MinValue;
        private string _text;
        private string _Disclaimer;
        private decimal _Punkte;
        private int _Anzahl;
        private int _AnzahlProBenutzer;
        private string _Rabattcode;
        private int _CooldownTypId;
        private int _CooldownCount;
        private int _AnzahlEingeloest;
        private string _Foto;
        private string _MapIcon;
        private string _MapIconDesc;
        private bool _IsFavorit;
        private int _UserPunkte;
        private bool _IsCouponAktiv;
        /// <summary>
        /// Treated as a fraction where only values strictly between 0 and 1 can show a progress
        /// colour.
        /// </summary>
        private double _Progress = 0;
        private List<gelbeseiteItem> _GelbeSeiteList;
        private List<fotogalerieItem> _Fotos;
        private string _Distance;
        private string _GelbeseiteName;
        private int _GelbeseiteOnr = 0;
        private bool _IsGelbeseiteFavorit;

        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        public DateTime Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
        public DateTime GueltigBis { get { return _GueltigBis; } set { SetProperty(ref _GueltigBis, value); } }
        public DateTime GueltigAb { get { return _GueltigAb; } set { SetProperty(ref _GueltigAb, value); } }
        public string Text { get { return _text; } set { SetProperty(ref _text, value); } }
        public string Disclaimer { get { return _Disclaimer; } set { SetProperty(ref _Disclaimer, value); } }
        public decimal Punkte { get { return _Punkte; } set { SetProperty(ref _Punkte, value); } }
        public int Anzahl { get { return _Anzahl; } set { SetProperty(ref _Anzahl, value); } }
        public int AnzahlProBenutzer { get { return _AnzahlProBenutzer; } set { SetProperty(ref _AnzahlProBenutzer, value); } }
        public string Rabattcode { get { return _Rabattcode; } set { SetProperty(ref _Rabattcode, value); } }
        public int CooldownTypId { get { return _CooldownTypId; } set { SetProperty(ref _CooldownTypId, value); } }
        public int CooldownCount { get { return _CooldownCount; } set { SetProperty(ref _CooldownCount, value); } }
        public int AnzahlEingeloest { get { return _AnzahlEingeloest; } set { SetProperty(ref _AnzahlEingeloest, value); } }
        public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }
        public string MapIcon { get { return _MapIcon; } set { SetProperty(ref _MapIcon, value); } }
        public string MapIconDesc { get { return _MapIconDesc; } set { SetProperty(ref _MapIconDesc, value); } }
        public bool IsFavorit { get { return _IsFavorit; } set { SetProperty(ref _IsFavorit, value); } }
        /// <summary>
        /// The gap is 0 when a distance text is present and 3 when it is null or empty.
        /// </summary>
        public double Spacing => DistanceAvailable ? 0 : 3;
        /// <summary>
        /// Truncates rather than rounds, so Punkte 12.9 gives "12", and zero or negative points
        /// give "0".
        /// </summary>
        public string PunkteString => Punkte > 0 ? ((int)Punkte).ToString() : "0";
        public int UserPunkte { get { return _UserPunkte; } set { SetProperty(ref _UserPunkte, value); } }
        public bool IsCouponAktiv { get { return _IsCouponAktiv; } set { SetProperty(ref _IsCouponAktiv, value); } }
        public double Progress { get { return _Progress; } set { SetProperty(ref _Progress, value); } }
        public Color BonusAreaProgressColor
        {
            get
            {
                // Checks run in order and the first match wins. For example, AnzahlEingeloest 1 of
                // AnzahlProBenutzer 3, GueltigBis unset, Progress 0.4 and BonusAreaColor 4d0099
                // pass every test and give white. With AnzahlProBenutzer 0 and nothing redeemed,
                // the first test already returns Transparent, because 0 >= 0.
                if (AnzahlEingeloest >= AnzahlProBenutzer) return Color.Transparent;
                else if (GueltigBis != DateTime.MinValue && GueltigBis.ToLocalTime() < DateTime.Now) return Color.Transparent;
                else if (_Progress <= 0 || _Progress >= 1) return Color.Transparent;
                else if (BonusAreaColor.ToHex() == Color.FromHex("4d0099").ToHex()) return Color.FromHex("FFFFFF");
                // Any other BonusAreaColor also yields Transparent, so only 4d0099 can ever
                // produce a visible bar.
                return Color.Transparent;
            }
        }

        /// <summary>
        /// True only in the white case of BonusAreaProgressColor.
        /// </summary>
        public bool IsProgressVisible => BonusAreaProgressColor != Color.Transparent;

        public Color BonusAreaColor { get { return _BonusAreaColor; } set { SetProperty(ref _BonusAreaColor, value); } }
        /// <summary>
        /// Depends on Funktion alone and not on the colour logic above.
        /// </summary>
        public bool BonusAreaProgressColorIsVisible => Funktion == Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupon;
        /// <summary>
        /// A plain auto-property, not routed through SetProperty, and assigned from the JSON record
        /// in loadJsonData.
        /// </summary>
        public Gem2GoHttpConnection.Gem2GoFunktion Funktion { get; set; }
        public string TypIcon
        {
            get
            {
                // Maps the three bonus function kinds to icon-font glyph strings, and any other
                // Funktion falls through to an empty string, which makes TypIconVisible false.
                switch (Funktion)
                {
                    case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupon: return "\uF145";
                    case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpass: return "\uF5BF";
                    case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiel: return "\uF091";
                }
                return string.Empty;
            }
        }

        public bool TypIconVisible => !string.IsNullOrEmpty(TypIcon);

        /// <summary>
        /// Assigned directly to the field, not through SetProperty, as is Fotos below.
        /// </summary>
        public List<gelbeseiteItem> GelbeSeiteList
        {
            get { return _GelbeSeiteList; }
            set { _GelbeSeiteList = value; }
        }

        public List<fotogalerieItem> Fotos
        {
            get { return _Fotos; }
            set { _Fotos = value; }
        }
        public string Distance { get { return _Distance; } set { SetProperty(ref _Distance, value); } }
        public bool DistanceAvailable => !string.IsNullOrEmpty(Distance);
        public bool SubVisible => !string.IsNullOrEmpty(GelbeseiteName);
        public string GelbeseiteName { get { return _GelbeseiteName; } set { SetProperty(ref _GelbeseiteName, value); } }
        public int GelbeseiteOnr { get { return _GelbeseiteOnr; } set { SetProperty(ref _GelbeseiteOnr, value); } }
        public bool IsGelbeseiteFavorit { get { return _IsGelbeseiteFavorit; } set { SetProperty(ref _IsGelbeseiteFavorit, value); } }

        protected override string getTitle()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// SQLite.Ignore keeps this property out of the SQLite table mapping, and nothing in this
        /// class reads it.
        /// </summary>
        [SQLite.Ignore]
        public string SubTitleFormat { get; set; }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return Foto;
        }

        /// <summary>
        /// Returns false and leaves every field untouched when source is not a
        /// jsonBonusPraemienlist, and otherwise overwrites all loaded fields and returns true.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is jsonBonusPraemienlist)
            {
                jsonBonusPraemienlist pd = source as jsonBonusPraemienlist;
                this.Bezeichnung = pd.bez;
                this.Datum = pd.datum;
                this.GueltigAb = pd.gueltigAb;
                this.GueltigBis = pd.gueltigBis;
                this.Text = pd.text;
                this.Disclaimer = pd.disclaimer;
                this.Punkte = pd.punkte;
                this.Anzahl = pd.anzahl;
                this.AnzahlProBenutzer = pd.anzahlprobenutzer;
                this.Rabattcode = pd.rabattcode;
                this.CooldownTypId = pd.cooldownTypId;
                this.CooldownCount = pd.cooldownCount;
                this.Foto = pd.foto;
                this.AnzahlEingeloest = pd.anzahleingeloest;
                // Cleared first so that a reload without nested entries does not keep the previous
                // list.
                this.GelbeSeiteList = null;
                this.IsFavorit = pd.IsFavorit;
                this.UserPunkte = pd.UserPunkte;
                this.Progress = pd.Progress;
                this.IsGelbeseiteFavorit = pd.IsGelbeseiteFavorit;
                this.GelbeseiteName = pd.GelbeseiteName;
                this.GelbeseiteOnr = pd.GelbeseiteOnr;
                this.BonusAreaColor = pd.BonusAreaColor;
                this.IsCouponAktiv = pd.IsCouponAktiv;
                this.Distance = pd.Distance;
                this.MapIcon = pd.mapicon;
                this.MapIconDesc = pd.mapicondesc;
                this.Funktion = pd.Funktion;
                // A null or empty gslist leaves GelbeSeiteList null rather than an empty list.
                if (pd.gslist != null && pd.gslist.Count > 0)
                {
                    this.GelbeSeiteList = new List<gelbeseiteItem>();
                    foreach (jsonGelbeSeiteListItem gs in pd.gslist)
                    {
                        gelbeseiteItem gsi = new gelbeseiteItem();
                        // Each child gets this item's Gnr and the same jsonIsList flag that was
                        // passed in here.
                        gsi.loadFromJson(Gnr, jsonIsList, gs);
                        GelbeSeiteList.Add(gsi);
                    }
                }
                this.Fotos = null;
                // Unlike gslist, an empty but non-null fotos list produces an empty Fotos list,
                // not null.
                if (pd.fotos != null)
                {
                    this.Fotos = new List<fotogalerieItem>();
                    foreach (jsonFotogalerieListItem fi in pd.fotos)
                    {
                        fotogalerieItem fgi = new fotogalerieItem();
                        fgi.loadFromJson(Gnr, jsonIsList, fi);
                        this.Fotos.Add(fgi);
                    }
                }
                return true;
            }
            return false;
        }
    }
}
