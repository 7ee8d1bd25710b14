/*
 * A CachedImage with a border colour, a fill colour, a border width and a sizing mode for a round
 * picture. Only the two colours are bindable properties, so they can be set through bindings and
 * styles and raise change notifications. CircleSizing and BorderWidth are plain properties whose
 * changes notify nothing.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Gem2Go
{
    public class CircledImage : CachedImage
    {
        /// <summary>
        /// Chooses whether the circle follows the smaller or the larger image side.
        /// </summary>
        public enum CircleSizeMode
        {
            byMin,
            byMax
        };

        /// <summary>
        /// The default is default(Color), so no colour is set unless one is assigned.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create("BorderColor", typeof(Color), typeof(CircledImage), default(Color), BindingMode.OneWay, null, null, null, null);

        public static readonly BindableProperty FillColorProperty =
        BindableProperty.Create("FillColor", typeof(Color), typeof(CircledImage), default(Color), BindingMode.OneWay, null, null, null, null);


        public CircleSizeMode CircleSizing { get; set; }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        /// <summary>
        /// Set to 1 by the constructor.
        /// </summary>
        public int BorderWidth { get; set; }

        public CircledImage() : base(false, true)
        {
            BorderWidth = 1;
        }

        public string AltText
        {
            get => AutomationProperties.GetName(this);
            set
            {
                AutomationProperties.SetIsInAccessibleTree(this, value != null);
                AutomationProperties.SetName(this, value);
            }
        }
    }
}
