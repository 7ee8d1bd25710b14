/*
 * Represents one entry loaded from a jsonFaqListItem. Bezeichnung becomes the title, and Text is
 * stored but not returned as subtitle or image.
 */
using zentero.data.json;
using System;

namespace zentero.data.sql
{
    public class faqItem : itemBase
    {
        #region Fields
        private String _Bezeichnung;
        private String _Text;
        #endregion

        #region Properties
        public String Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public String Text
        {
            get { return _Text; }
            set { SetProperty(ref _Text, value); }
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
        /// Copies bez and text when the source is a jsonFaqListItem; any other type returns false
        /// and changes nothing.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFaqListItem)
            {
                jsonFaqListItem jsonItem = source as jsonFaqListItem;
                Bezeichnung = jsonItem.bez;
                Text = jsonItem.text;
                return true;
            }
            else
                return false;
        }
        #endregion

    }
}
