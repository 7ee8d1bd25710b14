/*
 * Maps a jsonZusatzseiteListItem onto an itemBase entry with title Bezeichnung, image Foto and no
 * subtitle. The page text is taken only from a non-list load, so a list load fills just the
 * summary fields.
 */
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class zusatzseiteItem : itemBase
    {
        #region property
        private string _Bezeichnung;
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty<string>(ref _Bezeichnung, value); }
        }
        private string _Foto;
        public string Foto
        {
            get { return _Foto; }
            set { SetProperty<string>(ref _Foto, value); }
        }
        private string _ZusatzseiteText;
        public string ZusatzseiteText
        {
            get { return _ZusatzseiteText; }
            set { SetProperty<string>(ref _ZusatzseiteText, value); }
        }
        private string _Typtext;
        public string Typtext
        {
            get { return _Typtext; }
            set { SetProperty<string>(ref _Typtext, value); }
        }


        #endregion
        #region base member
        protected override string getTitle()
        {
            return this.Bezeichnung;
        }
        protected override string getSubTitle()
        {
            return null;
        }
        protected override string getImage()
        {
            return this.Foto;
        }
        /// <summary>
        /// Returns false and changes nothing for any other source type.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonZusatzseiteListItem)
            {
                jsonZusatzseiteListItem srcData = (source as jsonZusatzseiteListItem);
                this.Bezeichnung = srcData.bez;
                this.Foto = srcData.foto;
                this.Typtext = srcData.typtext;
                // A list load does not touch ZusatzseiteText, so it keeps whatever an earlier
                // non-list load stored, or null on a fresh item, rather than being cleared.
                if (!jsonIsList)
                {
                    this.ZusatzseiteText = srcData.text;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
