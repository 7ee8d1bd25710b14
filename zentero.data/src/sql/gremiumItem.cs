/*
 * Holds a committee (gremium) item filled from a jsonGremiumItem. loadJsonData first copies the
 * scalar fields. It then builds three person lists (obmann, obmannStv, schriftfuehrer) by
 * flattening each leadership entry's persons into personItem objects, each tagged with that
 * entry's funktion. The itemBase overrides show bez as the title and foto as the image, with no
 * subtitle.
 */
using System.Collections.Generic;
using zentero.data.json;

namespace zentero.data.sql
{
	public class gremiumItem : itemBase
	{
		private string _bez;
		private string _text;
		private string _foto;
		private string _datei;
		private string _dateibez;
		private string _dateisize;
		private string _dateiExtension;

		/// <summary>
		/// Display switches for the three member groups, copied as they are from the source.
		/// </summary>
		private bool _showMitglieder;
		private bool _showMitgliederErsatz;
		private bool _showMitgliederBeratung;
		/// <summary>
		/// Each member group (regular, advisory, substitute) has its own count, type id and label.
		/// </summary>
		private int _mitglieder;
		private int _mitgliederTypId;
		private string _mitgliederbez;
		private int _beratendemitglieder;
		private int _beratendemitgliederTypId;
		private string _beratendemitgliederbez;
		private int _mitgliederErsatz;
		/// <summary>
		/// Backs mitgliederErsatzTypId despite the double underscore.
		/// </summary>
		private int __mitgliederErsatzTypId;
		private string _mitgliederErsatzbez;

		/// <summary>
		/// A list is null, not empty, when the source gives no entries for that role.
		/// </summary>
		private List<personItem> _obmann;
		private List<personItem> _obmannStv;
		private List<personItem> _schriftfuehrer;

		public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
		public string text { get { return _text; } set { SetProperty(ref _text, value); } }
		public string foto { get { return _foto; } set { SetProperty(ref _foto, value); } }

		public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
		public string dateibez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
		public string dateisize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
		public string dateiExtension { get { return _dateiExtension; } set { SetProperty(ref _dateiExtension, value); } }

		public bool showMitglieder { get { return _showMitglieder; } set { SetProperty(ref _showMitglieder, value); } }
		public bool showMitgliederErsatz { get { return _showMitgliederErsatz; } set { SetProperty(ref _showMitgliederErsatz, value); } }
		public bool showMitgliederBeratung { get { return _showMitgliederBeratung; } set { SetProperty(ref _showMitgliederBeratung, value); } }

		public int mitglieder { get { return _mitglieder; } set { SetProperty(ref _mitglieder, value); } }
		public int mitgliederTypId { get { return _mitgliederTypId; } set { SetProperty(ref _mitgliederTypId, value); } }
		public string mitgliederbez { get { return _mitgliederbez; } set { SetProperty(ref _mitgliederbez, value); } }

		public int beratendemitglieder { get { return _beratendemitglieder; } set { SetProperty(ref _beratendemitglieder, value); } }
		public int beratendemitgliederTypId { get { return _beratendemitgliederTypId; } set { SetProperty(ref _beratendemitgliederTypId, value); } }
		public string beratendemitgliederbez { get { return _beratendemitgliederbez; } set { SetProperty(ref _beratendemitgliederbez, value); } }

		public int mitgliederErsatz { get { return _mitgliederErsatz; } set { SetProperty(ref _mitgliederErsatz, value); } }
		public int mitgliederErsatzTypId { get { return __mitgliederErsatzTypId; } set { SetProperty(ref __mitgliederErsatzTypId, value); } }
		public string mitgliederErsatzbez { get { return _mitgliederErsatzbez; } set { SetProperty(ref _mitgliederErsatzbez, value); } }

