/*
 * Represents a theme category mapped from a jsonThemaKatListItem: a name, a category id, a colour
 * string, an icon and a nested list of themaListListItem entries. Loading copies the scalars, then
 * builds each nested entry with this item's Gnr and the same jsonIsList flag this call received.
 * The title comes from bez and the image from icon.
 */
using zentero.data.json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class themaKatListItem : itemBase
    {
        #region Properties

        private string _bez;

        public string bez
        {
            get => _bez;
            set => SetProperty(ref _bez, value);
        }

        private string _katid;

        public string katid
        {
            get => _katid;
            set => SetProperty(ref _katid, value);
        }

        private string _color;

        public string color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        private string _icon;

        public string icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        /// <summary>
        /// Computed from the color string through getColor on every read, with no backing field, so
        /// after color changes the next read reflects it.
        /// </summary>
        public Color Farbe
        {
            get => getColor(color);
        }

        private List<themaListListItem> _items;

        /// <summary>
        /// Unlike the string properties, items is assigned directly rather than through
        /// SetProperty.
        /// </summary>
        public List<themaListListItem> items
        {
            get => _items;
            set => _items = value;
        }
        /// <summary>
        /// Always false for a category.
        /// </summary>
        public bool HasRatings
        {
            get => false;
        }

        #endregion

        protected override string getTitle()
        {
            return bez;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return icon;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonThemaKatListItem)
            {
                jsonThemaKatListItem thema = (source as jsonThemaKatListItem);
                bez = thema.bez;
                katid = thema.katid;
                color = thema.color;
                icon = thema.icon;

                // Reset first, so a reload whose JSON items are null or empty leaves null rather
                // than the previous list.
                items = null;
                if(thema.items != null && thema.items.Count > 0)
                {
                    items = new List<themaListListItem>();
                    foreach (var item in thema.items)
                    {
                        themaListListItem i = new themaListListItem();
                        i.loadFromJson(Gnr, jsonIsList, item);
                        items.Add(i);
                    }
                }

                return true;
            }

            return false;
        }
    }
}
