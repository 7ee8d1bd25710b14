/*
 * Serializable entry with a single name, bez, which starts empty and is written through the
 * inherited SetProperty.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonSprengelListItem:jsonDataItem
    {
        [DataMember]
        public string bez
        {
            get { return this._bez; }
            set { this.SetProperty(ref _bez, value); }
        }

        private string _bez = string.Empty;
    }
}
