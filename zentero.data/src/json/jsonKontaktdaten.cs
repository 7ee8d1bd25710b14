/*
 * Data contract for contact data whose twelve members are all strings, so values such as hnr and
 * plz keep their text form, including any leading zeros or letters.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonKontaktdaten : jsonDataItem
    {
        [DataMember] public string anrede { get; set; }
        [DataMember] public string email { get; set; }
        [DataMember] public string vtitel { get; set; }
        [DataMember] public string vname { get; set; }
        [DataMember] public string ntitel { get; set; }
        [DataMember] public string name { get; set; }
        [DataMember] public string str { get; set; }
        [DataMember] public string hnr { get; set; }
        [DataMember] public string plz { get; set; }
        [DataMember] public string ort { get; set; }
        [DataMember] public string telefon { get; set; }
        [DataMember] public string www { get; set; }
    }
}
