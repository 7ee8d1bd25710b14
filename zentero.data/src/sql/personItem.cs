/*
 * Holds a contact person entry loaded from a jsonPersonListItem, with a subtitle chosen by
 * SubTitleFormat and a list of zustaendigkeitItem children. loadJsonData copies the flat fields.
 * In list mode it also appends abteilungen and gemeindeeinrichtungen to Funktion, so they appear
 * in the list subtitle; in detail mode Funktion stays as sent. The raw abteilungen and
 * gemeindeeinrichtungen values are stored in their own properties in both modes. SubTitleFormat is
 * set from outside and defaults to Funktion, the first enum member.
 */
using System;
using System.Collections.Generic;

using SQLite;

using zentero.data.json;

namespace zentero.data.sql
{
	public class personItem : itemBase {

		public enum SubTitleFormatTyp
        {
			Funktion,
			Partei
		}

		/// <summary>
		/// Excluded from the sqlite-net table mapping, and a plain auto-property, so changing it
		/// does not go through SetProperty.
		/// </summary>
		[Ignore]
		public SubTitleFormatTyp SubTitleFormat { get; set; }

		private string _Bezeichnung;
		public string Bezeichnung
		{
			get { return _Bezeichnung; }
			set { base.SetProperty(ref _Bezeichnung, value); }
		}

		private string _Text;
		public string Text
		{
			get { return _Text; }
			set { base.SetProperty(ref _Text, value); }
		}

		private string _Tel;
		public string Tel
		{
			get { return _Tel; }
			set { base.SetProperty(ref _Tel, value); }
		}

		private string _TelPrivat;
		public string TelPrivat
		{
			get { return _TelPrivat; }
			set { base.SetProperty(ref _TelPrivat, value); }
		}

		private string _Mobil;
		public string Mobil
		{
			get { return _Mobil; }
			set { base.SetProperty(ref _Mobil, value); }
		}

		private string _Funktion;
		public string Funktion
		{
			get { return _Funktion; }
			set { base.SetProperty(ref _Funktion, value); }
		}

		private string _Email;
		public string Email
		{
			get { return _Email; }
			set { base.SetProperty(ref _Email, value); }
		}

		private string _EmailPrivat;
		public string EmailPrivat
		{
			get { return _EmailPrivat; }
			set { base.SetProperty(ref _EmailPrivat, value); }
		}

		private string _Raum;
		public string Raum
		{
			get { return _Raum; }
			set { base.SetProperty(ref _Raum, value); }
		}

		private string _Strasse;
		public string Strasse
		{
			get { return _Strasse; }
			set { base.SetProperty(ref _Strasse, value); }
		}

		private string _Hnr;
		public string Hnr
		{
			get { return _Hnr; }
			set { base.SetProperty(ref _Hnr, value); }
		}

		private string _Plz;
		public string Plz
		{
			get { return _Plz; }
			set { base.SetProperty(ref _Plz, value); }
		}

		private string _Ort;
		public string Ort
		{
			get { return _Ort; }
			set { base.SetProperty(ref _Ort, value); }
		}

		private string _Zeiten;
		public string Zeiten
		{
			get { return _Zeiten; }
			set { base.SetProperty(ref _Zeiten, value); }
		} 
		
		private string _ParteiBez;
		public string ParteiBez
		{
			get { return _ParteiBez; }
			set { base.SetProperty(ref _ParteiBez, value); }
		}

		private string _Abteilungen;
		public string Abteilungen
		{
			get { return _Abteilungen; }
			set { base.SetProperty(ref _Abteilungen, value); }
		}

		private string _Gemeindeeinrichtungen;
		public string Gemeindeeinrichtungen
		{
			get { return _Gemeindeeinrichtungen; }
			set { base.SetProperty(ref _Gemeindeeinrichtungen, value); }
		}

		private int _Geschlecht;
		public int Geschlecht
		{
			get { return _Geschlecht; }
			set { base.SetProperty(ref _Geschlecht, value); }
		}

		private string _Foto;
		public string Foto
		{
			get { return _Foto; }
			set { base.SetProperty(ref _Foto, value); }
		}

		private string _Titel;
		public string Titel
		{
			get { return _Titel; }
			set { base.SetProperty(ref _Titel, value); }
		}

		private string _HTitel;
		public string HTitel
		{
			get { return _HTitel; }
			set { base.SetProperty(ref _HTitel, value); }
		}

		private string _Vorname;
		public string Vorname
		{
			get { return _Vorname; }
			set { base.SetProperty(ref _Vorname, value); }
		}

