/*
 * Holds one entry loaded from a jsonLebenslageListItem: a title, a text and an icon. The icon
 * serves as its image, and it has no subtitle. Which JSON field becomes the title depends on
 * whether the source came from a list or a detail response.
 */
using zentero.data.json;
using Newtonsoft.Json;
using SQLite;

namespace zentero.data.sql
{
    public class lebenlageItem : itemBase
    {
        #region Properties

        private string _bez;
        private string _text;

        private string _icon;

        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

        public string text { get { return _text; } set { SetProperty(ref _text, value); } }

        public string icon { get { return _icon; } set { SetProperty(ref _icon, value); } }



        #endregion // Properties


        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return bez;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return icon;
        }

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        /// <summary>
        /// Returns false and changes nothing when source is any other type.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is zentero.data.json.jsonLebenslageListItem)
            {

                zentero.data.json.jsonLebenslageListItem item = source as zentero.data.json.jsonLebenslageListItem;

                // List JSON supplies the title in bez, detail JSON in titel. text and icon are
                // copied the same way in both cases.
                if (jsonIsList)
                {
                    bez = item.bez;
                }
                else { bez = item.titel; }
                
                text = item.text;
 
                icon = item.icon;



                return true;
            }
            return false;
        }
        #endregion // Referenced Methods


    }
}
