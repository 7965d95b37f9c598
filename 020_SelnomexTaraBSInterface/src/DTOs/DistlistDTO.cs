using System;
namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class DistEntryDTO
    {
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
        public int ObjectId;
        public int OwnerWorkgroupId;
        public int OwnerSubjectId;
        public string Title;
    }
}
