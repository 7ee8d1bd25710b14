/*
 * Holds one immobilie list entry as a data contract: label, date, short description, image and
 * logo URLs with alt texts, an address, coordinates as strings, a detail URL, prices, area,
 * provider details and several type ids. The DataMember properties read their fields and write
 * through SetProperty. longitude and latitude are read-only and are not DataMembers. On each read
 * they convert the stored lng and lat strings to double through the base class's doubleFromString,
 * so the serialized form keeps the coordinates as text.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonImmobilieListItem : jsonDataItem
	{
		string _bez = string.Empty;
		DateTime _datum = DateTime.MinValue;
		string _shortdesc = string.Empty;
		string _bildUrl = string.Empty;
		string _bildText = string.Empty;
		string _logoUrl = string.Empty;
		string _logoText = string.Empty;
		string _plz = string.Empty;
		string _ort = string.Empty;
		string _strasse = string.Empty;
		string _hnr = string.Empty;
		/// <summary>
		/// Coordinates are kept as the strings supplied; numeric use goes through longitude and
		/// latitude below.
		/// </summary>
		string _lat = string.Empty;
		string _lng = string.Empty;
		string _detailUrl = string.Empty;
		/// <summary>
		/// These ints start at -1 while the strings start empty, so an unset value and an explicit
		/// -1 read back the same.
		/// </summary>
		int _kaufpreis = -1;
		int _anzahlzimmer = -1;
		int _datenquelleid = -1;
		int _arttypid = -1;
		int _typtypid = -1;

		/// <summary>
		/// kaufpreisqm, flaeche and mietpreis are strings, unlike kaufpreis, so they hold whatever
		/// text is supplied and are not parsed here.
		/// </summary>
		string _kaufpreisqm = string.Empty;
		string _flaeche = string.Empty;
		string _objektart = string.Empty;
		string _mietpreis = string.Empty;
		string _providerName = string.Empty;
		string _providerUrl = string.Empty;
		string _providerLogoUrl = string.Empty;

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
		public string shortdesc
		{
			get { return _shortdesc; }
			set { SetProperty(ref _shortdesc, value); }
		}

		[DataMember]
		public string bildurl
		{
			get { return _bildUrl; }
			set { SetProperty(ref _bildUrl, value); }
		}

		/// <summary>
		/// The key is bildalttext while the field is _bildText; likewise, logoalttext maps to
		/// _logoText.
		/// </summary>
		[DataMember]
		public string bildalttext
		{
			get { return _bildText; }
			set { SetProperty(ref _bildText, value); }
		}

		[DataMember]
		public string logourl
		{
			get { return _logoUrl; }
			set { SetProperty(ref _logoUrl, value); }
		}

		[DataMember]
		public string logoalttext
		{
			get { return _logoText; }
			set { SetProperty(ref _logoText, value); }
		}

		[DataMember]
		public string plz
		{
			get { return _plz; }
			set { SetProperty(ref _plz, value); }
		}

		[DataMember]
		public string ort
		{
			get { return _ort; }
			set { SetProperty(ref _ort, value); }
		}

		[DataMember]
		public string strasse
		{
			get { return _strasse; }
			set { SetProperty(ref _strasse, value); }
		}

		[DataMember]
		public string hnr
		{
			get { return _hnr; }
			set { SetProperty(ref _hnr, value); }
		}

		[DataMember]
		public string lat
		{
			get { return _lat; }
			set { SetProperty(ref _lat, value); }
		}

		[DataMember]
		public string lng
		{
			get { return _lng; }
			set { SetProperty(ref _lng, value); }
		}

		/// <summary>
		/// This is serialized as externalurl although its backing field is _detailUrl, because the
		/// key follows the property name.
		/// </summary>
		[DataMember]
		public string externalurl
		{
			get { return _detailUrl; }
			set { SetProperty(ref _detailUrl, value); }

		}

		[DataMember]
		public string kaufpreisqm
		{
			get { return _kaufpreisqm; }
			set { SetProperty(ref _kaufpreisqm, value); }
		}

		[DataMember]
		public string flaeche
		{
			get { return _flaeche; }
			set { SetProperty(ref _flaeche, value); }
		}

		[DataMember]
		public string objektart
		{
			get { return _objektart; }
			set { SetProperty(ref _objektart, value); }
		}

		[DataMember]
		public string mietpreis
		{
			get { return _mietpreis; }
			set { SetProperty(ref _mietpreis, value); }
		}

		[DataMember]
		public string providername
		{
			get { return _providerName; }
			set { SetProperty(ref _providerName, value); }
		}

		[DataMember]
		public string providerurl
		{
			get { return _providerUrl; }
			set { SetProperty(ref _providerUrl, value); }
		}

		[DataMember]
		public string providerlogourl
		{
			get { return _providerLogoUrl; }
			set { SetProperty(ref _providerLogoUrl, value); }
		}

		[DataMember]
		public int kaufpreis
		{
			get { return _kaufpreis; }
			set { SetProperty(ref _kaufpreis, value); }

		}

		[DataMember]
		public int anzahlzimmer
		{
			get { return _anzahlzimmer; }
			set { SetProperty(ref _anzahlzimmer, value); }
		}

		[DataMember]
		public int datenquelleid
		{
			get { return _datenquelleid; }
			set { SetProperty(ref _datenquelleid, value); }
		}

		[DataMember]
		public int arttypid
		{
			get { return _arttypid; }
			set { SetProperty(ref _arttypid, value); }
		}

		[DataMember]
		public int typtypid
		{
			get { return _typtypid; }
			set { SetProperty(ref _typtypid, value); }
		}

		/// <summary>
		/// The value is recomputed on each read from the lng string via doubleFromString, and
		/// nothing is cached. What empty or malformed text yields depends on that base-class
		/// helper.
		/// </summary>
		public double longitude
		{
			get
			{
				return doubleFromString(lng);
			}
		}

		/// <summary>
		/// Reads lat the same way. Like longitude, it has no setter and no DataMember, so it is
		/// never written out.
		/// </summary>
		public double latitude
		{
			get
			{
				return doubleFromString(lat);
			}
		}
	}
}
