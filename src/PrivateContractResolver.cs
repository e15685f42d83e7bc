using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;
using System.Linq;
public class PrivateContractResolver : DefaultContractResolver
{
    /// <summary>
    /// Returns both public and non-public instance fields, plus only those properties that have a
    /// setter, so read-only properties are never offered for serialization.
    /// </summary>
    protected override List<MemberInfo> GetSerializableMembers(System.Type objectType)
    {
        // Notice that we allow the fetching of non-public members
        BindingFlags bindFlags = BindingFlags.Instance |
                                 BindingFlags.Public | BindingFlags.NonPublic;

        // Fields come first and properties after, so a field and a property with the same JSON
        // name both reach the base resolver.
        return objectType.GetFields(bindFlags).Concat<MemberInfo>(objectType.GetProperties(bindFlags).Where(propInfo => propInfo.CanWrite)).ToList();
    }
    /// <summary>
    /// Forces field-based member serialization whatever the type's own attributes ask for, so
    /// private state is read and written too.
    /// </summary>
    protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
    {
        // Let's always serialize all members regardless of 'public' or 'private'
        return base.CreateProperties(type, MemberSerialization.Fields);
    }
}
