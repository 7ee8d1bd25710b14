/*
 * Holds one sprengelItem as a bindable entry: loadJsonData copies its name and onr from a
 * jsonSprengelListItem, while WahlOnr is not read from JSON and is set afterwards by wahlItem when
 * it builds its Sprengeln list.
 */
using System;

using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class sprengelItem : itemBase
    {
        public sprengelItem()
        {
        }

        private String _Bezeichnung;
        public String Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        /// <summary>
        /// Number of the owning wahlItem. It stays 0 unless the parent assigns it after loading.
        /// </summary>
        private int _WahlOnr;
        public int WahlOnr
        {
            get { return _WahlOnr; }
            set { SetProperty(ref _WahlOnr, value); }
        }

        protected override String getTitle()
        {
            return Bezeichnung;
        }

        protected override String getSubTitle()
        {
            return null;
        }

        protected override String getImage()
        {
            return null;
        }

        /// <summary>
        /// Returns false and changes nothing when source is any other type.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonSprengelListItem)
            {
                jsonSprengelListItem jsonItem = source as jsonSprengelListItem;
                Bezeichnung = jsonItem.bez;
                onr = jsonItem.onr;
                return true;
            }
            return false;
        }

    }
}
