/*
 * Reports the service's fixed capabilities under the service provider config schema. Every getter
 * builds a fresh object from small nested classes that hold a supported flag and, where relevant,
 * limits. The values can therefore only be changed in code, and the app's JSON settings render
 * them camel-cased.
 */
using System.Collections.Generic;

namespace SCIM.DTOs
{
    public class ScimServiceProviderConfigDto : ScimDto
    {
        private const string Schema = "urn:ietf:params:scim:schemas:core:2.0:ServiceProviderConfig";

        public ScimServiceProviderConfigDto() : base(Schema)
        {
        }

        /// <summary>
        /// Patch, sort and filter are reported as supported; change password, etag and XML data
        /// format are reported as not supported.
        /// </summary>
        public ScimConfig Patch => new ScimConfig {Supported = true};

        public ScimConfig ChangePassword => new ScimConfig {Supported = false};

        public ScimConfig Sort => new ScimConfig {Supported = true};

        public ScimConfig Etag => new ScimConfig {Supported = false};

        public ScimConfig XmlDataFormat => new ScimConfig {Supported = false};

        /// <summary>
        /// Bulk is reported as unsupported, yet its limits are still sent: 100 operations and
        /// 1048576 bytes (1024 × 1024).
        /// </summary>
        public ScimConfigPayload Bulk => new ScimConfigPayload
        {
            Supported = false,
            MaxOperations = 100,
            MaxPayloadSize = 1048576 // 1MB
        };

        /// <summary>
        /// The advertised cap on filtered results is 200.
        /// </summary>
        public ScimMaxResultsConfig Filter => new ScimMaxResultsConfig
        {
            Supported = true,
            MaxResults = 200
        };

        /// <summary>
        /// Lists three schemes, of types httpbasic, oauth1 and oauth2, in that order; a new array
        /// is built on every read.
        /// </summary>
        public ScimAuthenticationScheme[] AuthenticationSchemes
        {
            get
            {
                var schemes = new List<ScimAuthenticationScheme>
                {
                    new ScimAuthenticationScheme
                    {
                        Name = "HTTP Basic",
                        Description = "HTTP Basic with bearer token",
                        SpecUrl = "http://www.google.com",
                        Type = "httpbasic"
                    },
                    new ScimAuthenticationScheme
                    {
                        Name = "OAuth 1",
                        Description = "OAuth 1 bearer token",
                        SpecUrl = "http://www.google.com",
                        Type = "oauth1"
                    },
                    new ScimAuthenticationScheme
                    {
                        Name = "OAuth 2 Access Token",
                        Description = "OAuth 2 access/bearer token",
                        SpecUrl = "http://www.google.com",
                        Type = "oauth2"
                    }
                };

                return schemes.ToArray();
            }
        }

        /// <summary>
        /// Base shape for every capability entry. The derived classes add their limit fields, and
        /// each entry serializes as one flat object.
        /// </summary>
        public class ScimConfig
        {
            public bool Supported { get; set; }
        }

        public class ScimMaxResultsConfig : ScimConfig
        {
            public int MaxResults { get; set; }
        }

        public class ScimConfigPayload : ScimConfig
        {
            public int MaxOperations { get; set; }

            public int MaxPayloadSize { get; set; }
        }

        public class ScimAuthenticationScheme
        {
            public string Name { get; set; }

            public string Description { get; set; }

            public string SpecUrl { get; set; }

            public string Type { get; set; }
        }
    }
}
