/*
 * Wraps a list of jsonJobListItem together with the job types offered as a filter. The key for the
 * types is filter while the field is _jobtyp, and both lists start null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonJobs : jsonDataItem
	{
		List<jsonJobListItem> _jobs;
		List<jsonJobTyp> _jobtyp;

		[DataMember]
		public List<jsonJobListItem> jobs
		{
			get { return _jobs; }
			set { SetProperty(ref _jobs, value); }
		}

		[DataMember]
		public List<jsonJobTyp> filter
		{
			get { return _jobtyp; }
			set { SetProperty(ref _jobtyp, value); }
		}
	}
}
