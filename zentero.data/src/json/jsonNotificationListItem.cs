/*
 * Data contract for one notification list entry: message id, header texts, title, text, send and
 * display dates, external link, slider and read flags, plus a computed enum view of funktiontypid.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonNotificationListItem : jsonDataItem
    {
        [DataMember] public string msgid { get; set; }
        [DataMember] public string headerinfo { get; set; }
        [DataMember] public string bez { get; set; }
        [DataMember] public string text { get; set; }
        [DataMember] public DateTime datum { get; set; }
        [DataMember] public int funktiontypid { get; set; }
        [DataMember] public string kachelgid { get; set; }
        [DataMember] public int typoonr { get; set; }
        [DataMember] public string header { get; set; }
        [DataMember] public string externallink { get; set; }
        [DataMember] public bool showinslider { get; set; }
        [DataMember] public bool gelesen { get; set; }
        [DataMember] public DateTime sendedatum { get; set; }
        [DataMember] public int pushid { get; set; }

        /// <summary>
        /// Casts funktiontypid to Gem2GoFunktion only when a named member has that value, and any
        /// other number yields undefined. Because it has no DataMember, it stays out of
        /// serialization.
        /// </summary>
        public Gem2GoHttpConnection.Gem2GoFunktion getFunktion =>
            Enum.IsDefined(typeof(Gem2GoHttpConnection.Gem2GoFunktion), funktiontypid)
                ? (Gem2GoHttpConnection.Gem2GoFunktion)funktiontypid
                : Gem2GoHttpConnection.Gem2GoFunktion.undefined;
    }
}
