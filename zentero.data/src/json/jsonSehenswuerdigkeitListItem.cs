/*
 * Holds one list entry as a data contract made of many flat string members, two nullable-bool
 * flags, one int and some file-describing strings, all filled through the public setters. Every
 * setter hands its backing field and the new value to SetProperty of the jsonDataItem base, so all
 * writes share one path. Coordinates arrive as text in lat and lng and are turned into doubles
 * only when read, through longitude and latitude. Because the class carries [DataContract], only
 * members marked [DataMember] take part in serialization, so the two computed double properties
 * are neither written nor read.
 */
namespace zentero.data.json
{
	using Newtonsoft.Json;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;

	/// <summary>
	/// An item within a list of jsonSehenswuerdigkeitListItem
	/// </summary>
    [DataContract]
	public class jsonSehenswuerdigkeitListItem : jsonDataItem
	{


		// INSTANCE PROPERTIES ------------------------------

		string _bez = string.Empty;
        /// <summary>
        /// For an instance created with new, each string field initialised with string.Empty reads
        /// as empty rather than null until a value is set; the few string fields without an
        /// initializer start null instead.
        /// </summary>
        [DataMember]
		public string bez
		{
			get
			{
				return _bez;
			}

			set
			{
				// The field goes in by reference so SetProperty in jsonDataItem performs the
				// write; every setter in this class follows this pattern, and the two
				// nullable-bool setters pass value.GetValueOrDefault() instead of the raw value.
				this.SetProperty(ref _bez, value);
			}
		}

		string _text = string.Empty;
        [DataMember]
		public string text
		{
			get
			{
				return _text;
			}

			set
			{
				this.SetProperty(ref _text, value);
			}
		}

		string _kurztext = string.Empty;
        [DataMember]
		public string kurztext
		{
			get
			{
				return _kurztext;
			}

			set
			{
				this.SetProperty(ref _kurztext, value);
			}
		}

		string _oeffnungszeiten = string.Empty;
        [DataMember]
		public string oeffnungszeiten
		{
			get
			{
				return _oeffnungszeiten;
			}

			set
			{
				this.SetProperty(ref _oeffnungszeiten, value);
			}
		}

		/// <summary>
		/// lat and lng keep the coordinates exactly as received, as text; the latitude and
		/// longitude properties further down convert them on each read and store nothing
		/// themselves.
		/// </summary>
		string _lat = string.Empty;
        [DataMember]
		public string lat
		{
			get
			{
				return _lat;
			}

			set
			{
				this.SetProperty(ref _lat, value);
			}
		}

		string _lng = string.Empty;
        [DataMember]
		public string lng
		{
			get
			{
				return _lng;
			}

			set
			{
				this.SetProperty(ref _lng, value);
			}
		}

		string _logo = string.Empty;
        [DataMember]
		public string logo
		{
			get
			{
				return _logo;
			}

			set
			{
				this.SetProperty(ref _logo, value);
			}
		}

		/// <summary>
		/// The adr-prefixed members from adrvorname through adrlinkbez are independent strings;
		/// nothing in this class combines, formats or validates them, so that work falls to
		/// whatever consumes them.
		/// </summary>
		string _adrvorname = string.Empty;
        [DataMember]
		public string adrvorname
		{
			get
			{
				return _adrvorname;
			}

			set
			{
				this.SetProperty(ref _adrvorname, value);
			}
		}

		string _adrnachname = string.Empty;
        [DataMember]
		public string adrnachname
		{
			get
			{
				return _adrnachname;
			}

			set
			{
				this.SetProperty(ref _adrnachname, value);
			}
		}

		string _adrfirma = string.Empty;
        [DataMember]
		public string adrfirma
		{
			get
			{
				return _adrfirma;
			}

			set
			{
				this.SetProperty(ref _adrfirma, value);
			}
		}

		string _adrstrasse = string.Empty;
        [DataMember]
		public string adrstrasse
		{
			get
			{
				return _adrstrasse;
			}

			set
			{
				this.SetProperty(ref _adrstrasse, value);
			}
		}

		string _adrhnr = string.Empty;
        [DataMember]
		public string adrhnr
		{
			get
			{
				return _adrhnr;
			}

			set
			{
				this.SetProperty(ref _adrhnr, value);
			}
		}

		string _adrplz = string.Empty;
        [DataMember]
		public string adrplz
		{
			get
			{
				return _adrplz;
			}

			set
			{
				this.SetProperty(ref _adrplz, value);
			}
		}

