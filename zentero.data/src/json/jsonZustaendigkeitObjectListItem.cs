/*
 * Leaf entry with an integer type id and a name. _bez has no initializer, so unlike the bez fields
 * of the sibling types it starts null, while typid starts at 0.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonZustaendigkeitObjectListItem:jsonDataItem
    {
        private int _typid;
        private string _bez;

        [DataMember]
        public int typid
        {
            get { return this._typid; }
            set { this.SetProperty(ref _typid, value); }
        }
        [DataMember]
        public string bez
        {
            get { return this._bez; }
            set { this.SetProperty(ref _bez, value); }
        }
    }
}
