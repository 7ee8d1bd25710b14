/*
 * Describes one kiosk playlist entry: hintergrundfoto, a color string, a daily zeitvon to zeitbis
 * window, datumvon and datumbis with an optional yearly repeat, and its jsonKioskTimeline list.
 * getColor turns the color text into a Xamarin.Forms Color and falls back to black. isInTime reads
 * DateTime.Now on each call and tests the time of day, which permits windows that cross midnight.
 * The date range is checked only when repeatyearly is set and both dates are present.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace zentero.data.json {
    [DataContract]
    public class jsonKioskPlaylist : jsonDataItem {
        private String _hintergrundfoto = String.Empty;
        private String _color = String.Empty;
        private DateTime _zeitvon;
        private DateTime _zeitbis;
        private DateTime _datumvon;
        private DateTime _datumbis;
        private bool _repeatYearly;
        private List<jsonKioskTimeline> _timeline;

        [DataMember (Name = "hintergrundfoto")]
        public String hintergrundfoto {
            // Empty text is reported as null, so callers need only a null check.
            get => string.IsNullOrEmpty(_hintergrundfoto)?null:_hintergrundfoto;
            set => SetProperty (ref _hintergrundfoto, value);
        }

        // Farbe (HTML-Farbcodeformat ohne führendes #)
        [DataMember (Name = "color")]
        public String color {
            get => _color;
            set => SetProperty (ref _color, value);
        }

        // nach Zeiten auf der Playlist sortieren, bzw. nur einmalig innerhalb des angegebenen Zeitrahmens anzeigen. Angabe im Format yyyyMMddHHmm, zB 10. Mai 2017 12:34 => 201705101234
        [DataMember (Name = "zeitvon")]
        public DateTime zeitvon {
            get => _zeitvon;
            set => SetProperty (ref _zeitvon, value);
        }

        // nach Zeiten auf der Playlist sortieren, bzw. nur einmalig innerhalb des angegebenen Zeitrahmens anzeigen. Angabe im Format yyyyMMddHHmm, zB 10. Mai 2017 12:34 => 201705101234
        [DataMember (Name = "zeitbis")]
        public DateTime zeitbis {
            get => _zeitbis;
            set => SetProperty (ref _zeitbis, value);
        }

        [DataMember (Name = "datumvon")]
        public DateTime datumvon {
            get => _datumvon;
            set => SetProperty (ref _datumvon, value);
        }

        [DataMember (Name = "datumbis")]
        public DateTime datumbis {
            get => _datumbis;
            set => SetProperty (ref _datumbis, value);
        }

        [DataMember (Name = "repeatyearly")]
        public bool repeatyearly {
            get => _repeatYearly;
            set => SetProperty (ref _repeatYearly, value);
        }

        [DataMember (Name = "timeline")]
        public List<jsonKioskTimeline> timeline {
            get => _timeline;
            set => SetProperty (ref _timeline, value);
        }


        /// <summary>
        /// Six characters are passed to Color.FromHex as given. Seven characters have the first
        /// character dropped whatever it is, e.g. "#FF8800" becomes "FF8800". Null, empty or any
        /// other length returns Color.Black.
        /// </summary>
        public Color getColor ()
        {
            // color !=null & (color.length : == 6 | == 7) // colormodel: hex ohne führendes # oder als rgb-Wert mit # davor
            if (!String.IsNullOrEmpty (color)) {
                if (color.Length == 6)
                    return Color.FromHex (color);
                if (color.Length == 7)
                    return Color.FromHex (color.Substring (1));
            }
            return Color.Black;
        }


        // true: Datum/Zeit fehlt oder liegt innerhalb (inkl.)
        // false: Datum/Zeit liegt außerhalb
        public bool isInTime {
            get {
                bool fromIsInt;
                bool toIsInt;

                DateTime now = DateTime.Now;
                TimeSpan nowTime = new TimeSpan (now.Hour, now.Minute, now.Second);
                // A bound that is DateTime.MinValue, or whose local time is exactly midnight,
                // counts as open. A window from 00:00 to 00:00 therefore restricts nothing.
                if (zeitvon == DateTime.MinValue || zeitvon == DateTime.MinValue || zeitvon.ToLocalTime ().TimeOfDay == TimeSpan.Zero) {
                    fromIsInt = true;
                } else {
                    TimeSpan spanFrom = new TimeSpan (zeitvon.ToLocalTime ().Hour, zeitvon.ToLocalTime ().Minute, zeitvon.ToLocalTime ().Second);
                    fromIsInt = spanFrom <= nowTime;
                }
                if (zeitbis == DateTime.MinValue || zeitbis == DateTime.MinValue || zeitbis.ToLocalTime ().TimeOfDay == TimeSpan.Zero) {
                    toIsInt = true;
                } else {
                    TimeSpan spanTo = new TimeSpan (zeitbis.ToLocalTime ().Hour, zeitbis.ToLocalTime ().Minute, zeitbis.ToLocalTime ().Second);
                    toIsInt = spanTo >= nowTime;
                }
                // Compares the full local values, dates included. With equal date parts, zeitvon
                // 22:00 and zeitbis 06:00 give true, which marks a window that wraps past
                // midnight.
                bool canShowAfterTime = zeitvon.ToLocalTime () > zeitbis.ToLocalTime ();

                // repeatyearly als Exception daken
                bool repeatYearlyDateCheck = true;

                // This is the only place datumvon and datumbis are read. With repeatyearly false
                // or either date unset, the date range does not limit the result.
                if (repeatyearly && datumvon != DateTime.MinValue && datumbis != DateTime.MinValue) {
                    // All three values are moved into the year 2000 so that only month, day and
                    // time are compared. 2000 is a leap year, so a 29 February value can be built
                    // without an exception.
                    var refValFrom = new DateTime (2000, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                    var yearlyFrom = new DateTime (2000, datumvon.ToLocalTime ().Month, datumvon.ToLocalTime ().Day, datumvon.ToLocalTime ().Hour, datumvon.ToLocalTime ().Minute, datumvon.ToLocalTime ().Second);
                    var yearlyTo = new DateTime (2000, datumbis.ToLocalTime ().Month, datumbis.ToLocalTime ().Day, datumbis.ToLocalTime ().Hour, datumbis.ToLocalTime ().Minute, datumbis.ToLocalTime ().Second);
                    // A from value later than the to value means the range wraps the year end.
                    // With datumvon in December and datumbis in January, a day in December or
                    // January passes and a day in June fails.
                    if (yearlyFrom > yearlyTo) {
                        repeatYearlyDateCheck = refValFrom >= yearlyFrom || refValFrom <= yearlyTo;
                    } else if (refValFrom >= yearlyFrom) {
                        var refValTo = new DateTime (2000, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                        if (refValTo <= new DateTime (2000, datumbis.ToLocalTime ().Month, datumbis.ToLocalTime ().Day, datumbis.ToLocalTime ().Hour, datumbis.ToLocalTime ().Minute, datumbis.ToLocalTime ().Second)) {
                            repeatYearlyDateCheck = true;
                        } else {
                            repeatYearlyDateCheck = false;
                        }
                    } else {
                        repeatYearlyDateCheck = false;
                    }
                } else {
                    repeatYearlyDateCheck = true;
                }
                // Every clause also requires the yearly check. It passes when both times are
                // unset, when now lies within both bounds, or when a wrapping window is met on
                // either side. With zeitvon 22:00 and zeitbis 06:00, 23:00 passes through the last
                // clause and 12:00 fails all three.
                return ((zeitvon == DateTime.MinValue && zeitbis == DateTime.MinValue) && repeatYearlyDateCheck)
                || ((fromIsInt && toIsInt) && repeatYearlyDateCheck)
                || ((toIsInt || fromIsInt) && canShowAfterTime && repeatYearlyDateCheck);
            }
        }
    }
}
