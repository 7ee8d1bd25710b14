/*
 * Data contract item with two strings, one bool (isStandard) and one int (gsonr).
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonInteressenItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public bool isStandard { get; set; }
        [DataMember] public string gsbez { get; set; }
        [DataMember] public int gsonr { get; set; }
    }
}