		private string _Nachname;
		public string Nachname
		{
			get { return _Nachname; }
			set { base.SetProperty(ref _Nachname, value); }
		}

		private string _Amtsgebaeude;
		public string Amtsgebaeude
		{
			get { return _Amtsgebaeude; }
			set { base.SetProperty(ref _Amtsgebaeude, value); }
		}

		private string _AmtsgebaeudeUe;
		public string AmtsgebaeudeUe
		{
			get { return _AmtsgebaeudeUe; }
			set { base.SetProperty(ref _AmtsgebaeudeUe, value); }
		}

		private List<zustaendigkeitItem> _zustaendigkeiten;
		public List<zustaendigkeitItem> zustaendigkeiten
        {
			get { return _zustaendigkeiten; }
			set { _zustaendigkeiten = value; }
		}

        protected override string getTitle() => Bezeichnung;

		/// <summary>
		/// Only Partei selects ParteiBez; every other value, Funktion included, returns Funktion.
		/// </summary>
		protected override string getSubTitle() { switch(SubTitleFormat){ case SubTitleFormatTyp.Partei : return ParteiBez; } return Funktion; }

		protected override string getImage() => Foto;
		/// <summary>
		/// IsNullOrEmpty is used here, so a ParteiBez of spaces still counts as visible.
		/// </summary>
		public bool ParteiBezVisible => !String.IsNullOrEmpty(ParteiBez);

		protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
		{
			if(source is jsonPersonListItem)
			{
				jsonPersonListItem jsonListItem = source as jsonPersonListItem;

				Bezeichnung = jsonListItem.bez;
				Text = jsonListItem.text;
				Tel = jsonListItem.tel;
				TelPrivat = jsonListItem.telprivat;
				Mobil = jsonListItem.mobil;
				Funktion = jsonListItem.funktion;
				Email = jsonListItem.email;
				EmailPrivat = jsonListItem.emailprivat;
				Raum = jsonListItem.raum;
				Strasse = jsonListItem.strasse;
				Hnr = jsonListItem.hnr;
				Plz = jsonListItem.plz;
				Ort = jsonListItem.ort;
				Zeiten = jsonListItem.zeiten;
				ParteiBez = jsonListItem.parteibez;
				// Each extra value is appended with ", " only when Funktion already has text.
				// Example: Funktion "A", abteilungen "B" and gemeindeeinrichtungen "C" give "A, B,
				// C". A null Funktion with abteilungen "B" gives "B", because concatenating null
				// acts as an empty string. Whitespace-only extras are skipped.
				if(jsonIsList)
				{
					if(!String.IsNullOrWhiteSpace(jsonListItem.abteilungen))
						Funktion = Funktion + (!String.IsNullOrWhiteSpace(Funktion) ? ", " : "") + jsonListItem.abteilungen;


					if(!String.IsNullOrWhiteSpace(jsonListItem.gemeindeeinrichtungen))
						Funktion = Funktion + (!String.IsNullOrWhiteSpace(Funktion) ? ", " : "") + jsonListItem.gemeindeeinrichtungen;

				}
				// Stored unchanged in both modes, so detail views can show these values separately
				// even though list mode has already merged them into Funktion.
				Abteilungen = jsonListItem.abteilungen;
				Gemeindeeinrichtungen = jsonListItem.gemeindeeinrichtungen;
				Geschlecht = jsonListItem.geschlecht;
				Titel = jsonListItem.titel;
				HTitel = jsonListItem.htitel;
				Vorname = jsonListItem.vorname;
				Nachname = jsonListItem.nachname;
				Amtsgebaeude = jsonListItem.amtsgebaeude;
				AmtsgebaeudeUe = jsonListItem.ueberschriftamtsgebaeude;

                // Reset to null before rebuilding, so a missing or empty JSON list leaves null
                // rather than an empty list. Each child gets this item's current Gnr and the same
                // jsonIsList flag.
                zustaendigkeiten = null;
				if(jsonListItem.zustaendigkeiten != null && jsonListItem.zustaendigkeiten.Count > 0)
                {
                    zustaendigkeiten = new List<zustaendigkeitItem>();
					foreach(jsonZustaendigkeitListItem zItemJson in jsonListItem.zustaendigkeiten)
					{
						zustaendigkeitItem zItem = new zustaendigkeitItem();
						zItem.loadFromJson(Gnr, jsonIsList, zItemJson);

						zustaendigkeiten.Add(zItem);
					}
				}

				if(jsonIsList)
				{
                        Foto = jsonListItem.foto;
                }
				else
                {
					Foto = jsonListItem.foto;
				}

				return true;
			}

			return false;
		}

	}
}
