/*
 * Carries an HTTP status and a detail message as a SCIM error body, and can render itself as JSON.
 */
using Newtonsoft.Json;

namespace SCIM.DTOs
{
    public class ScimErrorDto : ScimDto
    {
        private const string Schema = "urn:ietf:params:scim:api:messages:2.0:Error";

        public ScimErrorDto(int httpStatus, string errorDetail) : base(Schema)
        {
            Status = httpStatus;
            Detail = errorDetail;
        }

        [JsonProperty(Order = 2)]
        public string Detail { get; set; }

        [JsonProperty(Order = 3)]
        public int Status { get; set; }

        /// <summary>
        /// Uses its own camel-case settings rather than the app formatter, so the output is
        /// unindented and ordered schemas, detail, status; for example, a 404 ends with
        /// "status":404.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(
                this,
                Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings
                {
                    ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
                }
            );
        }
    }
}
