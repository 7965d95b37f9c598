using System;
namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class DistEntryDTO
    {
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE       = "DistEntry";
        public const string DIST_LIST_ID      = "DistListId";
        public const string SUBJECT_ID        = "SubjectId";
        public const string ROLE              = "Role";
        public const string MANAGER_DELEGATOR = "ManagerDelegator";

        public int ObjectId;
        public int DistListId;
        public int SubjectId;
        public string Role;
        /// <summary>
        /// ManagerDelegator means manager for an internal user and delegator for an external user.
        /// </summary>
        public bool ManagerDelegator; // flag to indicate whether participant is a manager (for internal user) or delegator (for external user)
        public SubjectDTO SubjectDTO;
    }
    
    /// <summary>
    /// A list has an owning workgroup and subject. Its members are the DistEntryDTO rows with a
    /// matching DistListId.
    /// </summary>
    [Serializable]
    public class DistListDTO
    {
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE        = "DistList";
        public const string OWNER_WORKGROUP_ID = "OwnerWorkgroupId";
        public const string OWNER_SUBJECT_ID   = "OwnerSubjectId";
        public const string TITLE              = "Title";

        public int ObjectId;
        public int OwnerWorkgroupId;
        public int OwnerSubjectId;
        public string Title;
    }
}
