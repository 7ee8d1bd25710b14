/*
 * Holds an event's title, description, place, reminder lead time in minutes and its list of dates.
 */
using DataModel = zentero.data.json;

namespace Gem2Go
{
	public class CalendarData
	{
		public string Titel { get; set; }
		public string Beschreibung { get; set; }
		public string Ort { get; set; }
		public int RemindTimeMinutes { get; set; }

		public DataModel.VeranstaltungDatum[] Daten { get; set; }

		public CalendarData() {
		}
	}
}
