/*
 * Describes one list entry as a data contract. It combines text, attached file metadata, a date
 * with a hideDate flag, a range from datumvon to datumbis, a numeric typid and a list of
 * jsonTypoListItem entries. Every member is a plain stored value written through the inherited
 * SetProperty. No property derives, converts or cross-checks another, and the class stores
 * hideDate next to datum without acting on it itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAmtstafelListItem : jsonDataItem
    {
        private string _bez = string.Empty;
        private string _text = string.Empty;
        private string _kurztext = string.Empty;
        private string _datei = string.Empty;
        private string _dateibez = string.Empty;
        private string _dateisize = string.Empty;
        private string _dateiextension = string.Empty;
        private string _amtstafelText = string.Empty;
        /// <summary>
        /// The DateTime fields have no initializer, so datum, datumvon and datumbis start at
        /// default(DateTime), which equals DateTime.MinValue, until they are set.
        /// </summary>
        private DateTime _datum;
        private bool _hideDate;
        /// <summary>
        /// typid starts at 0 on a new instance.
        /// </summary>
        private int _typid;
        private DateTime _datumvon;
        private DateTime _datumbis;
        /// <summary>
        /// typolist is null until assigned, unlike the string fields, which start empty.
        /// </summary>
        private List<jsonTypoListItem> _typolist;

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


        /// <summary>
        /// There is no local-time view here, so datum is returned exactly as stored, with whatever
        /// Kind it was set or deserialized with.
        /// </summary>
        [DataMember]
        public DateTime datum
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

        /// <summary>
        /// This flag is only stored here, and whether datum is shown is decided by whatever code
        /// reads it.
        /// </summary>
        [DataMember]
        public bool hideDate
        {
            get
            {
                return _hideDate;
            }
            set
            {
                SetProperty(ref _hideDate, value);
            }
        }

        [DataMember]
        public int typid
        {
            get
            {
                return _typid;
            }
            set
            {
                SetProperty(ref _typid, value);
            }
        }
        /// <summary>
        /// datumvon and datumbis are independent values, and no check ties them to each other or to
        /// datum.
        /// </summary>
        [DataMember]
        public DateTime datumvon
        {
            get
            {
                return _datumvon;
            }
            set
            {
                SetProperty(ref _datumvon, value);
            }
        }

        [DataMember]
        public DateTime datumbis
        {
            get
            {
                return _datumbis;
            }
            set
            {
                SetProperty(ref _datumbis, value);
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
        public string kurztext
        {
            get
            {
                return _kurztext;
            }
            set
            {
                SetProperty(ref _kurztext, value);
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
        public List<jsonTypoListItem> typolist
        {
            get
            {
                return _typolist;
            }
            set
            {
                SetProperty(ref _typolist, value);
            }
        }

        /// <summary>
        /// amtstafelText is a separate member from text and kurztext, so setting one leaves the
        /// others as they were.
        /// </summary>
        [DataMember]
        public string amtstafelText
        {
            get
            {
                return _amtstafelText;
            }
            set
            {
                SetProperty(ref _amtstafelText, value);
            }
        }
    }

}
