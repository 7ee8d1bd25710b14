/*
 * Represents one item read from a jsonPushListItem, identified by the Guid kachelGid and ordered
 * by position. Its title comes from the JSON icontext field, stored in bez. standardTypoOnr and
 * gruppenName are never filled by loadJsonData, and standardTypoOnr is also excluded from the
 * sqlite-net mapping.
 */
using SQLite;
using System;

namespace zentero.data.sql
{
    public class pushItem : itemBase
    {
        //-------------------------------------------------------------------------
        private Guid _kachelGid;
        /// <summary>
        /// Guid.Empty until loadJsonData copies kachelgid.
        /// </summary>
        public Guid kachelGid { get { return _kachelGid; } set { SetProperty(ref _kachelGid, value); } }
        //-------------------------------------------------------------------------
        private string _bez;
        public string bez { get {return _bez;} set {SetProperty(ref _bez,value);} }
        //-------------------------------------------------------------------------
        private int _funktiontypid;
        public int funktiontypid { get {return _funktiontypid;} set {SetProperty(ref _funktiontypid,value);} }
        //-------------------------------------------------------------------------
        private int _position;
        public int position { get { return _position; } set { SetProperty(ref _position, value); } }
        //-------------------------------------------------------------------------

        [Ignore]
        public int standardTypoOnr { get; set; }


        /// <summary>
        /// Only set from outside; loadJsonData leaves it unchanged.
        /// </summary>
        private string _gruppenName;
        public string gruppenName { get { return _gruppenName; } set { SetProperty(ref _gruppenName, value); } }

        //-------------------------------------------------------------------------
        protected override string getTitle()
        {
            return this.bez;
        }
        //-------------------------------------------------------------------------
        protected override string getSubTitle()
        {
            return null;
        }
        //-------------------------------------------------------------------------
        protected override string getImage()
        {
            return null;
        }
        //-------------------------------------------------------------------------
        protected override bool loadJsonData(bool jsonIsList,zentero.data.json.jsonDataItem source)
        {
            if (source is zentero.data.json.jsonPushListItem)
            {
                zentero.data.json.jsonPushListItem item = source as zentero.data.json.jsonPushListItem;
                // The JSON icontext, not a field named bez, becomes the title.
                this.bez = item.icontext;
                this.funktiontypid = item.funktiontypid;
                this.position = item.position;
                this.kachelGid = item.kachelgid;
                return true;
            }
            return false;

        }
    }
}
