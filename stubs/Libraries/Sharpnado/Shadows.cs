// Stands in for Sharpnado.Shadows (Sharpnado.Shades): a ContentView whose Content shows; the shades are kept as properties.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]

namespace Sharpnado.Shades
{
    /// <summary>
    /// Sharpnado.Shadows draws each shade as a shadow behind its content, rounded by CornerRadius;
    /// this stub only stores CornerRadius and Shades and draws no shadow at all.
    /// </summary>
    public class Shadows : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Shadows), 0);
        public static readonly BindableProperty ShadesProperty = BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows), null);

        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public IEnumerable<Shade> Shades { get => (IEnumerable<Shade>)GetValue(ShadesProperty); set => SetValue(ShadesProperty, value); }
    }

    public class Shade : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Shade), Color.Black);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(Point), typeof(Shade), default(Point));
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(Shade), 0.24);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public Point Offset { get => (Point)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
    }

    /// <summary>XAML shorthand for a Shades list holding one shade.</summary>
    [ContentProperty(nameof(Color))]
    public class SingleShadeExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public Color Color { get; set; } = Color.Black;
        public Point Offset { get; set; }
        public double Opacity { get; set; } = 0.24;

        public ReadOnlyCollection<Shade> ProvideValue(IServiceProvider serviceProvider)
            => new ReadOnlyCollection<Shade>(new[] { new Shade { Color = Color, Offset = Offset, Opacity = Opacity } });

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace Sharpnado.Shadows
{
    // The code imports this namespace without using a type from it.
    internal static class NamespacePlaceholder { }
}
