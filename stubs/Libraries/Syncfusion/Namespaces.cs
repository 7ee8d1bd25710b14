// Stands in for the other Syncfusion Xamarin namespaces the code imports without using a type from them (licensing, data, the remaining controls).
namespace Syncfusion.Licensing
{
    /// <summary>
    /// Each namespace here holds only an empty internal class, so an import of it compiles while
    /// none of the library's own types exist.
    /// </summary>
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.Data.Extensions
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.DataSource.Extensions
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.DataSource.Helper
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.CalendarEvents.JsonModels
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.SfComboBox.XForms
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.SfListView.XForms
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.SfRangeSlider.XForms
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.ListView.XForms.Helpers
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.Border
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.Buttons
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.Cards
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.EffectsView
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.Graphics
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.ImageEditor
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.MultiSelectComboBox
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.RangeSlider
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.XForms.TextInputLayout
{
    internal static class NamespacePlaceholder { }
}

namespace Syncfusion.SfRotator.XForms
{
    /// <summary>Named by an import alias of the code; no member is used.</summary>
    public static class Rotator { }
}
