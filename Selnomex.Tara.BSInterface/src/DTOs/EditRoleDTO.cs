/*
 * Serializable records of a subject's role on an edit. ListEditRoleDTO holds the ids with
 * contributor and check-out flags. EditRoleDTO adds a review-zone role, stored property names as
 * constants and a SubjectName.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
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
        /// <summary>
        /// Record type and stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string RECORD_TYPE      = "EditRole";
        public const string EDIT_ID          = "EditId";
        public const string SUBJECT_ID       = "SubjectId";
        public const string REVIEW_ZONE_ROLE = "ReviewZoneRole";
        public const string IS_CONTRIBUTOR   = "IsContributor";
        public const string CHECK_OUT        = "CheckOut";

        public int ObjectId;
        public int EditId;
        public int SubjectId;
        public string ReviewZoneRole;
        public bool IsContributor;
        public bool CheckOut;
        
        /// <summary>
        /// Unlike the fields above it, SubjectName has no stored property name constant.
        /// </summary>
        public string SubjectName;
    }
}
