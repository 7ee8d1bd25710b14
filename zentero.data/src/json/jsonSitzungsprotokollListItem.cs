/*
 * Carries one list entry with a label, a text, two DateTime values and four file-describing
 * strings, each stored through SetProperty of the jsonDataItem base; only the [DataMember]
 * properties are serialized, under their property names.
 */
namespace zentero.data.json
{
	using Newtonsoft.Json;
	using System;
    using System.Runtime.Serialization;

	/// <summary>
	/// An item within a list of jsonSitzungsprotokollListItem
	/// </summary>
    [DataContract]
    public class jsonSitzungsprotokollListItem : jsonDataItem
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

		/// <summary>
		/// DateTime is a value type, so if datum or jahr is never assigned it stays
		/// DateTime.MinValue (year 1) rather than null; jahr is a full DateTime too, so code
		/// wanting only the year must read jahr.Year.
		/// </summary>
		DateTime _datum;
        [DataMember]
		public DateTime datum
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

		DateTime _jahr;
        [DataMember]
		public DateTime jahr
		{
			get
			{
				return _jahr;
			}

			set
			{
				SetProperty(ref _jahr, value);
			}
		}

		string _datei = string.Empty;
        [DataMember]
		public string datei
		{
			get
			{
				return _datei;
			}

			set
			{
				SetProperty(ref _datei, value);
			}
		}

		string _dateibez = string.Empty;
        [DataMember]
		public string dateibez
		{
			get
			{
				return _dateibez;
			}

			set
			{
				SetProperty(ref _dateibez, value);
			}
		}

		string _dateisize = string.Empty;
        [DataMember]
		public string dateisize
		{
			get
			{
				return _dateisize;
			}

			set
			{
				SetProperty(ref _dateisize, value);
			}
		}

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
				SetProperty(ref _dateiextension, value);
			}
		}
	}
}
