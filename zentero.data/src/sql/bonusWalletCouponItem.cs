/*
 * Holds one bonus-wallet coupon for display. loadJsonData copies a jsonBonusWalletCoupon into
 * properties, each set through SetProperty, and also pre-formats the date into DateString. The
 * computed BonusAreaProgressColor reads the stored redemption counts, the validity date, Progress
 * and BonusAreaColor to decide whether the area behind the progress bar gets a fill.
 * IsProgressVisible is derived from that color, so both only reflect values already loaded. Title,
 * subtitle and list date come from Bezeichnung, GsBezeichnung and BeginnDate.
 */
using zentero.data.json;
using System;

namespace zentero.data.sql
{
    public partial class bonusWalletCouponItem : itemBase
    {
        #region Fields
        /// <summary>
        /// Backing fields for the properties below; each property writes its field through
        /// SetProperty.
        /// </summary>
        private String _Bezeichnung;
        private Xamarin.Forms.Color _BonusAreaColor;
        private DateTime _Datum;
        private String _DateString;
        private DateTime _BeginnDate;
        private DateTime _GueltigBis;
        private int _Punkte;
        private int _Anzahl;
        private int _AnzahlProBenutzer;
        private int _AnzahlEingeloest;
        private String _GsBezeichnung;
        private Boolean _IsFavorit;
        private int _UserPunkte;
        private Boolean _IsCouponAktiv;
        private double _Progress;
        #endregion

        #region Properties
        public String Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public DateTime Datum
        {
            get { return _Datum; }
            set { SetProperty(ref _Datum, value); }
        }

        public String DateString
        {
            get { return _DateString; }
            set { SetProperty(ref _DateString, value); }
        }

        public DateTime BeginnDate
        {
            get { return _BeginnDate; }
            set { SetProperty(ref _BeginnDate, value); }
        }

        public DateTime GueltigBis
        {
            get { return _GueltigBis; }
            set { SetProperty(ref _GueltigBis, value); }
        }

        public int Punkte
        {
            get { return _Punkte; }
            set { SetProperty(ref _Punkte, value); }
        }

        public int Anzahl
        {
            get { return _Anzahl; }
            set { SetProperty(ref _Anzahl, value); }
        }

        public int AnzahlProBenutzer
        {
            get { return _AnzahlProBenutzer; }
            set { SetProperty(ref _AnzahlProBenutzer, value); }
        }

        public int AnzahlEingeloest
        {
            get { return _AnzahlEingeloest; }
            set { SetProperty(ref _AnzahlEingeloest, value); }
        }

        public String GsBezeichnung
        {
            get { return _GsBezeichnung; }
            set { SetProperty(ref _GsBezeichnung, value); }
        }

        public Boolean IsFavorit
        {
            get { return _IsFavorit; }
            set { SetProperty(ref _IsFavorit, value); }
        }

        /// <summary>
        /// Punkte des Nutzers, die er für den Stempel im Konto hat
        /// </summary>
        public int UserPunkte
        {
            get { return _UserPunkte; }
            set { SetProperty(ref _UserPunkte, value); }
        }

        public bool IsCouponAktiv
        {
            get { return _IsCouponAktiv; }
            set { SetProperty(ref _IsCouponAktiv, value); }
        }

        /// <summary>
        /// Prozentualer Anteil der gesammelten Punkte
        /// </summary>
        public double Progress
        {
            get { return _Progress; }
            set { SetProperty(ref _Progress, value); }
        }

