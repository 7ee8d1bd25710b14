/*
 * Holds one highlight entry as a data contract: bez and text, a date range, an external link, an
 * optional icon, a datei group, display and favourite flags, gewinnspiel counters, and tracking
 * fields. The DataMember properties store through the base class's SetProperty, and icon also
 * turns an empty stored value into null on read. KachelFunktion and getFunktion are not
 * DataMembers, so they never travel in the serialized form. KachelFunktion is set by code, and
 * getFunktion derives a coarser Gem2GoFunktion value from it.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonHighlight : jsonDataItem
	{
		string _bez = string.Empty;
		/// <summary>
		/// Both dates start at DateTime.MinValue, so an instance created with new and never
		/// assigned a date holds MinValue rather than a real day.
		/// </summary>
		DateTime _datum = DateTime.MinValue;
		DateTime _datumbis = DateTime.MinValue;
		string _externallink;
		int _isrss;
		string _icon;
		string _datei = string.Empty;
		string _dateibez = string.Empty;
		string _dateisize = string.Empty;
		string _dateiextension = string.Empty;
		/// <summary>
		/// showDate is the only flag initialized to true; the other bools start false.
		/// </summary>
		bool _showDate = true;
		bool _isFavorit;
		string _text = string.Empty;
		int _gewinnspielpunkte;
		int _gewinnspielanzahlnaechstelos;
		int _gewinnspielanzahllosegesammelt;
		bool _gewinnspielangemeldet;
		string _objekttypbez;
		int _extrapiwikid;
		string _piwikortname;

		/// <summary>
		/// This is the backing field for KachelFunktion, which getFunktion switches on. It starts
		/// as whichever Gem2GoFunktion member has the value 0.
		/// </summary>
		Gem2GoHttpConnection.Gem2GoFunktion _funktion;

		[DataMember]
		public string bez
		{
			get { return _bez; }
			set { SetProperty(ref _bez, value); }
		}

		[DataMember]
		public DateTime datum
		{
			get { return _datum; }
			set { SetProperty(ref _datum, value); }
		}

		[DataMember]
		public DateTime datumbis
		{
			get { return _datumbis; }
			set { SetProperty(ref _datumbis, value); }
		}

		[DataMember]
		public string externallink
		{
			get { return _externallink; }
			set { SetProperty(ref _externallink, value); }
		}

		[DataMember]
		public int isrss
		{
			get { return _isrss; }
			set { SetProperty(ref _isrss, value); }
		}

		[DataMember]
		public string icon
		{
			// A null or empty stored icon is reported as null, so readers need only a null check.
			// For example, after icon = "" the getter returns null, and after icon = "a.png" it
			// returns "a.png".
			get { 
				if (!string.IsNullOrEmpty(_icon))
				{
					return _icon;
				}
				return null; 
			}
			set { SetProperty(ref _icon, value); }
		}

		[DataMember]
		public string datei
		{
			get { return _datei; }
			set { SetProperty(ref _datei, value); }
		}

		[DataMember]
		public string dateibez
		{
			get { return _dateibez; }
			set { SetProperty(ref _dateibez, value); }
		}

		[DataMember]
		public string dateisize
		{
			get { return _dateisize; }
			set { SetProperty(ref _dateisize, value); }
		}

		[DataMember]
		public string dateiextension
		{
			get { return _dateiextension; }
			set { SetProperty(ref _dateiextension, value); }
		}

		[DataMember]
		public bool showDate
		{
			get { return _showDate; }
			set { SetProperty(ref _showDate, value); }
		}

		[DataMember]
		public bool isFavorit
		{
			get { return _isFavorit; }
			set { SetProperty(ref _isFavorit, value); }
		}

		[DataMember]
		public string text
		{
			get { return _text; }
			set { SetProperty(ref _text, value); }
		}

		[DataMember]
		public int gewinnspielpunkte
		{
			get { return _gewinnspielpunkte; }
			set { SetProperty(ref _gewinnspielpunkte, value); }
		}

		[DataMember]
		public int gewinnspielanzahlnaechstelos
		{
			get { return _gewinnspielanzahlnaechstelos; }
			set { SetProperty(ref _gewinnspielanzahlnaechstelos, value); }
		}

		[DataMember]
		public int gewinnspielanzahllosegesammelt
		{
			get { return _gewinnspielanzahllosegesammelt; }
			set { SetProperty(ref _gewinnspielanzahllosegesammelt, value); }
		}

		[DataMember]
		public bool gewinnspielangemeldet
		{
			get { return _gewinnspielangemeldet; }
			set { SetProperty(ref _gewinnspielangemeldet, value); }
		}

		[DataMember]
		public string objekttypbez
		{
			get { return _objekttypbez; }
			set { SetProperty(ref _objekttypbez, value); }
		}

		[DataMember]
		public int extrapiwikid
		{
			get { return _extrapiwikid; }
			set { SetProperty(ref _extrapiwikid, value); }
		}

		[DataMember]
		public string piwikortname
		{
			get { return _piwikortname; }
			set { SetProperty(ref _piwikortname, value); }
		}

		/// <summary>
		/// This is not a DataMember, so serialization neither writes nor fills it; it must be
		/// assigned in code after the item is created or read.
		/// </summary>
		public Gem2GoHttpConnection.Gem2GoFunktion KachelFunktion
		{
			get { return _funktion; }
			set { SetProperty(ref _funktion, value); }
		}

		/// <summary>
		/// This read-only property maps KachelFunktion onto fewer values, collapsing list, kat and
		/// detail variants to one value per area. For example, newslistdetaildocument gives news,
		/// and calendarlistdetail gives veranstaltung.
		/// </summary>
		public Gem2GoHttpConnection.Gem2GoFunktion getFunktion
		{
			get
			{
				switch (_funktion)
				{
					case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltunglist:
					case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltunglistfromkat:
					case Gem2GoHttpConnection.Gem2GoFunktion.calendarlistdetail:
					case Gem2GoHttpConnection.Gem2GoFunktion.calendarlistdetaildocument:
						return Gem2GoHttpConnection.Gem2GoFunktion.veranstaltung;
					case Gem2GoHttpConnection.Gem2GoFunktion.newslist:
					case Gem2GoHttpConnection.Gem2GoFunktion.newslistfromkat:
					case Gem2GoHttpConnection.Gem2GoFunktion.newslistdetail:
					case Gem2GoHttpConnection.Gem2GoFunktion.newslistdetaildocument:
						return Gem2GoHttpConnection.Gem2GoFunktion.news;
					// The gelbeseite bonus-slider list maps to bonusweltnews rather than news,
					// which keeps it apart from the news cases above.
					case Gem2GoHttpConnection.Gem2GoFunktion.newslistgelbeseiteforbonusslider:
						return Gem2GoHttpConnection.Gem2GoFunktion.bonusweltnews;
					case Gem2GoHttpConnection.Gem2GoFunktion.zeitunglist:
					case Gem2GoHttpConnection.Gem2GoFunktion.zeitunglistfromkat:
						return Gem2GoHttpConnection.Gem2GoFunktion.zeitung;
					case Gem2GoHttpConnection.Gem2GoFunktion.presseinfolist:
						return Gem2GoHttpConnection.Gem2GoFunktion.presseinfo;
					case Gem2GoHttpConnection.Gem2GoFunktion.amtstafellist:
					case Gem2GoHttpConnection.Gem2GoFunktion.amtstafellistfromkat:
						return Gem2GoHttpConnection.Gem2GoFunktion.amtstafel;
					// In these bonuswelt cases, bonusweltfaqlist returns itself. bonusweltcoupon
					// and bonusweltstempelpass are each reached from their list forms and from
					// themselves.
					case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltfaqlist:
						return Gem2GoHttpConnection.Gem2GoFunktion.bonusweltfaqlist;
					case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcouponlist:
					case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupons:
					case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupon:
						return Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupon;
					case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpasslist:
					case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpass:
						return Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpass;
					case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiellist:
						return Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiel;
					// Any value not listed yields undefined, including targets such as news or
					// veranstaltung themselves. A new enum member needs a case here to map to
					// anything else.
					default:
						return Gem2GoHttpConnection.Gem2GoFunktion.undefined;
				}
			}
		}
	}
}