		string _adrort = string.Empty;
        [DataMember]
		public string adrort
		{
			get
			{
				return _adrort;
			}

			set
			{
				this.SetProperty(ref _adrort, value);
			}
		}

		string _adrtel1 = string.Empty;
        [DataMember]
		public string adrtel1
		{
			get
			{
				return _adrtel1;
			}

			set
			{
				this.SetProperty(ref _adrtel1, value);
			}
		}

		string _adrtel2 = string.Empty;
        [DataMember]
		public string adrtel2
		{
			get
			{
				return _adrtel2;
			}

			set
			{
				this.SetProperty(ref _adrtel2, value);
			}
		}

		string _adremail = string.Empty;
        [DataMember]
		public string adremail
		{
			get
			{
				return _adremail;
			}

			set
			{
				this.SetProperty(ref _adremail, value);
			}
		}

		string _adrlink = string.Empty;
        [DataMember]
		public string adrlink
		{
			get
			{
				return _adrlink;
			}

			set
			{
				this.SetProperty(ref _adrlink, value);
			}
		}

		string _adrlinkbez = string.Empty;
        [DataMember]
		public string adrlinkbez
		{
			get
			{
				return _adrlinkbez;
			}

			set
			{
				this.SetProperty(ref _adrlinkbez, value);
			}
		}

		/// <summary>
		/// konstrasse, konhnr, konplz and konstadt form an unnumbered set apart from the numbered
		/// kon…1 and kon…2 blocks below; the class keeps all of them as separate fields with no
		/// link between them.
		/// </summary>
		string _konstrasse = string.Empty;
        [DataMember]
		public string konstrasse
		{
			get
			{
				return _konstrasse;
			}

			set
			{
				this.SetProperty(ref _konstrasse, value);
			}
		}

		string _konhnr = string.Empty;
        [DataMember]
		public string konhnr
		{
			get
			{
				return _konhnr;
			}

			set
			{
				this.SetProperty(ref _konhnr, value);
			}
		}		

		string _konplz = string.Empty;
        [DataMember]
		public string konplz
		{
			get
			{
				return _konplz;
			}

			set
			{
				this.SetProperty(ref _konplz, value);
			}
		}

		string _konstadt = string.Empty;
        [DataMember]
		public string konstadt
		{
			get
			{
				return _konstadt;
			}

			set
			{
				this.SetProperty(ref _konstadt, value);
			}
		}		

		/// <value>The longitude.</value>
		public double longitude { get { return doubleFromString(lng); } }

		/// <value>The latitude.</value>
		public double latitude { get { return doubleFromString(lat); } }

		// spezielle HTML Ansicht:
		string _vorhtml = string.Empty;
        /// <summary>
        /// longitude and latitude above carry no [DataMember], and with [DataContract] on the class
        /// only marked members are serialized, so they are never sent or filled from data; each
        /// read calls doubleFromString on the current lng or lat string.
        /// </summary>
        [DataMember]
        public string vorhtml
		{
			get
			{
				return _vorhtml;
			}

			set
			{
				this.SetProperty(ref _vorhtml, value);
			}
		}


		/// <summary>
		/// mapicon and mapicondesc are stored as received; this class neither resolves the icon nor
		/// checks that a description accompanies it.
		/// </summary>
		string _mapicon = string.Empty;
        [DataMember]
		public string mapicon
		{
			get
			{
				return _mapicon;
			}

			set
			{
				this.SetProperty(ref _mapicon, value);
			}
		}

	
		string _mapicondesc = string.Empty;
        [DataMember]
		public string mapicondesc
		{
			get
			{
				return _mapicondesc;
			}

			set
			{
				this.SetProperty(ref _mapicondesc, value);
			}
		}
		
		string _anfahrt = string.Empty;
        [DataMember]
		public string anfahrt
		{
			get
			{
				return _anfahrt;
			}

			set
			{
				this.SetProperty(ref _anfahrt, value);
			}
		}

		string _produkte = string.Empty;
        [DataMember]
		public string produkte
		{
			get
			{
				return _produkte;
			}

			set
			{
				this.SetProperty(ref _produkte, value);
			}
		}

		/// <summary>
		/// typid is declared as a string, so comparing it with an integer id needs an explicit
		/// parse by the caller.
		/// </summary>
		string _typid = string.Empty;
        [DataMember]
		public string typid
		{
			get
			{
				return _typid;
			}

			set
			{
				this.SetProperty(ref _typid, value);
			}
		}

