using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// What a screen reader tells of a view: its label and whether it is read at all; the
    /// platform's accessibility effect hands both to the native view.
    /// </summary>
    public static class AccessibilityEffect
    {
        public static readonly BindableProperty AccessibilityLabelProperty = BindableProperty.CreateAttached(
            "AccessibilityLabel", typeof(string), typeof(AccessibilityEffect), null);

        public static readonly BindableProperty InAccessibleTreeProperty = BindableProperty.CreateAttached(
            "InAccessibleTree", typeof(bool), typeof(AccessibilityEffect), true);

        public static string GetAccessibilityLabel(BindableObject view)
        {
            return (string)view.GetValue(AccessibilityLabelProperty);
        }

        public static bool GetInAccessibleTree(BindableObject view)
        {
            return (bool)view.GetValue(InAccessibleTreeProperty);
        }
    }
}
