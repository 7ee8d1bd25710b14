/*
 * Groups a list of inserat entries with a filterkat list of jsonTypoListItem. Both start null and
 * pass through SetProperty only when a whole list is assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonInserat : jsonDataItem
	{
		List<jsonInseratListItem> _inserate;
		List<jsonTypoListItem> _filterkat;

		[DataMember]
		public List<jsonInseratListItem> inserate
		{
			get { return _inserate; }
			set { SetProperty(ref _inserate, value); }
		}

		[DataMember]
		public List<jsonTypoListItem> filterkat
		{
			get { return _filterkat; }
			set { SetProperty(ref _filterkat, value); }
		}
	}
}
