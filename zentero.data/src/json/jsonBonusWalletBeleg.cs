/*
 * Holds one point entry in the bonus wallet: a title, a timestamp and a point amount. The date is
 * stored as given but read back converted to local time.
 */
namespace zentero.data.json
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBonusWalletBeleg : jsonDataItem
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
            // DateTime.MinValue passes through unchanged, so an unset date stays recognisable. Any
            // other value is converted with ToLocalTime on every read.
            get { return _datum == DateTime.MinValue ? DateTime.MinValue : _datum.ToLocalTime(); }
            set { SetProperty(ref _datum, value); }
        }

        /// <summary>
        /// Alias for datum, so it also returns the local-time value.
        /// </summary>
        public DateTime dtBeginnDate
        {
            get
            {
                return datum;
            }
        }

        private decimal _punkte = decimal.Zero;
        [DataMember]
        public decimal punkte
        {
            get { return _punkte; }
            set { SetProperty(ref _punkte, value); }
        }

    }
}
