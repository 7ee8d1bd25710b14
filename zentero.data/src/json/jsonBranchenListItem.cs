/*
 * Holds one business category entry from JSON: a name, a category id string, a menu value and a
 * numeric id. The string fields start empty, and id starts at -1 rather than 0.
 */
namespace zentero.data.json
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBranchenListItem : jsonDataItem
    {
        private string _bez = string.Empty;
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        private string _branchenid = string.Empty;
        [DataMember]
        public string branchenid
        {
            get { return _branchenid; }
            set { SetProperty(ref _branchenid, value); }
        }

        private string _imenu = string.Empty;
        [DataMember]
        public string imenu
        {
            get { return _imenu; }
            set { SetProperty(ref _imenu, value); }
        }

        private int _id = -1;
        [DataMember]
        public int id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }
    }
}
