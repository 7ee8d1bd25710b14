/*
 * A Frame whose inherited corner radius is zeroed on construction. It hides the inherited
 * CornerRadius with its own bindable property of type CornerRadius, so code or XAML that uses the
 * new member reads and writes that property instead of the base one.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    public class TorreviaFrame: Frame
    {
        public TorreviaFrame()
        {
            // The base qualifier targets Frame's own float property, which the new member below
            // would otherwise shadow.
            base.CornerRadius = 0;
        }

        //CornerRadius
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(propertyName: nameof(CornerRadius),
                                            returnType: typeof(CornerRadius),
                                            declaringType: typeof(TorreviaFrame),
                                            defaultValue: null,
                                            defaultBindingMode: BindingMode.OneWay);

        public new CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
