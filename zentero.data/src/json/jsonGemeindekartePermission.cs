/*
 * Permission contract with name, description, permissionType and action_id, all plain strings read
 * from backing fields and written through the inherited SetProperty; permissionType is not mapped
 * to an enum here, so callers compare it as text.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindekartePermission : jsonDataItem
    {
        private string _name;
        private string _description;
        private string _permissionType;
        private string _action_id;


        [DataMember]
        public string name { get { return _name; } set { SetProperty(ref _name, value); } }
        [DataMember]
        public string description { get { return _description; } set { SetProperty(ref _description, value); } }
        [DataMember]
        public string permissionType { get { return _permissionType; } set { SetProperty(ref _permissionType, value); } }
        [DataMember]
        public string action_id { get { return _action_id; } set { SetProperty(ref _action_id, value); } }
    }
}