		string _branchen = string.Empty;
        [DataMember]
		public string branchen
		{
			get
			{
				return _branchen;
			}

			set
			{
				this.SetProperty(ref _branchen, value);
			}
		}

		string _branchenue = string.Empty;
        [DataMember]
		public string branchenue
		{
			get
			{
				return _branchenue;
			}

			set
			{
				this.SetProperty(ref _branchenue, value);
			}
		}

		string _zeiten = string.Empty;
        [DataMember]
		public string zeiten
		{
			get
			{
				return _zeiten;
			}

			set
			{
				this.SetProperty(ref _zeiten, value);
			}
		}

		string _vorstand = string.Empty;
        [DataMember]
		public string vorstand
		{
			get
			{
				return _vorstand;
			}

			set
			{
				this.SetProperty(ref _vorstand, value);
			}
		}

		string _vorfunktion = string.Empty;
        [DataMember]
		public string vorfunktion
		{
			get
			{
				return _vorfunktion;
			}

			set
			{
				this.SetProperty(ref _vorfunktion, value);
			}
		}

		string _vortitel = string.Empty;
        [DataMember]
		public string vortitel
		{
			get
			{
				return _vortitel;
			}

			set
			{
				this.SetProperty(ref _vortitel, value);
			}
		}

		string _vorhtitel = string.Empty;
        [DataMember]
		public string vorhtitel
		{
			get
			{
				return _vorhtitel;
			}

			set
			{
				this.SetProperty(ref _vorhtitel, value);
			}
		}

		/// <summary>
		/// From vorstand through voremail the vor-prefixed members are plain strings; no getter
		/// here derives one from another, so voradress and vorstrasse or vorhnr can hold
		/// disagreeing values.
		/// </summary>
		string _vorvorname = string.Empty;
        [DataMember]
		public string vorvorname
		{
			get
			{
				return _vorvorname;
			}

			set
			{
				this.SetProperty(ref _vorvorname, value);
			}
		}

		string _vornachname = string.Empty;
        [DataMember]
		public string vornachname
		{
			get
			{
				return _vornachname;
			}

			set
			{
				this.SetProperty(ref _vornachname, value);
			}
		}


		string _voradress = string.Empty;
        [DataMember]
		public string voradress
		{
			get
			{
				return _voradress;
			}

			set
			{
				this.SetProperty(ref _voradress, value);
			}
		}

		string _vorstrasse = string.Empty;
        [DataMember]
		public string vorstrasse
		{
			get
			{
				return _vorstrasse;
			}

			set
			{
				this.SetProperty(ref _vorstrasse, value);
			}
		}

		string _vorhnr = string.Empty;
        [DataMember]
		public string vorhnr
		{
			get
			{
				return _vorhnr;
			}

			set
			{
				this.SetProperty(ref _vorhnr, value);
			}
		}


		string _vorplz = string.Empty;
        [DataMember]
		public string vorplz
		{
			get
			{
				return _vorplz;
			}

			set
			{
				this.SetProperty(ref _vorplz, value);
			}
		}

		string _vorort = string.Empty;
        [DataMember]
		public string vorort
		{
			get
			{
				return _vorort;
			}

			set
			{
				this.SetProperty(ref _vorort, value);
			}
		}

		string _vortel1 = string.Empty;
        [DataMember]
		public string vortel1
		{
			get
			{
				return _vortel1;
			}

			set
			{
				this.SetProperty(ref _vortel1, value);
			}
		}

		string _voremail = string.Empty;
        [DataMember]
		public string voremail
		{
			get
			{
				return _voremail;
			}

			set
			{
				this.SetProperty(ref _voremail, value);
			}
		}

		// zusätzlich zu _konplz, _konstrasse, _konhnr

		string _konfunktion1 = string.Empty;
        /// <summary>
        /// The kon…1 block from here through konemail1 and the kon…2 block that follows have the
        /// same thirteen members in the same order, differing only by the trailing digit.
        /// </summary>
        [DataMember]
		public string konfunktion1
		{
			get
			{
				return _konfunktion1;
			}

			set
			{
				this.SetProperty(ref _konfunktion1, value);
			}
		}

		string _kontitel1 = string.Empty;
        [DataMember]
		public string kontitel1
		{
			get
			{
				return _kontitel1;
			}

			set
			{
				this.SetProperty(ref _kontitel1, value);
			}
		}

		string _konhtitel1 = string.Empty;
        [DataMember]
		public string konhtitel1
		{
			get
			{
				return _konhtitel1;
			}

			set
			{
				this.SetProperty(ref _konhtitel1, value);
			}
		}

