// Stands in for FFImageLoading's views and extensions: the code imports these namespaces without using a type from them.
namespace FFImageLoading.Views
{
    internal static class NamespacePlaceholder { }
}

namespace FFImageLoading.Extensions
{
    internal static class NamespacePlaceholder { }
}
