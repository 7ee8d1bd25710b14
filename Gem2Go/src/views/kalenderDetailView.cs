/*
 * Builds the detail page for one calendar entry from a single server request. loadDetailData
 * blocks until the entry list arrives, then queues all layout work to the main thread. There it
 * fills the shared itemData field from the first result, and every block after that reads only
 * from itemData. The blocks are appended in order through the base class helpers: a header with
 * the date line, HTML content, action bar items closed by addActionsGrid, a push event line, an
 * inline SfCalendar for entries with several dates, and finally a provider row with a second
 * addActionsGrid call. Reminder state comes from the local push-tag list and is handed to
 * addPushEventLine.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail page for a single calendar entry. Its only own state is itemData, which
    /// loadDetailData overwrites before it builds any UI.
    /// </summary>
    public class kalenderDetailView : MasterDetailView
    {
        /// <summary>
        /// Created empty in the constructor, so it is never null. It is filled once per load on the
        /// main thread, and all layout code below reads from it.
        /// </summary>
        private kalenderItem itemData { get; set; }

        public kalenderDetailView()
        {
            itemData = new kalenderItem();
        }

        /// <summary>
        /// Always reports the page as shareable, whatever data has been loaded.
        /// </summary>
        public override bool CanShare() => true;

        /// <summary>
        /// Defers entirely to the base class, so back navigation behaves exactly as it does in
        /// MasterDetailView.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Blocks on the request's Result, so the complete list exists before any UI work is
        /// queued. If the list is null or empty, the page gets no content from this method at all.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // The function name comes from data.Funktion, with detailonr and onrgnr as parameters.
            // Only element 0 of the returned list is ever used.
            List<jsonKalenderListItem> kalenderlist = connection.getDataList<jsonKalenderListItem>(
                    data.Funktion.ToString(),
                    new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                    new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // Defaults to reminders enabled when the page was opened without a source item.
            bool pushDisabled = false;
            if (data.SourceItem != null)
            {
                // Carries a switched-off reminder state over from the list item that opened this
                // page.
                pushDisabled = data.SourceItem.PushSwitchStatus == itemBase.SwitchStatus.SwitchedOff;
            }

            if (kalenderlist != null && kalenderlist.Count > 0)
            {
                //detail container
                Device.BeginInvokeOnMainThread(() =>
                {
                    int contentcounter = 0;
                    // Must run before everything else in this lambda, because all of the following
                    // code reads dates, title, texts and ids from itemData.
                    itemData.loadFromJson(connection.Gnr, false, kalenderlist[0]);
                    // Overrides whatever status loadFromJson set, so the detail page shows the
                    // same switched-off state as the list item it came from.
                    if (pushDisabled)
                    {
                        itemData.PushSwitchStatus = itemBase.SwitchStatus.SwitchedOff;
                    }

                    Grid gridHeader = new Grid()
                    {
                        ColumnSpacing = 0,
                    };
                    gridHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListIcon) });
                    gridHeader.ColumnDefinitions.Add(new ColumnDefinition());
                    gridHeader.ColumnDefinitions.Add(new ColumnDefinition() { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListSwitch) });
                    gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    // This is null when the entry has no dates. Every block below that indexes
                    // dates[0] is guarded by this null check.
                    var VeranstaltungsDatum = itemData.dates.FirstOrDefault();
                    // Builds the date line that LoadStartElements shows in the header.
                    StringBuilder msgPushInfo = new StringBuilder();
                    if (VeranstaltungsDatum != null)
                    {
                        // The prefix lblTerminNext is added only when there are at least two
                        // dates. The date shown is then the first one in the list.
                        if (itemData.dates.Count > 1)
                        {
                            msgPushInfo.Append(AppResourceTexts.lblTerminNext + " ");
                        }
                        // TextDayLong receives DayOfWeek + 1, so Sunday (0) becomes 1 and Saturday
                        // (6) becomes 7. A Wednesday start, for example, passes 4, followed by the
                        // date in dd.MM.yyyy form.
                        msgPushInfo.AppendFormat("{0}: {1}", AppResourceTexts.lblTermin, TextDayLong((int)VeranstaltungsDatum.dtVon.DayOfWeek + 1) + " " + VeranstaltungsDatum.dtVon.ToString("dd.MM.yyyy"));
                        // Time details are added only when showtime is set, and they always come
                        // from dates[0].
                        if (itemData.showtime)
                        {
                            if (itemData.dates[0].isGanztaegig)
                            {
                                // All-day dates get the lblAllDay text instead of any clock times.
                                msgPushInfo.Append(AppResourceTexts.lblAllDay);
                            }
                            else
                            {
                                // An end of exactly 23:59:59 is treated as having no end time, so
                                // only the start goes through lblTimeFrom. For example, 19:00 to
                                // 23:59:59 shows only the 19:00 start, while 19:00 to 21:30
                                // appends " 19:00 - 21:30".
                                if ((itemData.dates[0].dtBis.Hour == 23) && (itemData.dates[0].dtBis.Minute == 59) && (itemData.dates[0].dtBis.Second == 59))
                                {
                                    msgPushInfo.AppendFormat(AppResourceTexts.lblTimeFrom, (itemData.dates[0].dtVon.ToString("HH:mm")));
                                }
                                else
                                {
                                    msgPushInfo.AppendFormat(" {0} - {1}", (itemData.dates[0].dtVon.ToString("HH:mm")), (itemData.dates[0].dtBis.ToString("HH:mm")));
                                }
                            }
                        }
                    }

                    // Passes the photo, the title and the date line built above to the base class
                    // header builder.
                    LoadStartElements(itemData.foto, itemData.Title, msgPushInfo.ToString(), false, true, true, false);
                    //internal info
                    if (!string.IsNullOrEmpty(itemData.interneInfo))
                    {
                        // The interneInfo HTML is rendered full width. It is added before the main
                        // text, so it appears above it.
                        WebViewRender wvContent = new WebViewRender(false, false, true)
                        {
                            HtmlBodyContent = itemData.interneInfo
                        };
                        addContainer(ContainerType.FullWidth, wvContent);
                        contentcounter++;
                    }
                    if (!string.IsNullOrEmpty(itemData.text))
                    {
                        // The main text is rendered as HTML in its own full-width container. A
                        // null or empty text adds nothing.
                        WebViewRender wvContent = new WebViewRender(false, false, true)
                        {
                            HtmlBodyContent = itemData.text
                        };
                        addContainer(ContainerType.FullWidth, wvContent);
                        contentcounter++;
                    }

                    //seperate
                    if (contentcounter > 0)
                    {
                        addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    }

                    //push item and action items
                    zentero.data.sql.pushTags pushInfo = null;
                    // Reminder controls and the calendar button are built only when App.KioskGnr
                    // is 0. Otherwise pushInfo stays null, and that null is what addPushEventLine
                    // receives below.
                    if (App.KioskGnr == 0)
                    {
                        List<Xamarin.Forms.View> pushPickerView = new List<Xamarin.Forms.View>();
                        // The hour picker is offered only while reminders are not switched off.
                        // The calendar button below is still added to the same panel either way.
                        if (!pushDisabled)
                        {
                            // Three entries with values -1, the current hour (0 to 23) and 0, in
                            // that order.
                            ObservableCollection<object> hourItems = new ObservableCollection<object>()
                            {
                               new ListBoxHelper.ListBoxEntry() { Value = -1 },
                               new ListBoxHelper.ListBoxEntry() { Value = DateTime.Now.Hour },
                               new ListBoxHelper.ListBoxEntry() { Value = 0 }
                            };
                            PushPicker pushPicker = new PushPicker(hourItems);
                            pushPickerView.Add(pushPicker);
                        }
                        // Hands all dates, the title, and bez as Ort to the device calendar
                        // action. Beschreibung is deliberately left null.
                        CalendarButton btnAction = new CalendarButton(new ActionLoadEventArgs()
                        {
                            TypeOfAction = ActionType.Calender,
                            ActionValue = new CalendarData()
                            {
                                Daten = itemData.dates.ToArray(),
                                Titel = itemData.Title,
                                Beschreibung = null,
                                Ort = itemData.bez
                            }
                        })
                        {
                            BackgroundColor = Xamarin.Forms.Color.Gray,
                            TextColor = Xamarin.Forms.Color.White,
                            Text = AppResourceTexts.sprsavetermin
                        };
                        // The same button instance goes both into the reminder panel's view list
                        // and into its own Calender action bar item.
                        pushPickerView.Add(btnAction);
                        addActionBarItem(ActionType.Calender, btnAction);
                        addActionBarItem(ActionType.Reminder, null, AppResourceTexts.lblPushVerwalten, pushPickerView);
                        // Stored push tags are read from the local database for the configured
                        // Gnr, not for connection.Gnr.
                        var gemeindePushList = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                        // int.MinValue marks a missing HnrId. Only with reminders off and a real
                        // HnrId is the lookup made by HnrId.
                        if (pushDisabled && (data.HnrId != int.MinValue))
                        {
                            // Only tags with FunktionTypId 7165 whose HnrId string equals
                            // data.HnrId can match. If several match, the first one wins.
                            pushInfo = gemeindePushList.Where((x) => { return (x.FunktionTypId == 7165) ? (x.HnrId == data.HnrId.ToString()) : false; }).FirstOrDefault();
                        }
                        else
                        {
                            // Otherwise, a tag matches on this entry's Onr and OnrGnr whose
                            // ObjektAktionsDatum is still DateTime.MinValue. The first match wins.
                            pushInfo = gemeindePushList.Where((x) => { return ((x.Onr == itemData.onrAsInt) && (x.OnrGnr == itemData.onrGnrAsInt) && (x.ObjektAktionsDatum == DateTime.MinValue)); }).FirstOrDefault();
                        }
                        if (pushInfo == null)
                        {
                            // When no stored tag exists, a new in-memory tag is built with
                            // PushDelay 0. It is not saved here.
                            pushInfo = new pushTags()
                            {
                                Gnr = Tools.instanceConfig.Gnr,
                                Onr = itemData.onrAsInt,
                                OnrGnr = itemData.onrGnrAsInt,
                                PushDelay = 0
                            };
                        }
                        // A stored or new tag without a name gets the entry title, so the push
                        // event line always has a label.
                        if (string.IsNullOrEmpty(pushInfo.Bez))
                        {
                            pushInfo.Bez = itemData.Title;
                        }
                    }
                    //file
                    if (!string.IsNullOrEmpty(itemData.Datei))
                    {
                        // The attachment action is added only when Datei is set. Size, name and
                        // extension are passed through unchanged.
                        addActionBarItem(ActionType.File, new FileData()
                        {
                            FileUrl = itemData.Datei,
                            FileSize = itemData.DateiSize,
                            FileBez = itemData.DateiBez,
                            FileExtension = itemData.DateiExtension
                        }, AppResourceTexts.lblFile);
                    }
                    // Lays out all action items registered so far. This includes the attachment
                    // but not the provider, which gets its own grid call at the end.
                    addActionsGrid(false);

                    //push event line
                    if (VeranstaltungsDatum != null)
                    {
                        // Compares the first start day with the last end day as dd.MM.yyyy
                        // strings. If they are equal, everything falls on one day and the label
                        // shows only that single day.
                        if (itemData.dates[0].dtVon.ToString("dd.MM.yyyy") == itemData.dates[itemData.dates.Count - 1].dtBis.ToString("dd.MM.yyyy"))
                        {
                            //kein zeitraum
                            addPushEventLine(pushInfo, itemData.Title, null,
                                TextDayLong((int)(itemData.dates[0].dtVon.DayOfWeek + 1)) + " " + itemData.dates[0].dtVon.ToString("dd.MM.yyyy"),
                                itemData.bez, itemData.dates.ToArray(), itemData.PushSwitchStatus == itemBase.SwitchStatus.SwitchedOff);
                        }
                        else
                        {
                            string descDate = TextDayLong((int)(itemData.dates[0].dtVon.DayOfWeek + 1)) + " " + itemData.dates[0].dtVon.ToString("dd.MM.yyyy") + " - " + TextDayLong((int)(itemData.dates[itemData.dates.Count - 1].dtBis.DayOfWeek + 1)) + " " + itemData.dates[itemData.dates.Count - 1].dtBis.ToString("dd.MM.yyyy");
                            //mit zeitraum
                            DateTime datStart = itemData.dates[0].dtVon;
                            // Walks the dates in list order and tracks the previous start, to find
                            // where the first unbroken run of days ends.
                            DateTime formerDate = datStart;
                            // If no gap is found, the run extends to the last date's start.
                            DateTime datEnd = itemData.dates[itemData.dates.Count - 1].dtVon;
                            foreach (VeranstaltungDatum dItem in itemData.dates)
                            {
                                // TimeSpan.Days counts only whole days, so a gap of 1 day and 23
                                // hours still counts as consecutive. For example, starts on days
                                // 1, 2, 3 and 7 break here at day 7 (7 - 3 = 4), which leaves
                                // datEnd at day 3.
                                if ((dItem.dtVon - formerDate).Days > 1)
                                {
                                    datEnd = formerDate;
                                    break;
                                }
                                formerDate = dItem.dtVon;
                            }
                            // This compares full DateTime values. If the run stopped at the first
                            // date, only that single day is shown.
                            if (datStart != datEnd)
                            {
                                descDate = TextDayLong((int)datStart.DayOfWeek + 1) + " " + datStart.ToString("dd.MM.yyyy") + " - " + TextDayLong((int)datEnd.DayOfWeek + 1) + " " + datEnd.ToString("dd.MM.yyyy");
                            }
                            else
                            {
                                descDate = TextDayLong((int)datStart.DayOfWeek + 1) + " " + datStart.ToString("dd.MM.yyyy");
                            }
                            // When the run ended before the last date, lblTeminAndFurther is added
                            // on a new line. Starts on days 1, 2, 3 and 7, for example, give the
                            // range from day 1 to day 3 followed by that line.
                            if (!datEnd.Equals(itemData.dates[itemData.dates.Count - 1].dtVon))
                            {
                                descDate += "\n" + AppResourceTexts.lblTeminAndFurther;
                            }
                            addPushEventLine(pushInfo, itemData.Title, null,
                                descDate,
                                itemData.bez, itemData.dates.ToArray(), itemData.PushSwitchStatus == itemBase.SwitchStatus.SwitchedOff);
                        }
                    }

                    //calender item
                    if ((VeranstaltungsDatum != null) && (itemData.dates.Count > 1))
                    {
                        // The inline calendar is built only when the entry has at least two dates.
                        SfCalendar calendar = new SfCalendar();

                        // Background colors follow the parity of containerBlocks.Count before the
                        // calendar is added, so it continues the alternating block colors. With 3
                        // blocks, for example, it uses ColorBackgroundOdd.
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.InlineBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((containerBlocks.Count % 2 == 0) ? "ColorBackgroundEven" : "ColorBackgroundOdd")));
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.CurrentMonthBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((containerBlocks.Count % 2 == 0) ? "ColorBackgroundEven" : "ColorBackgroundOdd")));
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.HeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((containerBlocks.Count % 2 == 0) ? "ColorBackgroundEven" : "ColorBackgroundOdd")));
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.DisabledBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((containerBlocks.Count % 2 == 0) ? "ColorBackgroundEven" : "ColorBackgroundOdd")));
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.DayHeaderBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((containerBlocks.Count % 2 == 0) ? "ColorBackgroundEven" : "ColorBackgroundOdd")));
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.PreviousMonthBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((containerBlocks.Count % 2 == 0) ? "ColorBackgroundEven" : "ColorBackgroundOdd")));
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
                        CalendarEventCollection calendarEvents = new CalendarEventCollection();
                        // The visible range runs from the first date's start day to the last
                        // date's start day, so it relies on the list being in ascending order.
                        calendar.MinDate = itemData.dates.FirstOrDefault().dtVon.Date;
                        calendar.MaxDate = itemData.dates.LastOrDefault().dtVon.Date;
                        calendar.BlackoutDatesViewMode = BlackoutDatesViewMode.Stripes;
                        // Lists every day from MinDate to MaxDate inclusive. A Monday to the
                        // following Sunday gives Days = 6, which is 7 entries.
                        List<DateTime> lstblackoutdates = Enumerable.Range(0, 1 + calendar.MaxDate.Subtract(calendar.MinDate).Days).Select(offset => calendar.MinDate.AddDays(offset)).ToList();
                        bool first = false;
                        foreach (VeranstaltungDatum dItem in itemData.dates)
                        {
                            first = !first && (dItem.dtVon.Date == DateTime.Now.Date);
                            // Each date becomes an inline event that keeps its VeranstaltungDatum
                            // in DateItem, for the custom inline view below.
                            TorreviaCalendarInlineEvent appointment = new TorreviaCalendarInlineEvent();
                            appointment.DateItem = dItem;
                            appointment.StartTime = dItem.dtVon;
                            if (dItem.isGanztaegig)
                            {
                                appointment.IsAllDay = true;
                                // All-day events end at midnight of their end day and are flagged
                                // IsAllDay.
                                appointment.EndTime = dItem.dtBis.Date;
                            }
                            else if ((dItem.dtBis.Hour == 23) && (dItem.dtBis.Minute == 59) && (dItem.dtBis.Second == 59))
                            {
                                // An end of 23:59:59 is cut back to midnight of that day, which
                                // matches the "no end time" rule used for the header.
                                appointment.EndTime = dItem.dtBis.Date;
                            }
                            else
                            {
                                appointment.EndTime = dItem.dtBis;
                            }
                            appointment.Subject = itemData.Title;
                            appointment.SetBinding(CalendarInlineEvent.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                            calendarEvents.Add(appointment);
                            // Removing each event's start day leaves only days without events in
                            // the list. Those days are then drawn as striped blackout dates. A
                            // duplicate start day does no harm, because a second Remove finds
                            // nothing to remove.
                            lstblackoutdates.Remove(dItem.dtVon.Date);
                        }
                        calendar.BlackoutDates = lstblackoutdates;
                        calendar.InlineViewMode = InlineViewMode.Inline;
                        calendar.FirstDayofWeek = 1;

                        // Replaces the calendar's default inline list with a custom view whenever
                        // a day's inline events are loaded. If the day has no appointments, e.View
                        // is left untouched.
                        calendar.OnInlineLoaded += (s, e) =>
                        {
                            if ((e.Appointments != null) && e.Appointments.Any())
                            {
                                //https://help.syncfusion.com/cr/cross-platform/Syncfusion.SfCalendar.XForms.InlineEventArgs.html

                                TorreviaCalendarEventCollection dataSource = new TorreviaCalendarEventCollection();
                                foreach (var app in e.Appointments)
                                {
                                    // The cast holds because calendarEvents only ever receives
                                    // TorreviaCalendarInlineEvent instances.
                                    dataSource.Add((TorreviaCalendarInlineEvent)app);
                                }
                                TorreviaColletionView CollectionView2 = new TorreviaColletionView
                                {
                                    VerticalOptions = LayoutOptions.FillAndExpand
                                };
                                CollectionView2.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
                                CollectionView2.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
                                CollectionView2.ItemsSource = dataSource;
                                // Each row binds Subject and FormattedString from its event, shown
                                // as a one-line truncated title above a subtitle.
                                CollectionView2.ItemTemplate = new DataTemplate(() =>
                                {
                                    StackLayout Layout = new StackLayout();
                                    Layout.Padding = new Thickness(5, 5, 5, 5);
                                    Layout.VerticalOptions = LayoutOptions.FillAndExpand;
                                    Layout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

                                    //label title
                                    TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                    label.SetBinding(Label.TextProperty, "Subject");
                                    label.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                                    label.LineBreakMode = LineBreakMode.TailTruncation;
                                    label.HorizontalTextAlignment = TextAlignment.Start;
                                    Layout.Children.Add(label);
                                    //label subtitle
                                    TextLabel label2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitle);
                                    label2.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                                    label2.SetBinding(Label.TextProperty, "FormattedString");
                                    label2.HorizontalTextAlignment = TextAlignment.Start;
                                    Layout.Children.Add(label2);

                                    return Layout;
                                });

                                e.View = CollectionView2;
                            }
                        };

                        // The data source is assigned after the inline handler is attached,
                        // together with the colors for today.
                        calendar.DataSource = calendarEvents;
                        calendar.ShowInlineEvents = true;
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodaySelectionBackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                        calendar.MonthViewSettings.TodayBorderColor = Xamarin.Forms.Color.Transparent;
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodaySelectionTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                        calendar.MonthViewSettings.SetBinding(MonthViewSettings.TodayTextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                        calendar.InlineItemTapped += (sender, e) =>
                        {
                        };


                        // The calendar is added as a content block after the push event line, so
                        // it appears below it.
                        addContainer(ContainerType.Content, calendar);

                        // On platforms other than iOS, the selection is cleared to
                        // DateTime.MinValue after the calendar has been added.
                        if (Xamarin.Forms.Device.RuntimePlatform != Device.iOS)
                        {
                            //reset selected item
                            calendar.SelectedDate = DateTime.MinValue;
                        }

                    }

                    //provider
                    if (!string.IsNullOrEmpty(itemData.umweltprofislogo))
                    {
                        // Passes three strings: the lblServiceVon label, the logo URL with
                        // "objId=5" replaced by "objId=4", and the provider URL. The second
                        // addActionsGrid call, with true, lays out this item separately from the
                        // earlier action grid.
                        addActionBarItem(ActionType.Provider, new List<string>() { AppResourceTexts.lblServiceVon, itemData.umweltprofislogo.Replace("objId=5", "objId=4"), itemData.providerurl });
                        addActionsGrid(true);
                    }
                });
            }
        }

    }
}
