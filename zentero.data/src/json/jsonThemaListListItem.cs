/*
 * Data contract holding two lists, jsonRoutesListListItem routes and jsonPoiListItem pois, with no
 * other members declared here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonThemaListListItem : jsonDataItem
    {
        [DataMember] public List<jsonRoutesListListItem> routes { get; set; }
        [DataMember] public List<jsonPoiListItem> pois { get; set; }
    }
}
