/*
 * Data contract item whose members are strings except typoonr.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFormularListItem : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string url { get; set; }
        [DataMember] public string dateisize { get; set; }
        [DataMember] public string dateiextension { get; set; }
        [DataMember] public string datei { get; set; }
        [DataMember] public string dateibez { get; set; }
        [DataMember] public string externallink { get; set; }
        [DataMember] public int typoonr { get; set; }
        [DataMember] public string typobez { get; set; }
        /// <summary>
        /// The item holds a list of its own type, so an entry can nest further entries of the same
        /// shape to any depth the reply gives.
        /// </summary>
        [DataMember] public List<jsonFormularListItem> formulare { get; set; }
    }
}
