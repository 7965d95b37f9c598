/*
 * Holds a list of patch-style operations, each with an op name, a path and an untyped value, under
 * a schemas entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SCIM.DTOs
{
    public class ScimOperationsDto : ScimDto
    {
        private const string Schema = "urn:ietf:params:scim:api:messages:2.0:ListResponse";

        public ScimOperationsDto() : base(Schema)
        {
            Operations = new List<ScimOperationDto>();
        }

        /// <summary>
        /// The explicit name keeps the capital O, because the app's resolver restores names set
        /// here after camel-casing.
        /// </summary>
        [JsonProperty(PropertyName = "Operations")]
        public List<ScimOperationDto> Operations { get; set; }
    }

    public class ScimOperationDto
    {
        public string Op { get; set; }
        public string Path { get; set; }
        public object Value { get; set; }
    }
}
