// Stands in for SkiaSharp.Views.Forms, Plugin.Geolocator, UIKit (iOS) and Xamarin.Forms.Extended: the code imports these namespaces without using a type from them.
namespace SkiaSharp.Views.Forms
{
    internal static class NamespacePlaceholder { }
}

namespace Plugin.Geolocator
{
    internal static class NamespacePlaceholder { }
}

namespace UIKit
{
    internal static class NamespacePlaceholder { }
}

namespace Xamarin.Forms.Extended
{
    internal static class NamespacePlaceholder { }
}
