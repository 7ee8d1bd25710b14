/*
 * Holds one stamp card read from JSON: texts, validity dates, the number of stamps needed and
 * collected, per-user limits, linked business entries, user permission flags, photos and map icon
 * data. The properties after mapicondesc carry no DataMember attribute. They hold app-side state
 * such as the chosen business, favourite flags, distance and area colour, and never travel in the
 * JSON. Progress divides anzahlgesammelt by anzahlstempel to give a fill value from 0 to 1, and
 * reports a card that needs no stamps as full.
 */
namespace zentero.data.json
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBonusStempelpasslist : jsonDataItem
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
        /// <summary>
        /// Number of stamps needed to fill the card; it is the divisor in Progress.
        /// </summary>
        private int _anzahlstempel = 0;
        [DataMember]
        public int anzahlstempel
        {
            get { return _anzahlstempel; }
            set { SetProperty(ref _anzahlstempel, value); }
        }
        private int _anzahlprobenutzer = 0;
        [DataMember]
        public int anzahlprobenutzer
        {
            get { return _anzahlprobenutzer; }
            set { SetProperty(ref _anzahlprobenutzer, value); }
        }
        /// <summary>
        /// Stamps collected so far; it is the numerator in Progress.
        /// </summary>
        private int _anzahlgesammelt = 0;
        [DataMember]
        public int anzahlgesammelt
        {
            get { return _anzahlgesammelt; }
            set { SetProperty(ref _anzahlgesammelt, value); }
        }
        private List<jsonGelbeSeiteListItem> _gslist;
        [DataMember]
        public List<jsonGelbeSeiteListItem> gslist
        {
            get { return _gslist; }
            set { SetProperty(ref _gslist, value); }
        }
        /// <summary>
        /// Both permission flags start false, so on a constructed instance the user cannot redeem
        /// or add stamps until the JSON says otherwise.
        /// </summary>
        private bool _canBenutzerCashStempelpass = false;
        [DataMember]
        public bool canBenutzerCashStempelpass
        {
            get { return _canBenutzerCashStempelpass; }
            set { SetProperty(ref _canBenutzerCashStempelpass, value); }
        }
        private bool _canBenutzerInsertStempelpass = false;
        [DataMember]
        public bool canBenutzerInsertStempelpass
        {
            get { return _canBenutzerInsertStempelpass; }
            set { SetProperty(ref _canBenutzerInsertStempelpass, value); }
        }
        /// <summary>
        /// Photo list; null when absent, like gslist.
        /// </summary>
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
        /// Start of the non-serialized block, filled by the app after loading rather than from the
        /// JSON.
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
        /// App-side state flag with no DataMember attribute; nothing in this class sets it.
        /// </summary>
        private bool _IsStempelAktiv = false;
        public bool IsStempelAktiv
        {
            get { return _IsStempelAktiv; }
            set { SetProperty(ref _IsStempelAktiv, value); }
        }

        private string _Distance;
        public string Distance
        {
            get { return _Distance; }
            set { SetProperty(ref _Distance, value); }
        }

        /// <summary>
        /// Uses System.Drawing.Color through the using directive; until assigned it holds the
        /// struct's default value.
        /// </summary>
        private Color _BonusAreaColor;
        public Color BonusAreaColor
        {
            get { return _BonusAreaColor; }
            set { SetProperty(ref _BonusAreaColor, value); }
        }

        /// <summary>
        /// Fill ratio of collected to required stamps. For example, 3 of 10 gives 0.3, and 12 of 10
        /// is capped to 1.
        /// </summary>
        public double Progress
        {
            get
            {
                double f = 0.0;
                // The cast to double avoids integer division, which would turn 3 / 10 into 0.
                if (anzahlstempel > 0)
                {
                    f = (double)anzahlgesammelt / anzahlstempel;
                }

                // A card with anzahlstempel 0 counts as full. A negative anzahlstempel skips both
                // branches and returns 0.
                if ((f > 1) || (anzahlstempel == 0))
                {
                    f = 1;
                }
                return f;
            }
        }
    }
}
