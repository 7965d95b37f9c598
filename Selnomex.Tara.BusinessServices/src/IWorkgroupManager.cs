using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Cache.DataCache;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Contract for workgroup hierarchy, taskgroup and member operations.
    /// </summary>
    public interface IWorkgroupManager
    {
        /// <summary>
        /// Call this before DeleteWorkgroup. Passing confirmedDelete carries the user's
        /// confirmation that the delete should go ahead.
        /// </summary>
        bool CheckIfWorkgroupCanBeDeleted(LoginContext loginContext, int workgroupId);
        void DeleteWorkgroup(LoginContext loginContext, int workgroupId, bool confirmedDelete);
        /// <summary>
        /// Deleted Workgroup member record. ONLY record in Workgroup_Member table will be deleted.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupMemberId"></param>
        void DeleteWorkgroupMember(LoginContext loginContext, int workgroupMemberId);
        /// <summary>
        /// Deleted Workgroup member record. ONLY record in Workgroup_Member table will be deleted.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="loginContext"></param>
        /// <param name="workgroupMemberId"></param>
        void DeleteWorkgroupMember(RdbTransaction trans, LoginContext loginContext, int workgroupMemberId);
        /// <summary>
        /// All the members to be transferred to the New owner of the Review, those members who already exist in the new owner workgroup to be deleted
        /// </summary>       
        void DeleteWorkgroupMemberByOwnerWorkgroupId(RdbTransaction trans, LoginContext loginContext, int workgroupId);
        /// <summary>
        /// Looks only among the children of workgroupId, matched by name.
        /// </summary>
        WorkgroupDTO GetChildTaskgroupByName(LoginContext loginContext, int workgroupId, string workgroupName);
        /// <summary>
        /// Both role lookups take a subject and a workgroup and return the role as a string. The
        /// compose role and the workgroup role are different lookups.
        /// </summary>
        string GetComposeRoleForSubject(int subjectId, int workgroupId);
        /// <summary>
        /// Subjects whose home workgroup is workgroupId, not every member.
        /// </summary>
        IList<SubjectDTO> GetListOfSubjectsByHomeWorkgroupId(LoginContext loginContext, int workgroupId);
        IList<Subject> GetListOfSubjectsByHomeWorkgroupId(RdbTransaction trans, int workgroupId);
        IList<SubjectDTO> GetListOfSubjectsBySystemRole(LoginContext loginContext, string systemRole);
        WorkgroupDTO GetWorkgroup(LoginContext loginContext, int workgroupId);
        /// <summary>
        /// The transaction-bound overload returns the business object; the LoginContext overload
        /// returns a DTO.
        /// </summary>
        Workgroup GetWorkgroup(RdbTransaction trans, int workgroupid);
        /// <summary>
        /// Returns ancestors of given workgroup in sequence parent -> grandparent et al.
        /// This does include the root workgroup as well.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
        WorkgroupDTO[] GetWorkgroupAncestors(LoginContext loginContext, int workgroupId, bool includeRoot);
        /// <summary>
        /// Lookup by name, so it relies on workgroup names being unique.
        /// </summary>
        WorkgroupDTO GetWorkgroupByName(LoginContext loginContext, string workgroupName);
        Workgroup GetWorkgroupByName(RdbTransaction trans, string workgroupName);
        /// <summary>
        /// Returns descendents of given workgroup in sequence child/grandchild of the RootWorkgroup.
        /// Adapted from Helpers/WorkgroupsHelper
        /// This does include the root workgroup as well.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
        WorkgroupDTO[] GetWorkgroupDescendents(LoginContext loginContext, int workgroupId);
        /// <summary>
        /// Transaction-bound variant of GetWorkgroupDescendents.
        /// </summary>
        WorkgroupDTO[] GetWorkgroupDescendents(RdbTransaction transaction, int workgroupId);
        WorkgroupMemberDTO GetWorkgroupMember(LoginContext loginContext, int workgroupMemberId);
        /// <summary>
        /// Finds membership by the subject and workgroup pair instead of by member id.
        /// </summary>
        WorkgroupMemberDTO GetWorkgroupMember(LoginContext loginContext, int subjectid, int workgroupid);
        WorkgroupMember GetWorkgroupMember(RdbTransaction trans, int workgroupMemberId);
        WorkgroupMember GetWorkgroupMember(RdbTransaction trans, int subjectId, int workgroupId);
        /// <summary>
        /// Returns list of workgroups of given workgroup in sequence [root/child/grandchild..]
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
        WorkgroupDTO[] GetWorkgroupPath(LoginContext loginContext, int workgroupId);
        /// <summary>
        /// Same order as the DTO overload: root first, target last.
        /// </summary>
        IList<Workgroup> GetWorkgroupPath(RdbTransaction trans, int workgroupId);
        string GetWorkgroupRoleForSubject(int subjectId, int workgroupId);
        /// <summary>
        /// True when the workgroup has at least one child workgroup.
        /// </summary>
        bool IsContainSubWorkgroup(LoginContext loginContext, int workgroupId);
        /// <summary>
        /// ListAllWorkgroups in database
        /// Adapted from Helpers/WorkgroupsHelper
        /// This does include the root workgroup as well.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <returns></returns>
        WorkgroupDTO[] ListAllWorkgroups(LoginContext loginContext);
        /// <summary>
        /// Inactive users are left out unless showInactiveUsers is set.
        /// </summary>
        WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId, bool showInactiveUsers);
        /// <summary>
        /// Further filters the members by owner, permission type and required right.
        /// </summary>
        WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers);
        /// <summary>
        /// Gets the list of workgroup members and auto includes the people with required rights.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="trans"></param>
        /// <param name="workgroupid"></param>
        /// <param name="searchString"></param>
        /// <param name="showInactiveUsers"></param>
        /// <param name="refObjectType">The type of Review or Document that the subject will be added as a review/document participant</param>
        /// <param name="refObjectId">The object id of the review or document that the subject will be added as a review/document participant</param>
        /// <param name="requiredRight">The right that the subject must have in order to be added as a review participant</param>
        /// <returns></returns>
        IList ListWorkgroupMembers(LoginContext loginContext, RdbTransaction trans, int workgroupid, string searchString, bool showInactiveUsers, ObjectType refObjectType, int refObjectId, string requiredRight = "");
        /// <summary>
        /// Unfiltered member list inside the caller's transaction.
        /// </summary>
        List<WorkgroupMember> ListWorkgroupMembers(RdbTransaction trans, int workgroupid, bool showInactiveUsers);
        IList<WorkgroupMember> ListWorkgroupMembers(RdbTransaction trans, LoginContext loginContext, int workgroupid, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers);        
        /// <summary>
        /// Gets the list of workgroup members and merges with opposite source
        /// This merge procedure takes the native member whom has the workgroup by home or the contractor external member who has same workgroup
        /// as a contract Workgroup role type.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="trans"></param>
        /// <param name="workgroupid"></param>
        /// <param name="showInactiveUsers"></param>
        /// <param name="refObjectType">The type of Review or Document that the subject will be added as a review/document participant</param>
        /// <param name="refObjectId">The object id of the review or document that the subject will be added as a review/document participant</param>
        /// <param name="requiredRight">The right that the subject must have in order to be added as a review participant</param>
        /// <returns></returns>
        IList<WorkgroupMember> ListWorkgroupMembersWithExtSource(LoginContext loginContext, RdbTransaction trans, int workgroupid, bool showInactiveUsers, ObjectType refObjectType, int refObjectId, string requiredRight = "");

        /// <summary>
        /// Returns direct child workgroups of given parent workgroup.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="parentWorkgroupID"></param>
        /// <returns></returns>
        WorkgroupDTO[] ListWorkgroupsByParentWorkgroupID(RdbTransaction transaction, int parentWorkgroupID);
        /// <summary>
        /// Workgroups tied to one license.
        /// </summary>
        IList<Workgroup> ListWorkgroupsForLicense(RdbTransaction trans, int licenseId);
        /// <summary>
        /// Optional flags add taskgroups and return every workgroup for a system admin; both
        /// default to true. The fetcher can be swapped in to supply membership data.
        /// </summary>
        WorkgroupDTO[] ListWorkgroupsForSubject(RdbTransaction trans, LoginContext loginContext, int subjectId, string workgroupPermission, bool includeMember, bool includeTaskgroup = true,
            bool returnsAllWorkgroupsForSysAdmin = true, ISubjectWorkgroupMemberFetcher subjectWorkgroupMemberFetcher = null);
        /// <summary>
        /// Uses only the caller's context, with no subject id.
        /// </summary>
        WorkgroupDTO[] ListWorkgroupsVisibleForSubject(LoginContext loginContext);
        IList<Workgroup> ListWorkgroupsWhereSubjectHasPermission(LoginContext loginContext, RdbTransaction trans, int subjectId, string requiredPermission);
        /// <summary>
        /// Returns an Array of Workgroups whose WorkgroupName has been altered to display
        /// the full path of the Workgroup in the current login context. This includes the name of each Workgroup in the path
        /// since the root Workgroup in the context.        
        /// This is a context sensitive call, so all returned workgroups must be
        /// appropriate to the subject making the call.
        /// 
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroups"></param>
        /// <returns></returns>
        WorkgroupDTO[] RenderWorkgroupNames(LoginContext loginContext, WorkgroupDTO[] workgroups);
        /// <summary>
        /// Both save methods return the saved object id.
        /// </summary>
        int SaveWorkgroup(LoginContext loginContext, WorkgroupDTO ddto);
        int SaveWorkgroup(RdbTransaction trans, WorkgroupDTO ddto);
        /// <summary>
        /// Overloads taking a Workgroup save the member inside the caller's transaction for that
        /// workgroup.
        /// </summary>
        int SaveWorkgroupMember(LoginContext loginContext, WorkgroupMemberDTO ddto);
        int SaveWorkgroupMember(RdbTransaction trans, Workgroup workgroup, WorkgroupMemberDTO ddto, LoginContext loginContext);
        /// <summary>
        /// Searches taskgroups by text; SearchWorkgroupsForLicense searches the workgroups within
        /// licenses.
        /// </summary>
        WorkgroupDTO[] SearchAllTaskgroups(LoginContext loginContext, string searchString);
        WorkgroupDTO[] SearchWorkgroupsForLicense(LoginContext loginContext, string searchString);
        /// <summary>
        /// Membership test for a subject object id inside the caller's transaction.
        /// </summary>
        bool SubjectInWorkgroup(RdbTransaction trans, int subjectObjId, int workgroupId);
        
    }
}
