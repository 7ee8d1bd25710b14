/*
 * Holds a latitude and longitude pair copied from a jsonLocation, as an itemBase entry with no
 * title, subtitle or image.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class locationItem : itemBase
    {
        #region Properties

        private double _Latitude;
        public double Latitude { get { return _Latitude; } set { SetProperty(ref _Latitude, value); } }

        private double _Longitude;
        public double Longitude { get { return _Longitude; } set { SetProperty(ref _Longitude, value); } }
        
        #endregion // Properties


        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return null;
        }

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        /// <summary>
        /// Coordinates are copied unchanged without range checks, so values outside -90..90 or
        /// -180..180 pass through. Any other source returns false and leaves both values as they
        /// were, 0.0 on a new item. jsonIsList plays no part.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is zentero.data.json.jsonLocation)
            {

                zentero.data.json.jsonLocation item = source as zentero.data.json.jsonLocation;

                this.Latitude = item.latitude;
                this.Longitude = item.longitude;


                return true;
            }
            return false;
        }
        #endregion // Referenced Methods


    }
}
