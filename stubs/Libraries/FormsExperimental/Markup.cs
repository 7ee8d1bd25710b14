// Stands in for Xamarin.Forms.Markup (left Xamarin.Forms in 5.0): the code imports the namespace without using a type from it.
namespace Xamarin.Forms.Markup
{
    internal static class NamespacePlaceholder { }
}
