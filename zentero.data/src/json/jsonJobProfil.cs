/*
 * Carries one job profile as a flat data contract whose properties all write through the inherited
 * SetProperty. No DataMember here sets a Name, so every key is the property name, and renaming a
 * property renames its serialized key. On construction the string fields are empty, the two dates
 * are DateTime.MinValue and the integer fields are 0. An integer that was never set therefore
 * looks the same as an explicit 0.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonJobProfil : jsonDataItem {
        private String _bez = String.Empty;
        private String _vorschauText = String.Empty;
        private String _text = String.Empty;
        private String _firma = String.Empty;
        private DateTime _adatum = DateTime.MinValue;
        private DateTime _bdatum = DateTime.MinValue;
        private String _ortname = String.Empty;
        private String _link = String.Empty;
        private int _gsonr;
        private int _gsgnr;
        private int _typid;
        private String _typbez = String.Empty;
        private int _typoonr;
        private String _typobez = String.Empty;

        [DataMember]
        public String bez {
            get { return _bez; }
            set { SetProperty (ref _bez, value); }
        }

        [DataMember]
        public String vorschautext {
            get { return _vorschauText; }
            set { SetProperty (ref _vorschauText, value); }
        }

        [DataMember]
        public String text {
            get { return _text; }
            set { SetProperty (ref _text, value); }
        }

        [DataMember]
        public String firma {
            get { return _firma; }
            set { SetProperty (ref _firma, value); }
        }

        /// <summary>
        /// Both adatum and bdatum start at DateTime.MinValue and are returned exactly as stored.
        /// Unlike dtBeginnDate in jsonKalenderListItem, nothing here converts them with
        /// ToLocalTime.
        /// </summary>
        [DataMember]
        public DateTime adatum {
            get { return _adatum; }
            set { SetProperty (ref _adatum, value); }
        }

        [DataMember]
        public DateTime bdatum {
            get { return _bdatum; }
            set { SetProperty (ref _bdatum, value); }
        }

        [DataMember]
        public String ortname {
            get { return _ortname; }
            set { SetProperty (ref _ortname, value); }
        }

        [DataMember]
        public String link {
            get { return _link; }
            set { SetProperty (ref _link, value); }
        }

        /// <summary>
        /// gsonr, gsgnr, typid and typoonr have no sentinel initializer, so an instance that never
        /// received them reports 0.
        /// </summary>
        [DataMember]
        public int gsonr {
            get { return _gsonr; }
            set { SetProperty (ref _gsonr, value); }
        }

        [DataMember]
        public int gsgnr {
            get { return _gsgnr; }
            set { SetProperty (ref _gsgnr, value); }
        }

        [DataMember]
        public int typid {
            get { return _typid; }
            set { SetProperty (ref _typid, value); }
        }

        [DataMember]
        public String typbez {
            get { return _typbez; }
            set { SetProperty (ref _typbez, value); }
        }

        [DataMember]
        public int typoonr {
            get { return _typoonr; }
            set { SetProperty (ref _typoonr, value); }
        }

        [DataMember]
        public String typobez {
            get { return _typobez; }
            set { SetProperty (ref _typobez, value); }
        }
    }
}
