/*
 * Data contract for one picture's details. It is used as the element type of
 * jsonGemeindeFotos.fotos and of jsonGmdKonfig.startseitenBilder.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFotoInfo : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string copyright { get; set; }
        [DataMember] public string quelle { get; set; }
        [DataMember] public string altbez { get; set; }
        [DataMember] public int typid { get; set; }
    }
}
