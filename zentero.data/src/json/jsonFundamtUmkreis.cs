/*
 * Element of jsonFundamt.umkreis, a typid number paired with a bez string.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFundamtUmkreis : jsonDataItem
    {
        [DataMember] public int typid { get; set; }
        [DataMember] public string bez { get; set; }
    }
}
