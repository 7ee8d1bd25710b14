/*
 * Subclasses the Syncfusion date picker and configures everything in the constructor. It becomes a
 * dialog picker with localized header and column labels, a footer, and a range from today to six
 * months ahead. Its colors are bound to the shared theme. The base DateSelected and
 * OkButtonClicked events are forwarded as this class's own SelectionChanged and
 * TorreviaOkButtonClicked events, with the picker as sender. Consumers should subscribe to those
 * two events. Forwarding is wired per instance at construction, so no extra setup call is needed.
 */
using System;

using Syncfusion.XForms.Pickers;
using Xamarin.Forms;
using DateChangedEventArgs = Syncfusion.XForms.Pickers.DateChangedEventArgs;

namespace Gem2Go
{
    public class TorreviaDatePicker : SfDatePicker
    {
        public event SelectionChangedEventHandler SelectionChanged;
        public event OkButtonEventHandler TorreviaOkButtonClicked;

        #region CTOR

        
        public TorreviaDatePicker()
        {
            // Subscribing in the constructor means every instance forwards from the start. Handler
            // and publisher are the same object, so these subscriptions keep nothing else alive.
            this.DateSelected += TorreviaDatePicker_DateSelected;
            this.OkButtonClicked += TorreviaDatePicker_OkButtonClicked;

            #region set Header
            this.HeaderText = AppResourceTexts.lblDatumWaehlen;
            #endregion

            #region Set Footer
            this.ShowFooter = true;
            #endregion

            #region Set Header
            this.ShowHeader = true; 
            #endregion

            #region Set ColumnHeader
            this.ShowColumnHeader = true; 
            #endregion

            #region set Header "Jahr" Labels

            this.DayHeaderText = AppResourceTexts.lblDay;
            this.MonthHeaderText = AppResourceTexts.lblMonth;
            this.YearHeaderText = AppResourceTexts.lblYear;

            #endregion

            #region set PickerMode
            this.PickerMode = PickerMode.Dialog; 
            #endregion

            #region set min and max
            // The range is fixed once, from the device's local date at construction, and does not
            // move if the picker outlives midnight. AddMonths clamps to month end, so day 31
            // becomes the last day of a shorter target month.
            this.MinimumDate = DateTime.Now.Date;
            this.MaximumDate = DateTime.Now.Date.AddMonths(6); 
            #endregion

            #region set Format
            // Shows the day, the full month name and the year.
            this.Format = DateFormat.dMMMMy; 
            #endregion

            #region set Binding for Color

            // Each color is bound to a named property of the shared ThemeColor instance rather
            // than copied. nameof keeps those property names checked at compile time.
            this.SetBinding(PickerBase.HeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorActionBarText)));

            this.SetBinding(PickerBase.HeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorActionBar)));

            this.SetBinding(PickerBase.OKButtonTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));

            this.SetBinding(PickerBase.CancelButtonTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));

            this.SetBinding(PickerBase.OKButtonBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));

            this.SetBinding(PickerBase.CancelButtonBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));

            this.SetBinding(PickerBase.ColumnHeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));

            this.SetBinding(PickerBase.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));

            this.SetBinding(PickerBase.ColumnHeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));

            this.SetBinding(PickerBase.SelectedItemTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorAction)));

            this.SetBinding(PickerBase.BorderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBlack)));

            this.SetBinding(PickerBase.UnselectedItemTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));

            #endregion
        }

    
        #endregion

        #region Delegates

        /// <summary>
        /// Both delegates take the base DateChangedEventArgs, so subscribers receive the same
        /// argument object the base event produced.
        /// </summary>
        public delegate void SelectionChangedEventHandler(object sender, DateChangedEventArgs e);

        public delegate void OkButtonEventHandler(object sender, DateChangedEventArgs e);

        private void TorreviaDatePicker_OkButtonClicked(object sender, DateChangedEventArgs e)
        {
            // The null-conditional makes this a no-op without subscribers. The sender is always
            // this picker, because the handler is attached only to its own event.
            this.TorreviaOkButtonClicked?.Invoke(this, e);
        }

        private void TorreviaDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // DateSelected is re-raised under the name SelectionChanged, with the argument object
            // passed through unchanged.
            this.SelectionChanged?.Invoke(this, e);
        }

        #endregion

    }
}