		string _konvorname1 = string.Empty;
        [DataMember]
		public string konvorname1
		{
			get
			{
				return _konvorname1;
			}

			set
			{
				this.SetProperty(ref _konvorname1, value);
			}
		}

		string _konnachname1 = string.Empty;
        [DataMember]
		public string konnachname1
		{
			get
			{
				return _konnachname1;
			}

			set
			{
				this.SetProperty(ref _konnachname1, value);
			}
		}

		string _konname1 = string.Empty;
        [DataMember]
		public string konname1
		{
			get
			{
				return _konname1;
			}

			set
			{
				this.SetProperty(ref _konname1, value);
			}
		}

		string _konadress1 = string.Empty;
        [DataMember]
		public string konadress1
		{
			get
			{
				return _konadress1;
			}

			set
			{
				this.SetProperty(ref _konadress1, value);
			}
		}

		string _konplz1 = string.Empty;
        [DataMember]
		public string konplz1
		{
			get
			{
				return _konplz1;
			}

			set
			{
				this.SetProperty(ref _konplz1, value);
			}
		}

		string _konort1 = string.Empty;
        [DataMember]
		public string konort1
		{
			get
			{
				return _konort1;
			}

			set
			{
				this.SetProperty(ref _konort1, value);
			}
		}

		string _konstrasse1 = string.Empty;
        [DataMember]
		public string konstrasse1
		{
			get
			{
				return _konstrasse1;
			}

			set
			{
				this.SetProperty(ref _konstrasse1, value);
			}
		}

		string _konhnr1 = string.Empty;
        [DataMember]
		public string konhnr1
		{
			get
			{
				return _konhnr1;
			}

			set
			{
				this.SetProperty(ref _konhnr1, value);
			}
		}

		string _kontel1 = string.Empty;
        [DataMember]
		public string kontel1
		{
			get
			{
				return _kontel1;
			}

			set
			{
				this.SetProperty(ref _kontel1, value);
			}
		}

		string _konemail1 = string.Empty;
        [DataMember]
		public string konemail1
		{
			get
			{
				return _konemail1;
			}

			set
			{
				this.SetProperty(ref _konemail1, value);
			}
		}

		string _konfunktion2 = string.Empty;
        [DataMember]
		public string konfunktion2
		{
			get
			{
				return _konfunktion2;
			}

			set
			{
				this.SetProperty(ref _konfunktion2, value);
			}
		}

		string _kontitel2 = string.Empty;
        [DataMember]
		public string kontitel2
		{
			get
			{
				return _kontitel2;
			}

			set
			{
				this.SetProperty(ref _kontitel2, value);
			}
		}

		string _konhtitel2 = string.Empty;
        [DataMember]
		public string konhtitel2
		{
			get
			{
				return _konhtitel2;
			}

			set
			{
				this.SetProperty(ref _konhtitel2, value);
			}
		}

		string _konvorname2 = string.Empty;
        [DataMember]
		public string konvorname2
		{
			get
			{
				return _konvorname2;
			}

			set
			{
				this.SetProperty(ref _konvorname2, value);
			}
		}

		string _konnachname2 = string.Empty;
        [DataMember]
		public string konnachname2
		{
			get
			{
				return _konnachname2;
			}

			set
			{
				this.SetProperty(ref _konnachname2, value);
			}
		}

		/// <summary>
		/// As in block 1, konname2 and konadress2 exist next to the split fields (konvorname2 and
		/// konnachname2, konstrasse2 and konhnr2); the class never builds one from the others, so
		/// either form may be filled on its own.
		/// </summary>
		string _konname2 = string.Empty;
        [DataMember]
		public string konname2
		{
			get
			{
				return _konname2;
			}

			set
			{
				this.SetProperty(ref _konname2, value);
			}
		}

		string _konadress2 = string.Empty;
        [DataMember]
		public string konadress2
		{
			get
			{
				return _konadress2;
			}

			set
			{
				this.SetProperty(ref _konadress2, value);
			}
		}

		string _konplz2 = string.Empty;
        [DataMember]
		public string konplz2
		{
			get
			{
				return _konplz2;
			}

			set
			{
				this.SetProperty(ref _konplz2, value);
			}
		}

		string _konort2 = string.Empty;
        [DataMember]
		public string konort2
		{
			get
			{
				return _konort2;
			}

			set
			{
				this.SetProperty(ref _konort2, value);
			}
		}

