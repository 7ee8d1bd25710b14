/*
 * Draws a square menu icon. Its side length is the layout helper's menu image width, and a cached
 * image 71 percent of that size is centred inside it. The border and fill colours from the
 * constructor are stored in bindable properties.
 */
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class MenuImage : AbsoluteLayout
    {

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(MenuImage),

                default(Color), BindingMode.TwoWay, null, null, null, null, null);


        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create("FillColor", typeof(Color), typeof(MenuImage),
                default(Color), BindingMode.TwoWay, null, null, null, null, null);
         

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color FillColor
        {
            get => (Color)GetValue(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }

        public MenuImage(string url, Color borderColor, Color fillColor, string AltText)
        {
            var tmp = new ImageSourceValueConverter();

            var image = new CachedImageFF() { };

            int _ImageSize = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.MenuImage);
            // The factor shrinks the inner image and the cast truncates the result. For example, a
            // 100-unit side gives 100 * .71 = 71 units.
            int innerSize = (int)(_ImageSize * .71);

            WidthRequest = _ImageSize;
            HeightRequest = _ImageSize;

            image.WidthRequest = innerSize;
            image.HeightRequest = innerSize;
            // The position 0.5, 0.5 is proportional, so the image is centred. AutoSize lets the
            // image's own WidthRequest and HeightRequest decide its size.
            AbsoluteLayout.SetLayoutBounds(image,
                            new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
            image.AltText = AltText;
            image.UrlSource = url;
            Children.Add(image);

            BorderColor = borderColor;
            FillColor = fillColor;
        }

        /// <summary>
        /// This constructor creates an empty layout with the default values for both colour
        /// properties.
        /// </summary>
        public MenuImage()
        {
        }
    }
}
