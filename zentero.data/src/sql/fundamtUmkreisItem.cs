/*
 * Maps a json.jsonFundamtUmkreis record onto a list item whose title is its Bezeichnung and which
 * has no subtitle or image. loadJsonData copies typid and bez through the property setters and
 * returns true. A source of any other type leaves the item unchanged and returns false.
 */
namespace zentero.data.sql
{
    public class fundamtUmkreisItem : itemBase
    {
        /// <summary>
        /// Stays 0 until a matching source has been loaded.
        /// </summary>
        private int    _TypId       = 0;
        private string _Bezeichnung;

        public int TypId
        {
            set { SetProperty(ref _TypId, value); }
            get { return _TypId; }
        }
        
        public string Bezeichnung
        {
            set { SetProperty(ref _Bezeichnung, value); }
            get { return _Bezeichnung; }
        }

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

        /// <summary>
        /// The jsonIsList flag is not read here, so list and single sources are handled the same
        /// way.
        /// </summary>
        protected override bool loadJsonData( bool jsonIsList, json.jsonDataItem source )
        {
            if (source is json.jsonFundamtUmkreis)
            {
                json.jsonFundamtUmkreis item = source as json.jsonFundamtUmkreis;

                TypId = item.typid;
                Bezeichnung = item.bez;

                return true;
            }
            return false;
        }
    }
}
