/*
 * A bez string together with a list of jsonFotoInfo entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindeFotos : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public List<jsonFotoInfo> fotos { get; set; }
    }
}
