// Stands in for XF.Material MaterialTextField: a layout holding an Entry that edits Text; colours and underline are kept as properties.
using System;
using Xamarin.Forms;

namespace XF.Material.Forms.UI
{
    /// <summary>
    /// Text, Placeholder, ReturnType, TextColor, PlaceholderColor and TextFontSize reach an inner
    /// Entry through bindings, and InputType picks its keyboard. Unlike XF.Material's field, there
    /// is no floating label, animated underline or error text, so FloatingPlaceholderColor,
    /// TintColor and ShouldAnimateUnderline are only stored.
    /// </summary>
    public enum MaterialTextFieldInputType
    {
        Default,
        Email,
        Numeric,
        Password,
        PhoneNumber,
        Telephone,
        Url
    }

    public class MaterialTextField : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MaterialTextField), null, BindingMode.TwoWay, propertyChanged: OnTextChanged);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(MaterialTextField), null);
        public static readonly BindableProperty InputTypeProperty = BindableProperty.Create(nameof(InputType), typeof(MaterialTextFieldInputType), typeof(MaterialTextField), MaterialTextFieldInputType.Default, propertyChanged: (b, o, n) => ((MaterialTextField)b).ApplyInputType());
        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(MaterialTextField), ReturnType.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(MaterialTextField), Color.Default);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(MaterialTextField), Color.Default);
        public static readonly BindableProperty FloatingPlaceholderColorProperty = BindableProperty.Create(nameof(FloatingPlaceholderColor), typeof(Color), typeof(MaterialTextField), Color.Default);
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(MaterialTextField), Color.Default);
        public static readonly BindableProperty ShouldAnimateUnderlineProperty = BindableProperty.Create(nameof(ShouldAnimateUnderline), typeof(bool), typeof(MaterialTextField), true);
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(MaterialTextField), 16d);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public MaterialTextFieldInputType InputType { get => (MaterialTextFieldInputType)GetValue(InputTypeProperty); set => SetValue(InputTypeProperty, value); }
        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color FloatingPlaceholderColor { get => (Color)GetValue(FloatingPlaceholderColorProperty); set => SetValue(FloatingPlaceholderColorProperty, value); }
        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }
        public bool ShouldAnimateUnderline { get => (bool)GetValue(ShouldAnimateUnderlineProperty); set => SetValue(ShouldAnimateUnderlineProperty, value); }
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        readonly Entry entry = new Entry();

        public MaterialTextField()
        {
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            entry.SetBinding(Entry.ReturnTypeProperty, new Binding(nameof(ReturnType), source: this));
            entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            entry.SetBinding(Entry.PlaceholderColorProperty, new Binding(nameof(PlaceholderColor), source: this));
            entry.SetBinding(Entry.FontSizeProperty, new Binding(nameof(TextFontSize), source: this));
            // The field is focused while its entry is, and focusing the field focuses the entry.
            entry.Focused += (s, e) => SetFocused(true);
            entry.Unfocused += (s, e) => SetFocused(false);
            FocusChangeRequested += (s, e) =>
            {
                ((IElementController)entry).SetValueFromRenderer(IsFocusedPropertyKey, e.Focus);
                e.Result = true;
            };
            Content = entry;
        }

        void SetFocused(bool focused) => ((IElementController)this).SetValueFromRenderer(IsFocusedPropertyKey, focused);

        static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MaterialTextField)bindable).TextChanged?.Invoke(bindable, new TextChangedEventArgs((string)oldValue, (string)newValue));

        void ApplyInputType()
        {
            entry.IsPassword = InputType == MaterialTextFieldInputType.Password;
            switch (InputType)
            {
                case MaterialTextFieldInputType.Email: entry.Keyboard = Keyboard.Email; break;
                case MaterialTextFieldInputType.Numeric: entry.Keyboard = Keyboard.Numeric; break;
                case MaterialTextFieldInputType.PhoneNumber:
                case MaterialTextFieldInputType.Telephone: entry.Keyboard = Keyboard.Telephone; break;
                case MaterialTextFieldInputType.Url: entry.Keyboard = Keyboard.Url; break;
                default: entry.Keyboard = Keyboard.Default; break;
            }
        }
    }
}
