/*
 * Defines the data contract for one person entry: a flat set of contact, address and office fields
 * plus a list of zustaendigkeiten items, read and written by property name. Every property except
 * zustaendigkeiten stores into a private backing field through the base class's SetProperty. When
 * the object is created with new, the string fields start as string.Empty and geschlecht starts at
 * 0.
 */
namespace zentero.data.json
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Xamarin.Forms;

	using sqlite = SQLite;

	/// <summary>
	/// No DataMember gives a Name, so each serialized key equals the property name as written, and
	/// a payload key has to match it to fill that property.
	/// </summary>
	[DataContract]
	public class jsonPersonListItem : jsonDataItem
	{
		[DataMember] public string bez
		{
			get { return _bez; }
			set { SetProperty(ref _bez, value); }
		}

		[DataMember] public string text
		{
			get { return _text; }
			set { SetProperty(ref _text, value); }
		}

		[DataMember] public string tel
		{
			get { return _tel; }
			set { SetProperty(ref _tel, value); }
		}

		[DataMember] public string telprivat
		{
			get { return _telprivat; }
			set { SetProperty(ref _telprivat, value); }
		}

		[DataMember] public string mobil
		{
			get { return _mobil; }
			set { SetProperty(ref _mobil, value); }
		}

		[DataMember] public string funktion
		{
			get { return _funktion; }
			set { SetProperty(ref _funktion, value); }
		}

		[DataMember] public string email
		{
			get { return _email; }
			set { SetProperty(ref _email, value); }
		}

		[DataMember] public string emailprivat
		{
			get { return _emailprivat; }
			set { SetProperty(ref _emailprivat, value); }
		}

		[DataMember] public string raum
		{
			get { return _raum; }
			set { SetProperty(ref _raum, value); }
		}

		[DataMember] public string strasse
		{
			get { return _strasse; }
			set { SetProperty(ref _strasse, value); }
		}

		[DataMember] public string hnr
		{
			get { return _hnr; }
			set { SetProperty(ref _hnr, value); }
		}

		[DataMember] public string plz
		{
			get { return _plz; }
			set { SetProperty(ref _plz, value); }
		}

		[DataMember] public string ort
		{
			get { return _ort; }
			set { SetProperty(ref _ort, value); }
		}

		[DataMember] public string zeiten
		{
			get { return _zeiten; }
			set { SetProperty(ref _zeiten, value); }
		}

		[DataMember] public string parteibez
		{
			get { return _parteibez; }
			set { SetProperty(ref _parteibez, value); }
		}

		[DataMember] public string abteilungen
		{
			get { return _abteilungen; }
			set { SetProperty(ref _abteilungen, value); }
		}

		private int _geschlecht;
		[DataMember] public int geschlecht
		{
			get { return _geschlecht; }
			set { SetProperty(ref _geschlecht, value); }
		}

		[DataMember] public string gemeindeeinrichtungen
		{
			get { return _gemeindeeinrichtungen; }
			set { SetProperty(ref _gemeindeeinrichtungen, value); }
		}

		//person detail json hat sonst "partei" !!
		[DataMember] [Obsolete("da, weil auf person detail json die bezeichnung anders ist; parteibez verwenden!")]
		public string partei
		{
			// partei and parteibez share _parteibez, so a payload carrying either key fills the
			// same value and whichever member the serializer sets last wins. When the object is
			// serialized, both keys are written out with the same value.
			get { return _parteibez; }
			set { SetProperty(ref _parteibez, value); }
		}

		[DataMember] public string titel
		{
			get { return _titel; }
			set { SetProperty(ref _titel, value); }
		}

		[DataMember] public string htitel
		{
			get { return _htitel; }
			set { SetProperty(ref _htitel, value); }
		}

		[DataMember] public string vorname
		{
			get { return _vorname; }
			set { SetProperty(ref _vorname, value); }
		}

		[DataMember] public string nachname
		{
			get { return _nachname; }
			set { SetProperty(ref _nachname, value); }
		}

		[DataMember] public string amtsgebaeude
		{
			get { return _amtsgebaeude; }
			set { SetProperty(ref _amtsgebaeude, value); }
		}

		[DataMember] public string ueberschriftamtsgebaeude
		{
			get { return _ueberschriftamtsgebaeude; }
			set { SetProperty(ref _ueberschriftamtsgebaeude, value); }
		}
		
		/// <summary>
		/// This is an auto-property, so unlike every other member its assignment does not go
		/// through SetProperty. It stays null until a payload or caller sets it, and changes to the
		/// list's contents involve no setter call at all.
		/// </summary>
		[DataMember] public List<jsonZustaendigkeitListItem> zustaendigkeiten { get; set; }

		/// <summary>
		/// These initializers give each string field an empty string instead of null for instances
		/// built with new, so a freshly constructed item reads "" for every text field.
		/// </summary>
		private string _bez = string.Empty;
		private string _text = string.Empty;
		private string _tel = string.Empty;
		private string _telprivat = string.Empty;
		private string _mobil = string.Empty;
		private string _funktion = string.Empty;
		private string _email = string.Empty;
		private string _emailprivat = string.Empty;
		private string _raum = string.Empty;
		private string _strasse = string.Empty;
		private string _hnr = string.Empty;
		private string _plz = string.Empty;
		private string _ort = string.Empty;
		private string _zeiten = string.Empty;
		private string _parteibez = string.Empty;
		private string _abteilungen = string.Empty;
		private string _gemeindeeinrichtungen = string.Empty;
		private string _titel = string.Empty;
		private string _htitel = string.Empty;
		private string _vorname = string.Empty;
		private string _nachname = string.Empty;
		private string _amtsgebaeude = string.Empty;
		private string _ueberschriftamtsgebaeude = string.Empty;
	}
}
