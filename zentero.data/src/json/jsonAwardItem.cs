/*
 * Data contract item with three string members and two int members, punkte and routesonr.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAwardItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string text { get; set; }
        [DataMember] public string info { get; set; }
        [DataMember] public int punkte { get; set; }
        [DataMember] public int routesonr { get; set; }
    }
}
