/*
 * Base for every SCIM message. It stores the schema URN supplied by the subclass and serializes it
 * first, as a one-element schemas array that is rebuilt on each read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SCIM.DTOs
{
    public class ScimDto
    {
        private readonly List<string> _schemas = new List<string>();

        public ScimDto(string schema)
        {
            _schemas.Add(schema);
        }

        [JsonProperty(Order = 1)]
        public string[] Schemas => _schemas.ToArray();
    }
}
