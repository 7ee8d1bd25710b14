/*
 * Carries eight string DataMembers: intro and two confirm texts, each also in an html variant,
 * plus submitbeginhtml and submitendhtml. Unlike its siblings, these are auto-properties that skip
 * SetProperty and start null.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonHpcRegister : jsonDataItem
	{
		[DataMember]
		public string intro { get; set; }
		[DataMember]
		public string confirmdelivery { get; set; }
		[DataMember]
		public string confirmcorrect { get; set; }
		[DataMember]
		public string introhtml { get; set; }
		[DataMember]
		public string confirmdeliveryhtml { get; set; }
		[DataMember]
		public string confirmcorrecthtml { get; set; }
		[DataMember]
		public string submitbeginhtml { get; set; }
		[DataMember]
		public string submitendhtml { get; set; }
	}
}
