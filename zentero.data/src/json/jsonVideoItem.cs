/*
 * Data contract for a video entry with its title bez, text, video URL and datum, where datum stays
 * a string rather than a DateTime.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonVideoItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string text { get; set; }
        [DataMember] public string datum { get; set; }
        [DataMember] public string videourl { get; set; }
    }
}
