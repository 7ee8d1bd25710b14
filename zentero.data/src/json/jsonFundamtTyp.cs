/*
 * Element of jsonFundamt.filter, holding two int members and one string.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFundamtTyp : jsonDataItem
    {
        [DataMember] public int typid { get; set; }
        [DataMember] public string bez { get; set; }
        [DataMember] public int vorgaengertypid { get; set; }
    }
}
