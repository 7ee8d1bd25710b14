// Stands in for Syncfusion SfDatePicker and its PickerBase (Syncfusion.XForms.Pickers): while open, a dialog with a date field between MinimumDate and MaximumDate, OK and Cancel.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.XForms.Pickers
{
    public enum PickerMode
    {
        Dialog
    }

    public enum DateFormat
    {
        dMMMMy
    }

    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    /// <summary>A picker that shows as a dialog while IsOpen: header, the picker's own body, then Cancel and OK.</summary>
    public abstract class PickerBase : ContentView
    {
        protected static BindableProperty NewColorProperty(string name) => BindableProperty.Create(name, typeof(Color), typeof(PickerBase), Color.Default);

        /// <summary>
        /// Of these colours, only the two header colours and the two button text colours are
        /// applied. The others, such as BorderColor, SelectedItemTextColor and the button
        /// backgrounds, are only stored, unlike the library.
        /// </summary>
        public static readonly BindableProperty HeaderTextColorProperty = NewColorProperty("HeaderTextColor");
        public static readonly BindableProperty HeaderBackgroundColorProperty = NewColorProperty("HeaderBackgroundColor");
        public static readonly BindableProperty OKButtonTextColorProperty = NewColorProperty("OKButtonTextColor");
        public static readonly BindableProperty OKButtonBackgroundColorProperty = NewColorProperty("OKButtonBackgroundColor");
        public static readonly BindableProperty CancelButtonTextColorProperty = NewColorProperty("CancelButtonTextColor");
        public static readonly BindableProperty CancelButtonBackgroundColorProperty = NewColorProperty("CancelButtonBackgroundColor");
        public static readonly BindableProperty ColumnHeaderTextColorProperty = NewColorProperty("ColumnHeaderTextColor");
        public static readonly BindableProperty ColumnHeaderBackgroundColorProperty = NewColorProperty("ColumnHeaderBackgroundColor");
        public static readonly BindableProperty SelectedItemTextColorProperty = NewColorProperty("SelectedItemTextColor");
        public static readonly BindableProperty UnselectedItemTextColorProperty = NewColorProperty("UnselectedItemTextColor");
        public static readonly BindableProperty BorderColorProperty = NewColorProperty("BorderColor");
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(PickerBase), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((PickerBase)b).ShowDialog());

        public string HeaderText { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowColumnHeader { get; set; }
        public PickerMode PickerMode { get; set; }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }

        /// <summary>What the dialog shows between header and footer.</summary>
        protected abstract View CreateBody();

        protected abstract void OnOk();

        protected abstract void OnCancel();

        protected void ShowDialog()
        {
            if (!IsOpen)
            {
                Content = null;
                return;
            }
            // the dialog opens over the page, also where the picker itself was hidden or moved away
            IsVisible = true;
            TranslationX = 0;
            var dialog = new StackLayout { Spacing = 0 };
            if (ShowHeader)
                dialog.Children.Add(new Label { Text = HeaderText, TextColor = (Color)GetValue(HeaderTextColorProperty), BackgroundColor = (Color)GetValue(HeaderBackgroundColorProperty) });
            dialog.Children.Add(CreateBody());
            if (ShowFooter)
            {
                var cancel = new Button { Text = "Cancel", TextColor = (Color)GetValue(CancelButtonTextColorProperty) };
                var ok = new Button { Text = "OK", TextColor = (Color)GetValue(OKButtonTextColorProperty) };
                cancel.Clicked += (s, e) => OnCancel();
                ok.Clicked += (s, e) => OnOk();
                dialog.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, Children = { cancel, ok } });
            }
            // The dialog takes the place of the picker's own Content in the page layout. The
            // library's Dialog mode opens it as a pop-up instead.
            Content = dialog;
        }
    }

    public class SfDatePicker : PickerBase
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(SfDatePicker), DateTime.Today, BindingMode.TwoWay, propertyChanged: OnDateChanged);

        public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }
        public DateTime MinimumDate { get; set; } = new DateTime(1900, 1, 1);
        public DateTime MaximumDate { get; set; } = new DateTime(2100, 12, 31);
        public DateFormat Format { get; set; }
        public string DayHeaderText { get; set; }
        public string MonthHeaderText { get; set; }
        public string YearHeaderText { get; set; }

        /// <summary>Raised whenever the chosen date changes.</summary>
        public event EventHandler<DateChangedEventArgs> DateSelected;
        public event EventHandler<DateChangedEventArgs> OkButtonClicked;

        static readonly string[] TypedFormats = { "d MMMM yyyy", "d.M.yyyy", "yyyy-M-d" };
        DateTime dateWhenOpened;

        static void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
            => ((SfDatePicker)bindable).DateSelected?.Invoke(bindable, new DateChangedEventArgs(oldValue, newValue));

        string Shown(DateTime date) => date.ToString("d MMMM yyyy", CultureInfo.CurrentCulture);

        protected override View CreateBody()
        {
            dateWhenOpened = Date;
            // The body is one text field where the date is typed, where the library offers
            // scrolling day, month and year columns. The column header texts are joined into a
            // single label rather than heading each column.
            var body = new StackLayout { Spacing = 0 };
            if (ShowColumnHeader)
                body.Children.Add(new Label { Text = string.Join(" ", DayHeaderText, MonthHeaderText, YearHeaderText).Trim() });
            // A date typed in the field becomes the chosen date as soon as it reads as a date in range.
            var field = new Entry { Text = Shown(Date), Placeholder = HeaderText };
            field.TextChanged += (s, e) =>
            {
                if ((DateTime.TryParseExact(e.NewTextValue, TypedFormats, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime typed)
                        || DateTime.TryParse(e.NewTextValue, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out typed))
                    && typed.Date >= MinimumDate.Date && typed.Date <= MaximumDate.Date)
                    Date = typed.Date;
            };
            body.Children.Add(field);
            return body;
        }

        protected override void OnOk()
        {
            IsOpen = false;
            OkButtonClicked?.Invoke(this, new DateChangedEventArgs(dateWhenOpened, Date));
        }

        protected override void OnCancel() => IsOpen = false;
    }
}
