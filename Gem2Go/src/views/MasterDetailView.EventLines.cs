/*
 * Builds event list rows, each with an optional reminder switch, and keeps one shared push time
 * picker, each row's reminder label and the stored pushTags reminder date in agreement. A reminder
 * is kept as a UTC PushDate. When the event date is known, that date is the event day shifted by a
 * day offset, at a picked hour and minute. Otherwise it is that offset counted from the 1 January
 * 2000 reference day. GetRemindTime turns such a date into a text, setPushTime loads one into the
 * picker, and the row builders' switch handlers write the picker's choice back before raising
 * OnSwitchContent. Back presses close only the topmost open layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static zentero.data.Logger;
using zentero.data.sql;
using zentero.data.json;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Grid = Xamarin.Forms.Grid;
using Image = Xamarin.Forms.Image;
using Label = Xamarin.Forms.Label;
using StackLayout = Xamarin.Forms.StackLayout;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {
        /// <summary>
        /// Only offsets of 0, -1, -2, -5 and -7 days produce a text. Any other offset, or an
        /// exception, returns an empty string, which callers treat as having no reminder text.
        /// </summary>
        protected string GetRemindTime(pushTags pushTag)
        {
            string retValue = "";
            try
            {
                var daySpan = int.MaxValue;
                // A year after 2000 marks PushDate as a real date. The offset is then the
                // difference in calendar days between the local push day and the local event day,
                // ignoring the time; for example, an event on the 10th with a push on the 8th at
                // 18:30 gives -2.
                if (pushTag.PushDate.Year > 2000)
                {
                    var dtPush = pushTag.PushDate.ToLocalTime();
                    var dtEvent = pushTag.ObjektAktionsDatum.ToLocalTime();
                    daySpan = (int)Math.Floor(new DateTime(dtPush.Year, dtPush.Month, dtPush.Day).Subtract(new DateTime(dtEvent.Year, dtEvent.Month, dtEvent.Day)).TotalDays);
                }
                else
                {
                    // Otherwise PushDate already encodes the offset from the reference day.
                    // Flooring pulls times on an earlier day down to that day: the reference day
                    // minus one day at 18:00 is -0.25 days, which floors to -1.
                    var dtPush = pushTag.PushDate.ToLocalTime();
                    daySpan = (int)Math.Floor(dtPush.Subtract(new DateTime(2000, 01, 01)).TotalDays);
                }

                switch (daySpan)
                {
                    case 0:
                        retValue = AppResourceTexts.lblPushDateCurrent;
                        break;
                    case -1:
                        retValue = AppResourceTexts.lblPushDateOneDay;
                        break;
                    case -2:
                        retValue = AppResourceTexts.lblPushDateTwoDay;
                        break;
                    case -5:
                        retValue = AppResourceTexts.lblPushDateFiveDay;
                        break;
                    case -7:
                        retValue = AppResourceTexts.lblPushDateWeek;
                        break;
                }

                // Only a matched offset gets the prefix and the local push time, giving for
                // example "<lblReminder>: <lblPushDateTwoDay> 18:30".
                if (!string.IsNullOrEmpty(retValue))
                {
                    retValue = AppResourceTexts.lblReminder + ": " + retValue + " " + pushTag.PushDate.ToLocalTime().ToString("HH:mm");
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown, so the caller gets whatever retValue
                // held before the exception.
                Log.Invoke("could not parse PushTime: " + ex.ToString());
            }
            return retValue;
        }

        /// <summary>
        /// Selects the picker entries that match the offset and time encoded in dtPush. The floored
        /// day count from the reference day to the local dtPush is the offset, followed by its hour
        /// and minute. Nothing happens while there is no picker.
        /// </summary>
        protected void setPushTime(DateTime dtPush)
        {
            if (pushPicker != null)
            {
                dtPush = dtPush.ToLocalTime();
                // Entries are added in the order offset, hour, minute, because the switch handlers
                // read indexes 0, 1 and 2 in that order.
                ObservableCollection<object> selectedItem = new ObservableCollection<object>();
                ListBoxHelper.ListBoxEntry selectedItemVorlauf = pushPicker.GetVorlaufItem((int)Math.Floor(dtPush.Subtract(new DateTime(2000, 01, 01)).TotalDays));
                // An entry the picker cannot find is skipped, so the selection can have fewer than
                // three items. The switch handlers then leave PushDate unchanged, because they
                // require exactly three.
                if (selectedItemVorlauf != null)
                {
                    selectedItem.Add(selectedItemVorlauf);
                }
                ListBoxHelper.ListBoxEntry selectedItemHour = pushPicker.GetHourItem(dtPush.Hour);
                if (selectedItemHour != null)
                {
                    selectedItem.Add(selectedItemHour);
                }
                ListBoxHelper.ListBoxEntry selectedItemMinute = pushPicker.GetMinuteItem(dtPush.Minute);
                if (selectedItemMinute != null)
                {
                    selectedItem.Add(selectedItemMinute);
                }
                pushPicker.SelectedItem = selectedItem;
            }
        }

        /// <summary>
        /// Adds a new line to the VA/Citymanager-Content
        /// </summary>
        protected void addPushEventLine(pushTags pushTag,
                                        string vaTitle, string vaText, string linkTitle, string ort, VeranstaltungDatum[] dates, bool disabled = false)
        {
            // In regular mode the grid has three columns: bell icon (auto), title (star) and
            // switch (fixed width). When KioskGnr is not 0 there is a single column with no icon
            // and no switch.
            Grid grid = new Grid { ColumnSpacing = 0, BackgroundColor = Color.Transparent };
            if (App.KioskGnr == 0)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListSwitch) });
            }
            else
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            FontAwesomeIconTextLabel actionImage;
            TextLabel label;
            PushSwitch pushSwitch = null;
            if (App.KioskGnr == 0)
            {
                actionImage = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularActionGridIcon);
                actionImage.Text = FontAwesome.FABell;
                actionImage.VerticalOptions = LayoutOptions.Center;
                actionImage.VerticalTextAlignment = TextAlignment.Center;
                actionImage.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                actionImage.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                actionImage.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                Xamarin.Forms.AutomationProperties.SetIsInAccessibleTree(actionImage, false);//ein Icon muss einen Alt-Text haben -> daher via Accessibility leeren
                grid.Children.Add(actionImage, 0, 0);
            }

            FontAwesomeIconTextLabel bookmarkImage = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIcon);
            bookmarkImage.Text = FontAwesome.FAPlusCircle;

            bookmarkImage.AltText = AppResourceTexts.sprsavetermin + " " + AppResourceTexts.lblSchaltfläche;//Bitte Termin merken + "Image"

            // The same linkTitle text is later passed to the PushSwitch as its text.
            label = new TextLabel { Text = linkTitle };
            string remindText = "";
            var lblRemindDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
            lblRemindDate.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblRemindDate.LineBreakMode = LineBreakMode.WordWrap;
            // The label stays hidden until a reminder text exists, so rows without a reminder show
            // no empty line.
            lblRemindDate.IsVisible = false;
            // Reminder parts are built only with a pushTag and outside kiosk mode. Otherwise
            // pushSwitch stays null and no switch is added to the row.
            if (pushTag != null && App.KioskGnr == 0)
            {
                remindText = GetRemindTime(pushTag);
                if (!string.IsNullOrEmpty(remindText))
                {
                    lblRemindDate.Text = remindText;
                    lblRemindDate.IsVisible = true;
                }

                //Prüfe ob BEZ nicht gesetzt ist, dann setze diese
                if (string.IsNullOrEmpty(pushTag.Bez))
                {
                    pushTag.Bez = vaTitle;
                }

                /// Switch "Termin merken" -> wird gesetzt wenn eine Pushtag-DataRecordId vorhanden ist
                pushSwitch = new PushSwitch(null, label.Text)
                {
                    HorizontalOptions = LayoutOptions.End,
                    Tag = pushTag,
                    IsSwitchOn = disabled ? itemBase.SwitchStatus.disabled :
                                            pushTag.DataRecordId > 0 ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off
                };
                /// Switch Statusänderung
                pushSwitch.OnSwitchStatusChanged += (s, e) =>
                {
                    // When the picker holds offset, hour and minute, PushDate is rebuilt as the
                    // event's local date at the chosen time plus the offset days, then stored as
                    // UTC. For example, an event on the 10th with offset -2 and 18:30 gives the
                    // 8th at 18:30 local. This runs before OnSwitchContent, so the handler
                    // receives the new date.
                    var choosenTimeValues = pushPicker != null ? pushPicker.SelectedItem : null;
                    if (choosenTimeValues != null && choosenTimeValues.Count == 3)
                    {
                        var evDate = ((pushTags)((PushSwitch)s).Tag).ObjektAktionsDatum;
                        // A MinValue or MaxValue event date is replaced by the reference day. The
                        // resulting PushDate then falls at or before 2000, and GetRemindTime reads
                        // it as a pure offset.
                        if (evDate == DateTime.MinValue || evDate == DateTime.MaxValue)
                        {
                            evDate = new DateTime(2000, 01, 01);
                        }
                        else
                            {
                            evDate = evDate.ToLocalTime();
                        }
                        ((pushTags)((PushSwitch)s).Tag).PushDate = new DateTime(evDate.Year, evDate.Month, evDate.Day, (int)((ListBoxHelper.ListBoxEntry)choosenTimeValues[1]).Value, (int)((ListBoxHelper.ListBoxEntry)choosenTimeValues[2]).Value, 0, DateTimeKind.Local).AddDays((int)((ListBoxHelper.ListBoxEntry)choosenTimeValues[0]).Value).ToUniversalTime();
                    }
                    // The pushTags object travels as ActionValue; switching on raises PushSave and
                    // switching off raises PushRemove.
                    OnSwitchContent(s, new ActionLoadEventArgs
                    {
                        ActionValue = ((PushSwitch)s).Tag,
                        TypeOfAction = e.NewState ? ActionType.PushTagAdd : ActionType.PushTagDel
                    });
                    // Label changes are queued to the main thread, so they apply on the UI thread
                    // wherever the event is raised.
                    if (e.NewState)
                    {
                        // This reuses the row's captured remindText variable, which the queued
                        // update then reads.
                        remindText = GetRemindTime((pushTags)((PushSwitch)s).Tag);
                        if (!string.IsNullOrEmpty(remindText))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                lblRemindDate.Text = remindText;
                                lblRemindDate.IsVisible = true;
                            });
                        }
                    }
                    else
                    {
                        // Switching off clears and hides the reminder line.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblRemindDate.Text = "";
                            lblRemindDate.IsVisible = false;
                        });
                    }
                };

                // Only the first saved reminder (DataRecordId > 0) seeds the picker. pushTimeSet
                // then stays true, so later rows leave the picker alone.
                if (pushTag.DataRecordId > 0 && !pushTimeSet)
                {
                    DateTime dtPush = pushTag.PushDate;
                    // Turns a real PushDate into the reference-based form that setPushTime
                    // expects. The local hour and minute go onto the reference day, which is then
                    // shifted by the day difference between the PushDate date and the local event
                    // date. For example, a push on the 8th at 18:30 for an event on the 10th
                    // becomes the reference day minus 2 days at 18:30, and setPushTime floors that
                    // back to -2. Dates at or before 2000 already have this form and pass through
                    // unchanged.
                    if (dtPush.Year > 2000)
                    {
                        dtPush = pushTag.PushDate;
                        dtPush = dtPush.ToLocalTime();
                        DateTime dtDay = new DateTime(2000, 01, 01, dtPush.Hour, dtPush.Minute, 0, DateTimeKind.Local);
                        dtPush = pushTag.PushDate.ToLocalTime();
                        DateTime dtDate = new DateTime(dtPush.Year, dtPush.Month, dtPush.Day);
                        var dtEvent = pushTag.ObjektAktionsDatum;
                        dtEvent = dtEvent.ToLocalTime();
                        dtPush = dtDay.AddDays(dtDate.Subtract(new DateTime(dtEvent.Year, dtEvent.Month, dtEvent.Day)).Days);
                    }
                    setPushTime(dtPush);
                    pushTimeSet = true;
                }
            }

            // An event with more than one date gets a series header, with the title styled as a
            // sub item beneath it. A single date keeps the item style. In kiosk mode the stack
            // sits in column 0, otherwise in the title column.
            if (dates.Length > 1)
            {
                StackLayout slVertical = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                var lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                lblHeader.Text = AppResourceTexts.lblTerminserie;
                lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;//Terminserie ist in Überschrift
                slVertical.Children.Add(lblHeader);
                LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem, label);
                label.LineBreakMode = LineBreakMode.WordWrap;
                slVertical.Children.Add(label);
                slVertical.Children.Add(lblRemindDate);
                grid.Children.Add(slVertical, App.KioskGnr != 0 ? 0 : 1, 0);
            }
            else
            {
                StackLayout slVertical = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, label);
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                label.LineBreakMode = LineBreakMode.WordWrap;
                slVertical.Children.Add(label);
                slVertical.Children.Add(lblRemindDate);
                grid.Children.Add(slVertical, App.KioskGnr != 0 ? 0 : 1, 0);
            }

            // The switch takes the fixed-width third column and is also recorded in
            // pushSwitchesList together with the switches of all other rows.
            if (pushSwitch != null)
            {
                grid.Children.Add(pushSwitch, 2, 0);
                pushSwitchesList.Add(pushSwitch);
            }

            // The row is added to the content container right away, unlike addCalendarEventLine,
            // which returns its grid to the caller.
            addContainer(ContainerType.Content, grid, true, true, true);
        }

        /// <summary>
        /// Shares the reminder and picker logic of addPushEventLine but uses two columns. Its
        /// reminder line is always visible, defaulting to lblNoReminderSet, and the finished grid
        /// is returned instead of added.
        /// </summary>
        protected Grid addCalendarEventLine(pushTags pushTag, string vaTitle, string vaText, string linkTitle, string ort, VeranstaltungDatum[] dates, bool disabled = false)
        {
            Grid grid = new Grid { ColumnSpacing = 0 };
            if (App.KioskGnr == 0)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListSwitch) });
            }
            else
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            TextLabel label;
            PushSwitch pushSwitch = null;
            FontAwesomeIconTextLabel bookmarkImage = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIcon);
            bookmarkImage.Text = FontAwesome.FAPlusCircle;

            bookmarkImage.AltText = AppResourceTexts.sprsavetermin + " " + AppResourceTexts.lblSchaltfläche;//Bitte Termin merken + "Image"

            label = new TextLabel { Text = linkTitle };
            // This default text stays whenever GetRemindTime returns empty, so the row always
            // shows a status line.
            string remindText = AppResourceTexts.lblNoReminderSet;
            var lblRemindDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
            lblRemindDate.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            lblRemindDate.Text = remindText;
            lblRemindDate.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblRemindDate.LineBreakMode = LineBreakMode.WordWrap;
            lblRemindDate.IsVisible = true;
            if (pushTag != null && App.KioskGnr == 0)
            {
                remindText = GetRemindTime(pushTag);
                if (!string.IsNullOrEmpty(remindText))
                {
                    lblRemindDate.Text = remindText;
                }

                //Prüfe ob BEZ nicht gesetzt ist, dann setze diese
                if (string.IsNullOrEmpty(pushTag.Bez))
                {
                    pushTag.Bez = vaTitle;
                }

                /// Switch "Termin merken" -> wird gesetzt wenn eine Pushtag-DataRecordId vorhanden ist
                pushSwitch = new PushSwitch(ThemeColor.Instance.ColorActionBarText, null, linkTitle)
                {
                    HorizontalOptions = LayoutOptions.End,
                    Tag = pushTag,
                    IsSwitchOn = disabled ? itemBase.SwitchStatus.disabled :
                                            pushTag.DataRecordId > 0 ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off
                };
                /// Switch Statusänderung
                pushSwitch.OnSwitchStatusChanged += (s, e) =>
                {
                    var choosenTimeValues = pushPicker != null ? pushPicker.SelectedItem : null;
                    if (choosenTimeValues != null && choosenTimeValues.Count == 3)
                    {
                        var evDate = ((pushTags)((PushSwitch)s).Tag).ObjektAktionsDatum;
                        if (evDate == DateTime.MinValue || evDate == DateTime.MaxValue)
                        {
                            evDate = new DateTime(2000, 01, 01);
                        }
                        else
                        {
                            evDate = evDate.ToLocalTime();
                        }
                        ((pushTags)((PushSwitch)s).Tag).PushDate = new DateTime(evDate.Year, evDate.Month, evDate.Day, (int)((ListBoxHelper.ListBoxEntry)choosenTimeValues[1]).Value, (int)((ListBoxHelper.ListBoxEntry)choosenTimeValues[2]).Value, 0, DateTimeKind.Local).AddDays((int)((ListBoxHelper.ListBoxEntry)choosenTimeValues[0]).Value).ToUniversalTime();
                    }
                    OnSwitchContent(s, new ActionLoadEventArgs
                    {
                        ActionValue = ((PushSwitch)s).Tag,
                        TypeOfAction = e.NewState ? ActionType.PushTagAdd : ActionType.PushTagDel
                    });
                    if (e.NewState)
                    {
                        remindText = GetRemindTime((pushTags)((PushSwitch)s).Tag);
                        if (!string.IsNullOrEmpty(remindText))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                lblRemindDate.Text = remindText;
                            });
                        }
                    }
                    else
                    {
                        // Switching off restores the default no-reminder text instead of hiding
                        // the line.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblRemindDate.Text = AppResourceTexts.lblNoReminderSet;
                        });
                    }
                };

                if (pushTag.DataRecordId > 0 && !pushTimeSet)
                {
                    DateTime dtPush = pushTag.PushDate;
                    if (dtPush.Year > 2000)
                    {
                        dtPush = pushTag.PushDate;
                        dtPush = dtPush.ToLocalTime();
                        DateTime dtDay = new DateTime(2000, 01, 01, dtPush.Hour, dtPush.Minute, 0, DateTimeKind.Local);
                        dtPush = pushTag.PushDate.ToLocalTime();
                        DateTime dtDate = new DateTime(dtPush.Year, dtPush.Month, dtPush.Day);
                        var dtEvent = pushTag.ObjektAktionsDatum;
                        dtEvent = dtEvent.ToLocalTime();
                        dtPush = dtDay.AddDays(dtDate.Subtract(new DateTime(dtEvent.Year, dtEvent.Month, dtEvent.Day)).Days);
                    }
                    setPushTime(dtPush);
                    pushTimeSet = true;
                }
            }


            StackLayout slVertical = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, label);
            label.VerticalOptions = LayoutOptions.CenterAndExpand;
            label.LineBreakMode = LineBreakMode.WordWrap;
            // The stack placed in the star column holds only the reminder line.
            slVertical.Children.Add(lblRemindDate);
            grid.Children.Add(slVertical, 0, 0);

            if (pushSwitch != null)
            {
                grid.Children.Add(pushSwitch, 1, 0);
                pushSwitchesList.Add(pushSwitch);
            }


            return grid;
        }
        /// <summary>
        /// Numbers 1 to 7 map in order to the resource texts lblSonntag through lblSamstag; any
        /// other number, including 0, returns an empty string.
        /// </summary>
        protected string TextDayLong(int DayNr)
        {
            switch (DayNr)
            {
                case 1:
                    return AppResourceTexts.lblSonntag;
                case 2:
                    return AppResourceTexts.lblMontag;
                case 3:
                    return AppResourceTexts.lblDienstag;
                case 4:
                    return AppResourceTexts.lblMittwoch;
                case 5:
                    return AppResourceTexts.lblDonnerstag;
                case 6:
                    return AppResourceTexts.lblFreitag;
                case 7:
                    return AppResourceTexts.lblSamstag;
            }
            return "";
        }

        /// <summary>
        /// Checks the layers in a fixed order: provider popup, overlay popup, picker, filter panel,
        /// search. The first open one is closed and true is returned, which consumes the press.
        /// Only when none is open does the base handler run.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (alProviderPopUp != null && alProviderPopUp.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    alProviderPopUp.IsVisible = false;
                    alRootLayout.Children.Remove(alProviderPopUp);
                });
                return true;
            }
            else if (overlayPopUp != null && overlayPopUp.IsVisible)
            {
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        overlayPopUp.IsVisible = false;
                        alRootLayout.Children.Remove(overlayPopUp);
                    });
                });
                return true;
            }
            else if (pushPicker != null && pushPicker.picker.IsOpen)
            {
                // Closing an open picker consumes the press without touching the layers below it.
                pushPicker.picker.IsOpen = false;
                return true;
            }
            else if (slFilter != null && slFilter.IsVisible)
            {
                // Recounts the active filters for the badge before hiding the panel, and closes
                // every filter drop-down on the way.
                if (slFilterContent != null && slFilterContent.Children != null && slFilterContent.Children.Any())
                {
                    int badgeCount = 0;
                    foreach (var child in slFilterContent.Children)
                    {
                        // Only children whose exact type is Grid are searched, two levels deep. A
                        // FilterCombo directly under the content is closed but not counted.
                        if (child.GetType() == typeof(Grid))
                        {
                            if (((Grid)child).Children != null)
                            {
                                foreach (var innerChild in ((Grid)child).Children)
                                {
                                    if (innerChild.GetType() == typeof(Grid) && ((Grid)innerChild).Children != null)
                                    {
                                        foreach (var innerChild2 in ((Grid)innerChild).Children)
                                        {
                                            if (innerChild2.GetType() == typeof(FilterCombo))
                                            {
                                                // A multi-select combo adds one to the count for
                                                // each selected item.
                                                if (((FilterCombo)innerChild2).IsMultiselect)
                                                {
                                                    var selectedItems = ((FilterCombo)innerChild2).SelectedItems;
                                                    if (selectedItems != null)
                                                    {
                                                        badgeCount += selectedItems.Count;
                                                    }
                                                }
                                                else
                                                {
                                                    int itemAsInt = 0;
                                                    // A single-select combo counts once, and only when
                                                    // its value parses as an integer above 0; a value of
                                                    // 0 or a non-numeric value is not counted.
                                                    if (((FilterCombo)innerChild2).SelectedItem != null && int.TryParse(((FilterCombo)innerChild2).SelectedItem.Value.ToString(), out itemAsInt) && itemAsInt > 0)
                                                    {
                                                        badgeCount++;
                                                    }
                                                }
                                                ((FilterCombo)innerChild2).IsDropDownOpen = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (child.GetType() == typeof(FilterCombo))
                        {
                            ((FilterCombo)child).IsDropDownOpen = false;
                        }
                    }
                    // The badge is updated only when the filter content has children. For example,
                    // two multi-select items plus one single selection with value 5 give a badge
                    // of 3.
                    if (lblBadge != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblBadge.Value = badgeCount;
                            // Counts above 9 show as "9+", while Value keeps the exact count; a
                            // count of 0 hides the badge.
                            lblBadge.Text = badgeCount > 9 ? "9+" : badgeCount.ToString();
                            lblBadge.IsVisible = badgeCount > 0;
                        });
                    }
                }
                // Without animation the panel is hidden and moved below the screen at once. With
                // animation it slides to the same position first.
                if (!App.IsAnimationEnabled.Invoke())
                {
                    // Accessibility of the main content is restored before the panel goes away.
                    slMain.RemoveAccessibility = false;
                    slFilter.IsVisible = false;
                    slFilter.TranslationY = LayoutSettings.appContainerHeight * 2.0;
                }
                else
                {
                    slMain.RemoveAccessibility = false;
                    // The panel slides down by twice the container height over 250 ms and is
                    // hidden only afterwards. IsVisible is set through the main thread because the
                    // continuation is not guaranteed to run on the UI thread.
                    slFilter.TranslateTo(0, LayoutSettings.appContainerHeight * 2.0, 250).ContinueWith(t =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            slFilter.IsVisible = false;
                        });
                    });
                }
                return true;
            }
            else if (slSearchView != null && slSearchView.IsVisible)
            {
                // toggleSearch closes the open search view.
                this.toggleSearch();
                return true;
            }
            // With nothing open, the base page handles the back press.
            return base.OnBackButtonPressed();
        }
    }
}
