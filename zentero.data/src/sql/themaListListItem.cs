/*
 * Groups the routes and points of interest for one theme, mapped from a jsonThemaListListItem.
 * Each nested JSON entry becomes a routesListListItem or a poiItem, loaded with this item's Gnr
 * and the jsonIsList flag received. Both lists are set directly, without SetProperty. There is no
 * title, subtitle or image, and HasRatings is always false.
 */
using zentero.data.json;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class themaListListItem : itemBase
    {
        #region Properties
        private List<routesListListItem> _Routes;

        public List<routesListListItem> Routes
        {
            get => _Routes;
            set => _Routes = value;
        }

        private List<poiItem> _Pois;

        public List<poiItem> Pois
        {
            get => _Pois;
            set => _Pois = value;
        }
        public bool HasRatings
        {
            get => false;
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
            if (source is jsonThemaListListItem)
            {
                jsonThemaListListItem thema = (source as jsonThemaListListItem);

                // Routes and Pois are each reset to null first, and a null or empty JSON list
                // leaves them null. So a theme with only pois ends with Routes null and a
                // non-empty Pois.
                Routes = null;
                if (thema.routes != null && thema.routes.Count > 0)
                {
                    Routes = new List<routesListListItem>();
                    foreach (var item in thema.routes)
                    {
                        routesListListItem i = new routesListListItem();
                        i.loadFromJson(Gnr, jsonIsList, item);
                        Routes.Add(i);
                    }
                }

                Pois = null;
                if (thema.pois != null && thema.pois.Count > 0)
                {
                    Pois = new List<poiItem>();
                    foreach (var item in thema.pois)
                    {
                        poiItem i = new poiItem();
                        i.loadFromJson(Gnr, jsonIsList, item);
                        Pois.Add(i);
                    }
                }

                return true;
            }

            // Other JSON types return false and leave both lists untouched.
            return false;
        }
    }
}
