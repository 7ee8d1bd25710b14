/*
 * Holds a single Time string as an itemBase entry with no title, subtitle or image. It never loads
 * from JSON, so Time only changes through direct assignment.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class kioskSettingsItem : itemBase
    {

        #region Properties

        private string _Time;

        public string Time { get { return _Time; } set { SetProperty(ref _Time, value); } }

        #endregion // Properties

        #region Abstract Method Implementations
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

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        /// <summary>
        /// Returns false for every source, so loading never fills this item.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            return false;
        }
        #endregion // Referenced Methods




    }
}
