/*
 * Holds one link entry, a label and a URL, copied from a jsonLinkListItem. The label is its title.
 * It supplies no subtitle or image, so the URL is reachable only through the Url property.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class linkItem : itemBase
    {

        #region Properties

        private string _Bezeichnung;
        private string _Url;

        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }

        public string Url { get { return _Url; } set { SetProperty(ref _Url, value); } }

  
        #endregion // Properties


        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return Bezeichnung;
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
        /// jsonIsList is ignored: list and detail JSON both map bez and url the same way. Any other
        /// source type returns false with nothing changed.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {

            if (source is zentero.data.json.jsonLinkListItem)
            {

                zentero.data.json.jsonLinkListItem item = source as zentero.data.json.jsonLinkListItem;

                Bezeichnung = item.bez;
                Url = item.url;


                return true;
            }
            return false;
        }
        #endregion // Referenced Methods




    }
}
