/*
 * Describes one resource type for discovery: its name, endpoint, core schema and any extension
 * schemas, each flagged as required or not, under its own schemas entry.
 */
using System.Collections.Generic;

namespace SCIM.DTOs
{
    public class ResourceTypeDto : ScimDto
    {
        private const string ScimSchema = "urn:scim:schemas:core:2.0:ResourceType";

        public ResourceTypeDto() : base(ScimSchema)
        {
            // Starts empty, so callers can add extensions without a null check.
            SchemaExtensions = new List<SchemaExtensionDto>();
        }

        public string Name { get; set; }

        public string Endpoint { get; set; }

        public string Description { get; set; }

        public string Schema { get; set; }

        public List<SchemaExtensionDto> SchemaExtensions { get; set; }
    }

    public class SchemaExtensionDto
    {
        public string Schema { get; set; }

        public bool Required { get; set; }
    }
}
