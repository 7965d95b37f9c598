/*
 * Camel-cases JSON property names but keeps any name set explicitly through JsonProperty.
 */
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SCIM.Misc
{
    internal class OverrideableCamelCasePropertyNamesContractResolver : CamelCasePropertyNamesContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);

            // The base resolver camel-cases even explicit names, so this puts back the attribute's
            // PropertyName; for example, "Resources" and "Operations" keep their capitals. Only
            // the first JsonProperty attribute is read.
            var attributes = member.GetCustomAttributes(typeof(JsonPropertyAttribute), true);
            if (!attributes.Any())
            {
                return property;
            }


            var prop = attributes[0] as JsonPropertyAttribute;

            if (property.PropertyName != null && prop?.PropertyName != null)
            {
                property.PropertyName = prop.PropertyName;
            }

            return property;
        }
    }
}
