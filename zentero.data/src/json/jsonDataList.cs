/*
 * Adds no members of its own and only exposes the base item's fields.
 */
namespace zentero.data.json
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonDataList : jsonDataItem
    {
    }
}