		public List<personItem> obmann { get { return _obmann; } set { SetProperty(ref _obmann, value); } }
		public List<personItem> obmannStv { get { return _obmannStv; } set { SetProperty(ref _obmannStv, value); } }
		public List<personItem> schriftfuehrer { get { return _schriftfuehrer; } set { SetProperty(ref _schriftfuehrer, value); } }

		protected override string getTitle()
		{
			return bez;
		}
		protected override string getSubTitle()
		{
			return null;
		}
		protected override string getImage()
		{
			return foto;
		}

		protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
		{
			if (source is jsonGremiumItem)
			{
				jsonGremiumItem item = source as jsonGremiumItem;
				bez = item.bez;
				text = item.text;

				datei = item.datei;
				dateibez = item.dateibez;
				dateisize = item.dateisize;
				dateiExtension = item.dateiextension;

				// The source field showmitgliederBerater feeds the showMitgliederBeratung
				// property.
				showMitglieder = item.showmitglieder;
				showMitgliederErsatz = item.showmitgliederErsatz;
				showMitgliederBeratung = item.showmitgliederBerater;

				mitglieder = item.mitglieder;
				mitgliederTypId = item.mitgliedertypid;
				mitgliederbez = item.mitgliederbez;

				// The source's ersatzmitglieder* fields map to the mitgliederErsatz* properties.
				mitgliederErsatz = item.ersatzmitglieder;
				mitgliederErsatzTypId = item.ersatzmitgliedertypid;
				mitgliederErsatzbez = item.ersatzmitgliederbez;

				beratendemitglieder = item.beratendemitglieder;
				beratendemitgliederTypId = item.beratendemitgliedertypid;
				beratendemitgliederbez = item.beratendemitgliederbez;

				// The lists are reset before rebuilding, so reloading from a source with fewer
				// roles leaves none of the old persons behind.
				obmann = null;
				obmannStv = null;
				schriftfuehrer = null;

				// Example: two leadership entries with one and two persons give a list of three.
				// An entry whose person is null is skipped, so if every entry is skipped the list
				// is empty rather than null.
				if (item.obmann != null && item.obmann.Count > 0)
				{
					obmann = new List<personItem>();
					foreach (jsonFuehrungsPersonListItem fuehrung in item.obmann)
					{
						if (fuehrung.person == null)
							continue;
						foreach(jsonPersonListItem person in fuehrung.person)
						{
							personItem p = new personItem();
							p.loadFromJson(source.onrGnrAsInt, true, person);
							// Funktion is assigned after loadFromJson, so the leadership entry's
							// funktion is the value the person keeps.
							p.Funktion = fuehrung.funktion;
							obmann.Add(p);
						}
					}
				}
				if (item.obmannstv != null && item.obmannstv.Count > 0)
				{
					obmannStv = new List<personItem>();
					foreach (jsonFuehrungsPersonListItem fuehrung in item.obmannstv)
					{
						if (fuehrung.person == null)
							continue;
						foreach (jsonPersonListItem person in fuehrung.person)
						{
							personItem p = new personItem();
							p.loadFromJson(source.onrGnrAsInt, true, person);
							p.Funktion = fuehrung.funktion;
							obmannStv.Add(p);
						}
					}
				}
				if (item.schriftfuehrer != null && item.schriftfuehrer.Count > 0)
				{
					schriftfuehrer = new List<personItem>();
					foreach (jsonFuehrungsPersonListItem fuehrung in item.schriftfuehrer)
					{
						if (fuehrung.person == null)
							continue;
						foreach (jsonPersonListItem person in fuehrung.person)
						{
							personItem p = new personItem();
							p.loadFromJson(source.onrGnrAsInt, true, person);
							p.Funktion = fuehrung.funktion;
							schriftfuehrer.Add(p);
						}
					}
				}

				// foto is taken from the source whether the data came from a list or a detail
				// load.
				if (jsonIsList)
				{
					foto = item.foto;
				}
				else
				{
					foto = item.foto;
				}
				return true;
			}
			return false;
		}
	}
}
