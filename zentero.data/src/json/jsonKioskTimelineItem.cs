/*
 * Configures one element of a timeline: bez, funktiontypid, nrofentries, detailonr, typoonr and
 * typoonrs, externallink, duration, positiontypid, maxZeichen, laufschrift, nrOfItemsPerLine,
 * nrOfLines and the exitScreensaverKachelId also found on jsonKiosk. It is a plain data contract
 * with no logic of its own. Every property writes through the inherited SetProperty, and all keys
 * except exitScreensaverKachelId are named explicitly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonKioskTimelineItem : jsonDataItem {
        /// <summary>
        /// Only the two strings start empty. All integer fields start at 0 and typoonrs at null, so
        /// any count or id never set reads as 0.
        /// </summary>
        private String _bez = String.Empty;
        private int _funktiontypid;
        private int _nrofentries;
        private int _detailonr;
        private int _typoonr;
        private String _externallink = String.Empty;
        private int _duration;
        private int _positiontypid;
        private int _maxZeichen;
        private String _laufschrift = String.Empty;
        private int _nrOfItemsPerLine;
        private int _nrOfLines;
        private List<int> _typoonrs;
        private int _exitScreensaverKachelId;

        [DataMember (Name = "bez")]
        public String bez {
            get { return _bez; }
            set { SetProperty (ref _bez, value); }
        }

        [DataMember (Name = "funktiontypid")]
        public int funktiontypid {
            get { return _funktiontypid; }
            set { SetProperty (ref _funktiontypid, value); }
        }

        [DataMember (Name = "nrofentries")]
        public int nrofentries {
            get { return _nrofentries; }
            set { SetProperty (ref _nrofentries, value); }
        }

        [DataMember (Name = "detailonr")]
        public int detailonr {
            get { return _detailonr; }
            set { SetProperty (ref _detailonr, value); }
        }

        [DataMember (Name = "typoonr")]
        public int typoonr {
            get { return _typoonr; }
            set { SetProperty (ref _typoonr, value); }
        }

        [DataMember (Name = "externallink")]
        public String externallink {
            get { return _externallink; }
            set { SetProperty (ref _externallink, value); }
        }

        [DataMember (Name = "duration")]
        public int duration {
            get { return _duration; }
            set { SetProperty (ref _duration, value); }
        }

        [DataMember (Name = "positiontypid")]
        public int positiontypid {
            get { return _positiontypid; }
            set { SetProperty (ref _positiontypid, value); }
        }

        /// <summary>
        /// The keys "maxZeichen", "nrOfItemsPerLine" and "nrOfLines" are camel case while most
        /// other keys here are all lower case. Any rename must keep the exact casing of each key.
        /// </summary>
        [DataMember (Name = "maxZeichen")]
        public int maxZeichen {
            get { return _maxZeichen; }
            set { SetProperty (ref _maxZeichen, value); }
        }

        [DataMember (Name = "laufschrift")]
        public String laufschrift {
            get { return _laufschrift; }
            set { SetProperty (ref _laufschrift, value); }
        }

        [DataMember (Name = "nrOfItemsPerLine")]
        public int nrOfItemsPerLine {
            get { return _nrOfItemsPerLine; }
            set { SetProperty (ref _nrOfItemsPerLine, value); }
        }

        [DataMember (Name = "nrOfLines")]
        public int nrOfLines {
            get { return _nrOfLines; }
            set { SetProperty (ref _nrOfLines, value); }
        }

        /// <summary>
        /// typoonrs is stored alongside the single typoonr. The two are set independently, and
        /// nothing in this class keeps them consistent.
        /// </summary>
        [DataMember (Name = "typoonrs")]
        public List<int> typoonrs {
            get { return _typoonrs; }
            set { SetProperty (ref _typoonrs, value); }
        }

        [DataMember]
        public int exitScreensaverKachelId {
            get { return _exitScreensaverKachelId; }
            set { SetProperty (ref _exitScreensaverKachelId, value); }
        }

    }
}
