/*
 * Holds a highlight tile filled from a json.jsonHighlight in loadJsonData. The view-data
 * properties derive display values from the loaded fields: title bar visibility, prize-game
 * progress, formatted strings, and the type icon glyph and its opacity. The format strings
 * (SubTitleFormat, GewinnspielGueltigBisFormat, GewinnspielAnzahlnaechstelosFormat) are set from
 * outside and must be assigned before the formatted values are read. CompareTo sorts by SortDate
 * in descending order, and SortDate mirrors event dates around today.
 */
using System;
using SQLite;
using static zentero.data.Gem2GoHttpConnection;

namespace zentero.data.sql
{
	public class highlightItem : itemBase, IComparable<highlightItem>
	{
		#region data

		private string _Bezeichnung;
		private string _VorschauBildUrl;
		private DateTime _Datum;
		private DateTime _DatumBis;
		private string _ExternalLink;
		private int _ObjektLink;
		private string _Objekttyp;
		private int _IsRss;
		/// <summary>
		/// Backs the KachelFunktion property.
		/// </summary>
		private Gem2GoFunktion _funktion;
		private string _datei;
		private string _dateibez;
		private string _dateisize;
		private string _DateiExtension;
		private bool _ShowDate;
		private string _text;
		private int _GewinnspielPunkte;
		private int _GewinnspielAnzahllosegesammelt;
		private int _GewinnspielAnzahlnaechstelos;
		private bool _GewinnspielAngemeldet;
		private string _Objekttypbez;
		private int _Extrapiwikid;
		private string _Piwikortname;



		public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }

		public string VorschauBildUrl { get { return _VorschauBildUrl; } set { SetProperty(ref _VorschauBildUrl, value); } }

		public DateTime Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
		public DateTime DatumBis { get { return _DatumBis; } set { SetProperty(ref _DatumBis, value); } }

		public string ExternalLink { get { return _ExternalLink; } set { SetProperty(ref _ExternalLink, value); } }
		public int ObjektLink { get { return _ObjektLink; } set { SetProperty(ref _ObjektLink, value); } }

		public string Objekttyp { get { return _Objekttyp; } set { SetProperty(ref _Objekttyp, value); } }

		public int IsRss { get { return _IsRss; } set { SetProperty(ref _IsRss, value); } }

		public Gem2GoFunktion KachelFunktion { get { return _funktion; } set { SetProperty(ref _funktion, value); } }