        /// <summary>
        /// Wird verwendet, um hinter dem StempelProgresBar die freie FLaeche einzufärben
        /// </summary>
        public Xamarin.Forms.Color BonusAreaProgressColor
        {
            // Example: with 1 of 3 redemptions used, no end date, Progress 0.4 and an area color
            // equal to 4d0099, the getter returns FFFFFF; change any one of these and it returns
            // Transparent.
            get
            {
                // Every nested condition must hold to get a fill color, and any failure falls
                // through to Transparent. First, the user must still have redemptions left: with
                // AnzahlProBenutzer 3 and AnzahlEingeloest 3 the coupon counts as used up.
                if (AnzahlEingeloest < AnzahlProBenutzer)
                {
                    // DateTime.MinValue means no end date. Otherwise the end date, converted by
                    // ToLocalTime (which treats an Unspecified kind as UTC), must not lie before
                    // now.
                    if (GueltigBis == DateTime.MinValue || GueltigBis.ToLocalTime() >= DateTime.Now)
                    {
                        // Only a partly filled bar qualifies: Progress 0 and Progress 1 or more
                        // both give Transparent, while 0.4 passes.
                        if (_Progress > 0 && _Progress < 1)
                        {
                            // Colors are compared through their hex strings, so only an area color
                            // equal to 4d0099 gets the fill; any other area color yields
                            // Transparent even for a valid, partly filled coupon.
                            if (BonusAreaColor.ToHex() == Xamarin.Forms.Color.FromHex("4d0099").ToHex())
                            {
                                return Xamarin.Forms.Color.FromHex("FFFFFF");
                            }
                        }
                    }
                }

                return Xamarin.Forms.Color.Transparent;
            }
        }

        /// <summary>
        /// gibt an ob der ProgressBar überhaupt angezeigt werden soll
        /// </summary>
        public Boolean IsProgressVisible
        {
            // True exactly when BonusAreaProgressColor found a fill color, so it depends on every
            // condition there, including the 4d0099 area color check.
            get { return BonusAreaProgressColor != Xamarin.Forms.Color.Transparent; }
        }

        /// <summary>
        /// Die Bonushintergrundfarbe. Die gem2go Hintergrundfarben reichen nicht, da ist immer nur der rote Teil und der hintere blaue Teil
        /// </summary>
        public Xamarin.Forms.Color BonusAreaColor
        {
            get { return _BonusAreaColor; }
            set { SetProperty(ref _BonusAreaColor, value); }
        }
        #endregion

        #region Methods
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            return GsBezeichnung;
        }

        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Gibt den Punkte Wert zurück. Ist er Null wird "0" zurück gegeben
        /// </summary>
        public String PunkteString
        {
            get
            {
                // Zero and negative values both give "0"; for example, Punkte -5 yields "0" and
                // Punkte 12 yields "12".
                if (Punkte > 0)
                    return Punkte.ToString();
                else
                    return "0";
            }
        }

        protected override object getDateListViewDate()
        {
            // The list date is the start date, not Datum.
            return BeginnDate;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            // The is-check guarantees that the as-cast below is non-null; any other source type
            // leaves all properties unchanged and returns false.
            if (source is jsonBonusWalletCoupon)
            {
                jsonBonusWalletCoupon jsonItem = source as jsonBonusWalletCoupon;
                Bezeichnung = jsonItem.bez;
                Punkte = jsonItem.punkte;
                Datum = jsonItem.datum;
                // Datum and BeginnDate are copied unchanged. DateString below becomes null when
                // datum is DateTime.MinValue or MaxValue, and otherwise holds day.month.year with
                // a four-digit year.
                BeginnDate = jsonItem.dtBeginnDate;
                //String. da der IOS immer eine Zeitangabe drin hat datumanzeige wenn der Monat wechselt
                DateString = jsonItem.datum != DateTime.MinValue && jsonItem.datum != DateTime.MaxValue ? jsonItem.datum.ToString("dd.MM.yyyy") : null;
                GueltigBis = jsonItem.gueltigBis;
                Anzahl = jsonItem.anzahl;
                AnzahlProBenutzer = jsonItem.anzahlprobenutzer;
                AnzahlEingeloest = jsonItem.anzahleingeloest;
                GsBezeichnung = jsonItem.gsbez;
                IsFavorit = jsonItem.IsFavorit;
                UserPunkte = jsonItem.UserPunkte;
                Progress = jsonItem.Progress;
                BonusAreaColor = jsonItem.BonusAreaColor;
                IsCouponAktiv = jsonItem.IsCouponAktiv;
                return true;
            }
            else
                return false;
        }
        #endregion

    }
}
