/*
 * Holds an entry with a name, a text and a HasApp flag, shown with the name as title and the full
 * text as subtitle.
 */
using zentero.data.json;
using System;

namespace zentero.data.sql
{
    public class datenschutzItem : itemBase
    {
        #region Fields
        private String _Bezeichnung;
        private String _Text;
        private Boolean _HasApp;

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

        public Boolean HasApp
        {
            get { return _HasApp; }
            set { SetProperty(ref _HasApp, value); }
        }

        #endregion

        #region Methods
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            return Text;
        }

        protected override string getImage()
        {
            return null;
        }


        /// <summary>
        /// Always returns false without reading the source, so no JSON type fills this item; its
        /// properties can only be set directly.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            return false;
        }
        #endregion

    }
}
