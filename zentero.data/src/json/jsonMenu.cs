using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    /// <summary>
    /// A page of the app's own menu kept on the device: its title, the target it opens (the
    /// number of a screen target) and the entries with their function and link.
    /// </summary>
    [DataContract]
    public class jsonMenu : jsonDataItem
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string UrlParam { get; set; }
        [DataMember] public int Target { get; set; }
        [DataMember] public List<MenuItem> MenuItems { get; set; }

        [DataContract]
        public class MenuItem
        {
            [DataMember] public Gem2GoHttpConnection.Gem2GoFunktion Funktion { get; set; }
            [DataMember] public string UrlParam { get; set; }
        }
    }
}
