/*
 * Models one calendar list entry with text fields, the datei group of strings, umweltprofislogo,
 * bavlogo, providerurl, a dates list and a nested kalenderitems list of the same type, so entries
 * can form a tree. Every serialized property names its key explicitly and writes through the
 * inherited SetProperty. The computed dtBeginnDate is not a DataMember. It derives a local-time
 * value from beginndate on each read and is never serialized.
 */
using System;
using System.Runtime.Serialization;
using Xamarin.Forms;
using System.Collections.Generic;

namespace zentero.data.json {
    [DataContract]
    public class jsonKalenderListItem : jsonDataItem {
        private String _bez = String.Empty;
        private String _text = String.Empty;
        private String _datum = String.Empty;
        private DateTime _beginndate = DateTime.MinValue;
        private String _time = String.Empty;
        private bool _groupdate = false;
        private bool _showtime = false;
        private int _typid = 0;
        /// <summary>
        /// Unlike the other strings here, _typbez and _typtext have no initializer and start as
        /// null, so code reading typbez or typtext must allow for null.
        /// </summary>
        private String _typbez;
        private String _typtext;
        private String _datei = String.Empty;
        private String _dateibez = String.Empty;
        /// <summary>
        /// dateisize is kept as a string, not a number, so any arithmetic on it needs parsing
        /// first.
        /// </summary>
        private String _dateisize = String.Empty;
        private String _dateiextension = String.Empty;
        private String _interneInfo = String.Empty;
        /// <summary>
        /// Both lists start as null and remain null unless the data or a caller sets them.
        /// </summary>
        private List<VeranstaltungDatum> _dates;
        private String _name = String.Empty;
        private String _umweltprofislogo = String.Empty;
        private String _bavlogo = String.Empty;
        private String _providerurl = String.Empty;
        private List<jsonKalenderListItem> _kalenderItems;

        [DataMember (Name = "bez")]
        public String bez {
            get => _bez;
            set => SetProperty (ref _bez, value);
        }

        [DataMember (Name = "name")]
        public String name {
            get => _name;
            set => SetProperty (ref _name, value);
        }

        [DataMember (Name = "text")]
        public String text {
            get => _text;
            set => SetProperty (ref _text, value);
        }

        [DataMember (Name = "datum")]
        public String datum {
            get => _datum;
            set => SetProperty (ref _datum, value);
        }

        [DataMember (Name = "beginndate")]
        public DateTime beginndate {
            get => _beginndate;
            set => SetProperty (ref _beginndate, value);
        }

        /// <summary>
        /// Returns beginndate converted with ToLocalTime. DateTime.MinValue is passed through
        /// unchanged so that an unset date still compares equal to DateTime.MinValue after the time
        /// zone conversion.
        /// </summary>
        public DateTime dtBeginnDate {
            get {
                if (beginndate == DateTime.MinValue) {
                    return DateTime.MinValue;
                } else {
                    // ToLocalTime leaves a value of kind Local as it is and treats kind
                    // Unspecified as UTC, so the result depends on the Kind the stored value
                    // carries.
                    return beginndate.ToLocalTime ();
                }
            }
        }

        [DataMember (Name = "time")]
        public String time {
            get => _time;
            set => SetProperty (ref _time, value);
        }

        [DataMember (Name = "groupdate")]
        public bool groupdate {
            get => _groupdate;
            set => SetProperty (ref _groupdate, value);
        }

        [DataMember (Name = "showtime")]
        public bool showtime {
            get => _showtime;
            set => SetProperty (ref _showtime, value);
        }

        [DataMember (Name = "typid")]
        public int typid {
            get => _typid;
            set => SetProperty (ref _typid, value);
        }

        [DataMember (Name = "typbez")]
        public String typbez {
            get { return _typbez; }
            set { SetProperty (ref _typbez, value); }
        }

        [DataMember (Name = "typtext")]
        public String typtext {
            get { return _typtext; }
            set { SetProperty (ref _typtext, value); }
        }

        [DataMember (Name = "interneInfo")]
        public String interneInfo {
            get => _interneInfo;
            set => SetProperty (ref _interneInfo, value);
        }

        [DataMember (Name = "datei")]
        public String datei {
            get => _datei;
            set => SetProperty (ref _datei, value);
        }

        [DataMember (Name = "dateibez")]
        public String dateibez {
            get => _dateibez;
            set => SetProperty (ref _dateibez, value);
        }

        [DataMember (Name = "dateisize")]
        public String dateisize {
            get => _dateisize;
            set => SetProperty (ref _dateisize, value);
        }

        [DataMember (Name = "dateiextension")]
        public String dateiextension {
            get => _dateiextension;
            set => SetProperty (ref _dateiextension, value);
        }

        [DataMember (Name = "umweltprofislogo")]
        public String umweltprofislogo {
            get => _umweltprofislogo;
            set => SetProperty (ref _umweltprofislogo, value);
        }

        [DataMember (Name = "bavlogo")]
        public String bavlogo {
            get => _bavlogo;
            set => SetProperty (ref _bavlogo, value);
        }

        [DataMember (Name = "providerurl")]
        public String providerurl {
            get => _providerurl;
            set => SetProperty (ref _providerurl, value);
        }

        [DataMember (Name = "dates")]
        public List<VeranstaltungDatum> dates {
            get => _dates;
            set => SetProperty (ref _dates, value);
        }

        [DataMember (Name = "kalenderitems")]
        public List<jsonKalenderListItem> kalenderitems {
            get => _kalenderItems;
            set => SetProperty (ref _kalenderItems, value);
        }
    }
}
