using zentero.data.json;

namespace zentero.data.sql
{
    public class fotoinfoItem : itemBase
    {
        #region Fields
        private string _bez;
        private string _copyright;
        private string _quelle;
        private string _foto;
        private string _altbez;
        #endregion

        #region Properties
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        public string copyright
        {
            get { return _copyright; }
            set { SetProperty(ref _copyright, value); }
        }

        public string quelle
        {
            get { return _quelle; }
            set { SetProperty(ref _quelle, value); }
        }

        public string foto
        {
            get { return _foto; }
            set { SetProperty(ref _foto, value); }
        }

        public string altbez
        {
            get { return _altbez; }
            set { SetProperty(ref _altbez, value); }
        }
        #endregion

        #region Methods
        protected override string getTitle()
        {
            return copyright;
        }

        protected override string getSubTitle()
        {
            return quelle;
        }

        protected override string getImage()
        {
            return foto;
        }

        /// <summary>
        /// Null and empty both yield "", so callers get a non-null string; any other value is
        /// returned as it is.
        /// </summary>
        protected string getAltText()
        {
            if (string.IsNullOrEmpty(altbez))
                return "";
            else return altbez;
        }



        /// <summary>
        /// Copies all five fields one-to-one when the source is a jsonFotoInfo; otherwise returns
        /// false.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFotoInfo)
            {
                jsonFotoInfo jsonItem = source as jsonFotoInfo;
                bez = jsonItem.bez;
                copyright = jsonItem.copyright;
                quelle = jsonItem.quelle;
                foto = jsonItem.foto;
                altbez = jsonItem.altbez;
                return true;
            }
            else
                return false;
        }
        #endregion

    }
}
