/*
 * Holds one sprechzeiten block with its header texts and a list of json.Personal entries, filled
 * from a json.jsonsprechzeiten. headerzeiten is the title, and there is no subtitle or image. Any
 * other source type makes loadJsonData return false without changes.
 */
using System.Collections.Generic;
using SQLite;

namespace zentero.data.sql
{
    public class sprechzeitenItem : itemBase
    {
        private string _zeiten;
        private string _headerzeiten;
        private List<json.Personal> _personen;
        private string _sprechtageheader;

        public string zeiten { get {return _zeiten; } set { SetProperty(ref _zeiten, value); } }
        public string headerzeiten { get {return _headerzeiten; } set { SetProperty(ref _headerzeiten, value); } }
        /// <summary>
        /// loadJsonData passes js.personen to this setter. Later adds or removals inside the list
        /// go through no setter, so only assigning a new list reaches SetProperty.
        /// </summary>
        public List<json.Personal> personen { get {return _personen; } set { SetProperty(ref _personen, value); } }
        public string sprechtageheader { get {return _sprechtageheader; } set { SetProperty(ref _sprechtageheader, value); } }

        protected override string getTitle()
        {
            return headerzeiten;
        }
        protected override string getSubTitle()
        {
            return null;
        }
        protected override string getImage()
        {
            return null;
        }

        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is json.jsonsprechzeiten)
            {
                json.jsonsprechzeiten js = source as json.jsonsprechzeiten;
                this.zeiten = js.zeiten;
                this.headerzeiten = js.headerzeiten;
                this.personen = js.personen;
                this.sprechtageheader = js.sprechtageheader;
                return true;
            }
            return false;
        }
    }
}
