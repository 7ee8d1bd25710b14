/*
 * Wraps an image already held as a Xamarin.Forms ImageSource, together with a height, a width and
 * a label that serves as title. It never loads from JSON, so Source, Height, Width and bez are
 * only set directly.
 */
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class localImageItem : itemBase
    {
        #region Properties

    

        private ImageSource _Source;
        public ImageSource Source { get { return _Source; } set { SetProperty(ref _Source, value); } }

        private double _Height;
        public double Height { get { return _Height; } set { SetProperty(ref _Height, value); } }

        private double _Width;
        public double Width { get { return _Width; } set { SetProperty(ref _Width, value); } }

        private string _bez;
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

        #endregion // Properties


        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return bez;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        /// <summary>
        /// Returns null even when Source is set. getImage yields a string, while this item keeps
        /// its image as an ImageSource.
        /// </summary>
        protected override string getImage()
        {
            return null;
        }

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        /// <summary>
        /// Returns false for every source, so JSON loading never fills this item.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            return false;
        }
        #endregion // Referenced Methods

    }
}
