/*
 * Models a voting item and its options: jsonTelevotingListItem holds a label, a text, several int
 * settings, flags, a date string, two message texts and a list of jsonTelevotingListItemWertItem
 * entries, each with a label, a farbe string and an int anzahl. The outer item's setters go
 * through SetProperty, while the option class assigns its fields directly, so its writes skip
 * SetProperty.
 */
namespace zentero.data.json
{
	using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

	/// <summary>
	/// An item within a list of jsonTelevotingListItem
	/// </summary>
    [DataContract]
    public class jsonTelevotingListItem : jsonDataItem
	{
		// INSTANCE PROPERTIES ------------------------------
		string _bez = string.Empty;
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
				SetProperty(ref _text, value);
			}
		}

		int _votingtyp;
        [DataMember]
		public int votingtyp
		{
			get
			{
				return _votingtyp;
			}

			set
			{
				SetProperty(ref _votingtyp, value);
			}
		}

		int _sicherheitsstufe;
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

		int _gueltigkeitsdauersekunden;
        [DataMember]
		public int gueltigkeitsdauersekunden
		{
			get
			{
				return _gueltigkeitsdauersekunden;
			}

			set
			{
				SetProperty(ref _gueltigkeitsdauersekunden, value);
			}
		}

		/// <summary>
		/// decimalplaces is only stored here; nothing in this class formats anzahl or any other
		/// number with it.
		/// </summary>
		int _decimalplaces;
        [DataMember]
		public int decimalplaces
		{
			get
			{
				return _decimalplaces;
			}

			set
			{
				SetProperty(ref _decimalplaces, value);
			}
		}

		bool _showergebnis;
        [DataMember]
		public bool showergebnis
		{
			get
			{
				return _showergebnis;
			}

			set
			{
				SetProperty(ref _showergebnis, value);
			}
		}

		/// <summary>
		/// datum is a string here, unlike the DateTime datum of jsonSitzungsprotokollListItem, so
		/// date comparisons need parsing first.
		/// </summary>
		string _datum = string.Empty;
        [DataMember]
		public string datum
		{
			get
			{
				return _datum;
			}

			set
			{
				SetProperty(ref _datum, value);
			}
		}

		bool _abgelaufen;
        [DataMember]
		public bool abgelaufen
		{
			get
			{
				return _abgelaufen;
			}

			set
			{
				SetProperty(ref _abgelaufen, value);
			}
		}

		bool _canvote;
        [DataMember]
		public bool canvote
		{
			get
			{
				return _canvote;
			}

			set
			{
				SetProperty(ref _canvote, value);
			}
		}

		string _textalreadyvoted = string.Empty;
        [DataMember]
		public string textalreadyvoted
		{
			get
			{
				return _textalreadyvoted;
			}

			set
			{
				SetProperty(ref _textalreadyvoted, value);
			}
		}

		string _textvotesuccess = string.Empty;
        [DataMember]
		public string textvotesuccess
		{
			get
			{
				return _textvotesuccess;
			}

			set
			{
				SetProperty(ref _textvotesuccess, value);
			}
		}

		/// <summary>
		/// _werte starts as an empty list for an instance made with new, so a loop over werte on
		/// such an instance sees zero entries instead of throwing; assigning null through the
		/// setter replaces the list with null.
		/// </summary>
		List<jsonTelevotingListItemWertItem> _werte = new List<jsonTelevotingListItemWertItem>();
        [DataMember]
		public List<jsonTelevotingListItemWertItem> werte
		{
			get
			{
				return _werte;
			}

			set
			{
				SetProperty(ref _werte, value);
			}
		}
	}

    public class jsonTelevotingListItemWertItem : jsonDataItem
	{
		// INSTANCE PROPERTIES ------------------------------
		string _bez = string.Empty;
        [DataMember]
        public string bez
		{
			get
			{
				return _bez;
			}

			set
			{
				_bez = value;
			}
		}

		string _farbe = string.Empty;
        [DataMember]
		public string farbe 
		{
			get
			{
				return _farbe;
			}

			set
			{
				_farbe = value;
			}
		}

		/// <summary>
		/// anzahl starts at 0, so an option with no count in the data reads as 0.
		/// </summary>
		int _anzahl = 0;
        [DataMember]
		public int anzahl
		{
			get
			{
				return _anzahl;
			}

			set
			{
				_anzahl = value;
			}
		}
	}
}
