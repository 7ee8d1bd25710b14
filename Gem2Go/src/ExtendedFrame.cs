using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A frame with an outline of its own colour, width and corner radius (the date tiles of
    /// lists and details).
    /// </summary>
    public class ExtendedFrame : Frame
    {
        public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create(
            nameof(OutlineColor), typeof(Color), typeof(ExtendedFrame), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((ExtendedFrame)bindable).BorderColor = (Color)newValue);

        public ExtendedFrame()
        {
            HasShadow = false;
        }

        public Color OutlineColor
        {
            get => (Color)GetValue(OutlineColorProperty);
            set => SetValue(OutlineColorProperty, value);
        }

        public double BorderWidth { get; set; }

        public float BorderRadius
        {
            get => CornerRadius;
            set => CornerRadius = value;
        }
    }
}
