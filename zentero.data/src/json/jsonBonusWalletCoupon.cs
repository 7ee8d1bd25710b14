/*
 * Holds one coupon in the bonus wallet: title, date, point cost, expiry, quantity limits,
 * redemption count and a business name from the JSON. It also carries app-side state (favourite,
 * user points, active flag, area colour) that is not serialized. The date getter converts to local
 * time the same way as the wallet point entries. Progress compares UserPunkte with the coupon's
 * punkte to give a value from 0 to 1.
 */
namespace zentero.data.json
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBonusWalletCoupon : jsonDataItem
    {
        private string _bez = string.Empty;
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }
        private DateTime _datum = DateTime.MinValue;
        [DataMember]
        public DateTime datum
        {
            // MinValue is returned as is, so an unset date survives; other values are converted
            // with ToLocalTime on each read.
            get { return _datum == DateTime.MinValue ? DateTime.MinValue : _datum.ToLocalTime(); }
            set { SetProperty(ref _datum, value); }
        }

        /// <summary>
        /// Integer here, whereas the reward list item uses decimal for punkte.
        /// </summary>
        private int _punkte = 0;
        [DataMember]
        public int punkte
        {
            get { return _punkte; }
            set { SetProperty(ref _punkte, value); }
        }

        /// <summary>
        /// Alias for datum, returning the same local-time value.
        /// </summary>
        public DateTime dtBeginnDate
        {
            get
            {
                return datum;
            }
        }

        private DateTime _gueltigBis = new DateTime();
        [DataMember]
        public DateTime gueltigBis
        {
            get { return _gueltigBis; }
            set { SetProperty(ref _gueltigBis, value); }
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

        private int _anzahleingeloest = 0;
        [DataMember]
        public int anzahleingeloest
        {
            get { return _anzahleingeloest; }
            set { SetProperty(ref _anzahleingeloest, value); }
        }

        private string _gsbez = string.Empty;
        [DataMember]
        public string gsbez
        {
            get { return _gsbez; }
            set { SetProperty(ref _gsbez, value); }
        }

        private bool _IsFavorit = false;
        public bool IsFavorit
        {
            get { return _IsFavorit; }
            set { SetProperty(ref _IsFavorit, value); }
        }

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

        /// <summary>
        /// Each new instance fetches its start colour from the services singleton, so that
        /// singleton must be available whenever a coupon is constructed. This is a Xamarin.Forms
        /// colour, unlike the System.Drawing colours in the reward and stamp card items.
        /// </summary>
        private Xamarin.Forms.Color _BonusAreaColor = Gem2GoServices.Singleton.GetColorRoyalBlue();
        public Xamarin.Forms.Color BonusAreaColor
        {
            get { return _BonusAreaColor; }
            set { SetProperty(ref _BonusAreaColor, value); }
        }

        /// <summary>
        /// Fill ratio of UserPunkte to punkte. For example, 30 of 120 gives 0.25, and 150 of 120 is
        /// capped to 1.
        /// </summary>
        public double Progress
        {
            get
            {
                double f = 0.0;
                // The cast to double keeps the fraction, and a non-positive punkte skips the
                // division. A negative punkte then returns 0.
                if (punkte > 0)
                {
                    f = (double)UserPunkte / punkte;
                }

                // A coupon with punkte 0 counts as fully reached.
                if ((f > 1) ||  (punkte == 0))
                {
                    f = 1;
                }
                return f;
            }
        }
    }
}
