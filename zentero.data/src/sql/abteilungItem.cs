/*
 * Holds one department record read from JSON: its name, contact data, address, coordinates, HTML
 * text and photo. loadJsonData accepts only jsonAbteilungListItem, copies every field and returns
 * true. Any other source returns false with nothing changed. The title is the name and the image
 * is Foto, while the subtitle is always null.
 */
using SQLite;

namespace zentero.data.sql
{
	public class abteilungItem : itemBase
	{
		private string _Bezeichnung;
		public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
		private string _Foto;
		public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }
		private string _Onr;
		public string Onr { get { return _Onr; } set { SetProperty(ref _Onr, value); } }
		private string _Text;
		public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
		private string _Tel;
		public string Tel { get { return _Tel; } set { SetProperty(ref _Tel, value); } }
		private string _Email;
		public string Email { get { return _Email; } set { SetProperty(ref _Email, value); } }
		private string _Zimmer;
		public string Zimmer { get { return _Zimmer; } set { SetProperty(ref _Zimmer, value); } }
		private string _Strasse;
		public string Strasse { get { return _Strasse; } set { SetProperty(ref _Strasse, value); } }
		private string _HNr;
		public string HNr { get { return _HNr; } set { SetProperty(ref _HNr, value); } }
		private string _Plz;
		public string Plz { get { return _Plz; } set { SetProperty(ref _Plz, value); } }
		private string _Ort;
		public string Ort { get { return _Ort; } set { SetProperty(ref _Ort, value); } }
		/// <summary>
		/// Coordinates are kept twice: Lat and Lng hold the strings from the JSON, and Latitude and
		/// Longitude below hold doubles. Each pair is copied from its own JSON fields and is never
		/// derived from or checked against the other.
		/// </summary>
		private string _Lat;
		public string Lat { get { return _Lat; } set { SetProperty(ref _Lat, value); } }
		private string _Lng;
		public string Lng { get { return _Lng; } set { SetProperty(ref _Lng, value); } }
		private string _Person;
		public string Person { get { return _Person; } set { SetProperty(ref _Person, value); } }
		private double _Latitude;
		public double Latitude { get { return _Latitude; } set { SetProperty(ref _Latitude, value); } }
		private double _Longitude;
		public double Longitude { get { return _Longitude; } set { SetProperty(ref _Longitude, value); } }
		private string _VorHtml;
		public string VorHtml { get { return _VorHtml; } set { SetProperty(ref _VorHtml, value); } }
		private string _Amtsgebaeude;
		public string Amtsgebaeude { get { return _Amtsgebaeude; } set { SetProperty(ref _Amtsgebaeude, value); } }
		private string _AmtsgebaeudeUe;
		public string AmtsgebaeudeUe { get { return _AmtsgebaeudeUe; } set { SetProperty(ref _AmtsgebaeudeUe, value); } }

		protected override string getTitle()
		{
			return this.Bezeichnung;
		}
		protected override string getSubTitle()
		{
			return null;
		}
		/// <summary>
		/// Foto is both a stored property and the value this item hands to itemBase as its image.
		/// </summary>
		protected override string getImage()
		{
			return this.Foto;
		}

		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonAbteilungListItem)
			{
				json.jsonAbteilungListItem json = source as json.jsonAbteilungListItem;
					// Every value goes through the property setters, so each assignment passes
					// through SetProperty in itemBase, not straight into the backing field.
					this.Bezeichnung = json.bez;
					this.Onr = json.onr;
					this.Text = json.text;
					this.Tel = json.tel;
					this.Email = json.email;
					this.Zimmer = json.zimmer;
					this.Strasse = json.strasse;
					this.HNr = json.hnr;
					this.Plz = json.plz;
					this.Ort = json.ort;
					this.Lat = json.lat;
					this.Lng = json.lng;
					this.Latitude = json.latitude;
					this.Longitude = json.longitude;
					this.Person = json.person;
					this.VorHtml = json.vorhtml;
					this.Amtsgebaeude = json.amtsgebaeude;
					// AmtsgebaeudeUe is read from ueberschriftamtsgebaeude, a JSON field that is
					// not named after the property.
					this.AmtsgebaeudeUe = json.ueberschriftamtsgebaeude;
					if (jsonIsList)
					{
					this.Foto = json.foto;
					}
					else
					{
					this.Foto = json.foto;
					}

				return true;
			}
			return false;
		}
	}
}
