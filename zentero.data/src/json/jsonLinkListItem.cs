/*
 * Data contract for one link list entry with its label bez and its url.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonLinkListItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string url { get; set; }
    }
}
