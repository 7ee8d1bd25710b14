/*
 * Holds one list entry as a data contract. It carries text, a date, a file reference, coordinates
 * kept as strings, contact strings, a numeric type with its label, and lists of nested answers and
 * file items. Each outer setter hands its backing field by reference to the base class's
 * SetProperty, while the nested answer type assigns its fields directly. The read-only latitude
 * and longitude properties parse the lat and lng strings through the base helper doubleFromString
 * on every read. They have no DataMember, so the contract exchanges only the string forms.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAnfrageListItem : jsonDataItem
    {
        /// <summary>
        /// String fields start as String.Empty, so an instance built in code reads an empty string
        /// rather than null until a value is set.
        /// </summary>
        private string _bez = String.Empty;
        private string _text = String.Empty;
        /// <summary>
        /// The date has no initializer and reads DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime _datum;
        private string _datei = String.Empty;
        private string _dateiextension = String.Empty;
        /// <summary>
        /// Coordinates are stored as text; the numeric views are the latitude and longitude
        /// properties at the end of the class.
        /// </summary>
        private string _lat = String.Empty;
        private string _lng = String.Empty;
        private string _absender = String.Empty;
        private string _email = String.Empty;
        private string _tel = String.Empty;
        private string _adresse = String.Empty;
        private int _typoonr;
        private string _typobez = String.Empty;
        /// <summary>
        /// Both lists start empty, so a freshly built instance can be enumerated or added to
        /// without a null check; a setter can still replace either list with any other list,
        /// including null.
        /// </summary>
        private List<AnfrageAntwort> _antworten = new List<AnfrageAntwort>();
        private List<jsonDateiListItem> _dateien = new List<jsonDateiListItem>();

        /// <summary>
        /// Answer entry serialized inside antworten; unlike the outer class, its setters write the
        /// fields directly instead of going through SetProperty.
        /// </summary>
        public class AnfrageAntwort : jsonDataItem
        {
            private string _text = String.Empty;
            private DateTime _datum;

            [DataMember]
            public string text
            {
                get { return _text; }
                set { _text = value; }
            }

            [DataMember]
            public DateTime datum
            {
                get { return _datum; }
                set { _datum = value; }
            }
        }


        [DataMember]
        public string bez
        {
            get { return _bez; }
            set
            {
                // Passing the field by ref lets the base class SetProperty update the field
                // itself; every outer setter in this class follows the same pattern.
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public string text
        {
            get { return _text; }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        [DataMember]
        public DateTime datum
        {
            get { return _datum; }
            set
            {
                SetProperty(ref _datum, value);
            }
        }

        [DataMember]
        public string datei
        {
            get { return _datei; }
            set
            {
                SetProperty(ref _datei, value);
            }
        }

        [DataMember]
        public string dateiextension
        {
            get { return _dateiextension; }
            set
            {
                SetProperty(ref _dateiextension, value);
            }
        }

        [DataMember]
        public string lat
        {
            get { return _lat; }
            set
            {
                SetProperty(ref _lat, value);
            }
        }

        [DataMember]
        public string lng
        {
            get { return _lng; }
            set
            {
                SetProperty(ref _lng, value);
            }
        }

        [DataMember]
        public string absender
        {
            get { return _absender; }
            set
            {
                SetProperty(ref _absender, value);
            }
        }

        [DataMember]
        public string email
        {
            get { return _email; }
            set
            {
                SetProperty(ref _email, value);
            }
        }
 
        [DataMember]
        public string tel
        {
            get { return _tel; }
            set
            {
                SetProperty(ref _tel, value);
            }
        }

        [DataMember]
        public string adresse
        {
            get { return _adresse; }
            set
            {
                SetProperty(ref _adresse, value);
            }
        }

        /// <summary>
        /// Serialized under the key typoonr exactly as spelled, because a DataMember without a Name
        /// takes the property name.
        /// </summary>
        [DataMember]
        public int typoonr
        {
            get { return _typoonr; }
            set
            {
                SetProperty(ref _typoonr, value);
            }
        }

        [DataMember]
        public string typobez
        {
            get { return _typobez; }
            set
            {
                SetProperty(ref _typobez, value);
            }
        }      
        
        [DataMember]
        public List<AnfrageAntwort> antworten
        {
            get { return _antworten; }
            set
            {
                // Only replacing the whole list goes through SetProperty; adding to or removing
                // from the existing list never touches this setter.
                SetProperty(ref _antworten, value);
            }
        }

        [DataMember]
        public List<jsonDateiListItem> dateien
        {
            get { return _dateien; }
            set
            {
                SetProperty(ref _dateien, value);
            }
        }

        /// <summary>
        /// Computed from lng on every read; without a DataMember it is not part of the serialized
        /// contract.
        /// </summary>
        public double longitude
        {
            get { return doubleFromString(lng); }
        }
        public double latitude
        {
            // Same parse for lat; nothing is cached, so a changed lat string shows up at the next
            // read.
            get { return doubleFromString(lat); }
        }

    }
}
