/*
 * Describes one point-of-interest category with a label, an id, a color, an icon and an ordering
 * number, and carries the jsonPoiListItem entries that belong to it. Each property writes through
 * the base class's SetProperty.
 */
namespace zentero.data.json
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Xamarin.Forms;

	using sqlite = SQLite;

	[DataContract]
	public class jsonPoiKatListItem : jsonDataItem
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

		[DataMember]
		public string icon
		{
			get
			{
				return _icon;
			}
			set
			{
				SetProperty(ref _icon, value);
			}
		}

		private int _themaReihung;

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
		/// This field has no initializer, so pois is null until assigned. Replacing the whole list
		/// goes through SetProperty, but adding or removing entries does not.
		/// </summary>
		private List<jsonPoiListItem> _pois;

		[DataMember]
		public List<jsonPoiListItem> pois
		{
			get
			{
				return _pois;
			}
			set
			{
				SetProperty(ref _pois, value);
			}
		}

		private string _bez = string.Empty;
		private string _color = string.Empty;
		private string _katid = string.Empty;
		private string _icon = string.Empty;
	}
}
