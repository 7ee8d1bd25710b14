/*
 * Holds a title bez and a text string, both serialized through their DataMember properties.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonNotAvailable : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string text { get; set; }
    }
}
