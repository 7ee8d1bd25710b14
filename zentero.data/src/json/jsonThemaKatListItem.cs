/*
 * Data contract for a category with its label bez, a string katid, color and icon strings, and its
 * jsonThemaListListItem entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonThemaKatListItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string katid { get; set; }
        [DataMember] public string color { get; set; }
        [DataMember] public string icon { get; set; }
        [DataMember] public List<jsonThemaListListItem> items { get; set; }
    }
}
