/*
 * Represents a not-available notice. loadJsonData copies bez and text from a jsonNotAvailable and
 * returns false for any other source. Bezeichnung serves as the title, with no subtitle or image.
 */
using System;
using zentero.data.json;

namespace zentero.data.sql
{
    public class notAvailable : itemBase
    {
        private string _Bezeichnung;
        private string _Text;

        public string Bezeichnung { get => _Bezeichnung; set => SetProperty(ref _Bezeichnung, value); }
        /// <summary>
        /// Text is stored but not exposed through any itemBase override.
        /// </summary>
        public string Text { get => _Text; set => SetProperty(ref _Text, value); }

        #region interface implementation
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
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonNotAvailable)
            {
                var notAvailable = source as jsonNotAvailable;
                this.Bezeichnung = notAvailable.bez;
                this.Text = notAvailable.text;

                return true;
            }
            return false;
        }
        #endregion
    }
}
