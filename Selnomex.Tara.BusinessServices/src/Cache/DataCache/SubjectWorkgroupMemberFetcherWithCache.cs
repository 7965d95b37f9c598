/*
 * Holds subject, workgroup and membership data in memory, loaded once in the constructor either
 * from caller-supplied collections or by querying the business object manager. After that, the
 * fetcher queries are answered from dictionaries instead of the database. When a workgroup id is
 * given and that workgroup is a taskgroup or cannot be found, all data is loaded unfiltered and
 * any supplied collections are ignored. Otherwise workgroups and members are limited to that one
 * workgroup. Permission filtering still calls the base class, and ListWorkgroupsForSubject passes
 * this instance on to the workgroup manager.
 */
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Cache.DataCache
{
    /// <summary>
    /// This is a faster alternative to how SubjectWorkgroupMemberFetcher.cs works. This class caches all the 
    /// Subject and Workgroup information in memory in one go. It considers Simple Workgroups separately when 
    /// caching the WorkgroupMember information in memory in one go. Taskgroups are not cached and need to be
    /// treated separately for better performance. This is the default implementation of ISubjectWorkgroupMemberFetcher
    /// and it is instantiated in the BSManager.cs
    /// </summary>
    public class SubjectWorkgroupMemberFetcherWithCache : SubjectWorkgroupMemberFetcher
        {
            /// <summary>
            /// Keyed by subject ObjectId; ToDictionary throws if two subjects share an ObjectId.
            /// </summary>
            private Dictionary<int, Subject> AllSubjects { get; }
            /// <summary>
            /// Outer key is the subject id and inner key the workgroup id; a repeated subject and
            /// workgroup pair in the member list makes the inner ToDictionary throw.
            /// </summary>
            private Dictionary<int, Dictionary<int, WorkgroupMember>> AllWorkgroupMembers { get; }
            private List<Workgroup> AllWorkgroups { get; }

            public SubjectWorkgroupMemberFetcherWithCache(
                IPermissionSetCache permissionSetCache,
                BSInterface.BSInterface bsMgr,
                int? workgroupId = null,
                IEnumerable<Subject> subjects = null,
                IEnumerable<WorkgroupMember> workgroupMembers = null,
                IEnumerable<Workgroup> workgroups = null) : base(permissionSetCache, bsMgr)
            {

                var isTaskgroup = false;

                if (workgroupId != null)
                {
                    var workGroup = BsManager.WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId.GetValueOrDefault());
                    // A workgroup that is not found counts as a taskgroup, so an unknown id falls
                    // back to loading everything.
                    isTaskgroup = workGroup == null || workGroup.IsTaskgroup;
                }

                if (isTaskgroup)
                {
                    subjects = GetSubjects();
                    workgroups = GetWorkgroups(null);
                    workgroupMembers = GetWorkgroupMembers(null);
                }
                else
                {
                    // For a simple workgroup, supplied collections are used as given and only the
                    // missing ones are loaded; subjects are never filtered by workgroup.
                    subjects = subjects ?? GetSubjects();
                    workgroups = workgroups ?? GetWorkgroups(workgroupId);
                    workgroupMembers = workgroupMembers ?? GetWorkgroupMembers(workgroupId);
                }

                AllSubjects = subjects.ToDictionary(o => o.ObjectId);
                AllWorkgroups = workgroups.ToList();
                // Example: members (S1,W1), (S1,W2), (S2,W1) become {1: {1, 2}, 2: {1}}.
                AllWorkgroupMembers = workgroupMembers.GroupBy(o => o.SubjectId).ToDictionary(o => o.Key, o => o.ToList().ToDictionary(p => p.WorkgroupId));
            }
            public override Subject GetSubject(RdbTransaction trans, int subjectId)
            {
                // Returns null for a subject that is not cached, with no database fallback.
                return AllSubjects.ContainsKey(subjectId) ? AllSubjects[subjectId] : null;
            }
            public override IList<Workgroup> ListWorkgroupsWhereSubjectHasPermission(LoginContext loginContext, RdbTransaction trans, int subjectId, string requiredPermission)
            {
                if (!AllWorkgroupMembers.ContainsKey(subjectId))
                {
                    // A subject with no cached membership gets an empty list without the base
                    // query being run.
                    return Enumerable.Empty<Workgroup>().ToList();
                }
                else
                {
                    var members = AllWorkgroupMembers[subjectId];
                    // With a permission given, only the cached workgroups where the subject holds it, by the same rule as the base.
                    var permitted = requiredPermission == null ? null : new HashSet<int>(base.ListWorkgroupsWhereSubjectHasPermission(loginContext, trans, subjectId, requiredPermission).Select(o => o.ObjectId));
                    // The result follows the order of AllWorkgroups, not the order of membership;
                    // after a filtered load it holds at most the one loaded workgroup.
                    return AllWorkgroups.Where(o => members.ContainsKey(o.ObjectId) && (permitted == null || permitted.Contains(o.ObjectId))).ToList();
                }
            }

            public override bool SubjectInWorkgroup(int subjectId, int workgroupId)
            {
                // Answers from the cache only, so after a filtered load it is false for any other
                // workgroup.
                return AllWorkgroupMembers.ContainsKey(subjectId) && AllWorkgroupMembers[subjectId].ContainsKey(workgroupId);
            }

            public override string GetWorkgroupRoleForSubject(int subjectId, int workgroupid)
            {
                if (!AllWorkgroupMembers.ContainsKey(subjectId))
                {
                    // An empty string, not null, means there is no membership.
                    return "";
                }
                else if (!AllWorkgroupMembers[subjectId].ContainsKey(workgroupid))
                {
                    return "";
                }
                else
                    return AllWorkgroupMembers[subjectId][workgroupid].WorkgroupRole;
            }

            public override WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId)
            {
                // Passes this instance as the last argument, where the base class passes null.
                return BsManager.WorkgroupManager.ListWorkgroupsForSubject(null, loginContext, subjectId, null, true, true, true, this);
            }



            private IEnumerable<Subject> GetSubjects()
            {
                return BsManager.BusinessObjectManager.GetObjectList<Subject>(null, "Subject", "S", null, null, null).Cast<Subject>();
            }

            private IEnumerable<Workgroup> GetWorkgroups(int? workgroupId)
            {
                // The id is formatted into the condition text; for example, workgroupId 7 gives
                // "ObjectId = 7".
                var condition = workgroupId == null ? null : string.Format("{0} = {1}", "ObjectId", workgroupId.Value);
                return BsManager.BusinessObjectManager.GetObjectList<Workgroup>(null, "Workgroup", "S", null, condition, null).Cast<Workgroup>();
            }

            private IEnumerable<WorkgroupMember> GetWorkgroupMembers(int? workgroupId)
            {
                // Filters members by their WorkgroupId column in the same way, so a null id loads
                // every membership.
                var condition = workgroupId == null ? null : string.Format("{0} = {1}", "WorkgroupId", workgroupId.Value);
                return BsManager.BusinessObjectManager.GetObjectList<WorkgroupMember>(null, "WorkgroupMember", "S", null, condition, null).Cast<WorkgroupMember>();
            }
        }
}
