/*
 * Entry of the fundamt list. All members are strings except typid, so values such as tel and fax
 * keep their text exactly as the server sends it.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFundamtListItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string fundbuero { get; set; }
        [DataMember] public string strasse { get; set; }
        [DataMember] public string ort { get; set; }
        [DataMember] public string tel { get; set; }
        [DataMember] public string fax { get; set; }
        [DataMember] public string email { get; set; }
        [DataMember] public string oeffnungszeiten { get; set; }
        [DataMember] public string providerlogourl { get; set; }
        [DataMember] public int typid { get; set; }
    }
}
