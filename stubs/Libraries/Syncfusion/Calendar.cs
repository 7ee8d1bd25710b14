// Stands in for Syncfusion SfCalendar (Syncfusion.SfCalendar.XForms): a month of day buttons between MinDate and MaxDate; tapping a day shows that day's appointments inline (the view OnInlineLoaded sets, or their subjects).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum BlackoutDatesViewMode
    {
        Stripes
    }

    public enum InlineViewMode
    {
        Inline
    }

    public enum SelectionShape
    {
        Circle
    }

    public class CalendarInlineEvent : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CalendarInlineEvent), Color.Default);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public bool IsAllDay { get; set; }

        internal bool Covers(DateTime day) => StartTime.Date <= day && day <= (EndTime > StartTime ? EndTime : StartTime).Date;
    }

    public class CalendarEventCollection : ObservableCollection<CalendarInlineEvent> { }

    public class InlineEventArgs : EventArgs
    {
        internal InlineEventArgs(CalendarEventCollection appointments) => Appointments = appointments;

        /// <summary>The appointments of the tapped day.</summary>
        public CalendarEventCollection Appointments { get; }

        /// <summary>Set to show this view inline instead of the appointments' subjects.</summary>
        public View View { get; set; }
    }

    public class InlineItemTappedEventArgs : EventArgs { }

    /// <summary>Colours of the month view; kept, not drawn.</summary>
    public class MonthViewSettings : BindableObject
    {
        static BindableProperty NewColorProperty(string name) => BindableProperty.Create(name, typeof(Color), typeof(MonthViewSettings), Color.Default);

        public static readonly BindableProperty BlackoutColorProperty = NewColorProperty("BlackoutColor");
        public static readonly BindableProperty CurrentMonthBackgroundColorProperty = NewColorProperty("CurrentMonthBackgroundColor");
        public static readonly BindableProperty CurrentMonthTextColorProperty = NewColorProperty("CurrentMonthTextColor");
        public static readonly BindableProperty DateSelectionColorProperty = NewColorProperty("DateSelectionColor");
        public static readonly BindableProperty DayHeaderBackgroundColorProperty = NewColorProperty("DayHeaderBackgroundColor");
        public static readonly BindableProperty DayHeaderTextColorProperty = NewColorProperty("DayHeaderTextColor");
        public static readonly BindableProperty DisabledBackgroundColorProperty = NewColorProperty("DisabledBackgroundColor");
        public static readonly BindableProperty DisabledTextColorProperty = NewColorProperty("DisabledTextColor");
        public static readonly BindableProperty HeaderBackgroundColorProperty = NewColorProperty("HeaderBackgroundColor");
        public static readonly BindableProperty HeaderTextColorProperty = NewColorProperty("HeaderTextColor");
        public static readonly BindableProperty InlineBackgroundColorProperty = NewColorProperty("InlineBackgroundColor");
        public static readonly BindableProperty InlineTextColorProperty = NewColorProperty("InlineTextColor");
        public static readonly BindableProperty PreviousMonthBackgroundColorProperty = NewColorProperty("PreviousMonthBackgroundColor");
        public static readonly BindableProperty PreviousMonthTextColorProperty = NewColorProperty("PreviousMonthTextColor");
        public static readonly BindableProperty SelectedDayTextColorProperty = NewColorProperty("SelectedDayTextColor");
        public static readonly BindableProperty TodaySelectionBackgroundColorProperty = NewColorProperty("TodaySelectionBackgroundColor");
        public static readonly BindableProperty TodaySelectionTextColorProperty = NewColorProperty("TodaySelectionTextColor");
        public static readonly BindableProperty TodayTextColorProperty = NewColorProperty("TodayTextColor");

        public SelectionShape SelectionShape { get; set; }
        public Color TodayBorderColor { get; set; }
    }

    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(nameof(MinDate), typeof(DateTime), typeof(SfCalendar), new DateTime(1900, 1, 1), propertyChanged: OnRangeChanged);
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(DateTime), typeof(SfCalendar), new DateTime(2100, 12, 31), propertyChanged: OnRangeChanged);
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay);
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(CalendarEventCollection), typeof(SfCalendar), null);
        public static readonly BindableProperty BlackoutDatesProperty = BindableProperty.Create(nameof(BlackoutDates), typeof(List<DateTime>), typeof(SfCalendar), null, propertyChanged: (b, o, n) => ((SfCalendar)b).ShowMonth());
        public static readonly BindableProperty FirstDayofWeekProperty = BindableProperty.Create(nameof(FirstDayofWeek), typeof(int), typeof(SfCalendar), 0, propertyChanged: (b, o, n) => ((SfCalendar)b).ShowMonth());

        public DateTime MinDate { get => (DateTime)GetValue(MinDateProperty); set => SetValue(MinDateProperty, value); }
        public DateTime MaxDate { get => (DateTime)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public CalendarEventCollection DataSource { get => (CalendarEventCollection)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        /// <summary>Days that cannot be chosen.</summary>
        public List<DateTime> BlackoutDates { get => (List<DateTime>)GetValue(BlackoutDatesProperty); set => SetValue(BlackoutDatesProperty, value); }
        /// <summary>The weekday the rows start with, counted as System.DayOfWeek (0 Sunday, 1 Monday …).</summary>
        public int FirstDayofWeek { get => (int)GetValue(FirstDayofWeekProperty); set => SetValue(FirstDayofWeekProperty, value); }
        public BlackoutDatesViewMode BlackoutDatesViewMode { get; set; }
        public InlineViewMode InlineViewMode { get; set; }
        public bool ShowInlineEvents { get; set; }
        public bool ShowYearView { get; set; } = true;
        public MonthViewSettings MonthViewSettings { get; } = new MonthViewSettings();

        public event EventHandler<InlineEventArgs> OnInlineLoaded;
        public event EventHandler<InlineItemTappedEventArgs> InlineItemTapped;

        DateTime month;
        readonly Label title = new Label { HorizontalTextAlignment = TextAlignment.Center };
        readonly Button previous = new Button { Text = "<" };
        readonly Button next = new Button { Text = ">" };
        readonly Grid days = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
        readonly ContentView inline = new ContentView();

        public SfCalendar()
        {
            for (int i = 0; i < 7; i++)
                days.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Months change only through these two buttons. The library can also change month by
            // swiping.
            previous.Clicked += (s, e) => { month = month.AddMonths(-1); ShowMonth(); };
            next.Clicked += (s, e) => { month = month.AddMonths(1); ShowMonth(); };
            var header = new Grid { ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } } };
            header.Children.Add(previous, 0, 0);
            header.Children.Add(title, 1, 0);
            header.Children.Add(next, 2, 0);
            Content = new StackLayout { Spacing = 0, Children = { header, days, inline } };
            month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            ShowMonth();
        }

        // The calendar opens on today's month when it lies in the range, else on the first month of the range.
        static void OnRangeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var calendar = (SfCalendar)bindable;
            DateTime start = DateTime.Today >= calendar.MinDate.Date && DateTime.Today <= calendar.MaxDate.Date ? DateTime.Today : calendar.MinDate;
            calendar.month = new DateTime(start.Year, start.Month, 1);
            calendar.ShowMonth();
        }

        void ShowMonth()
        {
            DateTime first = new DateTime(MinDate.Year, MinDate.Month, 1), last = new DateTime(MaxDate.Year, MaxDate.Month, 1);
            month = month < first ? first : month > last ? last : month;
            title.Text = month.ToString("MMMM yyyy", CultureInfo.CurrentCulture);
            previous.IsEnabled = month > first;
            next.IsEnabled = month < last;

            days.Children.Clear();
            DayOfWeek firstDay = (DayOfWeek)(((FirstDayofWeek % 7) + 7) % 7);
            for (int column = 0; column < 7; column++)
                days.Children.Add(new Label { Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)(((int)firstDay + column) % 7)), HorizontalTextAlignment = TextAlignment.Center }, column, 0);
            int offset = ((int)month.DayOfWeek - (int)firstDay + 7) % 7;
            // Only the days of the shown month get buttons, so the cells before the first and
            // after the last day stay empty. The library's month view, by default, also fills
            // those cells with days of the adjacent months.
            for (int d = 0; d < DateTime.DaysInMonth(month.Year, month.Month); d++)
            {
                DateTime day = month.AddDays(d);
                var button = new Button
                {
                    Text = day.Day.ToString(CultureInfo.CurrentCulture),
                    IsEnabled = day >= MinDate.Date && day <= MaxDate.Date && !(BlackoutDates?.Contains(day) ?? false)
                };
                button.Clicked += (s, e) => SelectDay(day);
                days.Children.Add(button, (offset + d) % 7, 1 + (offset + d) / 7);
            }
        }

        void SelectDay(DateTime day)
        {
            SelectedDate = day;
            inline.Content = null;
            if (!ShowInlineEvents)
                return;
            var appointments = new CalendarEventCollection();
            foreach (CalendarInlineEvent appointment in DataSource?.Where(a => a.Covers(day)) ?? Enumerable.Empty<CalendarInlineEvent>())
                appointments.Add(appointment);
            var args = new InlineEventArgs(appointments);
            OnInlineLoaded?.Invoke(this, args);
            inline.Content = args.View ?? DefaultInline(appointments);
        }

        View DefaultInline(CalendarEventCollection appointments)
        {
            var list = new StackLayout { Spacing = 0 };
            foreach (CalendarInlineEvent appointment in appointments)
            {
                var item = new Button { Text = appointment.Subject };
                item.Clicked += (s, e) => InlineItemTapped?.Invoke(this, new InlineItemTappedEventArgs());
                list.Children.Add(item);
            }
            return list;
        }
    }
}
