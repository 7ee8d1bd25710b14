/*
 * Reply holding three typed lists and one string. Its filter, umkreis and fundamt entries are read
 * into their own item classes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonFundamt : jsonDataItem
    {
        [DataMember] public List<jsonFundamtTyp> filter { get; set; }
        [DataMember] public List<jsonFundamtUmkreis> umkreis { get; set; }
        [DataMember] public List<jsonFundamtListItem> fundamt { get; set; }
        [DataMember] public string meldungstext { get; set; }
    }
}
