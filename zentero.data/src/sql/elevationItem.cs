/*
 * Carries an elevation result from a jsonElevation: an integer elevation, a resolution and an
 * optional nested location, which is built as its own locationItem. Title, subtitle and image are
 * all null, so the item supplies no list text.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class elevationItem : itemBase
    {

        #region Fields
        private int _Elevation;
        private locationItem _Location;
        private double _Resolution;
        #endregion


        #region Properties
        public int Elevation
        {
            get { return _Elevation; }
            set { SetProperty(ref _Elevation, value); }
        }
        public locationItem Location
        {
            get { return _Location; }
            // Unlike the other setters, this one writes the field directly instead of going
            // through SetProperty.
            set { _Location = value; }
        }
        public double Resolution
        {
            get { return _Resolution; }
            set { SetProperty(ref _Resolution, value); }
        }
        #endregion

        #region Methods
        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return null;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonElevation)
            {
                var jsonItem = source as jsonElevation;

                Elevation = jsonItem.iElevation;
                Resolution = jsonItem.dResolution;
                // Cleared first, so that a source without a location does not keep one from an
                // earlier load. The nested item receives this item's Gnr and the same jsonIsList
                // flag.
                Location = null;
                if (jsonItem.location != null)
                {
                    var location = new locationItem();
                    location.loadFromJson(Gnr, jsonIsList, jsonItem.location);
                    Location = location;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

    }
}
