/*
 * Holds a request loaded from JSON, with sender contact data, a location, a category, an attached
 * file, a list of answers and a list of further files. loadJsonData copies the scalar fields. It
 * builds the answers and files as child items through their own loadFromJson, passing this item's
 * Gnr and true for jsonIsList. The nested anfrageAntwortItem is the child type for one answer and
 * carries only a text and a timestamp.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace zentero.data.sql
{
	public class anfrageItem : itemBase
	{
		private string _bez;
		public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
		private string _text;
		public string text { get { return _text; } set { SetProperty(ref _text, value); } }
		private DateTime _datum;
		public DateTime datum { get { return _datum; } set { SetProperty(ref _datum, value); } }
		private string _datei;
		public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
		private string _dateiExtension;
		public string dateiExtension { get { return _dateiExtension; } set { SetProperty(ref _dateiExtension, value); } }
		private string _absender;
		public string absender { get { return _absender; } set { SetProperty(ref _absender, value); } }
		private string _email;
		public string email { get { return _email; } set { SetProperty(ref _email, value); } }
		private string _tel;
		public string tel { get { return _tel; } set { SetProperty(ref _tel, value); } }
		private string _adresse;
		public string adresse { get { return _adresse; } set { SetProperty(ref _adresse, value); } }
		private int _typoonr;
		public int typoonr { get { return _typoonr; } set { SetProperty(ref _typoonr, value); } }
		private string _typobez;
		public string typobez { get { return _typobez; } set { SetProperty(ref _typobez, value); } }
		private List<anfrageAntwortItem> _antworten;
		public List<anfrageAntwortItem> antworten { get { return _antworten; } set { SetProperty(ref _antworten, value); } }
		private List<dateiItem> _dateien;
		public List<dateiItem> dateien { get { return _dateien; } set { SetProperty(ref _dateien, value); } }
		private double _latitude;
		public double latitude { get { return _latitude; } set { SetProperty(ref _latitude, value); } }
		private double _longitude;
		public double longitude { get { return _longitude; } set { SetProperty(ref _longitude, value); } }
		
		protected override string getTitle()
		{
			return this.bez;
		}
		protected override string getSubTitle()
		{
			// A datum equal to DateTime.MinValue means no timestamp and gives null. Any other
			// value is converted to local time and shown as dd.MM.yyyy HH:mm.
			return this.datum != DateTime.MinValue ? this.datum.ToLocalTime().ToString("dd.MM.yyyy HH:mm") : null;
		}
		protected override string getImage()
		{
			return null;
		}
		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonAnfrageListItem)
			{
				json.jsonAnfrageListItem json = source as json.jsonAnfrageListItem;
					this.bez = json.bez;
					this.text = json.text;
					this.datum = json.datum;
					this.datei = json.datei;
					this.dateiExtension = json.dateiextension;
					this.latitude = json.latitude;
					this.longitude = json.longitude;
					this.absender = json.absender;
					this.email = json.email;
					this.tel = json.tel;
					this.adresse = json.adresse;
					this.typoonr = json.typoonr;
					this.typobez = json.typobez;
					// antworten is rebuilt only when the JSON has a list. When the JSON value is
					// null, the previous list stays in place, or null on a new item. Children are
					// always loaded with jsonIsList true, whatever this call received. dateien
					// below follows the same rules.
					if (json.antworten != null)
					{
						this.antworten = new List<anfrageAntwortItem>();
						foreach (json.jsonAnfrageListItem.AnfrageAntwort item in json.antworten)
						{
							var newitem = new anfrageAntwortItem();
							newitem.loadFromJson(this.Gnr, true, item);
							this.antworten.Add(newitem);
						}
					}
					if (json.dateien != null)
					{
						this.dateien = new List<dateiItem>();
						foreach (json.jsonDateiListItem item in json.dateien)
						{
							var newitem = new dateiItem();
							newitem.loadFromJson(this.Gnr, true, item);
							// These two assignments run after loadFromJson, so dateibez and
							// fileextenstion from the JSON entry are the values left in bez and
							// fileextenstion.
							newitem.bez = item.dateibez;
							newitem.fileextenstion = item.fileextenstion;
							this.dateien.Add(newitem);
						}
					}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Child item for one answer. It returns null for its title, subtitle and image.
		/// </summary>
		public class anfrageAntwortItem : itemBase
		{
			private string _text;
			public string text { get { return _text; } set { SetProperty(ref _text, value); } }
			private DateTime _datum;
			public DateTime datum { get { return _datum; } set { SetProperty(ref _datum, value); } }

			protected override string getTitle()
			{
				return null;
			}
			protected override string getSubTitle()
			{
				return null;
			}
			protected override string getImage()
			{
				return null;
			}
			/// <summary>
			/// Accepts only jsonAnfrageListItem.AnfrageAntwort. Any other source leaves text and
			/// datum unchanged and returns false.
			/// </summary>
			protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
			{
				if (source is json.jsonAnfrageListItem.AnfrageAntwort)
				{
					json.jsonAnfrageListItem.AnfrageAntwort json = source as json.jsonAnfrageListItem.AnfrageAntwort;
						this.text = json.text;
						this.datum = json.datum;
					return true;
				}
				return false;
			}
		}
	}
}
