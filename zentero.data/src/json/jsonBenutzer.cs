/*
 * Holds one user record as a data contract: an integer anrede code, contact and address strings, a
 * login, a promotion id, two decimal point totals and a promoted flag. Every setter passes its
 * backing field by reference to the base class's SetProperty. Nothing is derived or validated
 * here, so an empty string, a zero or false is stored like any other value. Each member is a
 * DataMember under its property name, so renaming a property changes the serialized key.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonBenutzer : jsonDataItem
    {
        /// <summary>
        /// A numeric code that defaults to 0; this class does not define what the codes map to.
        /// </summary>
        private int _anrede = 0;
        /// <summary>
        /// All string fields start as String.Empty, so an instance built in code returns empty
        /// strings rather than null before any assignment.
        /// </summary>
        private string _email = String.Empty;
        private string _vtitel = String.Empty;
        private string _htitel = String.Empty;
        private string _vname = String.Empty;
        private string _nname = String.Empty;
        private string _strasse = String.Empty;
        private string _plz = String.Empty;
        private string _ort = String.Empty;
        private string _hnr = String.Empty;
        private string _web = String.Empty;
        private string _fax = String.Empty;
        private string _tel = String.Empty;
        private string _mobil = String.Empty;
        /// <summary>
        /// Stored and serialized as plain text like the other strings; this class checks neither
        /// its format nor its uniqueness.
        /// </summary>
        private string _login = String.Empty;
        /// <summary>
        /// Kept as a string rather than a number, so leading zeros or letters survive unchanged.
        /// </summary>
        private string _promotionid = String.Empty;
        /// <summary>
        /// Point totals are decimal, so fractional amounts are kept exactly; compare the int
        /// UserPunkte that the coupon list uses for its progress.
        /// </summary>
        private decimal _werberpunkte = 0;
        private decimal _geworbenpunkte = 0;
        /// <summary>
        /// Defaults to false until it is set or received.
        /// </summary>
        private bool _promoted = false;

        [DataMember]
        public int anrede
        {
            get { return _anrede; }
            set
            {
                SetProperty(ref _anrede, value);
            }
        }

        /// <summary>
        /// The address is stored as given; no format validation happens in this class.
        /// </summary>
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
        public string vtitel
        {
            get { return _vtitel; }
            set
            {
                SetProperty(ref _vtitel, value);
            }
        }

        [DataMember]
        public string htitel
        {
            get { return _htitel; }
            set
            {
                SetProperty(ref _htitel, value);
            }
        }

        [DataMember]
        public string vname
        {
            get { return _vname; }
            set
            {
                SetProperty(ref _vname, value);
            }
        }

        [DataMember]
        public string nname
        {
            get { return _nname; }
            set
            {
                SetProperty(ref _nname, value);
            }
        }

        [DataMember]
        public string strasse
        {
            get { return _strasse; }
            set
            {
                SetProperty(ref _strasse, value);
            }
        }

        [DataMember]
        public string plz
        {
            get { return _plz; }
            set
            {
                SetProperty(ref _plz, value);
            }
        }

        [DataMember]
        public string ort
        {
            get { return _ort; }
            set
            {
                SetProperty(ref _ort, value);
            }
        }

        [DataMember]
        public string hnr
        {
            get { return _hnr; }
            set
            {
                SetProperty(ref _hnr, value);
            }
        }

        [DataMember]
        public string web
        {
            get { return _web; }
            set
            {
                SetProperty(ref _web, value);
            }
        }

        [DataMember]
        public string fax
        {
            get { return _fax; }
            set
            {
                SetProperty(ref _fax, value);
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
        public string mobil
        {
            get { return _mobil; }
            set
            {
                SetProperty(ref _mobil, value);
            }
        }

        [DataMember]
        public string login
        {
            get { return _login; }
            set
            {
                SetProperty(ref _login, value);
            }
        }

        [DataMember]
        public string promotionid
        {
            get { return _promotionid; }
            set
            {
                SetProperty(ref _promotionid, value);
            }
        }

        [DataMember]
        public decimal werberpunkte
        {
            get { return _werberpunkte; }
            set
            {
                // The setter adds no range check of its own, so negative amounts reach SetProperty
                // as given.
                SetProperty(ref _werberpunkte, value);
            }
        }

        [DataMember]
        public decimal geworbenpunkte
        {
            get { return _geworbenpunkte; }
            set
            {
                SetProperty(ref _geworbenpunkte, value);
            }
        }
        [DataMember]
        public bool promoted
        {
            get { return _promoted; }
            set
            {
                SetProperty(ref _promoted, value);
            }
        }

    }

}
