/*
 * Describes one dated entry as a data contract, with text and file metadata stored as strings that
 * start empty. beginndate holds the start as a DateTime that starts at DateTime.MinValue, and
 * dates carries a list of VeranstaltungDatum values. dtBeginnDate is a computed, unserialized view
 * that converts beginndate to local time but passes the MinValue placeholder through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAmtlicherTermin : jsonDataItem
    {
        private string _name = string.Empty;
        private string _bez = string.Empty;
        private string _text = string.Empty;
        private string _datei = string.Empty;
        private string _dateibez = string.Empty;
        private string _dateisize = string.Empty;
        private string _dateiextension = string.Empty;
        private string _ort = string.Empty;
        private string _datum = string.Empty;
        /// <summary>
        /// DateTime.MinValue marks an unset start, and dtBeginnDate depends on exactly this value
        /// to skip the conversion.
        /// </summary>
        private DateTime _beginndate = DateTime.MinValue;
        /// <summary>
        /// The field is named _showTime, but the serializer sees it under the property name
        /// showtime.
        /// </summary>
        private bool _showTime;
        /// <summary>
        /// This field has no initializer, so dates is null on a new instance until it is assigned,
        /// and readers must check for null.
        /// </summary>
        private List<VeranstaltungDatum> _dates;

        [DataMember]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, value);
            }
        }
        [DataMember]
        public string bez
        {
            get
            {
                return _bez;
            }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        [DataMember]
        public string ort
        {
            get
            {
                return _ort;
            }
            set
            {
                SetProperty(ref _ort, value);
            }
        }

        [DataMember]
        public string datum
        {
            get
            {
                return _datum;
            }
            set
            {
                SetProperty(ref _datum, value);
            }
        }


        [DataMember]
        public DateTime beginndate
        {
            get
            {
                return _beginndate;
            }
            set
            {
                SetProperty(ref _beginndate, value);
            }
        }
        /// <summary>
        /// This is not a [DataMember], so it is derived on each read and never serialized.
        /// </summary>
        public DateTime dtBeginnDate
        {
            get
            {
                // The check keeps the placeholder intact. ToLocalTime treats an unspecified-kind
                // MinValue as UTC, so in a UTC+2 zone it would return MinValue plus two hours,
                // which no longer equals DateTime.MinValue.
                if (this.beginndate == DateTime.MinValue) return DateTime.MinValue;
                // A value whose Kind is Utc or Unspecified is shifted by the local offset, so
                // 08:00 becomes 09:00 in UTC+1. A Local value is returned unchanged.
                return this.beginndate.ToLocalTime();
            }
        }

        [DataMember]
        public string datei
        {
            get
            {
                return _datei;
            }
            set
            {
                SetProperty(ref _datei, value);
            }
        }

        [DataMember]
        public string dateibez
        {
            get
            {
                return _dateibez;
            }
            set
            {
                SetProperty(ref _dateibez, value);
            }
        }

        [DataMember]
        public string dateisize
        {
            get
            {
                return _dateisize;
            }
            set
            {
                SetProperty(ref _dateisize, value);
            }
        }

        [DataMember]
        public string dateiextension
        {
            get
            {
                return _dateiextension;
            }
            set
            {
                SetProperty(ref _dateiextension, value);
            }
        }

        [DataMember]
        public bool showtime
        {
            get
            {
                return _showTime;
            }
            set
            {
                SetProperty(ref _showTime, value);
            }
        }

        [DataMember]
        public List<VeranstaltungDatum> dates
        {
            get
            {
                return _dates;
            }
            set
            {
                SetProperty(ref _dates, value);
            }
        }


    }

}