		public string Datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
		public string DateiBez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
		public string DateiSize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
		public string DateiExtension { get { return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }
		public bool ShowDate { get { return _ShowDate; } set { SetProperty(ref _ShowDate, value); } }

		public string Text { get { return _text; } set { SetProperty(ref _text, value); } }

		public int GewinnspielPunkte { get { return _GewinnspielPunkte; } set { SetProperty(ref _GewinnspielPunkte, value); } }
		public int GewinnspielAnzahllosegesammelt { get { return _GewinnspielAnzahllosegesammelt; } set { SetProperty(ref _GewinnspielAnzahllosegesammelt, value); } }
		public int GewinnspielAnzahlnaechstelos { get { return _GewinnspielAnzahlnaechstelos; } set { SetProperty(ref _GewinnspielAnzahlnaechstelos, value); } }
		public bool GewinnspielAngemeldet { get { return _GewinnspielAngemeldet; } set { SetProperty(ref _GewinnspielAngemeldet, value); } }


		public string Objekttypbez { get { return _Objekttypbez; } set { SetProperty(ref _Objekttypbez, value); } }

		public int Extrapiwikid { get { return _Extrapiwikid; } set { SetProperty(ref _Extrapiwikid, value); } }

		public string Piwikortname { get { return _Piwikortname; } set { SetProperty(ref _Piwikortname, value); } }

		#endregion

		#region view-data

		[Ignore]
		public bool ShowTitleBar
		{
			get
			{
				// The title bar is hidden only for a prize-game tile where the user is already
				// registered.
				return !(GewinnspielAngemeldet && KachelFunktion == Gem2GoFunktion.bonusweltgewinnspiel);
			}
		}

		[Ignore]
		public float GewinnspielProgress
		{
			get
			{
				// Example: 10 points with 4 remaining gives (10 - 4) / 10 = 0.6. Zero points, or
				// more remaining than points, gives 0 and so avoids dividing by zero. A negative
				// remaining count would go above 1, so the result is clamped to 1.
				float progress = 0;
				if (GewinnspielPunkte > 0 && (GewinnspielPunkte - GewinnspielAnzahlnaechstelos) >= 0)
				{
					progress = ((float)(GewinnspielPunkte - GewinnspielAnzahlnaechstelos)) / GewinnspielPunkte;
				}
				if (progress > 1)
					progress = 1;

				return progress;
			}
		}

		[Ignore]
		public string GewinnspielGueltigBis
		{
			get
			{
				// DateTime.MinValue means no end date. GewinnspielGueltigBisFormat must be set
				// beforehand, since string.Format throws on a null format.
				if (DatumBis != DateTime.MinValue)
				{
					return string.Format(GewinnspielGueltigBisFormat, DatumBis.ToLocalTime().ToString("dd.MM.yyyy"));
				}
				return "";
			}
		}

		[Ignore]
		public string GewinnspielAnzahlnaechstelosString
		{
			get
			{
				// Gives an empty string unless at least one entry remains; the format receives the
				// count as {0}.
				if (GewinnspielAnzahlnaechstelos > 0)
				{
					return string.Format(GewinnspielAnzahlnaechstelosFormat, GewinnspielAnzahlnaechstelos.ToString());
				}
				return "";
			}
		}

		/// <summary>
		/// Set from outside rather than derived from GewinnspielAnzahllosegesammelt.
		/// </summary>
		[Ignore]
		public string GewinnspielAnzahllosegesammeltString { get; set; }

		[Ignore]
		public bool HasBezeichnung
		{
			get
			{
				return !String.IsNullOrEmpty(Bezeichnung);
			}
		}

		[Ignore]
		public string SubTitleFormat { get; set; }

		[Ignore]
		public string GewinnspielGueltigBisFormat { get; set; }

		[Ignore]
		public string GewinnspielAnzahlnaechstelosFormat { get; set; }

		[Ignore]
		public bool TypIconVisible
		{
			get
			{
				return !String.IsNullOrEmpty(TypIcon);
			}
		}

		[Ignore]
		public string TypIcon
		{
			get
			{
				// Returns an icon-font glyph for the three bonus-world functions and an empty
				// string for all others, which also makes TypIconVisible false.
				switch (KachelFunktion)
				{
					case Gem2GoFunktion.bonusweltcoupon:
						return "\uF145";

					case Gem2GoFunktion.bonusweltstempelpass:
						return "\uF5BF";

					case Gem2GoFunktion.bonusweltgewinnspiel:
						return "\uF091";

					default:
						return "";
				}
			}
		}

		public double TypIconOpacity
		{
			get
			{
				// Hidden for a registered prize game, in line with ShowTitleBar.
				if (KachelFunktion == Gem2GoFunktion.bonusweltgewinnspiel && GewinnspielAngemeldet)
					return 0;
				return 0.65;
			}
		}

		#endregion

		protected override string getTitle()
		{
			return Bezeichnung;
		}
		protected override string getSubTitle()
		{
			// MinValue and MaxValue count as no date. SubTitleFormat receives Datum as {0}, so it
			// can carry its own date format specifier.
			if (ShowDate && Datum != DateTime.MinValue && Datum != DateTime.MaxValue)
			{
				if (String.IsNullOrEmpty(SubTitleFormat))
					return Datum.ToString("dd.MM.yyyy");

				return String.Format(SubTitleFormat, Datum);
			}
			return null;
		}
		protected override string getImage()
		{
			return VorschauBildUrl;
		}

		/// <summary>
		/// Builds the URL from ObjektLink and Objekttyp through the base class helper.
		/// </summary>
		public override string getObjektlinkUrl()
		{
			return buildObjektlinkUrl(ObjektLink, Objekttyp);
		}

		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonHighlight)
			{
				json.jsonHighlight item = source as json.jsonHighlight;
				Bezeichnung = item.bez;
				Datum = item.datum;
				DatumBis = item.datumbis;
				ExternalLink = item.externallink;
				ObjektLink = item.objektlink;
				Objekttyp = item.objekttyp;
				IsRss = item.isrss;
				// Uses the photo when one is given and falls back to the icon otherwise.
				VorschauBildUrl = !String.IsNullOrEmpty(item.foto) ? item.foto : item.icon;
				KachelFunktion = item.getFunktion;
				Datei = item.datei;
				DateiBez = item.dateibez;
				DateiSize = item.dateisize;
				DateiExtension = item.dateiextension;
				ShowDate = item.showDate;
				Text = item.text;
				GewinnspielAngemeldet = item.gewinnspielangemeldet;
				GewinnspielAnzahllosegesammelt = item.gewinnspielanzahllosegesammelt;
				GewinnspielAnzahlnaechstelos = item.gewinnspielanzahlnaechstelos;
				GewinnspielPunkte = item.gewinnspielpunkte;
				Objekttypbez = item.objekttypbez;
				Extrapiwikid = item.extrapiwikid;
				Piwikortname = item.piwikortname;
				return true;
			}
			return false;
		}

		public DateTime SortDate
		{
			get
			{
				if (KachelFunktion == Gem2GoFunktion.veranstaltung)
				{
					// Mirrors the event date around today and drops the time of day. Example: with
					// today the 10th, an event on the 13th gets the 7th and one on the 8th gets
					// the 12th. Sorting these in descending order therefore puts the earlier event
					// dates first.
					return DateTime.Now.Date.AddDays(-(Datum.Date - DateTime.Now.Date).TotalDays);
				}
				return Datum;
			}
		}

		/// <summary>
		/// Every non-equal branch negates dateCompare, so sorting puts the later SortDate first.
		/// For two events, a Datum of the 1st (SortDate the 19th) comes before the 13th (SortDate
		/// the 7th). Events and other tiles are compared by mirrored and raw dates respectively.
		/// </summary>
		public int CompareTo(highlightItem other)
		{
			if (other == null)
				return 1;

			int dateCompare = SortDate.CompareTo(other.SortDate);

			if (dateCompare == 0)
				return dateCompare;

			if (this.KachelFunktion == Gem2GoFunktion.veranstaltung && other.KachelFunktion == Gem2GoFunktion.veranstaltung)
				return dateCompare * (-1);

			if (this.KachelFunktion == Gem2GoFunktion.veranstaltung && other.KachelFunktion != Gem2GoFunktion.veranstaltung)
				return dateCompare * (-1);

			if (this.KachelFunktion != Gem2GoFunktion.veranstaltung && other.KachelFunktion == Gem2GoFunktion.veranstaltung)
				return dateCompare * (-1);

			return dateCompare * (-1);
		}
	}
}
