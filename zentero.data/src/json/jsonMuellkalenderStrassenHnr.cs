/*
 * Data contract for one house number entry holding its label bez, a strassenid and the integer
 * list muellkalendertypoonrs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonMuellkalenderStrassenHnr : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public int strassenid { get; set; }
        [DataMember] public List<int> muellkalendertypoonrs { get; set; }
    }
}
