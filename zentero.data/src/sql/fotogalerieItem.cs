/*
 * Holds one photo of a gallery, loaded from a jsonFotogalerieListItem, together with the gallery's
 * name and text. Title is Bezeichnung and subtitle is the date string as delivered. The image hook
 * returns the thumbnail rather than Foto.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class fotogalerieItem : itemBase
    {
        #region Fields
        private string _Bezeichnung;
        private string _AltBez;
        private string _Foto;
        private string _Thumbnail;
        private string _Datum;
        private string _GalleryBez;
        private string _GalleryText;
        #endregion

        #region Properties
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public string AltBez
        {
            get { return _AltBez; }
            set { SetProperty(ref _AltBez, value); }
        }

        public string Foto
        {
            get { return _Foto; }
            set { SetProperty(ref _Foto, value); }
        }

        public string Thumbnail
        {
            get { return _Thumbnail; }
            set { SetProperty(ref _Thumbnail, value); }
        }

        public string Datum
        {
            get { return _Datum; }
            set { SetProperty(ref _Datum, value); }
        }

        public string GalleryBez
        {
            get { return _GalleryBez; }
            set { SetProperty(ref _GalleryBez, value); }
        }

        public string GalleryText
        {
            get { return _GalleryText; }
            set { SetProperty(ref _GalleryText, value); }
        }

        #endregion

        #region Methods
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            // Datum is a string, so the subtitle shows it exactly as the source sent it.
            return Datum;
        }

        /// <summary>
        /// Returns Thumbnail, not Foto; Foto holds the other image reference from the source.
        /// </summary>
        protected override string getImage()
        {
            return Thumbnail;
        }

        /// <summary>
        /// Any source other than a jsonFotogalerieListItem returns false and leaves the item
        /// unchanged. Each photo also stores GalleryBez and GalleryText from its own JSON entry.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFotogalerieListItem)
            {
                jsonFotogalerieListItem jsonItem = source as jsonFotogalerieListItem;
                Bezeichnung = jsonItem.bez;
                AltBez = jsonItem.altbez;
                Foto = jsonItem.foto;
                Datum = jsonItem.datum;
                Thumbnail = jsonItem.thumbnail;
                GalleryBez = jsonItem.gallerybez;
                GalleryText = jsonItem.gallerytext;
                if (jsonIsList)
                {
                    Thumbnail = jsonItem.thumbnail;
                }
                else
                {
                    Thumbnail = jsonItem.thumbnail;
                }
                return true;
            }
            else
                return false;
        }
        #endregion

    }
}
