using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.CodeDom.Compiler;

namespace Selnomex.Tara.SystemConnectorCommon.DTOs
{
    /// <summary>
    /// Represents an object that has a tuple of extSource and extRef
    /// this is intended to be an abstract thing, eg users workgroup, psuedo group, composite group
    /// </summary>
    [GeneratedCodeAttribute("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
    [System.Serializable]
    public class ExternalGroupMemberDTO
    {
        [JsonPropertyAttribute("extSource", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ExtSource;

        [JsonPropertyAttribute("extRef", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ExtRef;
    }
}
