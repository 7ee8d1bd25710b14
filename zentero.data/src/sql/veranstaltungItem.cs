/*
 * Holds one veranstaltungItem as a bindable entry whose fields loadJsonData fills from a
 * jsonVeranstaltungListItem, mostly by copying each JSON field one to one. The base-class
 * overrides expose Bezeichnung as title, the Datum text as subtitle, Foto as image and BeginnDate
 * as the value for date lists. Loading also prepares nested data. Each entry in Dates gets the
 * showtime flag, the interest ids are copied into a new list, and every JSON type id becomes a
 * typItem loaded through its own loadFromJson with this item's Gnr. Text is filled only when
 * jsonIsList is false, so a list load keeps whatever Text held before.
 */
using System;
using System.Collections.Generic;

using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
	public class veranstaltungItem : itemBase
	{
		private String _Bezeichnung;
		public String Bezeichnung
		{
			get { return _Bezeichnung; }
			set { SetProperty(ref _Bezeichnung, value); }
		}

		private String _Name;
		public String Name
		{
			get { return _Name; }
			set { SetProperty(ref _Name, value); }
		}

		private String _Logo;
		public String Logo
		{
			get { return _Logo; }
			set { SetProperty(ref _Logo, value); }
		}


		private String _Text;
		public String Text
		{
			get { return _Text; }
			set { SetProperty(ref _Text, value); }
		}

		private String _AdrStaetteBez;
		public String AdrStaetteBez
		{
			get { return _AdrStaetteBez; }
			set { SetProperty(ref _AdrStaetteBez, value); }
		}

		/// <summary>
		/// Date kept as the unparsed text from JSON. BeginnDate holds a typed DateTime taken from a
		/// separate JSON field.
		/// </summary>
		private String _Datum;
		public String Datum
		{
			get { return _Datum; }
			set { SetProperty(ref _Datum, value); }
		}

		private DateTime _BeginnDate;
		public DateTime BeginnDate
		{
			get { return _BeginnDate; }
			set { SetProperty(ref _BeginnDate, value); }
		}


		private String _Venue;
		public String Venue
		{
			get { return _Venue; }
			set { SetProperty(ref _Venue, value); }
		}

		private String _VenueLink;
		public String VenueLink
		{
			get { return _VenueLink; }
			set { SetProperty(ref _VenueLink, value); }
		}


		private String _Foto;
		public String Foto
		{
			get { return _Foto; }
			set { SetProperty(ref _Foto, value); }
		}

		private String _AdrStrasse;
		public String AdrStrasse
		{
			get { return _AdrStrasse; }
			set { SetProperty(ref _AdrStrasse, value); }
		}

		private String _AdrhNr;
		public String AdrhNr
		{
			get { return _AdrhNr; }
			set { SetProperty(ref _AdrhNr, value); }
		}

		private String _AdrPlz;
		public String AdrPlz
		{
			get { return _AdrPlz; }
			set { SetProperty(ref _AdrPlz, value); }
		}

		private String _AdrOrt;
		public String AdrOrt
		{
			get { return _AdrOrt; }
			set { SetProperty(ref _AdrOrt, value); }
		}

		private String _AdrTel1;
		public String AdrTel1
		{
			get { return _AdrTel1; }
			set { SetProperty(ref _AdrTel1, value); }
		}

		private String _AdrTel2;
		public String AdrTel2
		{
			get { return _AdrTel2; }
			set { SetProperty(ref _AdrTel2, value); }
		}

		private String _AdrEmail;
		public String AdrEmail
		{
			get { return _AdrEmail; }
			set { SetProperty(ref _AdrEmail, value); }
		}

		private String _AdrLink;
		public String AdrLink
		{
			get { return _AdrLink; }
			set { SetProperty(ref _AdrLink, value); }
		}

		private String _AdrLinkBez;
		public String AdrLinkBez
		{
			get { return _AdrLinkBez; }
			set { SetProperty(ref _AdrLinkBez, value); }
		}


		private String _KonAnrede;
		public String KonAnrede
		{
			get { return _KonAnrede; }
			set { SetProperty(ref _KonAnrede, value); }
		}

		private String _KonTitel;
		public String KonTitel
		{
			get { return _KonTitel; }
			set { SetProperty(ref _KonTitel, value); }
		}

		private String _KonhTitel;
		public String KonhTitel
		{
			get { return _KonhTitel; }
			set { SetProperty(ref _KonhTitel, value); }
		}

		private String _KonVorname;
		public String KonVorname
		{
			get { return _KonVorname; }
			set { SetProperty(ref _KonVorname, value); }
		}

		private String _KonNachname;
		public String KonNachname
		{
			get { return _KonNachname; }
			set { SetProperty(ref _KonNachname, value); }
		}

		private String _KonVeranstalter;
		public String KonVeranstalter
		{
			get { return _KonVeranstalter; }
			set { SetProperty(ref _KonVeranstalter, value); }
		}

		private String _KonStrasse;
		public String KonStrasse
		{
			get { return _KonStrasse; }
			set { SetProperty(ref _KonStrasse, value); }
		}

		private String _KonhNr;
		public String KonhNr
		{
			get { return _KonhNr; }
			set { SetProperty(ref _KonhNr, value); }
		}

		private String _KonPlz;
		public String KonPlz
		{
			get { return _KonPlz; }
			set { SetProperty(ref _KonPlz, value); }
		}

		private String _KonOrt;
		public String KonOrt
		{
			get { return _KonOrt; }
			set { SetProperty(ref _KonOrt, value); }
		}

		private String _KonTel1;
		public String KonTel1
		{
			get { return _KonTel1; }
			set { SetProperty(ref _KonTel1, value); }
		}

		private String _KonTel2;
		public String KonTel2
		{
			get { return _KonTel2; }
			set { SetProperty(ref _KonTel2, value); }
		}

		private String _KonEmail;
		public String KonEmail
		{
			get { return _KonEmail; }
			set { SetProperty(ref _KonEmail, value); }
		}

		private String _KonLink;
		public String KonLink
		{
			get { return _KonLink; }
			set { SetProperty(ref _KonLink, value); }
		}

		private String _KonLinkBez;
		public String KonLinkBez
		{
			get { return _KonLinkBez; }
			set { SetProperty(ref _KonLinkBez, value); }
		}

		/// <summary>
		/// Assigned the list object of the JSON item itself, so both share the same entries.
		/// </summary>
		private List<VeranstaltungTyp> _Typs;
		public List<VeranstaltungTyp> Typs
		{
			get { return _Typs; }
			set { SetProperty(ref _Typs, value); }
		}

		/// <summary>
		/// Shares its entries with the JSON source. loadJsonData writes ShowTimeToString into each
		/// of them, which changes the JSON item's date objects too.
		/// </summary>
		private List<VeranstaltungDatum> _Dates;
		public List<VeranstaltungDatum> Dates
		{
			get { return _Dates; }
			set { SetProperty(ref _Dates, value); }
		}

		private Boolean _GroupDate;
		public Boolean GroupDate
		{
			get { return _GroupDate; }
			set { SetProperty(ref _GroupDate, value); }
		}

		private Boolean _GanztaegigAnzeigen;
		public Boolean GanztaegigAnzeigen
		{
			get { return _GanztaegigAnzeigen; }
			set { SetProperty(ref _GanztaegigAnzeigen, value); }
		}

		/// <summary>
		/// Holds the same showtime value that is copied into every entry of Dates.
		/// </summary>
		private Boolean _ShowTime;
		public Boolean ShowTime
		{
			get { return _ShowTime; }
			set { SetProperty(ref _ShowTime, value); }
		}

		private int _VagNr;
		public int VagNr
		{
			get { return _VagNr; }
			set { SetProperty(ref _VagNr, value); }
		}

		private String _PlanungsStatus;
		public String PlanungsStatus
		{
			get { return _PlanungsStatus; }
			set { SetProperty(ref _PlanungsStatus, value); }
		}

		private String _Datei;
		public String Datei
		{
			get { return _Datei; }
			set { SetProperty(ref _Datei, value); }
		}

		private String _DateiSize;
		public String DateiSize
		{
			get { return _DateiSize; }
			set { SetProperty(ref _DateiSize, value); }
		}

		private String _DateiBez;
		public String DateiBez
		{
			get { return _DateiBez; }
			set { SetProperty(ref _DateiBez, value); }
		}

		private String _DateiExtension;
		public String DateiExtension
		{
			get { return _DateiExtension; }
			set { SetProperty(ref _DateiExtension, value); }
		}

		private Double _Latitude;
		public Double Latitude
		{
			get { return _Latitude; }
			set { SetProperty(ref _Latitude, value); }
		}

		private Double _Longitude;
		public Double Longitude
		{
			get { return _Longitude; }
			set { SetProperty(ref _Longitude, value); }
		}

		private String _VorHtml;
		public String VorHtml
		{
			get { return _VorHtml; }
			set { SetProperty(ref _VorHtml, value); }
		}

		private String _mapIcon;
		public String mapIcon
		{
			get { return _mapIcon; }
			set { SetProperty(ref _mapIcon, value); }
		}

		private String _mapIconDesc;
		public String mapIconDesc
		{
			get { return _mapIconDesc; }
			set { SetProperty(ref _mapIconDesc, value); }
		}

		private String _ShopUrl;
		public String ShopUrl
		{
			get { return _ShopUrl; }
			set { SetProperty(ref _ShopUrl, value); }
		}

		private String _AnmeldeUrl;
		public String AnmeldeUrl
		{
			get { return _AnmeldeUrl; }
			set { SetProperty(ref _AnmeldeUrl, value); }
		}

		private DateTime _AnmeldenBis;
		public DateTime AnmeldenBis
		{
			get { return _AnmeldenBis; }
			set { SetProperty(ref _AnmeldenBis, value); }
		}

		private Boolean _Intern;
		public Boolean Intern
		{
			get { return _Intern; }
			set { SetProperty(ref _Intern, value); }
		}

		private Boolean _Redirect;
		public Boolean Redirect
		{
			get { return _Redirect; }
			set { SetProperty(ref _Redirect, value); }
		}

		/// <summary>
		/// Unlike most properties here, the setter assigns the field directly and bypasses
		/// SetProperty. It is null when the JSON carried no interest list.
		/// </summary>
		private List<int> _Interessen;
		public List<int> Interessen
		{
			get { return _Interessen; }
			set { _Interessen = value; }
		}

		/// <summary>
		/// Also set without SetProperty. It is null unless the JSON had at least one type id.
		/// </summary>
		private List<typItem> _TypIds;
		public List<typItem> TypIds
		{
			get { return _TypIds; }
			set { _TypIds = value; }
		}

		/// <summary>
		/// After a load, Bezeichnung and Name hold the same value, since both come from bez.
		/// </summary>
		protected override String getTitle()
		{
			return Bezeichnung;
		}
		/// <summary>
		/// The subtitle is the raw Datum text, not a formatted BeginnDate.
		/// </summary>
		protected override String getSubTitle()
		{
			return Datum;
		}
		protected override String getImage()
		{
			return Foto;
		}
		/// <summary>
		/// Returns the DateTime start boxed as object.
		/// </summary>
		protected override object getDateListViewDate()
		{
			return BeginnDate;
		}
		/// <summary>
		/// Returns false without touching any field when source is not a jsonVeranstaltungListItem.
		/// Otherwise it overwrites the fields below and returns true.
		/// </summary>
		protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
		{
			if (source is jsonVeranstaltungListItem)
			{
				jsonVeranstaltungListItem jsonItem = source as jsonVeranstaltungListItem;
				Bezeichnung = jsonItem.bez;
				// Name has no JSON field of its own and repeats bez.
				Name = jsonItem.bez;
				Logo = jsonItem.logo;

				Datum = jsonItem.datum;
				// Taken from the typed dtBeginnDate, not parsed from the datum text.
				BeginnDate = jsonItem.dtBeginnDate; 
				AdrStaetteBez = jsonItem.adrstaettebez;
				Venue = jsonItem.venue;
				VenueLink = jsonItem.venuelink;
				Latitude = jsonItem.latitude;
				Longitude = jsonItem.longitude;
				AdrStrasse = jsonItem.adrstrasse;
				AdrhNr = jsonItem.adrhnr;
				AdrPlz = jsonItem.adrplz;
				AdrOrt = jsonItem.adrort;
				AdrTel1 = jsonItem.adrtel1;
				AdrTel2 = jsonItem.adrtel2;
				AdrEmail = jsonItem.adremail;
				AdrLink = jsonItem.adrlink;
				AdrLinkBez = jsonItem.adrlinkbez;
				KonAnrede = jsonItem.konAnrede;
				KonTitel = jsonItem.kontitel;
				KonhTitel = jsonItem.konhtitel;
				KonVorname = jsonItem.konvorname;
				KonNachname = jsonItem.konnachname;
				KonVeranstalter = jsonItem.konveranstalter;
				KonStrasse = jsonItem.konstrasse;
				KonhNr = jsonItem.konhnr;
				KonPlz = jsonItem.konplz;
				KonOrt = jsonItem.konort;
				KonTel1 = jsonItem.kontel1;
				KonTel2 = jsonItem.kontel2;
				KonEmail = jsonItem.konemail;
				KonLink = jsonItem.konlink;
				KonLinkBez = jsonItem.konlinkbez;
				Typs = jsonItem.typs;
				VorHtml = jsonItem.vorhtml;
				mapIcon = jsonItem.mapicon;
				mapIconDesc = jsonItem.mapicondesc; 

				ShopUrl = jsonItem.shopurl;
				AnmeldeUrl = jsonItem.anmeldeurl;
				AnmeldenBis = jsonItem.anmeldenbis;
				Intern = jsonItem.intern;
				Redirect = jsonItem.redirect; 

				Dates = jsonItem.dates;
				// If the JSON has no dates, the loop is skipped and Dates stays null.
				if (Dates!=null)
				{
					foreach (var d in Dates)
					{
						// Pushes the item-level showtime flag down to every date entry.
						d.ShowTimeToString = jsonItem.showtime;
					}
				}
				// These flags are copied as they are. No member of this class reads GroupDate,
				// GanztaegigAnzeigen or ShowTime.
				GroupDate = jsonItem.groupdate;
				GanztaegigAnzeigen = jsonItem.ganztaegiganzeigen; 
				PlanungsStatus = jsonItem.planungsstatus;
				ShowTime = jsonItem.showtime;
				VagNr = jsonItem.vagnr;

				Datei = jsonItem.datei;
				DateiSize = jsonItem.dateisize;
				DateiBez = jsonItem.dateibez;
				DateiExtension = jsonItem.dateiextension;

				// Reset first so that a reload without interests does not keep the previous list.
				// A JSON list that is present but empty gives an empty list here, not null.
				Interessen = null;
				if (jsonItem.interessen != null)
				{
					Interessen = new List<int>();
					// Copied element by element into a new list, so later edits to Interessen
					// leave the JSON source unchanged.
					foreach (int x in jsonItem.interessen)
					{
						Interessen.Add(x);
					}
				}

				// Unlike Interessen, an empty JSON list also leaves TypIds null.
				TypIds = null;
				if (jsonItem.typids != null && jsonItem.typids.Count > 0)
				{
					TypIds = new List<typItem>();
					foreach (jsonTyp aTyp in jsonItem.typids)
					{
						typItem aItem = new typItem();

						// Each child gets this item's Gnr and the same jsonIsList flag that the
						// parent received.
						aItem.loadFromJson(Gnr, jsonIsList, aTyp);
						
						TypIds.Add(aItem);
					}
				}


				// Foto is set on both paths. Text is set only when jsonIsList is false; a list
				// load leaves Text unchanged.
				if (jsonIsList)
				{
					Foto = jsonItem.foto;
				}
				else
				{
					Foto = jsonItem.foto;
					Text = jsonItem.text;
				}


				// True tells the caller the source type matched, even if some nested lists stayed
				// null.
				return true;
			}
			return false;
		}

	}
}
