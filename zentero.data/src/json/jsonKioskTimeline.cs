/*
 * Describes one timeline of a kiosk playlist: layouttypid, duration, a daily zeitvon to zeitbis
 * window and its jsonKioskTimelineItem list. isInTime applies the same time-of-day test as
 * jsonKioskPlaylist.isInTime but has no date range or yearly check. It reads DateTime.Now on every
 * call, so its result changes over the day.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonKioskTimeline : jsonDataItem {
        private int _layouttypid;
        private DateTime _zeitvon;
        private DateTime _zeitbis;
        private List<jsonKioskTimelineItem> _timelineitem;
        private int _duration;

        [DataMember (Name = "layouttypid")]
        public int layouttypid {
            get => _layouttypid;
            set => SetProperty (ref _layouttypid, value);
        }

        [DataMember (Name = "duration")]
        public int duration {
            get => _duration;
            set => SetProperty (ref _duration, value);
        }

        [DataMember (Name = "zeitvon")]
        public DateTime zeitvon {
            get => _zeitvon;
            set => SetProperty (ref _zeitvon, value);
        }

        [DataMember (Name = "zeitbis")]
        public DateTime zeitbis {
            get => _zeitbis;
            set => SetProperty (ref _zeitbis, value);
        }

        [DataMember (Name = "timelineitem")]
        public List<jsonKioskTimelineItem> timelineitem {
            get => _timelineitem;
            set => SetProperty (ref _timelineitem, value);
        }

        /// <summary>
        /// true: Datum/Zeit fehlt oder liegt innerhalb (inkl.)
        /// false: Datum/Zeit liegt außerhalb
        /// </summary>
        public bool isInTime {
            get {
                bool fromIsInt;
                bool toIsInt;

                DateTime now = DateTime.Now;
                TimeSpan nowTime = new TimeSpan (now.Hour, now.Minute, now.Second);
                // A bound that is unset or set to local midnight counts as open, so that side
                // never fails.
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
                // Compares the full local date-time values. With equal date parts, 22:00 before
                // 06:00 marks a window crossing midnight.
                bool canShowAfterTime = zeitvon.ToLocalTime () > zeitbis.ToLocalTime ();

                // The wrap-around test applies only when at least one time is set and now is not
                // inside both bounds. With 22:00 to 06:00, at 23:00 fromIsInt holds and
                // canShowAfterTime is true, so the result is true. At 12:00 both bounds fail and
                // the result is false.
                if (!(zeitvon == DateTime.MinValue && zeitbis == DateTime.MinValue) && !(fromIsInt && toIsInt))
                    return (toIsInt || fromIsInt) && canShowAfterTime;

                // Reached when both times are unset or now satisfies both bounds.
                return true;
            }
        }
    }
}
