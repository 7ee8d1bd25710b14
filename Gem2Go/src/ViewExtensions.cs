using System;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// Setters that return the view, so a view can be set up inside an expression (e.g. while
    /// filling a layout's children).
    /// </summary>
    public static class ViewExtensions
    {
        public static T WithStyle<T>(this T view, Style style) where T : VisualElement
        {
            view.Style = style;
            return view;
        }

        public static T WithBinding<T>(this T bindable, BindableProperty property, BindingBase binding) where T : BindableObject
        {
            bindable.SetBinding(property, binding);
            return bindable;
        }

        public static T Apply<T>(this T obj, Action<T> action)
        {
            action(obj);
            return obj;
        }

        public static void InsertChild<T>(this Layout<T> layout, int index, T child) where T : View
        {
            layout.Children.Insert(index, child);
        }
    }
}
