/*
 * Holds an elevation result from JSON: the elevation and resolution as strings, plus a location
 * object. iElevation and dResolution parse those strings on every read through the base class
 * helpers. For example, elevation "1234.7" gives 1234, and an empty resolution gives NaN.
 */
namespace zentero.data.json
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonElevation : jsonDataItem
    {
        private string _elevation = string.Empty;
        [DataMember]
        public string elevation
        {
            get { return _elevation; }
            set { SetProperty(ref _elevation, value); }
        }

        /// <summary>
        /// No initial value, so location is null until the JSON or code sets it.
        /// </summary>
        private jsonLocation _location;
        [DataMember]
        public jsonLocation location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }

        private string _resolution = string.Empty;
        [DataMember]
        public string resolution
        {
            get { return _resolution; }
            set { SetProperty(ref _resolution, value); }
        }

        public double dResolution
        {
            get { return doubleFromString(resolution); }
        }
        public int iElevation
        {
            get { return intFromString(elevation); }
        }
    }
}
