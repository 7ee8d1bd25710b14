using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFundamt : jsonDataItem
    {
        [DataMember] public List<jsonFundamtTyp> filter { get; set; }
    }
}
