/*
 * Holds one ordering rule of a menu group: a guest typo number, an age group typo number and an
 * order value. It is filled either from a TypoReihungItem by loadJsonData, or by
 * menuGroup.TypoReihungList while parsing the '#'-separated TypoReihung string. It supplies no
 * title, subtitle or image.
 */
using zentero.data.json;
using Newtonsoft.Json;
using SQLite;

namespace zentero.data.sql
{
    public class menuGroupTypo : itemBase
    {
        #region Properties

        private int _GuestTypoOnr;
        public int GuestTypoOnr { get { return _GuestTypoOnr; } set { SetProperty(ref _GuestTypoOnr, value); } }

        private int _AgeGroupTypoOnr;
        public int AgeGroupTypoOnr { get { return _AgeGroupTypoOnr; } set { SetProperty(ref _AgeGroupTypoOnr, value); } }

        private int _Reihung;
        public int Reihung { get { return _Reihung; } set { SetProperty(ref _Reihung, value); } }

        #endregion // Properties


        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return null;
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
        /// Copies the three integers unchanged, and jsonIsList plays no part. Any other source type
        /// returns false with nothing changed, leaving the values at 0 on a new item.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is zentero.data.json.jsonGmdKonfig.TypoReihungItem)
            {

                zentero.data.json.jsonGmdKonfig.TypoReihungItem item = source as zentero.data.json.jsonGmdKonfig.TypoReihungItem;

                this.GuestTypoOnr = item.guesttypoonr;
                this.AgeGroupTypoOnr = item.agegrouptypoonr;
                this.Reihung = item.reihung;


                return true;
            }
            return false;
        }
        #endregion // Referenced Methods
    }
}
