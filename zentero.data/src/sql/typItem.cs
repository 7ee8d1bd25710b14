/*
 * Maps a type id and a name from a jsonTyp. The name is the title; subtitle and image are null.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class typItem : itemBase
    {
        #region Properties

        private int _TypId;

        public int TypId
        {
            get => _TypId;
            set => SetProperty(ref _TypId, value);
        }

        private string _Bez;

        public string Bez
        {
            get => _Bez;
            set => SetProperty(ref _Bez, value);
        }

        #endregion

        protected override string getTitle()
        {
            return Bez;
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
        /// Returns true only when source is a jsonTyp. Otherwise nothing is copied, and false tells
        /// the caller the mapping did not apply.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if(source is jsonTyp)
            {
                jsonTyp typ = (source as jsonTyp);
                TypId = typ.typid;
                Bez = typ.bez;

                return true;   
            }

            return false;
        }
    }
}
