/*
 * Maps a jsonTypoListItem to a name and a Reihung number, both set through SetProperty. The name
 * is the title, and there is no subtitle or image.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class typoItem : itemBase
    {
        #region Properties

        private string _Bez;

        public string Bez
        {
            get => _Bez;
            set => SetProperty(ref _Bez, value);
        }

        private int _Reihung;

        /// <summary>
        /// Copied unchanged from the JSON reihung value; nothing in this class sorts by it.
        /// </summary>
        public int Reihung
        {
            get => _Reihung;
            set => SetProperty(ref _Reihung, value);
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
        /// Non-matching JSON types return false without changing either property.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonTypoListItem)
            {
                jsonTypoListItem typ = (source as jsonTypoListItem);
                Bez = typ.bez;
                Reihung = typ.reihung;

                return true;
            }

            return false;
        }
    }
}
