// Stands in for the Xamarin.Forms Expander (left Xamarin.Forms in 5.0): a header that toggles the Content below it when tapped.
using System;

namespace Xamarin.Forms
{
    /// <summary>
    /// Each change of Header, Content or IsExpanded clears Children and re-adds the header, and the
    /// content when expanded, at once, where the Forms Expander animates it; views added straight
    /// to Children are dropped then.
    /// </summary>
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null, propertyChanged: OnHeaderChanged);
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null, propertyChanged: (b, o, n) => ((Expander)b).Arrange());
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        /// <summary>Raised after a tap on the header has toggled IsExpanded.</summary>
        public event EventHandler Tapped;

        readonly TapGestureRecognizer headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Spacing = 0;
            headerTap.Tapped += (s, e) =>
            {
                IsExpanded = !IsExpanded;
                Tapped?.Invoke(this, EventArgs.Empty);
            };
        }

        static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            (oldValue as View)?.GestureRecognizers.Remove(expander.headerTap);
            (newValue as View)?.GestureRecognizers.Add(expander.headerTap);
            expander.Arrange();
        }

        // The header always shows; the content only while expanded.
        void Arrange()
        {
            Children.Clear();
            if (Header != null)
                Children.Add(Header);
            if (Content != null && IsExpanded)
                Children.Add(Content);
        }
    }
}
