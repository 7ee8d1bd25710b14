/*
 * Holds one job list entry as a data contract. Each property wraps a private field and writes
 * through the inherited SetProperty. The DataMember attributes fix the serialized keys, which are
 * the property names unless a Name is given. On construction the strings are empty, the date is
 * DateTime.MinValue, the id list is null and datenquelleId is Int32.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonJobListItem : jsonDataItem {
        private String _bez = String.Empty;
        private String _teaser = String.Empty;
        private String _firmenName = String.Empty;
        private DateTime _datum = DateTime.MinValue;
        private String _ortname = String.Empty;
        private String _detailUrl = String.Empty;
        private String _providerLogoUrl = String.Empty;
        private List<int> _typids;
        private int _datenquelleId = Int32.MinValue;

        [DataMember]
        public String bez {
            get { return _bez; }
            set { SetProperty (ref _bez, value); }
        }

        [DataMember]
        public String teaser {
            get { return _teaser; }
            set { SetProperty (ref _teaser, value); }
        }

        [DataMember]
        public String firmenName {
            get { return _firmenName; }
            set { SetProperty (ref _firmenName, value); }
        }

        [DataMember]
        public DateTime datum {
            get { return _datum; }
            set { SetProperty (ref _datum, value); }
        }

        [DataMember]
        public String ortname {
            get { return _ortname; }
            set { SetProperty (ref _ortname, value); }
        }

        [DataMember]
        public String link {
            get { return _detailUrl; }
            set { SetProperty (ref _detailUrl, value); }
        }

        [DataMember (Name = "providerlogourl")]
        public String providerlogourl {
            get { return _providerLogoUrl; }
            set { SetProperty (ref _providerLogoUrl, value); }
        }

        /// <summary>
        /// Starts as null and stays null until set, so readers must check for null before
        /// enumerating typids.
        /// </summary>
        [DataMember]
        public List<int> typids {
            get { return _typids; }
            set { SetProperty (ref _typids, value); }
        }

        [DataMember]
        public int datenquelleId {
            get { return _datenquelleId; }
            set { SetProperty (ref _datenquelleId, value); }
        }
    }
}
