/*
 * Presents a three-column dialog picker for a push reminder time: a lead time, an hour from 00 to
 * 23 and a minute of 00, 15, 30 or 45. The constructor fills the column collections, binds the
 * SfPicker's colors to ThemeColor, and builds a tappable row whose label shows the current choice;
 * tapping that row opens the dialog. SelectedItem converts between ListBoxEntry triples and the
 * picker's index list, and SetLabel turns the indices back into text. Pressing OK refreshes the
 * label and re-raises SelectionChanged with this control as sender, while Cancel only closes the
 * dialog.
 */
using MvvmHelpers;
using Newtonsoft.Json;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go
{
    public class PushPicker : ContentView
    {


        public delegate void SelectionChangedEventHandler(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e);

        /// <summary>
        /// Raised only from the OK button, after the label has been refreshed; the event arguments
        /// are the ones the OK handler received.
        /// </summary>
        public event SfPicker.SelectionChangedChangedEventhandler SelectionChanged;

        /// <summary>
        /// Displays the chosen reminder; SetLabel writes both its Text and its AltText, so screen
        /// readers announce the same string that is shown.
        /// </summary>
        TextLabel lblContainer;
        /// <summary>
        /// Root stack holding the reminder caption, the tappable time row and the picker, in that
        /// order.
        /// </summary>
        StackLayout sl;
        /// <summary>
        /// Last width seen by OnSizeAllocated; it starts at 0, so the first non-zero allocation
        /// always counts as a change.
        /// </summary>
        double curWidth = 0;

        /// <summary>
        /// Holds the three column collections in column order; as the picker's ItemsSource, each
        /// inner collection becomes one wheel.
        /// </summary>
        ObservableCollection<object> Dates { get; set; }
        /// <summary>
        /// Lead-time entries whose Values are 0, -1, -2, -5 and -7, one per label from current
        /// through week.
        /// </summary>
        internal ObservableCollection<object> Vorlauf { get; set; }
        /// <summary>
        /// Hour entries 0 to 23 and minute entries in quarter steps; both keep int Values with
        /// two-digit texts.
        /// </summary>
        internal ObservableCollection<object> Hours { get; set; }
        internal ObservableCollection<object> Minutes { get; set; }

        /// <summary>
        /// Column captions in the same order as the Dates columns.
        /// </summary>
        ObservableCollection<string> Headers { get; set; }
        public SfPicker picker;

        /// <summary>
        /// No preselection is applied, so SetLabel does not run until OK is pressed.
        /// </summary>
        public PushPicker() : this(null)
        {
        }

        public PushPicker(ObservableCollection<object> selectedItem)
        {

            lblContainer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFilterActionLarger, null);
            lblContainer.VerticalTextAlignment = TextAlignment.Center;
            lblContainer.VerticalOptions = LayoutOptions.Center;

            Dates = new ObservableCollection<object>();
            Vorlauf = new ObservableCollection<object>();
            Hours = new ObservableCollection<object>();
            Minutes = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();
            // Captions are added in the same order in which PopulateDateCollection adds the
            // columns, so each header sits over its own wheel.
            Headers.Add(AppResourceTexts.lblVorlauf);
            Headers.Add(AppResourceTexts.lblStunden);
            Headers.Add(AppResourceTexts.lblMinuten);
            picker = new SfPicker();

            // Colors are bound to ThemeColor properties instead of being set once, so they update
            // whenever ThemeColor raises change notification for them.
            picker.SetBinding(SfPicker.HeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            picker.SetBinding(SfPicker.HeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));


            picker.SetBinding(SfPicker.OKButtonTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            picker.SetBinding(SfPicker.CancelButtonTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            picker.SetBinding(SfPicker.OKButtonBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            picker.SetBinding(SfPicker.CancelButtonBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));


            picker.SetBinding(SfPicker.ColumnHeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            picker.SetBinding(SfPicker.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            picker.SetBinding(SfPicker.ColumnHeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));


            picker.SetBinding(SfPicker.SelectedItemTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
            picker.SetBinding(SfPicker.UnSelectedItemTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            picker.SetBinding(SfPicker.BorderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBlack)));


            picker.HeaderText = AppResourceTexts.lblPushEinstellen;
            // Must run before ItemsSource is set and before GetPushPicker applies a preselection,
            // because SelectedItem looks up entries in these collections.
            PopulateDateCollection();
            picker.ItemsSource = Dates;
            // One member path per column, so each column shows ListBoxEntry.Text while Value stays
            // the lookup key.
            picker.DisplayMemberPath = new ObservableCollection<object>() { "Text", "Text", "Text" };
            picker.ColumnHeaderText = Headers;
            picker.ShowFooter = true;
            picker.ShowHeader = true;
            picker.ShowColumnHeader = true;
            // Dialog mode keeps the wheels hidden until IsOpen is set, which the row's tap handler
            // does.
            picker.PickerMode = PickerMode.Dialog;
            
            // Narrow containers get a selected-item font 2 points smaller than the picker's
            // default; a width of 360 triggers this, while 400 does not.
            if (LayoutSettings.appContainerWidth < 400)
            {
                picker.SelectedItemFontSize = picker.SelectedItemFontSize - 2;
            }
            sl = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            Content = sl;

            var slTask = new StackLayout { Orientation = StackOrientation.Horizontal};
            var iconTask = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null);
            iconTask.Text = FontAwesome.FAAlarmClock;
            iconTask.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
            var label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null);
            label.Text = AppResourceTexts.lblPushReminder;
            slTask.Children.Add(iconTask);
            slTask.Children.Add(label);
        
            // Applies any preselection and returns the tappable label-and-chevron grid through
            // iconText.
            GetPushPicker(selectedItem, out View iconText, LayoutSettings.LabelLayout.LabelFilterActionLarger);
     
            iconText.VerticalOptions = LayoutOptions.Center;
            iconText.HorizontalOptions = LayoutOptions.Center;
       
            sl.Children.Add(slTask);
            sl.Children.Add(iconText);
            // OnSizeAllocated later removes the picker and re-adds it at this same last position.
            sl.Children.Add(picker);
            picker.IsOpen = false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Acts only when the width changes; a change in height alone leaves the children
            // untouched.
            if(curWidth != width)
            {
                curWidth = width;
                if(sl != null && picker != null)
                {
                    // Removing and re-adding the picker puts it back as the last child, so the
                    // stack lays it out again for the new width.
                    sl.Children.Remove(picker);
                    sl.Children.Add(picker);
                }
            }
        }

        /// <summary>
        /// Exchanges the selection as three ListBoxEntry objects in column order: lead time, hour,
        /// minute.
        /// </summary>
        public ObservableCollection<object> SelectedItem
        {
            set
            {
                ObservableCollection<int> cc = new ObservableCollection<int>();
                // Matching is by int Value, not by reference, so entries from a stored copy still
                // find their index; for example, Values -1, 8 and 30 give indices 1, 8 and 2. A
                // Value that is absent from a column yields -1 for that column. When value is null
                // or holds other types, the picker receives an empty index list and SetLabel
                // leaves the label as it was.
                if (value != null && value[0].GetType() == typeof(ListBoxHelper.ListBoxEntry))
                {
                    cc.Add(Vorlauf.IndexOf(Vorlauf.FirstOrDefault(f => (int)((ListBoxHelper.ListBoxEntry)f).Value == (int)((ListBoxHelper.ListBoxEntry)value[0]).Value)));
                    cc.Add(Hours.IndexOf(Hours.FirstOrDefault(f => (int)((ListBoxHelper.ListBoxEntry)f).Value == (int)((ListBoxHelper.ListBoxEntry)value[1]).Value)));
                    cc.Add(Minutes.IndexOf(Minutes.FirstOrDefault(f => (int)((ListBoxHelper.ListBoxEntry)f).Value == (int)((ListBoxHelper.ListBoxEntry)value[2]).Value)));
                }
                picker.SelectedIndex = cc;
                SetLabel();
            }
            get
            {
                // SelectedIndex can arrive as an int collection, as the setter writes it, or as an
                // object collection of boxed ints; both are converted the same way, and any other
                // shape or count yields null.
                if (picker.SelectedIndex != null && picker.SelectedIndex.GetType() == typeof(ObservableCollection<int>) && ((ObservableCollection<int>)picker.SelectedIndex).Count == 3)
                {
                    var s = ((ObservableCollection<int>)picker.SelectedIndex);
                    // Indices map straight back to entries: for example, {1, 8, 2} returns the -1
                    // lead-time entry, hour 08 and minute 30.
                    return new ObservableCollection<object> { Vorlauf[s[0]], Hours[s[1]], Minutes[s[2]] };
                } else if (picker.SelectedIndex != null && picker.SelectedIndex.GetType() == typeof(ObservableCollection<object>) && ((ObservableCollection<object>)picker.SelectedIndex).Count == 3)
                {
                    var s = ((ObservableCollection<object>)picker.SelectedIndex);
                    return new ObservableCollection<object> { Vorlauf[(int)s[0]], Hours[(int)s[1]], Minutes[(int)s[2]] };
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Fills the three columns and then registers them in Dates; the column order set here
        /// defines the index positions used everywhere else.
        /// </summary>
        private void PopulateDateCollection()
        {
            Vorlauf.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.lblPushDateCurrent, Value = (int)0 });
            Vorlauf.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.lblPushDateOneDay, Value = (int)-1 });
            Vorlauf.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.lblPushDateTwoDay, Value = (int)-2 });
            Vorlauf.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.lblPushDateFiveDay, Value = (int)-5 });
            Vorlauf.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.lblPushDateWeek, Value = (int)-7 });

            for (int i = 0; i < 24; i++)
            {
                // Text is padded to two digits, so hour 7 reads 07.
                Hours.Add(new ListBoxHelper.ListBoxEntry() { Value = (int)i, Text = ((int)i).ToString("D2") });
            }

            for (int i = 0; i < 4; i++)
            {
                // i runs from 0 to 3, giving Values 0, 15, 30 and 45 with texts 00, 15, 30 and 45.
                Minutes.Add(new ListBoxHelper.ListBoxEntry() { Value = (int)(i * 15), Text = (i * 15).ToString("D2") });
            }

            Dates.Add(Vorlauf);
            Dates.Add(Hours);
            Dates.Add(Minutes);
        }

        /// <summary>
        /// Attaches the OK, Cancel and open handlers and builds the row that opens the picker; it
        /// runs once, from the constructor, so each handler is attached only once.
        /// </summary>
        private void GetPushPicker(ObservableCollection<object> selectedItem, out View lblDetailViewContainer, LayoutSettings.LabelLayout lblLayout = LayoutSettings.LabelLayout.LabelFilterActionLarger)
        {

            // Preselection goes through the SelectedItem setter, which also writes the label text.
            if (selectedItem != null)
            {
                SelectedItem = selectedItem;
            }

            // The label is updated before SelectionChanged is raised, so the text is already
            // current when subscribers run.
            picker.OkButtonClicked += (s, e) =>
            {
                SetLabel();
                OnSelectionChange(s, e);
                picker.IsOpen = false;
            };

            // Cancel closes the dialog without touching the label or raising SelectionChanged.
            picker.CancelButtonClicked += (s, e) =>
            {
                picker.IsOpen = false;
            };

            var openTapped = new TapGestureRecognizer();
            openTapped.Tapped += delegate (Object sender, EventArgs e)
            {
                picker.IsOpen = true;
            };
            var stackTaskTime = new Grid
            {
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = GridLength.Auto },
                            new ColumnDefinition { Width = GridLength.Auto }
                        },
                ColumnSpacing = 4,
                VerticalOptions = LayoutOptions.Center
            };
            // The label goes in column 0 and the chevron in column 1; both widths are Auto, so the
            // row is only as wide as its content plus 4 units of spacing.
            stackTaskTime.Children.Add(lblContainer, 0, 0);
            var iconTask = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIcon, null);
            // The IxraLio run mode uses a solid chevron scaled to 1.35 times the label font, so
            // 20 becomes 27, with a 5-unit bottom margin; other modes use a circled chevron at the
            // label's own font size.
            if (App.ApplicationRunAs == App.AppRunAs.IxraLio)
            {
                iconTask = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon, null);
                iconTask.Text = FontAwesome.FAChevronDown;
                iconTask.AltText = AppResourceTexts.sprclicktoopen;
                iconTask.WidthRequest = iconTask.HeightRequest = iconTask.CustomFontSize = lblContainer.CustomFontSize * 1.35;
                iconTask.VerticalOptions = LayoutOptions.Center;
                iconTask.Margin = new Thickness(0, 0, 0, 5);
            } else
            {
                iconTask.Text = FontAwesome.FAChevronCircleDown;
                iconTask.AltText = AppResourceTexts.sprclicktoopen;
                iconTask.WidthRequest = iconTask.HeightRequest = iconTask.CustomFontSize = lblContainer.CustomFontSize;
            }
            stackTaskTime.Children.Add(new AbsoluteLayout { VerticalOptions = LayoutOptions.Center, Children = { iconTask } }, 1, 0);
            // The recognizer sits on the whole grid, so tapping either the label or the chevron
            // opens the dialog.
            stackTaskTime.GestureRecognizers.Add(openTapped);

            lblDetailViewContainer = stackTaskTime;
        }

        protected void OnSelectionChange(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            // Re-raises the event with this control as sender instead of the picker.
            SelectionChanged?.Invoke(this, e);
        }

        private void SetLabel()
        {
            // Builds the lead text, a space, lblUm, a space, then hour, a colon, minute and
            // lblClock; for example, indices {0, 7, 3} give the current-day text, lblUm and 07:45
            // followed by lblClock. If the selection has neither shape or its length is not 3, the
            // label keeps its previous text.
            string cur = "";
            if (picker.SelectedIndex != null && picker.SelectedIndex.GetType() == typeof(ObservableCollection<int>) && ((ObservableCollection<int>)picker.SelectedIndex).Count == 3)
            {
                var s = ((ObservableCollection<int>)picker.SelectedIndex);
                cur += ((ListBoxHelper.ListBoxEntry)Vorlauf[s[0]]).Text + " " + AppResourceTexts.lblUm + " ";
                cur += ((ListBoxHelper.ListBoxEntry)Hours[s[1]]).Text + ":";
                cur += ((ListBoxHelper.ListBoxEntry)Minutes[s[2]]).Text + AppResourceTexts.lblClock;
                lblContainer.Text = lblContainer.AltText = cur;
            } else if (picker.SelectedIndex != null && picker.SelectedIndex.GetType() == typeof(ObservableCollection<object>) && ((ObservableCollection<object>)picker.SelectedIndex).Count == 3)
            {
                var s = ((ObservableCollection<object>)picker.SelectedIndex);
                cur += ((ListBoxHelper.ListBoxEntry)Vorlauf[(int)s[0]]).Text + " " + AppResourceTexts.lblUm + " ";
                cur += ((ListBoxHelper.ListBoxEntry)Hours[(int)s[1]]).Text + ":";
                cur += ((ListBoxHelper.ListBoxEntry)Minutes[(int)s[2]]).Text + AppResourceTexts.lblClock;
                lblContainer.Text = lblContainer.AltText = cur;
            }
        }

        /// <summary>
        /// Returns the lead-time entry whose Value equals value, or null; for example, -7 finds the
        /// week entry and -3 finds nothing.
        /// </summary>
        public ListBoxHelper.ListBoxEntry GetVorlaufItem(int value)
        {
            var item = Vorlauf.FirstOrDefault(f => (int)((ListBoxHelper.ListBoxEntry)f).Value == value);
            if(item != null)
                return (ListBoxHelper.ListBoxEntry)item;
            return null;
        }

        /// <summary>
        /// Same lookup for hours, where only 0 to 23 exist.
        /// </summary>
        public ListBoxHelper.ListBoxEntry GetHourItem(int value)
        {
            var item = Hours.FirstOrDefault(f => (int)((ListBoxHelper.ListBoxEntry)f).Value == value);
            if (item != null)
                return (ListBoxHelper.ListBoxEntry)item;
            return null;
        }

        /// <summary>
        /// Only 0, 15, 30 and 45 exist, so 20 returns null.
        /// </summary>
        public ListBoxHelper.ListBoxEntry GetMinuteItem(int value)
        {
            var item = Minutes.FirstOrDefault(f => (int)((ListBoxHelper.ListBoxEntry)f).Value == value);
            if (item != null)
                return (ListBoxHelper.ListBoxEntry)item;
            return null;
        }

    }

}
