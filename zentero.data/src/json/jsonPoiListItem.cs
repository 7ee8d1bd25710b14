/*
 * Holds one point of interest as exchanged in JSON: address and contact text, coordinates kept as
 * strings, opening data, scoring and distance settings, qr and gps flags, and nested category and
 * rating lists. Every DataMember property stores through the base class's SetProperty into a
 * private field and is serialized under the property's own name. Two read-only properties turn the
 * string coordinates into doubles on each read and are not part of the contract. Because themen
 * holds jsonPoiKatListItem objects, which themselves hold pois lists, categories and points can
 * nest within one another.
 */
namespace zentero.data.json
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Xamarin.Forms;

	using sqlite = SQLite;

	[DataContract]
	public class jsonPoiListItem : jsonDataItem
	{
		[DataMember]
		public string bez
		{
			get
			{
				return _bez;
			}
			set
			{
				SetProperty(ref _bez, value);
			}
		}

		[DataMember]
		public string katid
		{
			get
			{
				return _katid;
			}
			set
			{
				SetProperty(ref _katid, value);
			}
		}

		[DataMember]
		public string text
		{
			get
			{
				return _text;
			}
			set
			{
				SetProperty(ref _text, value);
			}
		}

		[DataMember]
		public string web
		{
			get
			{
				return _web;
			}
			set
			{
				SetProperty(ref _web, value);
			}
		}

		/// <summary>
		/// Coordinates arrive as text and are stored unparsed. Conversion happens only when
		/// latitude or longitude below is read.
		/// </summary>
		[DataMember]
		public string lat
		{
			get
			{
				return _lat;
			}
			set
			{
				SetProperty(ref _lat, value);
			}
		}

		[DataMember]
		public string lng
		{
			get
			{
				return _lng;
			}
			set
			{
				SetProperty(ref _lng, value);
			}
		}

		[DataMember]
		public string strasse
		{
			get
			{
				return _strasse;
			}
			set
			{
				SetProperty(ref _strasse, value);
			}
		}

		[DataMember]
		public string hnr
		{
			get
			{
				return _hnr;
			}
			set
			{
				SetProperty(ref _hnr, value);
			}
		}

		[DataMember]
		public string plz
		{
			get
			{
				return _plz;
			}
			set
			{
				SetProperty(ref _plz, value);
			}
		}

		[DataMember]
		public string ort
		{
			get
			{
				return _ort;
			}
			set
			{
				SetProperty(ref _ort, value);
			}
		}

		[DataMember]
		public string mail
		{
			get
			{
				return _mail;
			}
			set
			{
				SetProperty(ref _mail, value);
			}
		}

		[DataMember]
		public string tel
		{
			get
			{
				return _tel;
			}
			set
			{
				SetProperty(ref _tel, value);
			}
		}

		private int _querverweis;
		[DataMember]
		public int querverweis
		{
			get
			{
				return _querverweis;
			}
			set
			{
				SetProperty(ref _querverweis, value);
			}
		}

		[DataMember]
		public string querverweisobjekttyp
		{
			get
			{
				return _querverweisobjekttyp;
			}
			set
			{
				SetProperty(ref _querverweisobjekttyp, value);
			}
		}

		[DataMember]
		public string color
		{
			get
			{
				return _color;
			}
			set
			{
				SetProperty(ref _color, value);
			}
		}

		private int _punkte;

		[DataMember]
		public int punkte
		{
			get
			{
				return _punkte;
			}
			set
			{
				SetProperty(ref _punkte, value);
			}
		}

		[DataMember]
		public int sicherheitsstufe
		{
			get
			{
				return _sicherheitsstufe;
			}
			set
			{
				SetProperty(ref _sicherheitsstufe, value);
			}
		}

		private int _sicherheitsstufe;

		[DataMember]
		public int maxDistance
		{
			get
			{
				return _maxDistance;
			}
			set
			{
				SetProperty(ref _maxDistance, value);
			}
		}

		[DataMember]
		public int beacondistance
		{
			get
			{
				return _beacondistance;
			}
			set
			{
				SetProperty(ref _beacondistance, value);
			}
		}

		private int _maxDistance;

		[DataMember]
		public string instanceId
		{
			get
			{
				return _instanceId;
			}
			set
			{
				SetProperty(ref _instanceId, value);
			}
		}

		[DataMember]
		public int quizOnr
		{
			get
			{
				return _quizOnr;
			}
			set
			{
				SetProperty(ref _quizOnr, value);
			}
		}

		private int _beacondistance;

		private string _instanceId;

		private int _quizOnr;

		/// <summary>
		/// This is not a DataMember, so it is never written to JSON or read from it. Each read
		/// parses lng again through doubleFromString, and what it yields for an empty or unparsable
		/// string depends on that helper.
		/// </summary>
		public double longitude
		{
			get
			{
				return this.doubleFromString(lng);
			}
		}

		public double latitude
		{
			get
			{
				return this.doubleFromString(lat);
			}
		}

		private int _gnr;

		[DataMember]
		public int gnr
		{
			get
			{
				return _gnr;
			}
			set
			{
				SetProperty(ref _gnr, value);
			}
		}

		private bool _gps;

		private bool _qr;

		/// <summary>
		/// This is the backing field for ortname. Unlike the other backing fields it is public, so
		/// code that writes it directly bypasses SetProperty.
		/// </summary>
		public string _ortname = string.Empty;

		/// <summary>
		/// _oeffnungszeitenue, _oeffnungszeiten, _oeffnungstext, _instanceId and the list fields
		/// have no initializer and stay null until set. By contrast, the string fields at the end
		/// of the class start as string.Empty.
		/// </summary>
		private string _oeffnungszeitenue;

		private string _oeffnungszeiten;

		private int _oeffnungsstatus;

		private string _oeffnungstext;

		private int _themaReihung;

		private List<jsonPoiKatListItem> _themen;

		private List<jsonRating> _ratings;

		[DataMember]
		public bool qr
		{
			get
			{
				return _qr;
			}
			set
			{
				SetProperty(ref _qr, value);
			}
		}

		[DataMember]
		public bool gps
		{
			get
			{
				return _gps;
			}
			set
			{
				SetProperty(ref _gps, value);
			}
		}

		[DataMember]
		public string ortname
		{
			get
			{
				return _ortname;
			}
			set
			{
				SetProperty(ref _ortname, value);
			}
		}

		[DataMember]
		public string oeffnungszeitenue
		{
			get
			{
				return _oeffnungszeitenue;
			}
			set
			{
				SetProperty(ref _oeffnungszeitenue, value);
			}
		}

		[DataMember]
		public string oeffnungszeiten
		{
			get
			{
				return _oeffnungszeiten;
			}
			set
			{
				SetProperty(ref _oeffnungszeiten, value);
			}
		}

		/// <summary>
		/// The JSON key is "open" but the value is stored in _oeffnungsstatus. Likewise, opentext
		/// maps to _oeffnungstext, so here the keys and the field names differ.
		/// </summary>
		[DataMember]
		public int open
		{
			get
			{
				return _oeffnungsstatus;
			}
			set
			{
				SetProperty(ref _oeffnungsstatus, value);
			}
		}

		[DataMember]
		public string opentext
		{
			get
			{
				return _oeffnungstext;
			}
			set
			{
				SetProperty(ref _oeffnungstext, value);
			}
		}

		[DataMember]
		public string vorhtml
		{
			get
			{
				return _vorhtml;
			}
			set
			{
				SetProperty(ref _vorhtml, value);
			}
		}

		[DataMember]
		public string mapicon
		{
			get
			{
				return _mapicon;
			}
			set
			{
				SetProperty(ref _mapicon, value);
			}
		}

		[DataMember]
		public int themaReihung
		{
			get
			{
				return _themaReihung;
			}
			set
			{
				SetProperty(ref _themaReihung, value);
			}
		}

		/// <summary>
		/// Each entry is a category object that can carry its own pois list, so one payload may
		/// nest points inside categories inside a point.
		/// </summary>
		[DataMember]
		public List<jsonPoiKatListItem> themen
		{
			get
			{
				return _themen;
			}
			set
			{
				SetProperty(ref _themen, value);
			}
		}

		/// <summary>
		/// Like themen, this list is null until set, so code that iterates either list has to allow
		/// for null.
		/// </summary>
		[DataMember]
		public List<jsonRating> ratings
		{
			get
			{
				return _ratings;
			}
			set
			{
				SetProperty(ref _ratings, value);
			}
		}

		[DataMember]
		public string mapicondesc
		{
			get
			{
				return _mapicondesc;
			}
			set
			{
				SetProperty(ref _mapicondesc, value);
			}
		}

		private string _bez = string.Empty;
		private string _text = string.Empty;
		private string _web = string.Empty;
		private string _lat = string.Empty;
		private string _lng = string.Empty;
		private string _strasse = string.Empty;
		private string _hnr = string.Empty;
		private string _plz = string.Empty;
		private string _ort = string.Empty;
		private string _mail = string.Empty;
		private string _tel = string.Empty;
		private string _querverweisobjekttyp = string.Empty;
		private string _color = string.Empty;
		private string _katid = string.Empty;
		private string _vorhtml = string.Empty;
		private string _mapicon = string.Empty;
		private string _mapicondesc = string.Empty;
	}
}
