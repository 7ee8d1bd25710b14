/*
 * Wraps a date record in a Syncfusion calendar inline event that also carries a detail grid and
 * load arguments, and turns the record's start and end times into the time text for the event.
 */
using System;
using System.Collections.ObjectModel;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Gem2Go.views;

namespace Gem2Go.views
{
    public class TorreviaCalendarEventCollection : ObservableCollection<TorreviaCalendarInlineEvent>
    {
        public TorreviaCalendarEventCollection()
        {

        }
    }

    public class TorreviaCalendarInlineEvent : CalendarInlineEvent
    {
        public Grid Detail { get; set; }

        public MasterDetailView.ActionLoadEventArgs CalendarActionLoadEventArgs { get; set; }

        public zentero.data.json.VeranstaltungDatum DateItem { get; set; }

        public static readonly BindableProperty FormattedStringProperty = BindableProperty.Create("FormattedString", typeof(string), typeof(TorreviaCalendarInlineEvent));
        public string FormattedString
        {
            get
            {
                // DateItem must be set before this getter is read. The all-day flag is checked
                // first; otherwise an end of exactly 23:59:59 shows only the start, so 18:30 to
                // 23:59:59 gives "18:30".
                if (this.DateItem.isGanztaegig)
                    return AppResourceTexts.lblAllDay.TrimStart(',' , ' ');
                else if (this.DateItem.dtBis.Hour == 23 && this.DateItem.dtBis.Minute == 59 && this.DateItem.dtBis.Second == 59)
                    return this.DateItem.dtVon.ToString("HH:mm");

                // Any other end time gives a range, for example "09:00 - 11:30".
                return this.DateItem.dtVon.ToString("HH:mm") + " - " + this.DateItem.dtBis.ToString("HH:mm");
            }
        }
    }
}
