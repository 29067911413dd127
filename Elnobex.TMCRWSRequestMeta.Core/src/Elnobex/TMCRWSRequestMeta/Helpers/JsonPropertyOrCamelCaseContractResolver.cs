/*
 * Writes property names in camel case, except where a JsonProperty attribute gives a name, which
 * is then written exactly as given. Newtonsoft calls CreateProperty once for each member while it
 * builds a type's contract.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Elnobex.TMCRWSRequestMeta.Helpers
{
    public class JsonPropertyOrCamelCaseContractResolver : CamelCasePropertyNamesContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            var attrs = member.GetCustomAttributes(typeof(JsonPropertyAttribute), true).ToArray();
            if (!attrs.Any()) return property;
            JsonPropertyAttribute attr = attrs[0] as JsonPropertyAttribute;
            // The camel-case base resolver also rewrites names that an attribute sets, so "ID"
            // would become "id". This check puts the attribute's name back, which is why Driver.Id
            // goes out as "ID".
            if (attr.PropertyName != null)
                property.PropertyName = attr.PropertyName;

            return property;
        }
    }
}
