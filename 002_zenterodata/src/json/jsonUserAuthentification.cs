using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonUserAuthentification : jsonDataItem
    {
    }
}
