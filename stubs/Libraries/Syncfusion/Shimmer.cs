// Stands in for Syncfusion SfShimmer (Syncfusion.XForms.Shimmer): shows its CustomView while active; the wave colours are kept as properties.
using Xamarin.Forms;

namespace Syncfusion.XForms.Shimmer
{
    public class SfShimmer : ContentView
    {
        public static readonly BindableProperty CustomViewProperty = BindableProperty.Create(nameof(CustomView), typeof(View), typeof(SfShimmer), null, propertyChanged: (b, o, n) => ((SfShimmer)b).Show());
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(SfShimmer), true, propertyChanged: (b, o, n) => ((SfShimmer)b).Show());
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfShimmer), Color.Default);
        public static readonly BindableProperty WaveColorProperty = BindableProperty.Create(nameof(WaveColor), typeof(Color), typeof(SfShimmer), Color.Default);

        public View CustomView { get => (View)GetValue(CustomViewProperty); set => SetValue(CustomViewProperty, value); }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public Color WaveColor { get => (Color)GetValue(WaveColorProperty); set => SetValue(WaveColorProperty, value); }

        /// <summary>
        /// When inactive, this clears Content and shows nothing, whereas SfShimmer then shows its
        /// Content and, while active, animates a WaveColor wave.
        /// </summary>
        void Show() => Content = IsActive ? CustomView : null;
    }
}
