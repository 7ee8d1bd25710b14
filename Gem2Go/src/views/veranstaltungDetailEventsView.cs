/*
 * Builds the detail page for an event or an official appointment once the base detail view hands
 * over the loaded item, choosing one of two nearly identical paths by the item's runtime type.
 * Each path starts a background task that shows the busy indicator. It then switches to the main
 * thread and adds, in order: the header with the next-date text, the push reminder settings, one
 * reminder line for the whole series or the single date, the calendar and reminder action bar
 * items, and, for more than one date, a month calendar with one inline event per date. Stored
 * reminders come from the local push list of the current Gnr and are matched by Onr, OnrGnr and
 * either the start time in ObjektAktionsDatum or DateTime.MinValue for a series.
 * Calendar_OnInlineLoaded later builds each day's inline panel from the data the loop attached to
 * its event, and the busy indicator is switched off as the last main-thread step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using static Gem2Go.views.MasterDetailView;

namespace Gem2Go.views
{
    /// <summary>
    /// Handles items of type veranstaltungItem and amtlicherTerminItem and builds everything in
    /// code; apart from the busy indicator it keeps no state between loads.
    /// </summary>
    public class veranstaltungDetailEventsView : MasterDetailView
    {
        /// <summary>
        /// Busy indicator shared with the caller; it is switched on from the background task and
        /// off at the end of the main-thread build.
        /// </summary>
        private busyIndicatorView biv;

        /// <summary>
        /// Only stores the indicator; the page gets its content later, through loadDetailData.
        /// </summary>
        public veranstaltungDetailEventsView(busyIndicatorView biv) 
        {
            this.biv = biv;
        }

        /// <summary>
        /// Adds no behaviour of its own, so back navigation works exactly as in the base view.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Entry point called by the base view; a null data object leaves the page unchanged, and
        /// the connection is not passed on because everything needed comes with data.SourceItem.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            if (data != null)
            {
                LoadData(data);
            }
        }

        /// <summary>
        /// Dispatches on the runtime type of data.SourceItem; any other type matches neither check
        /// and nothing is built. The method returns as soon as the task is started, so the content
        /// appears later, when the queued main-thread work runs.
        /// </summary>
        private void LoadData(DetailLoadingData data)
        {
            if (data.SourceItem is veranstaltungItem)
            {
                // Read once, synchronously, before the task starts; the lookups for the series,
                // the single date and every calendar day all search this one list.
                List<pushTags> pushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                // Shared by every lookup below; each lookup overwrites it, first for the series or
                // single-date line, then once per calendar day.
                pushTags pushTag = null;
                // The cast is safe here only because the is-check above already succeeded.
                var itemData = (veranstaltungItem)data.SourceItem;

                Task.Run(async () =>
                {
                    // With more than ten dates the task waits 500 ms before and again after
                    // switching the busy indicator on; with ten or fewer both calls are
                    // Task.Delay(0), which completes at once.
                    await Task.Delay(itemData.Dates.Count > 10 ? 500 : 0);
                    // Runs on the thread-pool thread, not the main thread; the matching
                    // setLoading(false) is the last statement of the main-thread block below.
                    biv.setLoading(true);
                    await Task.Delay(itemData.Dates.Count > 10 ? 500 : 0);

                    // All view creation and all calls into the base view's builders happen inside
                    // this block on the UI thread, in the order the sections appear on the page.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Null when Dates is empty; the header time text then stays empty and the
                        // month calendar is skipped, while the single-date branch below reads
                        // Dates[0] and needs at least one date.
                        VeranstaltungDatum firstDate = itemData.Dates.FirstOrDefault();

                        var Timestring = new StringBuilder();
                        if (firstDate != null)
                        {
                            // With several dates the text gets the lblTerminNext prefix, because
                            // firstDate is only the first of a series.
                            if (itemData.Dates.Count > 1)
                            {
                                Timestring.Append($"{AppResourceTexts.lblTerminNext } ");
                            }
                            // DayOfWeek counts from Sunday as 0, so adding 1 hands TextDayLong 1
                            // for Sunday through 7 for Saturday; a Wednesday start passes 4 and is
                            // followed by the date as dd.MM.yyyy.
                            Timestring.AppendFormat( "{0}: {1}", AppResourceTexts.lblTermin, TextDayLong((int)firstDate.dtVon.DayOfWeek + 1) + " " + firstDate.dtVon.ToString("dd.MM.yyyy"));
                            // The checks run in order: the all-day flag wins over the end time, an
                            // end of exactly 23:59:59 is shown as an open start through the
                            // lblTimeFrom format, and anything else gives a range, e.g. 18:00 to
                            // 20:30 appends " 18:00 - 20:30".
                            if (itemData.ShowTime)
                            {
                                if (itemData.Dates[0].isGanztaegig)
                                {
                                    Timestring.Append(AppResourceTexts.lblAllDay);
                                }
                                else if (itemData.Dates[0].dtBis.Hour == 23 &&
                                        itemData.Dates[0].dtBis.Minute == 59 &&
                                        itemData.Dates[0].dtBis.Second == 59)
                                {
                                    Timestring.AppendFormat(AppResourceTexts.lblTimeFrom, itemData.Dates[0].dtVon.ToString("HH:mm"));
                                }
                                else
                                {
                                    Timestring.AppendFormat(" {0} - {1}", itemData.Dates[0].dtVon.ToString("HH:mm"), itemData.Dates[0].dtBis.ToString("HH:mm"));
                                }
                            }
                        }

                        // Called before any addContainer, so the header with photo, title and the
                        // text built above comes first on the page.
                        LoadStartElements(itemData.Foto, itemData.Title, Timestring.ToString(), false, true, true);

                        // Push settings, the reminder action bar item and the reminder icon in the
                        // inline view are only built when App.KioskGnr is 0; any other value
                        // leaves them out.
                        if (App.KioskGnr==0)
                        {
                            //push
                            LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText).Text = AppResourceTexts.lblPushReminder;
                            // Added right after the shared detail text label has been given the
                            // reminder caption.
                            addContainer(ContainerType.Content, getReminderPushSettings(true));
                        }


                        // Joins the non-empty parts in the order venue, street, house number,
                        // postcode, place, putting ", " before every part except the first; venue
                        // and place alone give "venue, place", and with no parts the text stays
                        // empty.
                        var locationText = new StringBuilder();

                        if (!string.IsNullOrEmpty(itemData.Venue))
                        {
                            locationText.AppendFormat("{0}{1}", locationText.Length > 0 ? ", " : "", itemData.Venue);
                        }
                        if (!string.IsNullOrEmpty(itemData.AdrStrasse))
                        {
                            locationText.AppendFormat("{0}{1}", locationText.Length > 0 ? ", " : "", itemData.AdrStrasse);
                        }
                        if (!string.IsNullOrEmpty(itemData.AdrhNr))
                        {
                            locationText.AppendFormat("{0}{1}", locationText.Length > 0 ? ", " : "", itemData.AdrhNr);
                        }
                        if (!string.IsNullOrEmpty(itemData.AdrPlz))
                        {
                            locationText.AppendFormat("{0}{1}", locationText.Length > 0 ? ", " : "", itemData.AdrPlz);
                        }
                        if (!string.IsNullOrEmpty(itemData.AdrOrt))
                        {
                            locationText.AppendFormat("{0}{1}", locationText.Length > 0 ? ", " : "", itemData.AdrOrt);
                        }

                        // With more than one date a single reminder covers the whole series; it is
                        // found by ObjektAktionsDatum equal to DateTime.MinValue, and the entry
                        // created when none is found does not set that field.
                        if (itemData.Dates.Count > 1)
                        {
                            pushTag = pushTags.Where(x => x.Onr == itemData.onrAsInt
                                && x.OnrGnr == itemData.onrGnrAsInt
                                && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();

                            if(pushTag == null)
                            {
                                pushTag = new pushTags()
                                {
                                    Gnr = Tools.instanceConfig.Gnr,
                                    Onr = itemData.onrAsInt,
                                    OnrGnr = itemData.onrGnrAsInt,
                                    PushDelay = 0
                                };
                            }
                            // The title is written into Bez for both a found and a newly created
                            // entry.
                            pushTag.Bez = itemData.Title;
                            // The range runs from the first date's start to the last date's end,
                            // each with its day name and dd.MM.yyyy, so list order is taken as
                            // time order; a Friday start and a Sunday end give the two day names
                            // joined by " - ".
                            addPushEventLine(pushTag, itemData.Title, itemData.Text, TextDayLong((int)itemData.Dates[0].dtVon.DayOfWeek+1) + " " + itemData.Dates[0].dtVon.ToString("dd.MM.yyyy") + " - " + TextDayLong((int)itemData.Dates[itemData.Dates.Count-1].dtBis.DayOfWeek + 1) + " " + itemData.Dates[itemData.Dates.Count-1].dtBis.ToString("dd.MM.yyyy"), locationText.ToString(), itemData.Dates.ToArray(), false);
                        }
                        else if (firstDate != null)
                        {
                            // Single date: the reminder is keyed by that date's start time instead
                            // of the series marker.
                            var singleDate = itemData.Dates[0];
                            // ObjektAktionsDatum is stored in UTC and turned back into local time
                            // for comparison with the local dtVon; with a UTC+2 offset a stored
                            // 16:00 UTC matches an 18:00 start. The comparison is exact, so
                            // seconds must match too.
                            pushTag = pushTags.Where(x => x.Onr == itemData.onrAsInt
                            && x.OnrGnr == itemData.onrGnrAsInt
                            && x.ObjektAktionsDatum.ToLocalTime() == singleDate.dtVon).FirstOrDefault();
                            if (pushTag == null)
                            {
                                pushTag = new pushTags();
                                pushTag.Gnr = Tools.instanceConfig.Gnr;
                                pushTag.Onr = itemData.onrAsInt;
                                pushTag.OnrGnr = itemData.onrGnrAsInt;
                                // Stored as UTC, the inverse of the ToLocalTime in the lookup, so
                                // this entry is found again on a later load.
                                pushTag.ObjektAktionsDatum = singleDate.dtVon.ToUniversalTime();
                                pushTag.PushDelay = 0;
                            }

                            // Set on the date object before singleDate.ToString() is called for
                            // the line text.
                            singleDate.UntilEndOfDayFormatString = AppResourceTexts.lblTimeFrom;
                            // Passes no description for a single date, whereas the series line
                            // passes itemData.Text.
                            addPushEventLine(pushTag, itemData.Title, null, singleDate.ToString(), locationText.ToString(), new VeranstaltungDatum[] { singleDate }, false);
                        }

                        //termin Kalendar
                        if (App.KioskGnr==0)
                        {
                            // Content list for the reminder action bar item: the time picker
                            // first, then the save button.
                            var labelArry = new List<View>();
                            DateTime startTime = DateTime.MinValue, endTime = DateTime.MinValue;
                            int delaySelectedIndex = 0;
                            // Only in the Kommunalmesse run mode, and only with a first date, does
                            // the picker get a default taken from the first start time.
                            if(App.ApplicationRunAs == App.AppRunAs.Kommunalmesse && firstDate != null)
                            {
                                //set default time daystart 15min before bis value
                                endTime = firstDate.dtVon;
                                // Fifteen minutes before the start, then rounded down to a quarter
                                // hour: a 10:07 start gives 09:52, and subtracting 52 % 15 = 7
                                // leaves 09:45; a 10:00 start gives 09:45 straight away.
                                startTime = endTime.AddMinutes(-15);
                                startTime = startTime.AddMinutes(-(startTime.Minute % 15));

                                // The start lands on the previous day when dtVon is before 00:15,
                                // e.g. 00:10 gives 23:55 and rounds to 23:45 of the day before;
                                // the first picker entry is then -1 instead of 0.
                                if(endTime.Date != startTime.Date)
                                {
                                    delaySelectedIndex = -1;
                                }
                            }

                            // The picker gets three entries in fixed order: the first value, an
                            // hour and a minute. Without a computed startTime they are -1, the
                            // current hour and 0.
                            var pushTimePicker = new PushPicker(new ObservableCollection<Object>(
                                new List<ListBoxHelper.ListBoxEntry>()
                                {
                                    new ListBoxHelper.ListBoxEntry(){ Value = (startTime != DateTime.MinValue ? delaySelectedIndex : -1) },
                                    new ListBoxHelper.ListBoxEntry(){ Value = (startTime != DateTime.MinValue ? startTime.Hour : DateTime.Now.Hour) },
                                    new ListBoxHelper.ListBoxEntry(){ Value = (startTime != DateTime.MinValue ? startTime.Minute : 0) }
                                }.ToArray()));

                            labelArry.Add(pushTimePicker);
                            // The save button carries all dates, the title and the joined
                            // location, with no description; the same instance goes into labelArry
                            // and is also registered as the Calender action bar item.
                            var saveButton = new CalendarButton(new ActionLoadEventArgs{ TypeOfAction = ActionType.Calender, ActionValue = new CalendarData(){
                                                                  Daten = itemData.Dates.ToArray(),
                                                                  Titel = itemData.Title,
                                                                  Beschreibung = null,
                                                                  Ort = locationText.ToString()
                                                            }})
                            {
                                BackgroundColor = Color.Gray,
                                TextColor = Color.White,
                                Text = AppResourceTexts.sprsavetermin

                            };
                            labelArry.Add(saveButton);

                            addActionBarItem(ActionType.Calender, saveButton);
                            // The Reminder item has no own button and gets the picker and the save
                            // button as its content, under the lblPushVerwalten caption.
                            addActionBarItem(ActionType.Reminder, null, AppResourceTexts.lblPushVerwalten, labelArry);
                        }
                        addActionsGrid();

                        // The month calendar appears only for more than one date; firstDate !=
                        // null already follows from a count above one.
                        if (firstDate != null && itemData.Dates.Count > 1)
                        {
                            var calendar = new SfCalendar();

                            // All background colours bind to one theme key chosen by the parity of
                            // containerBlocks.Count before the calendar is added: with four blocks
                            // it is ColorBackgroundEven, with five ColorBackgroundOdd.
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.InlineBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.CurrentMonthBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.HeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DisabledBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DayHeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.PreviousMonthBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            
                            // Every text colour, including the one for blackout days, binds to
                            // ColorDetailText.
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.InlineTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.CurrentMonthTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.HeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DisabledTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DayHeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.PreviousMonthTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.BlackoutColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));


                            // Only the month view is offered.
                            calendar.ShowYearView = false;
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.SelectedDayTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

                            // Selected days are drawn as a circle in ColorAction with text in
                            // ColorWhite.
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DateSelectionColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                            calendar.MonthViewSettings.SelectionShape = SelectionShape.Circle;

                            CalendarEventCollection events = new CalendarEventCollection();
                            // Limits the calendar to the days from the first entry's start to the
                            // last entry's start, so list order is again taken as time order.
                            calendar.MinDate = itemData.Dates.FirstOrDefault().dtVon.Date;
                            calendar.MaxDate = itemData.Dates.LastOrDefault().dtVon.Date;
                            calendar.BlackoutDatesViewMode = BlackoutDatesViewMode.Stripes;

                            // Lists every day from MinDate to MaxDate inclusive; a first date on
                            // the 3rd and a last on the 6th of one month give Days = 3 and four
                            // days. The loop removes each day that has a date, and the days left
                            // over become the striped blackout days.
                            var range = Enumerable.Range(0, 1 + calendar.MaxDate.Subtract(calendar.MinDate).Days)
                                             .Select(offset => calendar.MinDate.AddDays(offset))
                                             .ToList();

                            var DateSelected = false;
                            foreach(var item in itemData.Dates)
                            {
                                DateSelected = !DateSelected && item.dtVon.Date == DateTime.Now.Date;
                                // One inline event per date; besides its times it carries the date
                                // object, the detail view and the calendar action that
                                // Calendar_OnInlineLoaded reads later.
                                var subArray = new TorreviaCalendarInlineEvent();
                                subArray.DateItem = item;
                                subArray.StartTime = item.dtVon;
                                // All-day and open-ended (23:59:59) dates end at midnight at the
                                // start of dtBis's day, e.g. 23:59:59 on the 5th becomes 00:00 on
                                // the 5th, while an end of 20:30 is kept; only all-day dates set
                                // IsAllDay.
                                if (item.isGanztaegig)
                                {
                                    subArray.IsAllDay = true;
                                    subArray.EndTime = item.dtBis.Date;
                                }
                                else if(item.dtBis.Hour == 23 &&
                                        item.dtBis.Minute == 59 &&
                                        item.dtBis.Second == 59)
                                {
                                    subArray.EndTime = item.dtBis.Date;
                                }else
                                    subArray.EndTime = item.dtBis;

                                subArray.Subject = itemData.Title;
                                
                                // Event markers use the ColorAction theme colour.
                                subArray.SetBinding(CalendarInlineEvent.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                                // Same start-time lookup as for a single date: a stored entry
                                // whose local time equals this day's dtVon is reused, otherwise a
                                // new entry keyed by the UTC start is created.
                                pushTag = pushTags.Where(x => x.Onr == itemData.onrAsInt
                                    && x.OnrGnr == itemData.onrGnrAsInt
                                    && x.ObjektAktionsDatum.ToLocalTime() == item.dtVon).FirstOrDefault();

                                if (pushTag == null)
                                {
                                    pushTag = new pushTags();
                                    pushTag.Gnr = Tools.instanceConfig.Gnr;
                                    pushTag.Onr = itemData.onrAsInt;
                                    pushTag.OnrGnr = itemData.onrGnrAsInt;
                                    pushTag.ObjektAktionsDatum = item.dtVon.ToUniversalTime();
                                    pushTag.PushDelay = 0;
                                }

                                pushTag.Bez = itemData.Title;


                                // Format strings are set on the date itself before item.ToString()
                                // builds the line text below; the all-day text is only set when
                                // the item asks for all-day display.
                                item.UntilEndOfDayFormatString = AppResourceTexts.lblTimeFrom;
                                if (itemData.GanztaegigAnzeigen)
                                {
                                    item.AllDayLongFormatString = AppResourceTexts.lblAllDay;
                                }

                                // The view returned here is kept in Detail and later placed at the
                                // bottom of the inline panel by Calendar_OnInlineLoaded.
                                subArray.Detail = addCalendarEventLine(pushTag, itemData.Title, itemData.Text, item.ToString(), locationText.ToString(), new VeranstaltungDatum[] { item }, false);

                                // Per-day calendar action holding just this date, with the item
                                // text as description; the icon in the inline panel passes it to
                                // SaveCalendar.
                                subArray.CalendarActionLoadEventArgs = new ActionLoadEventArgs { TypeOfAction = ActionType.Calender, ActionValue = new CalendarData(){
                                                                  Daten = new VeranstaltungDatum[] { item },
                                                                  Titel = itemData.Title,
                                                                  Beschreibung = itemData.Text,
                                                                  Ort = locationText.ToString()
                                                            }
                                };

                                events.Add(subArray);
                                // Removes this day from the blackout list; List.Remove deletes one
                                // match, so a second date on the same day removes nothing more,
                                // and a day outside MinDate to MaxDate is not in the list at all.
                                range.Remove(item.dtVon.Date);
                            }

                            // Assigned after the loop, so only the days without any date end up
                            // blacked out.
                            calendar.BlackoutDates = range;
                            calendar.InlineViewMode = InlineViewMode.Inline;
                            // For each day shown inline, the default content is replaced by the
                            // custom panel from the handler.
                            calendar.OnInlineLoaded += Calendar_OnInlineLoaded;
                            calendar.FirstDayofWeek = 1;
                            calendar.DataSource = events;
                            calendar.ShowInlineEvents = true;
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodaySelectionBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                            calendar.MonthViewSettings.TodayBorderColor = Color.Transparent;
                            
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodaySelectionTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodayTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));

                            // The calendar is added as a content block only after it is fully set
                            // up; on every platform except iOS the selection is then reset to
                            // DateTime.MinValue.
                            addContainer(ContainerType.Content, calendar);
                            if (Xamarin.Forms.Device.RuntimePlatform != Device.iOS)
                            {
                                calendar.SelectedDate = DateTime.MinValue;
                            }
                        }
                        // Ends the loading state that was started before this main-thread block.
                        biv.setLoading(false);
                    });
                });
            }
            else if (data.SourceItem is amtlicherTerminItem)
            {
                // Same steps as the event path; the differences are noted where they occur.
                List<pushTags> pushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                pushTags pushTag = null;
                var itemData = (amtlicherTerminItem)data.SourceItem;

                Task.Run(async () =>
                {
                    // Same delay rule: 500 ms twice with more than ten dates, no wait otherwise.
                    await Task.Delay(itemData.Dates.Count > 10 ? 500 : 0);
                    biv.setLoading(true);
                    await Task.Delay(itemData.Dates.Count > 10 ? 500 : 0);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Null when Dates is empty; the single-date branch below reads Dates[0]
                        // and needs at least one date.
                        VeranstaltungDatum firstDate = itemData.Dates.FirstOrDefault();

                        var Timestring = new StringBuilder();
                        if (firstDate != null)
                        {
                            if (itemData.Dates.Count > 1)
                            {
                                Timestring.Append($"{AppResourceTexts.lblTerminNext } ");
                            }
                            // Same header text as for events: optional next-date prefix, then the
                            // day name from DayOfWeek + 1 and the date.
                            Timestring.AppendFormat("{0}: {1}", AppResourceTexts.lblTermin, TextDayLong((int)firstDate.dtVon.DayOfWeek + 1) + " " + firstDate.dtVon.ToString("dd.MM.yyyy"));
                            if (itemData.ShowTime)
                            {
                                if (itemData.Dates[0].isGanztaegig)
                                {
                                    Timestring.Append(AppResourceTexts.lblAllDay);
                                }
                                else if (itemData.Dates[0].dtBis.Hour == 23 &&
                                        itemData.Dates[0].dtBis.Minute == 59 &&
                                        itemData.Dates[0].dtBis.Second == 59)
                                {
                                    Timestring.AppendFormat(AppResourceTexts.lblTimeFrom, itemData.Dates[0].dtVon.ToString("HH:mm"));
                                }
                                else
                                {
                                    Timestring.AppendFormat(" {0} - {1}", itemData.Dates[0].dtVon.ToString("HH:mm"), itemData.Dates[0].dtBis.ToString("HH:mm"));
                                }
                            }
                        }

                        // Appointments have no photo, so the header is built from the title and
                        // the time text alone.
                        LoadStartElements(null, itemData.Title, Timestring.ToString(), false, true, true);

                        if (App.KioskGnr==0)
                        {
                            //push
                            LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText).Text = AppResourceTexts.lblPushReminder;
                            addContainer(ContainerType.Content, getReminderPushSettings(true));
                        }

                        if (itemData.Dates.Count > 1)
                        {
                            // Series reminder, found by the DateTime.MinValue marker in
                            // ObjektAktionsDatum as for events.
                            pushTag = pushTags.Where(x => x.Onr == itemData.onrAsInt
                                && x.OnrGnr == itemData.onrGnrAsInt
                                && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();

                            if (pushTag == null)
                            {
                                pushTag = new pushTags()
                                {
                                    Gnr = Tools.instanceConfig.Gnr,
                                    Onr = itemData.onrAsInt,
                                    OnrGnr = itemData.onrGnrAsInt,
                                    PushDelay = 0
                                };
                            }
                            pushTag.Bez = itemData.Title;
                            // Appointments have no address fields, so the title is passed where
                            // the event path passes the joined location, and no description is
                            // given.
                            addPushEventLine(pushTag, itemData.Title, null, TextDayLong((int)itemData.Dates[0].dtVon.DayOfWeek + 1) + " " + itemData.Dates[0].dtVon.ToString("dd.MM.yyyy") + " - " + TextDayLong((int)itemData.Dates[itemData.Dates.Count - 1].dtBis.DayOfWeek + 1) + " " + itemData.Dates[itemData.Dates.Count - 1].dtBis.ToString("dd.MM.yyyy"), itemData.Title, itemData.Dates.ToArray(), false);
                        }
                        else if (firstDate != null)
                        {
                            var singleDate = itemData.Dates[0];
                            // Keyed by the local start time, with the stored UTC value converted
                            // for the comparison.
                            pushTag = pushTags.Where(x => x.Onr == itemData.onrAsInt
                            && x.OnrGnr == itemData.onrGnrAsInt
                            && x.ObjektAktionsDatum.ToLocalTime() == singleDate.dtVon).FirstOrDefault();
                            if (pushTag == null)
                            {
                                pushTag = new pushTags();
                                pushTag.Gnr = Tools.instanceConfig.Gnr;
                                pushTag.Onr = itemData.onrAsInt;
                                pushTag.OnrGnr = itemData.onrGnrAsInt;
                                // Stored as UTC so the lookup above finds it again.
                                pushTag.ObjektAktionsDatum = singleDate.dtVon.ToUniversalTime();
                                pushTag.PushDelay = 0;
                            }

                            singleDate.UntilEndOfDayFormatString = AppResourceTexts.lblTimeFrom;
                            // No location text is passed for a single appointment.
                            addPushEventLine(pushTag, itemData.Title, null, singleDate.ToString(), null, new VeranstaltungDatum[] { singleDate }, false);
                        }

                        //termin Kalendar
                        if (App.KioskGnr==0)
                        {
                            var labelArry = new List<View>();

                            // Without the run-mode default, the picker always starts with -1, the
                            // current hour and 0.
                            var pushTimePicker = new PushPicker(new ObservableCollection<Object>(
                                new List<ListBoxHelper.ListBoxEntry>()
                                {
                                    new ListBoxHelper.ListBoxEntry(){ Value = -1 },
                                    new ListBoxHelper.ListBoxEntry(){ Value = DateTime.Now.Hour },
                                    new ListBoxHelper.ListBoxEntry(){ Value = 0 }
                                }.ToArray()));

                            labelArry.Add(pushTimePicker);
                            // The appointment's save action has no location.
                            var saveButton = new CalendarButton(new ActionLoadEventArgs
                            {
                                TypeOfAction = ActionType.Calender,
                                ActionValue = new CalendarData()
                                {
                                    Daten = itemData.Dates.ToArray(),
                                    Titel = itemData.Title,
                                    Beschreibung = null
                                }
                            })
                            {
                                BackgroundColor = Color.Gray,
                                TextColor = Color.White,
                                Text = AppResourceTexts.sprsavetermin
                            };
                            labelArry.Add(saveButton);

                            addActionBarItem(ActionType.Calender, saveButton);
                            addActionBarItem(ActionType.Reminder, null, AppResourceTexts.lblPushVerwalten, labelArry);
                        }
                        addActionsGrid();

                        // As for events, the month calendar is shown only for more than one date.
                        if (firstDate != null && itemData.Dates.Count > 1)
                        {
                            var calendar = new SfCalendar();

                            // Background colour key chosen by the parity of the blocks already
                            // added, as in the event path.
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.InlineBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.CurrentMonthBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.HeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DisabledBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DayHeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.PreviousMonthBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.InlineTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.CurrentMonthTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.HeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DisabledTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DayHeaderTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.PreviousMonthTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.BlackoutColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));


                            calendar.ShowYearView = false;
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.SelectedDayTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.DateSelectionColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                            calendar.MonthViewSettings.SelectionShape = SelectionShape.Circle;

                            CalendarEventCollection events = new CalendarEventCollection();
                            // Bounds are the start days of the first and the last entry.
                            calendar.MinDate = itemData.Dates.FirstOrDefault().dtVon.Date;
                            calendar.MaxDate = itemData.Dates.LastOrDefault().dtVon.Date;
                            calendar.BlackoutDatesViewMode = BlackoutDatesViewMode.Stripes;

                            // Every day in the bounds, inclusive; the days with a date are removed
                            // in the loop and the rest become blackout days.
                            var range = Enumerable.Range(0, 1 + calendar.MaxDate.Subtract(calendar.MinDate).Days)
                                             .Select(offset => calendar.MinDate.AddDays(offset))
                                             .ToList();

                            var DateSelected = false;
                            foreach (var item in itemData.Dates)
                            {
                                DateSelected = !DateSelected && item.dtVon.Date == DateTime.Now.Date;
                                var subArray = new TorreviaCalendarInlineEvent();
                                subArray.DateItem = item;
                                subArray.StartTime = item.dtVon;
                                // Same end-time rule: all-day and 23:59:59 ends are cut to the
                                // start of dtBis's day.
                                if (item.isGanztaegig)
                                {
                                    subArray.IsAllDay = true;
                                    subArray.EndTime = item.dtBis.Date;
                                }
                                else if(item.dtBis.Hour == 23 &&
                                        item.dtBis.Minute == 59 &&
                                        item.dtBis.Second == 59)
                                {
                                    subArray.EndTime = item.dtBis.Date;
                                }else
                                    subArray.EndTime = item.dtBis;

                                subArray.Subject = itemData.Title;

                                subArray.SetBinding(CalendarInlineEvent.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                                // Per-day reminder lookup by local start time.
                                pushTag = pushTags.Where(x => x.Onr == itemData.onrAsInt
                                    && x.OnrGnr == itemData.onrGnrAsInt
                                    && x.ObjektAktionsDatum.ToLocalTime() == item.dtVon).FirstOrDefault();

                                if (pushTag == null)
                                {
                                    pushTag = new pushTags();
                                    pushTag.Gnr = Tools.instanceConfig.Gnr;
                                    pushTag.Onr = itemData.onrAsInt;
                                    pushTag.OnrGnr = itemData.onrGnrAsInt;
                                    pushTag.ObjektAktionsDatum = item.dtVon.ToUniversalTime();
                                    pushTag.PushDelay = 0;
                                }

                                pushTag.Bez = itemData.Title;


                                // Only the open-start format is set; appointments get no all-day
                                // display text.
                                item.UntilEndOfDayFormatString = AppResourceTexts.lblTimeFrom;
                                // The title again stands in for the location text of the detail
                                // line.
                                subArray.Detail = addCalendarEventLine(pushTag, itemData.Title, itemData.Text, item.ToString(), itemData.Title, new VeranstaltungDatum[] { item }, false);

                                // Per-day calendar action with this date and the item text, but
                                // without a location.
                                subArray.CalendarActionLoadEventArgs = new ActionLoadEventArgs
                                {
                                    TypeOfAction = ActionType.Calender,
                                    ActionValue = new CalendarData()
                                    {
                                        Daten = new VeranstaltungDatum[] { item },
                                        Titel = itemData.Title,
                                        Beschreibung = itemData.Text
                                    }
                                };

                                events.Add(subArray);
                                // Removes this day from the blackout list; a second date on the
                                // same day removes nothing more.
                                range.Remove(item.dtVon.Date);
                            }

                            calendar.BlackoutDates = range;
                            calendar.InlineViewMode = InlineViewMode.Inline;
                            calendar.OnInlineLoaded += Calendar_OnInlineLoaded;
                            calendar.FirstDayofWeek = 1;
                            calendar.DataSource = events;
                            calendar.ShowInlineEvents = true;
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodaySelectionBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                            calendar.MonthViewSettings.TodayBorderColor = Color.Transparent;

                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodaySelectionTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                            calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodayTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));

                            addContainer(ContainerType.Content, calendar);
                            // The selection reset again applies only outside iOS.
                            if (Xamarin.Forms.Device.RuntimePlatform != Device.iOS)
                            {
                                calendar.SelectedDate = DateTime.MinValue;
                            }
                        }
                        // Ends the loading state, as in the event path.
                        biv.setLoading(false);
                    });
                });
            }
        }

        /// <summary>
        /// Builds the inline panel for a day: the title, a row with the formatted date and, when
        /// KioskGnr is 0, a calendar-plus icon that saves that date, then the Detail view made in
        /// the load loop. Only the first appointment of the day is used; with none, e.View is left
        /// unset and the calendar keeps its own content.
        /// </summary>
        private void Calendar_OnInlineLoaded(object sender, InlineEventArgs e)
        {
            if (e.Appointments != null && e.Appointments.Any())
            {

                // No spacing and no bottom padding, so the title, the date row and the detail view
                // sit directly on top of each other.
                StackLayout stack = new StackLayout { Spacing = 0 };
                stack.Padding = new Thickness(5, 5, 5, 0);
                stack.VerticalOptions = LayoutOptions.FillAndExpand;
                stack.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

                TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                // The cast assumes every appointment came from the load loop, which is the only
                // source of the DataSource.
                label.Text = ((TorreviaCalendarInlineEvent)e.Appointments[0]).Subject;
                label.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                label.LineBreakMode = LineBreakMode.TailTruncation;
                label.HorizontalTextAlignment = TextAlignment.Start;

                // Two columns when the reminder icon is shown, the second with the ListSwitch
                // layout width; otherwise a single column for the date text.
                var grid = new Grid() { ColumnSpacing = 0 };
                if (App.KioskGnr == 0)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListSwitch) });
                }
                else
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { });
                }

                TextLabel dateLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                dateLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                dateLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                dateLabel.VerticalTextAlignment = TextAlignment.Center;
                dateLabel.LineBreakMode = LineBreakMode.WordWrap;
                // FormattedString of the first appointment supplies the date text.
                dateLabel.Text = ((TorreviaCalendarInlineEvent)e.Appointments[0]).FormattedString;

                var reminderButton = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                reminderButton.CustomFontSize = LayoutSettings.appContainerHeight * 0.041;
                // The alternative text is the save caption, extended with lblFuer and the first
                // date's text when the event carries a CalendarData with at least one date.
                reminderButton.AltText = AppResourceTexts.sprsavetermin;
                // GetType() equality lets only an exact CalendarData through, not a derived type.
                if (e.Appointments != null && e.Appointments.Count > 0 && ((TorreviaCalendarInlineEvent)e.Appointments[0]).CalendarActionLoadEventArgs != null && ((TorreviaCalendarInlineEvent)e.Appointments[0]).CalendarActionLoadEventArgs.ActionValue != null && ((TorreviaCalendarInlineEvent)e.Appointments[0]).CalendarActionLoadEventArgs.ActionValue.GetType() == typeof(CalendarData))
                {
                    var data = (CalendarData)((TorreviaCalendarInlineEvent)e.Appointments[0]).CalendarActionLoadEventArgs.ActionValue;
                    if (data != null && data.Daten != null && data.Daten.Count() > 0)
                    {
                        reminderButton.AltText += " " + AppResourceTexts.lblFuer + " " + data.Daten[0].ToString();
                    }
                }
                reminderButton.HorizontalOptions = LayoutOptions.End;
                reminderButton.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                reminderButton.Text = FontAwesome.FACalendarPlus;
                reminderButton.VerticalTextAlignment = TextAlignment.Center;
                // The handler captures e, so a tap always saves the first appointment of this day,
                // passing the tapped label as sender.
                var reminderButtonTap = new TapGestureRecognizer();
                reminderButtonTap.Tapped += (scal, ecal) =>
                {
                    SaveCalendar(scal, (ActionLoadEventArgs)((TorreviaCalendarInlineEvent)e.Appointments[0]).CalendarActionLoadEventArgs);
                };
                reminderButton.GestureRecognizers.Add(reminderButtonTap);
                grid.Children.Add(dateLabel, 0, 0);
                // The icon is only placed when KioskGnr is 0; in the other case it is still
                // created, but it is never added to the grid.
                if (App.KioskGnr == 0)
                {
                    grid.Children.Add(reminderButton, 1, 0);
                }
                stack.Children.Add(label);
                stack.Children.Add(grid);
                // Detail is the view returned by addCalendarEventLine in the load loop.
                stack.Children.Add(((TorreviaCalendarInlineEvent)e.Appointments[0]).Detail);
                // Assigning e.View replaces the calendar's default inline content for this day.
                e.View = stack;
            }
        }

        /// <summary>
        /// Returns the date as dd.MM.yyyy plus " HH:mm - HH:mm" unless the date is all-day, in
        /// which case only the date is returned; unlike the header text it has no day name and no
        /// open-ended 23:59:59 case.
        /// </summary>
        [Obsolete("kann veranstaltungdatum.tostring()")]
        private string formateDateRange(VeranstaltungDatum vd)
        {
            var sb = new StringBuilder();
            sb.Append(vd.dtVon.ToString("dd.MM.yyyy"));
            if (!vd.isGanztaegig)
            {
                sb.AppendFormat(" {0} - {1}", vd.dtVon.ToString("HH:mm"), vd.dtBis.ToString("HH:mm"));
            }
            return sb.ToString();
        }
    }
}
