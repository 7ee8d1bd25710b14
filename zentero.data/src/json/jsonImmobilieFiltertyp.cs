/*
 * Has the same shape as jsonImmobilieFilterart, but is a separate type so that the filtertyp list
 * is typed on its own; typid starts at -1 and bez empty.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonImmobilieFiltertyp : jsonDataItem
	{
		string _bez = string.Empty;
		int _typid = -1;

		[DataMember]
		public string bez
		{
			get { return _bez; }
			set { SetProperty(ref _bez, value); }
		}

		[DataMember]
		public int typid
		{
			get { return _typid; }
			set { SetProperty(ref _typid, value); }
		}
	}
}
