/*
 * Maps between backend workgroups and SCIM groups. The simple constructors copy the id, name and
 * external reference. The member-loading constructor also asks the SOAP service for the
 * workgroup's members and resolves each one's login sources. GetWorkgroupDto turns the SCIM fields
 * back into a workgroup placed under the configured parent group.
 */
using System.Collections.Generic;
using System.Linq;
using AuthLib.TaraWS;
using Newtonsoft.Json;
using SCIM.Config;

namespace SCIM.DTOs
{
    public class ScimGroupDto : ScimDto
    {
        private const string Schema = "urn:ietf:params:scim:schemas:core:2.0:Group";

        public ScimGroupDto() : base(Schema)
        {
        }

        public ScimGroupDto(WorkgroupDTO workgroup) : base(Schema)
        {
            Id = workgroup.ObjectId;
            DisplayName = workgroup.WorkgroupName;
            ExternalId = workgroup.ExtRef;
        }

        /// <summary>
        /// Makes one ListWorkgroupMembers call plus one GetSubject1 call per member, so the cost
        /// grows with group size. loginContextId must be a context the service accepts.
        /// </summary>
        public ScimGroupDto(WorkgroupDTO workgroup, string loginContextId) : this(workgroup)
        {
            var taraSoapClient = ScimHelper.GetWebService();

            var members = taraSoapClient.ListWorkgroupMembers(loginContextId, workgroup.ObjectId, true);

            Members = new List<ScimValue>();
            
            foreach (var workgroupMemberDto in members)
            {
                // If the subject is an EXT_SOURCE, find its ID
                var subject = taraSoapClient.GetSubject1(loginContextId, workgroupMemberDto.SubjectId, true);
                // A member is listed only if one of its login sources matches
                // ScimConfig.ScimExtSource. The value sent is that login source's ObjectId, not
                // the subject id, and members without a match are left out.
                var extSourceDto = subject.LoginSources.FirstOrDefault(x => x.ExtSource == ScimConfig.ScimExtSource);

                if (extSourceDto != null) // subject type is ext source
                {
                    Members.Add(new ScimValue
                    {
                        Value = extSourceDto.ObjectId.ToString(),
                        Action = ScimValue.ValueAction.None
                    });
                }
            }
        }

        [JsonProperty(Order = 2)]
        public int Id { get; set; }

        [JsonProperty(Order = 3)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Members is null after the plain constructors, so the key is omitted entirely rather than
        /// written as null.
        /// </summary>
        [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Ignore)]
        public List<ScimValue> Members { get; set; }

        public string ExternalId { get; set; }

        /// <summary>
        /// Always sets the parent to ScimConfig.ScimParentGroupId, whatever the group was read
        /// from. Members are not carried over.
        /// </summary>
        internal WorkgroupDTO GetWorkgroupDto()
        {
            return new WorkgroupDTO
            {
                WorkgroupName = DisplayName,
                ObjectId = Id,
                ExtRef = ExternalId,
                ParentWorkgroupId = ScimConfig.ScimParentGroupId
            };
        }
    }
}
