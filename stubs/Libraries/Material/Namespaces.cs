// Stands in for XF.Material's dialogs, resources and models: the code imports these namespaces without using a type from them.
namespace XF.Material.Forms.UI.Dialogs
{
    internal static class NamespacePlaceholder { }
}

namespace XF.Material.Forms.Resources
{
    internal static class NamespacePlaceholder { }
}

namespace XF.Material.Forms.Models
{
    internal static class NamespacePlaceholder { }
}
