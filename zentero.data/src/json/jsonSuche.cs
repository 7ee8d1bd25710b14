/*
 * Describes one search hit with a label, two int identifiers, a link, numeric coordinates, a text
 * and map icon strings; every setter goes through SetProperty of jsonDataItem.
 */
namespace zentero.data.json
{
	using Newtonsoft.Json;
    using System.Runtime.Serialization;

	/// <summary>
	/// An item within a list of jsonSuche
	/// </summary>
    [DataContract]
    public class jsonSuche : jsonDataItem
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

		int _kachelId;
        [DataMember]
		public int kachelId
		{
			get
			{
				return _kachelId;
			}

			set
			{
				SetProperty(ref _kachelId, value);
			}
		}

		int _typoOnr;
        [DataMember]
		public int typoOnr
		{
			get
			{
				return _typoOnr;
			}

			set
			{
				SetProperty(ref _typoOnr, value);
			}
		}

		string _link = string.Empty;
        [DataMember]
		public string link
		{
			get
			{
				return _link;
			}

			set
			{
				SetProperty(ref _link, value);
			}
		}

		/// <summary>
		/// An instance made with new starts with lat and lng at double.NaN, not 0, so a hit without
		/// coordinates is distinguishable from one at 0,0. Test with double.IsNaN, because NaN ==
		/// NaN is false and a comparison such as lat &gt; 47.0 is also false for NaN. These are
		/// numbers already and need no parsing.
		/// </summary>
		double _lat = double.NaN;
        [DataMember]
		public double lat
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

		double _lng = double.NaN;
        [DataMember]
		public double lng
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
				SetProperty(ref _mapicon, value);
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
				SetProperty(ref _mapicondesc, value);
			}
		}
	}
}
