/*
 * Describes one route entry in a list as a data contract: name, an int gnr, place name, polygon,
 * string coordinates and map icon data, plus an ordering key, the categories it belongs to and its
 * ratings. Each [DataMember] setter passes its backing field by reference to SetProperty. The
 * longitude and latitude getters are read-only, parse their numbers from lng and lat on every
 * read, and are not serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonRoutesListListItem : jsonDataItem
    {
        [DataMember]
        public string bez
        {
            set { SetProperty<string>(ref _bez, value); }
            get { return _bez; }
        }

        [DataMember]
        public int gnr
        {
            set { SetProperty<int>(ref _gnr, value); }
            get { return _gnr; }
        }

        [DataMember]
        public string ortname
        {
            set { SetProperty<string>(ref _ortname, value); }
            get { return _ortname; }
        }

        [DataMember]
        public string polygon
        {
            set { SetProperty<string>(ref _polygon, value); }
            get { return _polygon; }
        }

        /// <summary>
        /// The coordinate is kept as the received text, and latitude below gives the numeric form.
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
        /// Computed on each call through doubleFromString with no cached value. It has no
        /// [DataMember], so it never appears in the JSON.
        /// </summary>
        public double longitude
        {
            get
            {
                return this.doubleFromString(this.lng);
            }
        }
        public double latitude
        {
            get
            {
                return this.doubleFromString(this.lat);
            }
        }

        [DataMember]
        public int themaReihung
        {
            set { SetProperty<int>(ref _themaReihung, value); }
            get { return _themaReihung; }
        }


        /// <summary>
        /// Each entry is a jsonRoutesKatListItem, whose routes list holds this type again. The
        /// backing field starts as null.
        /// </summary>
        [DataMember]
        public List<jsonRoutesKatListItem> themen
        {
            set { SetProperty<List<jsonRoutesKatListItem>>(ref _themen, value); }
            get { return _themen; }
        }

        [DataMember]
        public List<jsonRating> ratings
        {
            set { SetProperty<List<jsonRating>>(ref _ratings, value); }
            get { return _ratings; }
        }

        private string _bez = string.Empty;
        /// <summary>
        /// These public fields are not data members, so writing them directly skips SetProperty.
        /// </summary>
        public string _ortname = string.Empty;
        private string _polygon = string.Empty;
        public string _lat = string.Empty;
        public string _lng = string.Empty;

        private string _mapicon = string.Empty;
        private string _mapicondesc = string.Empty;

        private int _gnr = 0;

        private int _themaReihung = 0;

        private List<jsonRoutesKatListItem> _themen;

        private List<jsonRating> _ratings;

    }
}
