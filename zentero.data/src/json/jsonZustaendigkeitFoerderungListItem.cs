/*
 * Wraps one list of jsonFoerderungListItem entries. The field has no initializer, so foerderung is
 * null until it is set and must be checked before iterating.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonZustaendigkeitFoerderungListItem : jsonDataItem
    {
        private List<jsonFoerderungListItem> _foerderung; 
        [DataMember]
        public List<jsonFoerderungListItem> foerderung
        {
            get { return this._foerderung; }
            set { this.SetProperty(ref _foerderung, value); }
        }
    }
}
