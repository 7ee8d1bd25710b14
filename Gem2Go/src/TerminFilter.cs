using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A row of filter buttons of which one is chosen (e.g. today, 2 days, weekend, from a date,
    /// all). The chosen button shows in the action bar's colour; choosing one, by a tap or by
    /// SelectedValue, raises FilterChanged with that button. A button of a date (isDatePicker)
    /// asks for the date first and keeps it in selectedDate.
    /// </summary>
    public class TerminFilter
    {
        public event EventHandler<SelectedItemChangedEventArgs> FilterChanged;

        public List<FilterButton> ItemsSource { get; private set; } = new List<FilterButton>();

        private object selectedValue;

        /// <summary>
        /// The Value of the chosen button (null: none); setting it chooses the button of that
        /// value.
        /// </summary>
        public object SelectedValue
        {
            get => selectedValue;
            set => Select(ItemsSource.FirstOrDefault(b => b.IsSelectable && Equals(b.Value, value)), true);
        }

        /// <summary>
        /// The buttons in a wrapping row (with the date pickers below it); selectedValue chooses
        /// the first one, raising FilterChanged when raiseFilterChanged; fillWidth gives each
        /// button an equal share of the row.
        /// </summary>
        public void GetTerminFilterNew(List<FilterButton> buttons, out View view, object selectedValue = null, bool raiseFilterChanged = true, bool fillWidth = false)
        {
            var filterButtonsView = new FilterButtonsView();
            Init(buttons, button =>
            {
                if (fillWidth)
                {
                    FlexLayout.SetGrow(button, 1);
                    FlexLayout.SetBasis(button, new FlexBasis(1f / Math.Max(buttons.Count, 1), true));
                }
                filterButtonsView.AddButton(button);
            }, filterButtonsView.AddSpacer);

            if (selectedValue != null)
            {
                Select(ItemsSource.FirstOrDefault(b => b.IsSelectable && Equals(b.Value, selectedValue)), raiseFilterChanged);
            }
            view = filterButtonsView;
        }

        /// <summary>
        /// The buttons one below the other, as a choice of one.
        /// </summary>
        public void GetTerminFilter(List<FilterButton> buttons, out View view)
        {
            var slButtons = new StackLayout { Spacing = 5 * LayoutSettings.reduzeFaktor };
            Init(buttons, button => slButtons.Children.Add(button), spacer => slButtons.Children.Add(spacer));
            view = slButtons;
        }

        private void Init(List<FilterButton> buttons, Action<FilterButton> addButton, Action<View> addSpacer)
        {
            ItemsSource = buttons ?? new List<FilterButton>();
            foreach (var button in ItemsSource)
            {
                var current = button;
                if (current.IsDatePicker)
                {
                    var datePicker = new TorreviaDatePicker { IsVisible = false };
                    datePicker.TorreviaOkButtonClicked += (s, e) =>
                    {
                        current.selectedDate = e.NewValue is DateTime date ? date : datePicker.Date;
                        Select(current, true);
                    };
                    current.Clicked += (s, e) => datePicker.IsOpen = true;
                    addSpacer(datePicker);
                }
                else if (current.IsSelectable)
                {
                    current.Clicked += (s, e) => Select(current, true);
                }
                addButton(current);
            }
        }

        private void Select(FilterButton button, bool raiseFilterChanged)
        {
            if (button == null)
            {
                return;
            }

            foreach (var other in ItemsSource.Where(b => b.IsSelectable))
            {
                other.SetSelected(other == button);
            }
            selectedValue = button.Value;
            if (raiseFilterChanged)
            {
                FilterChanged?.Invoke(this, new SelectedItemChangedEventArgs(button, ItemsSource.IndexOf(button)));
            }
        }

        /// <summary>
        /// A filter button: its text, the Value it stands for, whether it is one of the choice
        /// (selectable; else a plain button), its height (int.MinValue: the layout's) and
        /// whether it asks for a date.
        /// </summary>
        public class FilterButton : Button
        {
            public FilterButton(string text, object value, bool selectable = true, int height = int.MinValue, bool isDatePicker = false)
            {
                Text = text;
                Value = value;
                IsSelectable = selectable;
                IsDatePicker = isDatePicker;
                if (height != int.MinValue)
                {
                    HeightRequest = height;
                }
                CornerRadius = (int)(5 * LayoutSettings.reduzeFaktor);
                Margin = new Thickness(3 * LayoutSettings.reduzeFaktor);
                Padding = new Thickness(10 * LayoutSettings.reduzeFaktor, 0);
                SetSelected(false);
            }

            public object Value { get; }
            public DateTime selectedDate { get; set; } = DateTime.MinValue;
            public bool IsSelectable { get; }
            public bool IsDatePicker { get; }

            internal void SetSelected(bool selected)
            {
                BackgroundColor = selected ? ThemeColor.Instance.ColorActionBar : ThemeColor.Instance.ColorWhite;
                TextColor = selected ? ThemeColor.Instance.ColorActionBarText : ThemeColor.Instance.ColorActionBar;
                BorderColor = ThemeColor.Instance.ColorActionBar;
                BorderWidth = 1;
            }
        }
    }
}
