/*
 * Data contract pairing a helptext string with a list of jsonRouteListItem routes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonSchnitzeljagd : jsonDataItem
    {
        [DataMember] public string helptext { get; set; }
        [DataMember] public List<jsonRouteListItem> routes { get; set; }
    }
}
