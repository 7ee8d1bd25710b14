/*
 * Describes one beacon entry as a data contract: a label, an instance id, an integer distance,
 * coordinates kept as strings, an external link and two integer ids. Setters route through the
 * base class's SetProperty. The read-only latitude and longitude properties parse lat and lng
 * through doubleFromString on every read and are not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonBeacon: jsonDataItem
    {
        private string _bez = string.Empty;
        private string _instanceId = string.Empty;
        /// <summary>
        /// The distance is an integer with no initializer, so it reads 0 until set; this class does
        /// not fix its unit.
        /// </summary>
        private int _distance;
        private string _lat = String.Empty;
        private string _lng = String.Empty;
        private string _externallink = string.Empty;
        /// <summary>
        /// Both ids default to 0, which cannot be told apart from a received value of 0.
        /// </summary>
        private int _typid = 0;
        private int _kachelid = 0;


        [DataMember]
        public string bez
        {
            get { return _bez; }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public string instanceId
        {
            get { return _instanceId; }
            set
            {
                SetProperty(ref _instanceId, value);
            }
        }

        [DataMember]
        public int distance
        {
            get { return _distance; }
            set
            {
                SetProperty(ref _distance, value);
            }
        }

        [DataMember]
        public string externallink
        {
            get { return _externallink; }
            set
            {
                SetProperty(ref _externallink, value);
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
        public int typid
        {
            get { return _typid; }
            set
            {
                SetProperty(ref _typid, value);
            }
        }

        [DataMember]
        public int kachelid
        {
            get { return _kachelid; }
            set
            {
                SetProperty(ref _kachelid, value);
            }
        }

        /// <summary>
        /// Derived from the lat string at each access; only lat and lng travel in the contract, so
        /// those are the values to update when the position changes.
        /// </summary>
        public double latitude
        {
            get { return doubleFromString(lat); }
        }
        public double longitude
        {
            get { return doubleFromString(lng); }
        }



    }

}
