using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonMuellkalenderStrassen : jsonDataItem
    {
        [DataMember] public string bez { get; set; }
        [DataMember] public string fraktion { get; set; }
        [DataMember] public string ort { get; set; }
        [DataMember] public string plz { get; set; }
        [DataMember] public List<jsonMuellkalenderStrassenHnr> hnrs { get; set; }

        /// <summary>
        /// The street name with its collection zone in brackets, when it has one.
        /// </summary>
        public string bezWithFraktion
        {
            get { return string.IsNullOrEmpty(fraktion) ? bez : bez + " (" + fraktion + ")"; }
        }
    }
}
