/*
 * Groups the workgroup service contract with shared workgroup constants. The nested Methods
 * interface lists the operations for reading, searching, saving and deleting workgroups and their
 * members, and each operation takes the caller's LoginContext as its first argument. The constants
 * give the root and no-workgroup ids and the role names used for workgroup membership and for
 * review zones.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface
{
    public class Workgroups
    {
        /// <summary>
        /// Several lookups come as overloads that add trailing switches, such as includeTaskgroup
        /// and returnsAllWorkgroupsForSysAdmin on ListWorkgroupsForSubject.
        /// </summary>
        public interface Methods
        {
            bool SubjectInWorkgroup(LoginContext loginContext, SubjectDTO subjectDto, int workgroupId);
            WorkgroupDTO[] ListAllWorkgroups(LoginContext loginContext);
            WorkgroupDTO[] ListWorkgroupsByParentWorkgroupID(LoginContext loginContext, int parentWorkgroupId);
            WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId, string workgroupPermission, bool includeMember);
            WorkgroupDTO[] ListWorkgroupsVisibleForSubject(LoginContext loginContext);
            WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup);
            WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup, bool returnsAllWorkgroupsForSysAdmin);
            /// <summary>
            /// A member is looked up either by its own id or by the pair of subject and workgroup.
            /// </summary>
            WorkgroupMemberDTO GetWorkgroupMember(LoginContext loginContext, int workgroupMemberId);
            WorkgroupMemberDTO GetWorkgroupMember(LoginContext loginContext, int subjectId, int workgroupId);
            void DeleteWorkgroupMember(LoginContext loginContext, int workgroupMemberId);
            int SaveWorkgroupMember(LoginContext loginContext, WorkgroupMemberDTO ddto);
            string GetWorkgroupRoleForSubject(LoginContext loginContext, int subjectId, int workgroupId);
            WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId, bool showInactiveUsers);
            /// <summary>
            /// The longer overload adds an owner, a permission type and a required right to the
            /// workgroup and inactive-user filter.
            /// </summary>
            WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers);
            WorkgroupDTO[] SearchWorkgroupsForLicense(LoginContext loginContext, string searchString);
            WorkgroupDTO[] SearchAllTaskgroups(LoginContext loginContext, string searchString);
            int SaveWorkgroup(LoginContext loginContext, WorkgroupDTO ddto);
            WorkgroupDTO GetWorkgroup(LoginContext loginContext, int workgroupId);
            /// <summary>
            /// includeRoot decides whether the root workgroup is part of the returned ancestor
            /// list.
            /// </summary>
            WorkgroupDTO[] GetWorkgroupAncestors(LoginContext loginContext, int workgroupId, bool includeRoot);
            WorkgroupDTO[] GetWorkgroupDescendents(LoginContext loginContext, int workgroupId);
            WorkgroupDTO GetWorkgroupByName(LoginContext loginContext, string workgroupName);
            WorkgroupDTO GetChildTaskgroupByName(LoginContext loginContext, int workgroupId, string workgroupName);
            /// <summary>
            /// This check can be asked ahead of time; DeleteWorkgroup itself takes a separate
            /// confirmedDelete switch.
            /// </summary>
            bool CheckIfWorkgroupCanBeDeleted(LoginContext loginContext, int workgroupId);
            List<SubjectDTO> GetListOfSubjectsByHomeWorkgroupId(LoginContext loginContext, int workgroupId);
            List<SubjectDTO> GetListOfSubjectsBySystemRole(LoginContext loginContext, string systemRole);
            List<WorkgroupDTO> ListWorkgroupsForLicense(LoginContext loginContext, int licenseFileId);
            void DeleteWorkgroup(LoginContext loginContext, int workgroupId, bool confirmedDelete);
            WorkgroupDTO[] RenderWorkgroupNames(LoginContext loginContext, WorkgroupDTO[] workgroups);
            WorkgroupDTO[] GetWorkgroupPath(LoginContext loginContext, int workgroupId);
            bool IsContainSubWorkgroup(LoginContext loginContext, int workgroupId);
        }

        /// <summary>
        /// Id of the root workgroup; the value 0 below means no workgroup.
        /// </summary>
        public const int ROOT_WORKGROUP_ID = 1;
        public const int WORKGROUP_ID_NONE = 0;
        /// <summary>
        /// Role names are compared as strings. The "Only" variants are distinct values, so
        /// "Monitor" and "Monitor Only" never match each other.
        /// </summary>
        public const string WORKGROUP_ROLE_MONITOR = "Monitor";
        public const string WORKGROUP_ROLE_MONITOR_ONLY = "Monitor Only";
        public const string WORKGROUP_ROLE_ADMIN = "Admin";
        public const string WORKGROUP_ROLE_ADMIN_ONLY = "Admin Only";
        /// <summary>
        /// Constants whose names end in ONLY here hold the bare role names; for example,
        /// WORKGROUP_ROLE_REVIEWER_ONLY is "Reviewer".
        /// </summary>
        public const string WORKGROUP_ROLE_REVIEWER_ONLY = "Reviewer";
        public const string WORKGROUP_ROLE_VIEWER_ONLY = "Viewer";
        public const string WORKGROUP_ROLE_HIDDEN = "Hidden";
        public const string WORKGROUP_ROLE_AUTHOR_ONLY = "Author";
        public const string WORKGROUP_ROLE_DELEGATOR = "Delegator";
        public const string WORKGROUP_ROLE_DELEGATED = "Delegated";

        /// <summary>
        /// Review zone roles reuse the same strings as the matching workgroup roles, so a value
        /// such as "Reviewer" reads the same in either set.
        /// </summary>
        public const string REVIEWZONE_ROLE_REVIEWER_ONLY = "Reviewer";
        public const string REVIEWZONE_ROLE_VIEWER_ONLY = "Viewer";
        public const string REVIEWZONE_ROLE_HIDDEN = "Hidden";
        public const string REVIEWZONE_ROLE_AUTHOR_ONLY = "Author";
    }
}
