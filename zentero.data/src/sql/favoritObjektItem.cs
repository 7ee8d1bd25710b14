/*
 * Represents a favorite object from a jsonFavoritObjekt. The name is copied, and the objekttyp
 * string is translated into a numeric function type id by getFunktionTypid. Only the name is
 * shown, as title.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class favoritObjektItem : itemBase
    {
        #region Fields
        private string _Bezeichnung;
        #endregion

        #region Externe Felder
        /// <summary>
        /// Public field, so code that writes it directly skips the SetProperty call in the
        /// Funktiontypid setter.
        /// </summary>
        public int _Funktiontypid;
        #endregion

        #region Properties
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public int Funktiontypid
        {
            get { return _Funktiontypid; }
            set { SetProperty(ref _Funktiontypid, value); }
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

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFavoritObjekt)
            {
                jsonFavoritObjekt jsonItem = source as jsonFavoritObjekt;
                Bezeichnung = jsonItem.bez;
                Funktiontypid = getFunktionTypid(jsonItem.objekttyp);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Matches exactly three type strings, case-sensitively. Null, empty or any other string
        /// gives 0; for example, "BONUS_COUPON" yields 193 while "bonus_coupon" yields 0.
        /// </summary>
        private int getFunktionTypid(string objekttyp)
        {
            if (string.IsNullOrEmpty(objekttyp))
                return 0;

            switch (objekttyp)
            {
                case "BONUS_COUPON":
                    return 193;

                case "BONUS_STEMPELPASS":
                    return 210;

                case "GELBESEITE":
                    return 194;

                default:
                    return 0;
            }
        }
        #endregion

    }
}
