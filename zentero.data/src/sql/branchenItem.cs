/*
 * Maps one jsonBranchenListItem to a list entry. loadJsonData copies the name, both identifiers
 * and the imenu value, and the base hooks show only the name as title, with no subtitle or image.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class branchenItem : itemBase
    {
        #region Fields
        private string _Bezeichnung;
        private string _BranchenId;
        private string _IMenu;
        private int _Id;
        #endregion


        #region Properties
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public string BranchenId
        {
            get { return _BranchenId; }
            set { SetProperty(ref _BranchenId, value); }
        }

        public string IMenu
        {
            get { return _IMenu; }
            set { SetProperty(ref _IMenu, value); }
        }

        public int Id
        {
            get { return _Id; }
            set { SetProperty(ref _Id, value); }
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
        /// Returns false without touching any property when the source is not a
        /// jsonBranchenListItem. BranchenId is kept as a string and Id as an int, copied from
        /// separate JSON fields.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonBranchenListItem)
            {
                jsonBranchenListItem jsonItem = source as jsonBranchenListItem;
                Bezeichnung = jsonItem.bez;
                BranchenId = jsonItem.branchenid;
                Id = jsonItem.id;
                IMenu = jsonItem.imenu;
                return true;
            }
            else
                return false;
        }
        #endregion

    }
}
