/*
 * Holds a bez label and a list of fotoinfoItem children built from a jsonGemeindeFotos, with bez
 * as title and no subtitle or image.
 */
using System.Collections.Generic;
using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class gemeindefotoItem : itemBase
    {
        string _bez;
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
        List<fotoinfoItem> _fotos;
        public List<fotoinfoItem> fotos { get { return _fotos; } set { SetProperty(ref _fotos, value); } }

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
            return null;
        }
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGemeindeFotos)
            {
                jsonGemeindeFotos jitem = source as jsonGemeindeFotos;
                bez = jitem.bez;
                // When fotos is null or empty in the source, the fotos property is not touched, so
                // it keeps the list from any earlier load or stays null.
                if (jitem.fotos != null && jitem.fotos.Count > 0)
                {
                    fotos = new List<fotoinfoItem>();
                    foreach (var f in jitem.fotos)
                    {
                        fotoinfoItem item = new fotoinfoItem();
                        // Each child gets this item's Gnr and the same jsonIsList flag the parent
                        // received.
                        item.loadFromJson(Gnr, jsonIsList, f);
                        fotos.Add(item);
                    }
                }
                return true;
            }
            return false;
        }
    }
}
