/*
 * Represents one file entry taken from a jsonDateiListItem. loadJsonData copies the name, date,
 * extension, file reference, file label and size one-to-one, and the title is the name, with no
 * subtitle or image. Date and size stay strings exactly as delivered, so no parsing or formatting
 * happens in this class.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class dateiItem : itemBase
    {
        #region Fields
        private string _bez;
        /// <summary>
        /// Kept as text; nothing in this class parses or validates it.
        /// </summary>
        private string _datum;
        private string _fileextenstion;
        private string _datei;
        private string _dateibez;
        private string _dateisize;
        #endregion

        #region Properties
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        public string datum
        {
            get { return _datum; }
            set { SetProperty(ref _datum, value); }
        }

        public string fileextenstion
        {
            get { return _fileextenstion; }
            set { SetProperty(ref _fileextenstion, value); }
        }

        public string datei
        {
            get { return _datei; }
            set { SetProperty(ref _datei, value); }
        }

        public string dateibez
        {
            get { return _dateibez; }
            set { SetProperty(ref _dateibez, value); }
        }

        public string dateisize
        {
            get { return _dateisize; }
            set { SetProperty(ref _dateisize, value); }
        }


        #endregion

        #region Methods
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
            return null;
        }


        /// <summary>
        /// Any source that is not a jsonDateiListItem returns false and leaves all fields as they
        /// were. The property names match the JSON field names, including the spelling of
        /// fileextenstion.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonDateiListItem)
            {
                jsonDateiListItem jsonItem = source as jsonDateiListItem;
                bez = jsonItem.bez;
                datum = jsonItem.datum;
                fileextenstion = jsonItem.fileextenstion;
                datei = jsonItem.datei;
                dateibez = jsonItem.dateibez;
                dateisize = jsonItem.dateisize;
                return true;
            }
            else
                return false;
        }
        #endregion

    }
}
