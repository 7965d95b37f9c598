/*
 * Holds one bulk request operation: the HTTP method, the target path, the client's bulk identifier
 * and the payload kept as a raw string.
 */
using System.Web;
using Newtonsoft.Json;

namespace SCIM.DTOs
{
    public class ScimBulkOperationDto
    {
        public string Method { get; set; }

        public string Path { get; set; }

        public string BulkId { get; set; }

        public string Data { get; set; }
    }
}
