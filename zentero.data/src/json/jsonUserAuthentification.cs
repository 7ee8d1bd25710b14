using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    /// <summary>
    /// Choices of the user survey (cmd userAuthentification): guest types, age groups and the
    /// municipalities to pick from.
    /// </summary>
    [DataContract]
    public class jsonUserAuthentification : jsonDataItem
    {
        [DataMember] public List<UserTyp> usertyps { get; set; }
        [DataMember] public List<UserTyp> userages { get; set; }
        [DataMember] public List<Gemeinde> gemeinden { get; set; }

        [DataContract]
        public class UserTyp : jsonDataItem
        {
            [DataMember] public int typid { get; set; }
            [DataMember] public string bez { get; set; }
        }

        [DataContract]
        public class Gemeinde : jsonDataItem
        {
            [DataMember] public int gnr { get; set; }
            [DataMember] public string bez { get; set; }
        }
    }
}
