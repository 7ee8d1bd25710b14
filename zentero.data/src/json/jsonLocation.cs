/*
 * Stores lat and lng as strings under explicit keys and exposes latitude and longitude as doubles
 * from doubleFromString, computed again on every read. The computed values are not DataMembers, so
 * they are never serialized.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonLocation : jsonDataItem {
        private String _lat = String.Empty;
        private String _lng = String.Empty;

        [DataMember (Name = "lat")]
        public String lat {
            get => _lat;
            set => SetProperty (ref _lat, value);
        }

        [DataMember (Name = "lng")]
        public String lng {
            get => _lng;
            set => SetProperty (ref _lng, value);
        }

        public Double longitude => doubleFromString (lng);
        public Double latitude => doubleFromString (lat);
    }
}
