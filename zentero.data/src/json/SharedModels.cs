/*
 * Holds one municipality entry read from JSON, plus a small response type with a status code and a
 * Guid. Each serialized property keeps its value in a backing field, and every assignment goes
 * through the base class's SetProperty, so setter behaviour comes from jsonDataItem. Because both
 * classes opt in with DataContract, only members marked DataMember take part in serialization.
 * searchModifiedOrtname, Latitude and Longitude are derived from the stored strings when read and
 * are never written back to JSON.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;

using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindeListItem : jsonDataItem
    {
        private int _gnr;
        [DataMember]
        public int gnr
        {
            get { return _gnr; }
            set { SetProperty(ref _gnr, value); }
        }

        private string _ortname;
        [DataMember]
        public string ortname
        {
            get { return _ortname; }
            set { SetProperty(ref _ortname, value); }
        }

        private string _plz;
        [DataMember]
        public string plz
        {
            get { return _plz; }
            set { SetProperty(ref _plz, value); }
        }

        private string _lat;
        [DataMember]
        public string lat
        {
            get { return _lat; }
            set { SetProperty(ref _lat, value); }
        }

        private string _lng;
        [DataMember]
        public string lng
        {
            get { return _lng; }
            set { SetProperty(ref _lng, value); }
        }

        private int _blnr;
        [DataMember]
        public int blnr
        {
            get { return _blnr; }
            set { SetProperty(ref _blnr, value); }
        }

        private string _imgFavorite;
        [DataMember]
        public string imgFavorite
        {
            get { return _imgFavorite; }
            set { SetProperty(ref _imgFavorite, value); }
        }

        private bool _hasGem2Go;
        /// <summary>
        /// Serialized under the all-lowercase key hasgem2go, while the C# property keeps its
        /// mixed-case name.
        /// </summary>
        [DataMember(Name = "hasgem2go")]
        public bool hasGem2Go
        {
            get { return _hasGem2Go; }
            set { SetProperty(ref _hasGem2Go, value); }
        }

        private bool _hasAmtswege;
        [DataMember]
        public bool hasAmtswege
        {
            get { return _hasAmtswege; }
            set { SetProperty(ref _hasAmtswege, value); }
        }

        private bool _hasMapfinder;
        [DataMember]
        public bool hasMapfinder
        {
            get { return _hasMapfinder; }
            set { SetProperty(ref _hasMapfinder, value); }
        }

        private DateTime _lastModifyDate;
        [DataMember]
        public DateTime lastModifyDate
        {
            get { return _lastModifyDate; }
            set { SetProperty(ref _lastModifyDate, value); }
        }

        /// <summary>
        /// Auto-property with no backing field, so unlike its neighbours its setter does not go
        /// through SetProperty.
        /// </summary>
        [DataMember]
        public int depend { get; set; }

        private string _suchbegriffe;
        [DataMember]
        public string suchbegriffe
        {
            get { return _suchbegriffe; }
            set { SetProperty(ref _suchbegriffe, value); }
        }

        private string _nachbarn;
        [DataMember]
        public string nachbarn
        {
            get { return _nachbarn; }
            set { SetProperty(ref _nachbarn, value); }
        }

        /// <summary>
        /// Cache for the normalized search form of ortname; it has no DataMember, so it is neither
        /// read from nor written to JSON.
        /// </summary>
        private string _searchModifiedOrtname;
        public string searchModifiedOrtname
        {
            get
            {
                // Built on first read and then reused as long as the cached value is non-empty.
                // Lowercasing runs first so that capital umlauts and a leading Sankt are caught by
                // the lowercase replacements below; for example, Sankt Pölten becomes sankt
                // pölten, then sankt poelten, then st. poelten.
                if (String.IsNullOrEmpty(_searchModifiedOrtname))
                {
                    _searchModifiedOrtname = ortname.ToLower();
                    _searchModifiedOrtname = _searchModifiedOrtname.Replace("ß", "ss");
                    _searchModifiedOrtname = _searchModifiedOrtname.Replace("ä", "ae");
                    _searchModifiedOrtname = _searchModifiedOrtname.Replace("ö", "oe");
                    _searchModifiedOrtname = _searchModifiedOrtname.Replace("ü", "ue");
                    _searchModifiedOrtname = _searchModifiedOrtname.Replace("sankt ", "st. ");
                }
                return _searchModifiedOrtname;
            }
        }

        /// <summary>
        /// Parsed from the lat string by the base class helper on every read rather than stored, so
        /// it always follows the current lat value.
        /// </summary>
        public double Latitude
        {
            get { return doubleFromString(lat); }
        }

        public double Longitude
        {
            get { return doubleFromString(lng); }
        }
    }

    /// <summary>
    /// Uses plain public fields instead of SetProperty-backed properties; both fields are still
    /// serialized because they carry DataMember.
    /// </summary>
    [DataContract]
    public class jsonGenerateAccess : jsonDataItem
    {
        [DataMember]
        public Int32 status;

        [DataMember]
        public Guid query;
    }
}
