/*
 * Represents one type entry from a jsonFundamtTyp: its type id, its name and its vorgaengertypid
 * value. Only the name is shown, as title.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class fundamtFilterItem : itemBase
    {
        #region Fields
        private int _TypId;
        private string _Bezeichnung;
        private int _VorgaengerId;
        #endregion

        #region Properties
        public int TypId
        {
            get { return _TypId; }
            set { SetProperty(ref _TypId, value); }
        }

        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public int VorgaengerId
        {
            get { return _VorgaengerId; }
            set { SetProperty(ref _VorgaengerId, value); }
        }
        #endregion

        #region Methods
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
        /// Copies typid, bez and vorgaengertypid unchanged; other source types return false.
        /// fundamtItem.loadTypen builds the same three values directly, without calling this
        /// method.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFundamtTyp)
            {
                jsonFundamtTyp jsonItem = source as jsonFundamtTyp;
                TypId = jsonItem.typid;
                Bezeichnung = jsonItem.bez;
                VorgaengerId = jsonItem.vorgaengertypid;
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
