/*
 * Holds one route as a data contract. Each [DataMember] property maps to a JSON member of the same
 * name, and every setter passes its private backing field by reference to the base class's
 * SetProperty, so all writes through the properties share that one path. Text, coordinates and
 * address parts are kept as strings, counts and type ids as ints, and trail features as flags.
 * Ratings, elevation samples and POI items hang off the route as nested lists. The longitude and
 * latitude getters turn the lng and lat strings into numbers on every read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace zentero.data.json
{
    /// <summary>
    /// [DataContract] makes serialization opt-in: only members marked [DataMember] are read or
    /// written, so the underscore fields below and the two computed coordinate getters stay out of
    /// the JSON, even where a field is public.
    /// </summary>
    [DataContract]
    public class jsonRouteListItem: jsonDataItem
    {
        /// <summary>
        /// No [DataMember] here gives a Name, so each JSON key is the property name exactly as
        /// spelled, and renaming a property changes the key it binds to.
        /// </summary>
        [DataMember]
        public string bez
        {
            set { SetProperty<string>(ref _bez, value); }
            get { return _bez; }
        }

        [DataMember]
        public string destination
        {
            set { SetProperty<string>(ref _destination, value); }
            get { return _destination; }
        }

        [DataMember]
        public string polygon
        {
            set { SetProperty<string>(ref _polygon, value); }
            get { return _polygon; }
        }

        [DataMember]
        public string web
        {
            set { SetProperty<string>(ref _web, value); }
            get { return _web; }
        }

        [DataMember]
        public string startort
        {
            set { SetProperty<string>(ref _startort, value); }
            get { return _startort; }
        }

        [DataMember]
        public string length
        {
            set { SetProperty<string>(ref _length, value); }
            get { return _length; }
        }

        [DataMember]
        public string time
        {
            set { SetProperty<string>(ref _time, value); }
            get { return _time; }
        }

        [DataMember]
        public string highest
        {
            set { SetProperty<string>(ref _highest, value); }
            get { return _highest; }
        }


        [DataMember]
        public string lowest
        {
            set { SetProperty<string>(ref _lowest, value); }
            get { return _lowest; }
        }

        [DataMember]
        public string text
        {
            set { SetProperty<string>(ref _text, value); }
            get { return _text; }
        }

        [DataMember]
        public int wildpaths
        {
            set { SetProperty<int>(ref _wildpaths, value); }
            get { return _wildpaths; }
        }

        [DataMember]
        public int garvalpaths
        {
            set { SetProperty<int>(ref _garvalpaths, value); }
            get { return _garvalpaths; }
        }

        /// <summary>
        /// The key is 'asphaltpahts' exactly as written, and an incoming member spelled any other
        /// way does not bind to this property.
        /// </summary>
        [DataMember]
        public int asphaltpahts
        {
            set { SetProperty<int>(ref _asphaltpahts, value); }
            get { return _asphaltpahts; }
        }

        [DataMember]
        public bool familyfriendly
        {
            set { SetProperty<bool>(ref _familyfriendly, value); }
            get { return _familyfriendly; }
        }

        /// <summary>
        /// This is an int id with 0 as its start value, and this class does not define what each id
        /// stands for.
        /// </summary>
        [DataMember]
        public int difficulttypid
        {
            set { SetProperty<int>(ref _difficulttypid, value); }
            get { return _difficulttypid; }
        }


        [DataMember]
        public bool kinderwagentauglich
        {
            set { SetProperty<bool>(ref _kinderwagentauglich, value); }
            get { return _kinderwagentauglich; }
        }

        [DataMember]
        public bool wildwasser
        {
            set { SetProperty<bool>(ref _wildwasser, value); }
            get { return _wildwasser; }
        }

        [DataMember]
        public bool hindernisse
        {
            set { SetProperty<bool>(ref _hindernisse, value); }
            get { return _hindernisse; }
        }

        [DataMember]
        public bool ladestation
        {
            set { SetProperty<bool>(ref _ladestation, value); }
            get { return _ladestation; }
        }

        [DataMember]
        public bool beschilderung
        {
            set { SetProperty<bool>(ref _beschilderung, value); }
            get { return _beschilderung; }
        }

        [DataMember]
        public bool gefahren
        {
            set { SetProperty<bool>(ref _gefahren, value); }
            get { return _gefahren; }
        }

        [DataMember]
        public bool geraeumt
        {
            set { SetProperty<bool>(ref _geraeumt, value); }
            get { return _geraeumt; }
        }

        [DataMember]
        public string bootstype
        {
            set { SetProperty<string>(ref _bootstype, value); }
            get { return _bootstype; }
        }

        /// <summary>
        /// Coordinates travel as strings, and latitude and longitude below derive their numbers
        /// from these through doubleFromString.
        /// </summary>
        [DataMember]
        public string lat
        {
            set { SetProperty<string>(ref _lat, value); }
            get { return _lat; }
        }

        [DataMember]
        public string lng
        {
            set { SetProperty<string>(ref _lng, value); }
            get { return _lng; }
        }


        [DataMember]
        public string strasse
        {
            set { SetProperty<string>(ref _strasse, value); }
            get { return _strasse; }
        }

        [DataMember]
        public string hnr
        {
            set { SetProperty<string>(ref _hnr, value); }
            get { return _hnr; }
        }

        [DataMember]
        public string plz
        {
            set { SetProperty<string>(ref _plz, value); }
            get { return _plz; }
        }


        [DataMember]
        public string ort
        {
            set { SetProperty<string>(ref _ort, value); }
            get { return _ort; }
        }

        [DataMember]
        public string anstieg
        {
            set { SetProperty<string>(ref _anstieg, value); }
            get { return _anstieg; }
        }

        [DataMember]
        public int punkte
        {
            set { SetProperty<int>(ref _punkte, value); }
            get { return _punkte; }
        }

        [DataMember]
        public string mapicon
        {
            set { SetProperty<string>(ref _mapicon, value); }
            get { return _mapicon; }
        }

        [DataMember]
        public string mapicondesc
        {
            set { SetProperty<string>(ref _mapicondesc, value); }
            get { return _mapicondesc; }
        }

        /// <summary>
        /// The setter hands the list reference to SetProperty like every other property here, so
        /// the item holds whatever list the caller supplies.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<jsonRating> ratings
        {
            set { SetProperty<System.Collections.Generic.List<jsonRating>>(ref _ratings, value); }
            get { return _ratings; }
        }

        [DataMember]
        public System.Collections.Generic.List<jsonElevation> elevationData
        {
            set { SetProperty<System.Collections.Generic.List<jsonElevation>>(ref _elevationData, value); }
            get { return _elevationData; }
        }

        [DataMember]
        public int schnitzeljagdtyp
        {
            set { SetProperty<int>(ref _schnitzeljagdtyp, value); }
            get { return _schnitzeljagdtyp; }
        }

        [DataMember]
        public bool randomStartPoi
        {
            set { SetProperty<bool>(ref _randomStartPoi, value); }
            get { return _randomStartPoi; }
        }

        [DataMember]
        public bool schnitzeljagdneustarterlaubt
        {
            set { SetProperty<bool>(ref _schnitzeljagdneustarterlaubt, value); }
            get { return _schnitzeljagdneustarterlaubt; }
        }

        /// <summary>
        /// This is serialized under the key 'pois' while its backing field is named _poiList, and
        /// both names refer to the same list.
        /// </summary>
        [DataMember]
        public List<jsonPoiListItem> pois
        {
            set { SetProperty<List<jsonPoiListItem>>(ref _poiList, value); }
            get { return _poiList; }
        }




        /// <summary>
        /// This is not a [DataMember], so it is never serialized. Each read parses lng again
        /// through the base class's doubleFromString with no cached value, so a new lng string
        /// shows up here at once.
        /// </summary>
        public double longitude
        {
            get
            {
                return this.doubleFromString(this.lng);
            }
        }
        /// <summary>
        /// Same derivation as longitude, taken from lat instead of lng.
        /// </summary>
        public double latitude
        {
            get
            {
                return this.doubleFromString(this.lat);
            }
        }


        /// <summary>
        /// Strings start as string.Empty rather than null when the object is built in code, so a
        /// fresh item shows empty text and not null.
        /// </summary>
        private string _bez = string.Empty;
        private string _destination = string.Empty;
        private string _text = string.Empty;
        private string _polygon = string.Empty;
        private string _web = string.Empty;
        private string _startort = string.Empty;
        private string _length = string.Empty;
        private string _time = string.Empty;
        private string _highest = string.Empty;
        private string _lowest = string.Empty;
        /// <summary>
        /// From here on many backing fields are public. Assigning one directly stores the value
        /// without the SetProperty call that the property setters make.
        /// </summary>
        public string _anstieg = string.Empty;

        public int _wildpaths = 0;
        public int _garvalpaths = 0;
        public int _asphaltpahts = 0;
        public bool _familyfriendly = false;
        public int _difficulttypid = 0;

        public bool _kinderwagentauglich = false;
        public bool _wildwasser = false;
        public bool _hindernisse = false;
        public bool _ladestation = false;
        public bool _beschilderung = false;
        public bool _gefahren = false;
        public bool _geraeumt = false;

        public string _bootstype = string.Empty;

        public string _lat = string.Empty;
        public string _lng = string.Empty;

        public string _strasse = string.Empty;
        public string _hnr = string.Empty;
        public string _plz = string.Empty;
        public string _ort = string.Empty;

        private string _mapicon = string.Empty;
        private string _mapicondesc = string.Empty;

        public int _punkte = 0;

        /// <summary>
        /// The three list fields have no initializer, so they stay null until a list is assigned.
        /// </summary>
        private System.Collections.Generic.List<jsonRating> _ratings;

        private System.Collections.Generic.List<jsonElevation> _elevationData;

        /// <summary>
        /// This field has no initializer, but an int defaults to 0, the same start value the other
        /// int fields spell out.
        /// </summary>
        private int _schnitzeljagdtyp;

        public bool _randomStartPoi = false;

        public bool _schnitzeljagdneustarterlaubt = false;

        public System.Collections.Generic.List<jsonPoiListItem> _poiList;
    }
}
