/*
 * Holds an archive entry read from JSON: a name, a text, a date string and an attached file with
 * its name, size and extension. loadJsonData accepts only jsonArchivListItem, copies the seven
 * fields as they come and returns true; any other source returns false. The title is bez and the
 * subtitle is the datum string, shown as it is with no parsing or formatting.
 */
using SQLite;

namespace zentero.data.sql
{
	public class archivItem : itemBase
	{
		private string _bez;
		public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
		private string _text;
		public string text { get { return _text; } set { SetProperty(ref _text, value); } }
		private string _datum;
		public string datum { get { return _datum; } set { SetProperty(ref _datum, value); } }
		private string _datei;
		public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
		private string _dateibez;
		public string dateibez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
		private string _dateisize;
		public string dateisize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
		private string _dateiExtension;
		public string dateiExtension { get { return _dateiExtension; } set { SetProperty(ref _dateiExtension, value); } }

		protected override string getTitle()
		{
			return this.bez;
		}
		protected override string getSubTitle()
		{
			return this.datum;
		}
		protected override string getImage()
		{
			return null;
		}
		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonArchivListItem)
			{
				json.jsonArchivListItem json = source as json.jsonArchivListItem;
					this.bez = json.bez;
					this.text = json.text;
					this.datum = json.datum;
					this.datei = json.datei;
					this.dateibez = json.dateibez;
					this.dateisize = json.dateisize;
					this.dateiExtension = json.dateiextension;
				return true;
			}
			return false;
		}
	}
}
