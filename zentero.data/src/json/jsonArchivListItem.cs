/*
 * Server reply item read through data contract attributes: only the DataMember properties take
 * part, each under its own name as the json key, and every one is a string.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonArchivListItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string text { get; set; }
        [DataMember] public string datum { get; set; }
        [DataMember] public string datei { get; set; }
        [DataMember] public string dateibez { get; set; }
        [DataMember] public string dateisize { get; set; }
        [DataMember] public string dateiextension { get; set; }
    }
}
