/*
 * Container whose awards and filter lists both hold jsonAwardItem entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAward : jsonDataItem
    {
        [DataMember] public List<jsonAwardItem> awards { get; set; }
        [DataMember] public List<jsonAwardItem> filter { get; set; }
    }
}
