// Stands in for Xamarin.Forms.PancakeView: a ContentView whose Content shows; corners, border, shadow and gradient are kept as properties.
using Xamarin.Forms;

namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// PancakeView shows its Content as a plain ContentView: nothing clips it to CornerRadius or
    /// draws the border, shadow or gradient, as the library's renderers do. The only added work is
    /// handing the view's binding context to Border and Shadow.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(PancakeView), false);
        public static readonly BindableProperty BorderProperty = BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null, propertyChanged: OnDecorationChanged);
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView), null, propertyChanged: OnDecorationChanged);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PancakeView), Color.Default);
        public static readonly BindableProperty BackgroundGradientAngleProperty = BindableProperty.Create(nameof(BackgroundGradientAngle), typeof(int), typeof(PancakeView), 0);
        public static readonly BindableProperty BackgroundGradientStartColorProperty = BindableProperty.Create(nameof(BackgroundGradientStartColor), typeof(Color), typeof(PancakeView), Color.Default);
        public static readonly BindableProperty BackgroundGradientEndColorProperty = BindableProperty.Create(nameof(BackgroundGradientEndColor), typeof(Color), typeof(PancakeView), Color.Default);

        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public Border Border { get => (Border)GetValue(BorderProperty); set => SetValue(BorderProperty, value); }
        public DropShadow Shadow { get => (DropShadow)GetValue(ShadowProperty); set => SetValue(ShadowProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public int BackgroundGradientAngle { get => (int)GetValue(BackgroundGradientAngleProperty); set => SetValue(BackgroundGradientAngleProperty, value); }
        public Color BackgroundGradientStartColor { get => (Color)GetValue(BackgroundGradientStartColorProperty); set => SetValue(BackgroundGradientStartColorProperty, value); }
        public Color BackgroundGradientEndColor { get => (Color)GetValue(BackgroundGradientEndColorProperty); set => SetValue(BackgroundGradientEndColorProperty, value); }

        // Border and shadow take the view's binding context, so bindings set on them resolve like the view's own.
        static void OnDecorationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is BindableObject decoration)
                SetInheritedBindingContext(decoration, bindable.BindingContext);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Border != null)
                SetInheritedBindingContext(Border, BindingContext);
            if (Shadow != null)
                SetInheritedBindingContext(Shadow, BindingContext);
        }
    }

    public enum BorderDrawingStyle
    {
        Inside,
        Outside,
        Centered
    }

    public class Border : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), Color.Default);
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);
        public static readonly BindableProperty DrawingStyleProperty = BindableProperty.Create(nameof(DrawingStyle), typeof(BorderDrawingStyle), typeof(Border), BorderDrawingStyle.Inside);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public int Thickness { get => (int)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }
        public BorderDrawingStyle DrawingStyle { get => (BorderDrawingStyle)GetValue(DrawingStyleProperty); set => SetValue(DrawingStyleProperty, value); }
    }

    public class DropShadow : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(DropShadow), Color.Black);
        public static readonly BindableProperty BlurRadiusProperty = BindableProperty.Create(nameof(BlurRadius), typeof(float), typeof(DropShadow), 10f);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(Point), typeof(DropShadow), default(Point));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public float BlurRadius { get => (float)GetValue(BlurRadiusProperty); set => SetValue(BlurRadiusProperty, value); }
        public Point Offset { get => (Point)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
    }
}
