/*
 * Data contract bundling street and interest lists with a lastModifyDate, reusing
 * jsonMuellkalenderStrassen for each street.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonPushStrassen : jsonDataItem
    {
        [DataMember] public DateTime lastModifyDate { get; set; }
        [DataMember] public List<jsonMuellkalenderStrassen> strassen { get; set; }
        [DataMember] public List<jsonInteressenItem> interessen { get; set; }
    }
}
