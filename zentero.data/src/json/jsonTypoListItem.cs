/*
 * Data contract for a label bez with an integer reihung.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonTypoListItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public int reihung { get; set; }
    }
}