		string _konstrasse2 = string.Empty;
        [DataMember]
		public string konstrasse2
		{
			get
			{
				return _konstrasse2;
			}

			set
			{
				this.SetProperty(ref _konstrasse2, value);
			}
		}

		string _konhnr2 = string.Empty;
        [DataMember]
		public string konhnr2
		{
			get
			{
				return _konhnr2;
			}

			set
			{
				this.SetProperty(ref _konhnr2, value);
			}
		}

		string _kontel2 = string.Empty;
        [DataMember]
		public string kontel2
		{
			get
			{
				return _kontel2;
			}

			set
			{
				this.SetProperty(ref _kontel2, value);
			}
		}

		string _konemail2 = string.Empty;
        [DataMember]
		public string konemail2
		{
			get
			{
				return _konemail2;
			}

			set
			{
				this.SetProperty(ref _konemail2, value);
			}
		}

		/// <summary>
		/// The public type is bool? but the backing field is a plain bool: a null assigned here
		/// goes through GetValueOrDefault and is stored as false, so the getter never returns null.
		/// Example: set showkalendar = null, then _showkalendar is false and showkalendar reads
		/// back as false, not null.
		/// </summary>
		bool _showkalendar;
        [DataMember]
		public bool? showkalendar
		{
			get
			{
				return _showkalendar;
			}

			set
			{
				this.SetProperty(ref _showkalendar, value.GetValueOrDefault());
			}
		}

		/// <summary>
		/// Same collapse as showkalendar: assigning null, assigning false and never assigning all
		/// read back as false, so a reader cannot tell an absent flag from a false one.
		/// </summary>
		bool _showva;
        [DataMember]
		public bool? showva
		{
			get
			{
				return _showva;
			}

			set
			{
				this.SetProperty(ref _showva, value.GetValueOrDefault());
			}
		}

		/// <summary>
		/// _datei, _dateibez and _dateisize have no initializer, so on an instance made with new
		/// they read as null until set, unlike dateiextension below, which starts as string.Empty;
		/// string calls on them need a null check.
		/// </summary>
		string _datei;
        [DataMember]
		public string datei
		{
			get
			{
				return _datei;
			}

			set
			{
				this.SetProperty(ref _datei, value);
			}
		}

		string _dateibez;
		[DataMember]
		public string dateibez
		{
			get
			{
				return _dateibez;
			}

			set
			{
				this.SetProperty(ref _dateibez, value);
			}
		}

		/// <summary>
		/// dateisize is a string, not a number, so sorting or summing sizes requires parsing
		/// whatever format the sender uses.
		/// </summary>
		string _dateisize;
		[DataMember]
		public string dateisize
		{
			get
			{
				return _dateisize;
			}

			set
			{
				this.SetProperty(ref _dateisize, value);
			}
		}

		/// <summary>
		/// dateiextension is kept apart from datei; nothing here extracts it from the file name, so
		/// the two can disagree if only one is sent.
		/// </summary>
		string _dateiextension = string.Empty;
        [DataMember]
		public string dateiextension
		{
			get
			{
				return _dateiextension;
			}

			set
			{
				this.SetProperty(ref _dateiextension, value);
			}
		}

		/// <summary>
		/// _oeffnungszeitenue also has no initializer and stays null until assigned, whereas
		/// oeffnungszeiten near the top starts as string.Empty.
		/// </summary>
		string _oeffnungszeitenue;
        [DataMember]
		public string oeffnungszeitenue
		{
			get
			{
				return _oeffnungszeitenue;
			}

			set
			{
				this.SetProperty(ref _oeffnungszeitenue, value);
			}
		}

		/// <summary>
		/// The serialized member name comes from the property, not the field: this value travels as
		/// "open" and its text as "opentext", while the backing fields are _oeffnungsstatus and
		/// _oeffnungstext, so renaming either property changes the data format.
		/// </summary>
		int _oeffnungsstatus;
        [DataMember]
		public int open
		{
			get
			{
				return _oeffnungsstatus;
			}

			set
			{
				this.SetProperty(ref _oeffnungsstatus, value);
			}
		}

		/// <summary>
		/// _oeffnungstext likewise starts null, and open reads 0 until a value arrives, since an
		/// int field defaults to 0.
		/// </summary>
		string _oeffnungstext;
        [DataMember]
		public string opentext
		{
			get
			{
				return _oeffnungstext;
			}

			set
			{
				this.SetProperty(ref _oeffnungstext, value);
			}
		}
	}
}
