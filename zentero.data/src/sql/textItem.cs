/*
 * Wraps a single text string copied from a jsonTextListItem. It supplies no title, subtitle or
 * image. For any other JSON type loadJsonData returns false and Text keeps its previous value.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class textItem : itemBase
    {
        #region Properties

        private string _Text;

        public string Text
        {
            get => _Text;
            set => SetProperty(ref _Text, value);
        }

        #endregion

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

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if(source is jsonTextListItem)
            {
                jsonTextListItem text = (source as jsonTextListItem);
                Text = text.text;

                return true;
            }

            return false;
        }
    }
}
