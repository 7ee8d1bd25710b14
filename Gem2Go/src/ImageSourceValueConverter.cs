using System;
using System.Globalization;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// Turns an image URL of the server into the URL of the same image resized to
    /// PreferedWidth x PreferedHeight (cropped to the centre when UseCentering); used as the
    /// converter of image bindings and called directly for single images.
    /// </summary>
    public class ImageSourceValueConverter : IValueConverter
    {
        public int PreferedWidth { get; set; }
        public int PreferedHeight { get; set; }
        public bool UseCentering { get; set; } = true;

        private readonly resizeItem resizer = new resizeItem();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var url = value as string;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            return getResizedImageUrl(url, PreferedWidth, PreferedHeight, UseCentering);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public string getResizedImageUrl(string currentUrl, int width, int height, bool useCentering = true, bool usePredefined = true)
        {
            if (string.IsNullOrEmpty(currentUrl))
            {
                return currentUrl;
            }

            return resizer.getResizedImageUrl(currentUrl, width, height, useCentering, usePredefined);
        }

        /// <summary>
        /// Gives access to the items' URL resizing.
        /// </summary>
        private class resizeItem : itemBase
        {
            protected override string getTitle() => null;
            protected override string getSubTitle() => null;
            protected override string getImage() => null;
            protected override bool loadJsonData(bool jsonIsList, jsonDataItem source) => false;
        }
    }
}
