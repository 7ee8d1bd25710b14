/*
 * Wraps one list of jsonZustaendigkeitObjectListItem, forming the level between
 * jsonZustaendigkeitListItem.objekts and the leaf items. The list starts null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonZustaendigkeitObjectObjectListItem:jsonDataItem
    {
        private List<jsonZustaendigkeitObjectListItem> _objekt;
        [DataMember]
        public List<jsonZustaendigkeitObjectListItem> objekt
        {
            get { return this._objekt; }
            set { this.SetProperty(ref _objekt, value); }
        }
    }
}
