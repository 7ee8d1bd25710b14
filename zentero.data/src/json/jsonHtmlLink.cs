/*
 * Data contract with a single url string as its only member.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonHtmlLink : jsonDataItem
    {
        [DataMember] public string url { get; set; }
    }
}
