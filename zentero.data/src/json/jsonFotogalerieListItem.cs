/*
 * Gallery list item read through data contract attributes; all six members are strings, including
 * datum.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFotogalerieListItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string altbez { get; set; }
        [DataMember] public string datum { get; set; }
        [DataMember] public string thumbnail { get; set; }
        [DataMember] public string gallerybez { get; set; }
        [DataMember] public string gallerytext { get; set; }
    }
}
