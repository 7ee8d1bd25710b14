/*
 * Describes one selectable language with a display name, an image, a LanguageCode and an active
 * flag. It derives from BindableBase directly rather than itemBase, so it has no JSON loading and
 * no title or subtitle hooks.
 */
using SQLite;

namespace zentero.data.sql
{
    public class languageItem : BindableBase
    {
        #region Properties

        private string _Language;
        private string _Image;
        private LanguageCode _LangId;
        private bool _IsActive;


        public string Language { get { return _Language; } set { SetProperty(ref _Language, value); } }
        public string Image { get { return _Image; } set { SetProperty(ref _Image, value); } }
        public LanguageCode LangId { get { return _LangId; } set { SetProperty(ref _LangId, value); } }
        public bool IsActive { get { return _IsActive; } set { SetProperty(ref _IsActive, value); } }

        #endregion // Properties

      
        #region Referenced Methods

        public string getImage()
        {
            return Image;
        }

        #endregion // Referenced Methods



    }
}
