using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    [GeneratedCode("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ExternalGroupDTO
    {
        [JsonProperty("name", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Name;

        [JsonProperty("workgroupExtRef", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string WorkgroupExtRef;


        public override bool Equals(object obj)
        {
            if(!(obj is ExternalGroupDTO externalGroupDTO))
            {
                return false;
            }

            return externalGroupDTO.Name == Name
                && externalGroupDTO.WorkgroupExtRef == WorkgroupExtRef;
        }

        public override int GetHashCode()
        {
            return (Name?.GetHashCode() ?? 0) ^ (WorkgroupExtRef?.GetHashCode() ?? 0);
        }
    }

    [Serializable]
    [GeneratedCode("NJsonSchema", "10.1.11.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ExternalUserDTO
    {
        [JsonProperty("mailAddress", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MailAddress;

        [JsonProperty("fullName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FullName;

        [JsonProperty("extSource", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ExtSource;

        [JsonProperty("subjectRef", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SubjectRef;

        [JsonProperty("extRef", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ExtRef;

        [JsonProperty("active", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Active;

        public override bool Equals(object obj)
        {
            if(!(obj is ExternalUserDTO externalUserDTO))
            {
                return false;
            }

            return externalUserDTO.Active == Active
                && externalUserDTO.ExtRef == ExtRef
                && externalUserDTO.ExtSource == ExtSource
                && externalUserDTO.FullName == FullName
                && externalUserDTO.MailAddress == MailAddress
                && externalUserDTO.SubjectRef == SubjectRef;
        }

        public override int GetHashCode()
        {
            return Active.GetHashCode()
                ^ (ExtRef?.GetHashCode() ?? 0)
                ^ (ExtSource?.GetHashCode() ?? 0)
                ^ (FullName?.GetHashCode() ?? 0)
                ^ (MailAddress?.GetHashCode() ?? 0)
                ^ (SubjectRef?.GetHashCode() ?? 0);
        }
    }
}
