/*
 * Holds one list entry as a data contract, with every field a string that starts empty. Each
 * [DataMember] property reads its backing field and writes through the inherited SetProperty, and
 * the serializer uses the lowercase property names. The latitude and longitude properties are
 * computed rather than stored. On every read each one converts the lat or lng text with
 * doubleFromString. Because they carry no [DataMember], the serializer neither writes nor reads
 * them.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAbteilungListItem : jsonDataItem
    {
        /// <summary>
        /// All backing fields start as string.Empty rather than null, so a new instance returns
        /// empty strings from every string property until a value is set.
        /// </summary>
        private string _bez = string.Empty;
        private string _text = string.Empty;
        private string _tel = string.Empty;
        private string _email = string.Empty;
        private string _zimmer = string.Empty;
        private string _strasse = string.Empty;
        private string _hnr = string.Empty;
        private string _plz = string.Empty;
        private string _ort = string.Empty;
        private string _lat = string.Empty;
        private string _lng = string.Empty;
        private string _person = string.Empty;
        private string _latitude = string.Empty;
        private string _longitude = string.Empty;
        private string _vorhtml = string.Empty;
        private string _amtsgebaeude = string.Empty;
        private string _ueberschriftamtsgebaeude = string.Empty;

        [DataMember]
        public string bez
        {
            get
            {
                return _bez;
            }
            set
            {
                // The setter passes the field by reference to the inherited SetProperty, and every
                // setter in this class follows the same pattern.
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
        public string tel
        {
            get
            {
                return _tel;
            }
            set
            {
                SetProperty(ref _tel, value);
            }
        }

        [DataMember]
        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                SetProperty(ref _email, value);
            }
        }
        [DataMember]
        public string zimmer
        {
            get
            {
                return _zimmer;
            }
            set
            {
                SetProperty(ref _zimmer, value);
            }
        }

        [DataMember]
        public string strasse
        {
            get
            {
                return _strasse;
            }
            set
            {
                SetProperty(ref _strasse, value);
            }
        }

        [DataMember]
        public string hnr
        {
            get
            {
                return _hnr;
            }
            set
            {
                SetProperty(ref _hnr, value);
            }
        }
        [DataMember]
        public string plz
        {
            get
            {
                return _plz;
            }
            set
            {
                SetProperty(ref _plz, value);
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
        public string lat
        {
            get
            {
                return _lat;
            }
            set
            {
                // lat holds the coordinate as text, and latitude below is derived from it, so
                // setting lat is the only way to change latitude.
                SetProperty(ref _lat, value);
            }
        }
        [DataMember]
        public string lng
        {
            get
            {
                return _lng;
            }
            set
            {
                SetProperty(ref _lng, value);
            }
        }
        [DataMember]
        public string person
        {
            get
            {
                return _person;
            }
            set
            {
                SetProperty(ref _person, value);
            }
        }
        /// <summary>
        /// This is read-only and recomputed from lat on each access. It has no [DataMember], so it
        /// is never serialized, and a deserialized instance derives it from the lat text that
        /// arrived.
        /// </summary>
        public double latitude
        {
            get
            {
                return doubleFromString(this.lat);
            }
        }
        /// <summary>
        /// Applies the same conversion as latitude, but to lng.
        /// </summary>
        public double longitude
        {
            get
            {
                return doubleFromString(this.lng);
            }
        }

        /// <summary>
        /// vorhtml, amtsgebaeude and ueberschriftamtsgebaeude are stored as plain text like the
        /// other members, and nothing in this class interprets or validates their content.
        /// </summary>
        [DataMember]
        public string vorhtml
        {
            get
            {
                return _vorhtml;
            }
            set
            {
                SetProperty(ref _vorhtml, value);
            }
        }

        [DataMember]
        public string amtsgebaeude
        {
            get
            {
                return _amtsgebaeude;
            }
            set
            {
                SetProperty(ref _amtsgebaeude, value);
            }
        }

        [DataMember]
        public string ueberschriftamtsgebaeude
        {
            get
            {
                return _ueberschriftamtsgebaeude;
            }
            set
            {
                SetProperty(ref _ueberschriftamtsgebaeude, value);
            }
        }




    }
}
