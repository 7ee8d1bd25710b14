/*
 * Represents an official appointment loaded from JSON, with text, a place, an optional attached
 * file and a list of dates. loadJsonData takes the name from bez when reading list data and from
 * name otherwise, and copies everything else unchanged. Besides the title and subtitle hooks, it
 * overrides getDateListViewDate to hand itemBase BeginnDate as a boxed DateTime.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace zentero.data.sql
{
	public class amtlicherTerminItem : itemBase
	{
		private string _Name;
		public string Name { get { return _Name; } set { SetProperty(ref _Name, value); } }
		private string _Text;
		public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
		private string _Ort;
		public string Ort { get { return _Ort; } set { SetProperty(ref _Ort, value); } }
		private string _Datei;
		public string Datei { get { return _Datei; } set { SetProperty(ref _Datei, value); } }
		private string _DateiSize;
		public string DateiSize { get { return _DateiSize; } set { SetProperty(ref _DateiSize, value); } }
		private string _DateiBez;
		public string DateiBez { get { return _DateiBez; } set { SetProperty(ref _DateiBez, value); } }
		private string _DateiExtension;
		public string DateiExtension { get { return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }
		private string _Datum;
		public string Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
		private bool _ShowTime;
		public bool ShowTime { get { return _ShowTime; } set { SetProperty(ref _ShowTime, value); } }
		/// <summary>
		/// Datum is a string used as the subtitle, while BeginnDate is the DateTime from
		/// dtBeginnDate. The two come from separate JSON fields and neither is derived from the
		/// other.
		/// </summary>
		private DateTime _BeginnDate;
		public DateTime BeginnDate { get { return _BeginnDate; } set { SetProperty(ref _BeginnDate, value); } }
		private List<zentero.data.json.VeranstaltungDatum> _Dates;
		public List<zentero.data.json.VeranstaltungDatum> Dates { get { return _Dates; } set { SetProperty(ref _Dates, value); } }

		protected override string getTitle()
		{
			return this.Name;
		}
		protected override string getSubTitle()
		{
			return this.Datum;
		}
		protected override string getImage()
		{
			return null;
		}
		protected override object getDateListViewDate()
		{
			return this.BeginnDate;
		}
		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonAmtlicherTermin)
			{
				json.jsonAmtlicherTermin json = source as json.jsonAmtlicherTermin;
				// jsonIsList chooses the source of the name: bez for list data, name otherwise.
				// The field not chosen is ignored.
				this.Name = jsonIsList ? json.bez : json.name;
				this.Text = json.text;
				this.Ort = json.ort;
				this.Datei = json.datei;
				this.DateiBez = json.dateibez;
				this.DateiSize = json.dateisize;
				this.DateiExtension = json.dateiextension;
				this.ShowTime = json.showtime;
				this.Datum = json.datum;
				this.BeginnDate = json.dtBeginnDate;
				// Dates holds the same list instance as the JSON object, so a later change to that
				// list shows through both.
				this.Dates = json.dates;
				return true;
			}
			return false;
		}
	}
}
