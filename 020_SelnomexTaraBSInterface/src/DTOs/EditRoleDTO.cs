using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// This is a lighter form of EditRoleDTO, without ReviewZoneRole or SubjectName.
    /// </summary>
    [Serializable]
    public class ListEditRoleDTO
    {
        public int ObjectId;
        public int EditId;
        public int SubjectId;
        public bool IsContributor;
        public bool CheckOut;    
    }

    [Serializable]
    public class EditRoleDTO
    {
        public int ObjectId;
        public int EditId;
        public int SubjectId;
        public string ReviewZoneRole;
        public bool IsContributor;
        public bool CheckOut;
        
        /// <summary>
        /// SubjectName is a display name carried alongside SubjectId.
        /// </summary>
        public string SubjectName;
    }
}
