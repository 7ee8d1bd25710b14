/*
 * Maps a jsonZustaendigkeitObjectListItem onto an itemBase entry holding a label, a numeric TypId,
 * and an ObjektLink and ObjektTyp pair. getObjektlinkUrl passes that pair to the inherited
 * buildObjektlinkUrl. zustaendigkeitItem creates one of these for each flattened objekt entry.
 */
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class zustaendigkeitObjectItem : itemBase
    {
        #region property
        private string _Bezeichnung;
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty<string>(ref _Bezeichnung, value); }
        }
        private int _TypId;
        public int TypId
        {
            get { return _TypId; }
            set { SetProperty<int>(ref _TypId, value); }
        }
        private int _ObjektLink;
        public int ObjektLink
        {
            get { return _ObjektLink; }
            set { SetProperty<int>(ref _ObjektLink, value); }
        }
        private string _ObjektTyp;
        public string ObjektTyp
        {
            get { return _ObjektTyp; }
            set { SetProperty<string>(ref _ObjektTyp, value); }
        }



        #endregion
        #region base member
        public override string getObjektlinkUrl()
        {
            return buildObjektlinkUrl(ObjektLink, ObjektTyp);
        }
        protected override string getTitle()
        {
            return this.Bezeichnung;
        }
        protected override string getSubTitle()
        {
            return null;
        }
        /// <summary>
        /// getSubTitle and getImage both return null, so this item has no subtitle or image.
        /// </summary>
        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Copies four members, and jsonIsList is not consulted. Any other source type returns
        /// false and leaves the item unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonZustaendigkeitObjectListItem)
            {
                jsonZustaendigkeitObjectListItem srcData = (source as jsonZustaendigkeitObjectListItem);
                this.Bezeichnung = srcData.bez;
                this.ObjektLink = srcData.objektlink;
                this.ObjektTyp = srcData.objekttyp;
                this.TypId = srcData.typid;
                return true;
            }
            return false;
        }
        #endregion
    }
}
