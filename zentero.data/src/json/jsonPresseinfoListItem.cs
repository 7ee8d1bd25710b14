/*
 * Represents one press-release entry: title, text, a textual datum, a DateTime start date, and the
 * name, label, size and extension of an attached file. Properties store through SetProperty, and
 * dtBeginnDate derives a local-time view of beginndate without being serialized.
 */
namespace zentero.data.json
{
	using System.Runtime.Serialization;
	using Xamarin.Forms;
	using System;
	using sqlite = SQLite;

	[DataContract]
	public class jsonPresseinfoListItem : jsonDataItem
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

		[DataMember]
		public DateTime beginndate
		{
			get
			{
				return _beginndate;
			}
			set
			{
				SetProperty(ref _beginndate, value);
			}
		}

		public DateTime dtBeginnDate
		{
			get
			{
				// DateTime.MinValue marks an unset date and is returned unchanged. ToLocalTime
				// treats a UTC or Unspecified value as UTC, so in a zone east of UTC, say UTC+1,
				// MinValue would become 0001-01-01 01:00 and would no longer compare equal to
				// MinValue.
				if (beginndate == DateTime.MinValue)
					return DateTime.MinValue;
				else
					return beginndate.ToLocalTime();
			}
		}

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

		private string _bez = string.Empty;
		private string _text = string.Empty;
		private string _datum = string.Empty;
		private DateTime _beginndate = DateTime.MinValue;
		private string _datei = string.Empty;
		private string _dateibez = string.Empty;
		private string _dateisize = string.Empty;
		private string _dateiextension = string.Empty;
	}
}
