/*
 * Holds a user's point balance loaded from a jsonBonusUserInfo record, and any other source type
 * makes loadJsonData return false with Punkte unchanged.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class bonusUserInfoItem : itemBase
    {
        private decimal _Punkte;

        public decimal Punkte { get { return _Punkte; } set { SetProperty(ref _Punkte, value); } }

        protected override string getTitle()
        {
            // A balance of zero or less yields an empty title rather than "0".
            return Punkte > 0 ? Punkte.ToString() : "";
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return null;
        }

        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is jsonBonusUserInfo)
            {
                jsonBonusUserInfo pd = source as jsonBonusUserInfo;
                this.Punkte = pd.punkte;
                return true;
            }
            return false;
        }
    }
}
