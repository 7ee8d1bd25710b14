/*
 * Holds one stamp-pass entry for display and local storage, filled from a jsonBonusStempelpasslist
 * record by loadJsonData. loadJsonData copies the scalar fields and builds child gelbeseiteItem
 * and fotogalerieItem lists from the nested lists. Most properties wrap a backing field through
 * the base class SetProperty, while Spacing, PunkteString, BonusAreaProgressColor and the
 * visibility flags are computed on each read. BonusAreaProgressColor uses the collected count,
 * expiry, Progress and BonusAreaColor, and IsProgressVisible is derived from it. getTitle and
 * getImage pass Bezeichnung and Foto to the base class.
 */
using zentero.data.json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public partial class bonusStempelpassItem : itemBase
    {
        private string _Bezeichnung;
        private Color _BonusAreaColor;
        /// <summary>
        /// DateTime.MinValue marks an unset date, and a GueltigBis left at MinValue skips the
        /// expiry test in BonusAreaProgressColor.
        /// </summary>
        private DateTime _Datum = DateTime.MinValue;
        private DateTime _GueltigBis = DateTime.MinValue;
        private DateTime _GueltigAb = DateTime.MinValue;
        private string _text;
        private string _Disclaimer;
        private int _AnzahlStempel;
        private int _AnzahlProBenutzer;
        private int _AnzahlGesammelt;
        private string _Foto;
        private string _MapIcon;
        private string _MapIconDesc;
        private bool _CanBenutzerCashStempelpass;
        private bool _CanBenutzerInsertStempelpass;
        private bool _IsFavorit;
        private bool _IsStempelAktiv;
        /// <summary>
        /// Read directly by BonusAreaProgressColor, where only values strictly between 0 and 1 keep
        /// the colour visible.
        /// </summary>
        private double _Progress = 0;
        /// <summary>
        /// These stay null unless loadJsonData finds nested entries or a fotos list.
        /// </summary>
        private List<gelbeseiteItem> _GelbeSeiteList = null;
        private List<fotogalerieItem> _Fotos = null;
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
        public int AnzahlStempel { get { return _AnzahlStempel; } set { SetProperty(ref _AnzahlStempel, value); } }
        public int AnzahlProBenutzer { get { return _AnzahlProBenutzer; } set { SetProperty(ref _AnzahlProBenutzer, value); } }
        public int AnzahlGesammelt { get { return _AnzahlGesammelt; } set { SetProperty(ref _AnzahlGesammelt, value); } }
        public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }
        public string MapIcon { get { return _MapIcon; } set { SetProperty(ref _MapIcon, value); } }
        public string MapIconDesc { get { return _MapIconDesc; } set { SetProperty(ref _MapIconDesc, value); } }
        public bool CanBenutzerCashStempelpass { get { return _CanBenutzerCashStempelpass; } set { SetProperty(ref _CanBenutzerCashStempelpass, value); } }
        public bool CanBenutzerInsertStempelpass { get { return _CanBenutzerInsertStempelpass; } set { SetProperty(ref _CanBenutzerInsertStempelpass, value); } }
        public bool IsFavorit { get { return _IsFavorit; } set { SetProperty(ref _IsFavorit, value); } }
        /// <summary>
        /// Returns 0 when a distance text exists and 3 otherwise.
        /// </summary>
        public double Spacing => DistanceAvailable ? 0 : 3;
        /// <summary>
        /// Shows the stamp count rather than points, and zero or negative counts give "0".
        /// </summary>
        public string PunkteString => AnzahlStempel > 0 ? AnzahlStempel.ToString() : "0";
        public bool IsStempelAktiv { get { return _IsStempelAktiv; } set { SetProperty(ref _IsStempelAktiv, value); } }
        public double Progress { get { return _Progress; } set { SetProperty(ref _Progress, value); } }

        public Color BonusAreaProgressColor
        {
            get
            {
                // Checks run in order and the first match wins. For example, AnzahlGesammelt 2 of
                // AnzahlProBenutzer 5, GueltigBis unset, Progress 0.4 and colour 4d0099 reach the
                // white branch. If AnzahlGesammelt has reached AnzahlProBenutzer, or
                // AnzahlProBenutzer is 0, the result is Transparent at once.
                if (AnzahlGesammelt >= AnzahlProBenutzer) return Color.Transparent;
                else if (GueltigBis != DateTime.MinValue && GueltigBis.ToLocalTime() < DateTime.Now) return Color.Transparent;
                else if (_Progress <= 0 || _Progress >= 1) return Color.Transparent;
                else if (BonusAreaColor.ToHex() == Color.FromHex("4d0099").ToHex()) return Color.FromHex("FFFFFF");
                // Every other BonusAreaColor yields Transparent, so only 4d0099 can produce a
                // visible bar.
                return Color.Transparent;
            }
        }

        /// <summary>
        /// True only when BonusAreaProgressColor returned white.
        /// </summary>
        public bool IsProgressVisible => BonusAreaProgressColor != Color.Transparent;
        public Color BonusAreaColor { get { return _BonusAreaColor; } set { SetProperty(ref _BonusAreaColor, value); } }
        /// <summary>
        /// Assigned directly, without SetProperty, as is Fotos.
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
        /// SQLite.Ignore excludes this property from the SQLite mapping, and this class never reads
        /// it.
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
        /// Returns false with no field changed for any source other than jsonBonusStempelpasslist,
        /// and otherwise overwrites the fields and returns true.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is jsonBonusStempelpasslist)
            {
                jsonBonusStempelpasslist pd = source as jsonBonusStempelpasslist;
                this.Bezeichnung = pd.bez;
                this.Datum = pd.datum;
                this.GueltigAb = pd.gueltigAb;
                this.GueltigBis = pd.gueltigBis;
                this.Text = pd.text;
                this.Disclaimer = pd.disclaimer;
                this.AnzahlStempel = pd.anzahlstempel;
                this.AnzahlProBenutzer = pd.anzahlprobenutzer;
                this.Foto = pd.foto;
                this.AnzahlGesammelt = pd.anzahlgesammelt;
                // Reset first so that a record without nested entries does not keep the list from
                // an earlier load.
                this.GelbeSeiteList = null;
                this.IsFavorit = pd.IsFavorit;
                this.Progress = pd.Progress;
                this.IsGelbeseiteFavorit = pd.IsGelbeseiteFavorit;
                this.GelbeseiteName = pd.GelbeseiteName;
                this.GelbeseiteOnr = pd.GelbeseiteOnr;
                this.BonusAreaColor = pd.BonusAreaColor;
                this.IsStempelAktiv = pd.IsStempelAktiv;
                this.Distance = pd.Distance;
                this.MapIcon = pd.mapicon;
                this.MapIconDesc = pd.mapicondesc;
                this.CanBenutzerCashStempelpass = pd.canBenutzerCashStempelpass;
                this.CanBenutzerInsertStempelpass = pd.canBenutzerInsertStempelpass;
                // A null or empty gslist leaves GelbeSeiteList null.
                if (pd.gslist != null && pd.gslist.Count > 0)
                {
                    this.GelbeSeiteList = new List<gelbeseiteItem>();
                    foreach (jsonGelbeSeiteListItem gs in pd.gslist)
                    {
                        gelbeseiteItem gsi = new gelbeseiteItem();
                        // Children inherit this item's Gnr and the caller's jsonIsList flag.
                        gsi.loadFromJson(Gnr, jsonIsList, gs);
                        GelbeSeiteList.Add(gsi);
                    }
                }
                this.Fotos = null;
                // Any non-null fotos, even an empty one, yields a list, so Fotos is null only when
                // the record has no fotos list at all.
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
