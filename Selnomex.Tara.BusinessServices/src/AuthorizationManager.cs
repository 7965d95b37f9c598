/*
 * Answers authorization questions: whether a role carries a permission flag, and whether a subject
 * is a monitor, workgroup admin, system admin, license admin or author, or may manage templates.
 * Permission sets are loaded once on first use and kept in a dictionary keyed by permission type
 * and then by title, and every lookup method calls LoadPermissionSets before reading it.
 * Membership, role and workgroup data come from the BSManager passed to the constructor, and some
 * checks go back through that manager instead of calling this class directly. When a subject has
 * no role in a workgroup, several checks fall back to taskgroup rules that read the login
 * context's own permission flags.
 */
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Cache.DataCache;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices
{
    public class AuthorizationManager : IAuthorizationManager
    {
        public const string PASSWORD_AUTOGENERATE = "autogenerate";
        /// <summary>
        /// Source of membership, workgroup and permission-set lookups; it stays null when the
        /// protected constructor is used.
        /// </summary>
        private BSManager _bsMgr;

        public AuthorizationManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        } 

        /// <summary>
        /// Leaves _bsMgr unset, so only members that don't reach _bsMgr, such as the virtual
        /// IsSysAdmin(Subject), work on an instance built this way.
        /// </summary>
        protected AuthorizationManager()
        {
        }

        /// <summary>
        /// Returns the cached list for the type in load order; a type with no loaded sets throws
        /// KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public List<PermissionSet> ListPermissionSets(string permissionType)
        {
            LoadPermissionSets();
            return _permissionSets[permissionType].permissionSetsList;
        }

        public PermissionSet GetPermissionSet(string permissionType,
            string title)
        {
            LoadPermissionSets();
            PermissionSet permissionSet;
            // TryGetValue leaves permissionSet null when the title is absent, so callers get null
            // rather than an exception for an unknown title.
            _permissionSets[permissionType].permissionSetsTable.TryGetValue(title, out permissionSet);
            return permissionSet;
        }

        #region HasRequiredPermission

        /// <summary>
        /// A null or empty role returns false before any load, and an unknown type or role surfaces
        /// as KeyNotFoundException, which is caught and also gives false.
        /// </summary>
        public virtual bool HasRequiredPermission(string PermissionType, string Role, string RequiredRight)
        {
            try
            {
                if (string.IsNullOrEmpty(Role))
                {
                    return false;
                }
                LoadPermissionSets();
                return _permissionSets[PermissionType].permissionSetsTable[Role].IncludesFlag(RequiredRight);
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
        #endregion


        #region IsWorkgroupMonitor

        /// <summary>
        /// This will check to see if the subject has the workgroup monitor permissions,
        /// or if the subject has a monitoring task group. 
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        public bool IsWorkgroupMonitor(LoginContext loginContext, int workgroupId)
        {
            // Zero is treated as "no workgroup" and is answered without any lookup.
            if (workgroupId == 0)
            {
                return false;
            }

            WorkgroupMemberDTO workgroupMember = _bsMgr.GetWorkgroupMember(loginContext, loginContext.SubjectId, workgroupId);
            // A membership with a non-empty role decides the answer through that role's MONITOR
            // flag.
            if (workgroupMember != null && workgroupMember.WorkgroupRole != string.Empty)
            {
                return _bsMgr.HasRequiredPermission(loginContext, "Workgroup", workgroupMember.WorkgroupRole, "MONITOR");
            }
            else
            {
                WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(loginContext, workgroupId);
                // A subject without a role only counts as monitor in a taskgroup, where its own
                // login flags decide.
                if (workgroup.IsTaskgroup)
                {
                    return loginContext.PermissionFlags.Contains("MONITOR");
                }
                else
                {
                    return false;
                }
            }

        }
        #endregion

        #region IsParentWorkgroupAdmin

        /// <summary>
        /// Walks up the parent chain recursively and returns true at the first ancestor the subject
        /// administers. For example, workgroup 5 with parent 3, whose parent is 0, checks admin of
        /// 3, then loads 3, finds no parent and returns false. Passing a null role makes
        /// IsWorkgroupAdmin look up the subject's membership in each ancestor.
        /// </summary>
        public bool IsParentWorkgroupAdmin(LoginContext loginContext, int workgroupId)
        {
            WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(loginContext, workgroupId);
            if (workgroup.ParentWorkgroupId != 0) 
            {
                if (IsWorkgroupAdmin(loginContext, workgroup.ParentWorkgroupId, null))
                {
                    return true;
                }
                else
                {
                    return IsParentWorkgroupAdmin(loginContext, workgroup.ParentWorkgroupId);   
                }                
            }
            return false;
        }
        #endregion
            
        #region IsWorkgroupAdmin
        
        /// <summary>
        /// Checks the login context's current workgroup.
        /// </summary>
        public bool IsWorkgroupAdmin(LoginContext loginContext, string workgroupRole)
        {
           return IsWorkgroupAdmin(loginContext, loginContext.WorkgroupId, workgroupRole);
        }

        public bool IsWorkgroupAdmin(LoginContext loginContext, int workgroupID, string workgroupRole)
        {
            if (workgroupID == 0)
            {
                return false;
            }

            // A supplied role is judged only by its Workgroup permission set, with no membership
            // lookup; a role missing from that table falls through to the final false.
            if (!string.IsNullOrEmpty(workgroupRole))
            {
                LoadPermissionSets();
                if (_permissionSets["Workgroup"].permissionSetsTable.ContainsKey(workgroupRole))
                {
                    return _permissionSets["Workgroup"].permissionSetsTable[workgroupRole].Flags.Contains("WORKGROUPADMIN");
                }
            }
            else
            {
                WorkgroupMemberDTO workgroupMember = _bsMgr.GetWorkgroupMember(loginContext, loginContext.SubjectId, workgroupID);
                //If not a taskgroup, on a workgroup the subject is a member of, check if the subject is a workgroup admin
                if (workgroupMember != null && workgroupMember.WorkgroupRole != string.Empty)
                {
                    return _bsMgr.HasRequiredPermission(loginContext, "Workgroup", workgroupMember.WorkgroupRole, "WORKGROUPADMIN");
                }
                else
                {
                    //If taskgroup then check for workgroup admin permissions...
                    Workgroup workgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupID);
                    // A null workgroup, as well as an ordinary workgroup the subject has no role
                    // in, gives false.
                    if (workgroup != null && workgroup.IsTaskgroup)
                    {
                        return loginContext.PermissionFlags.Contains("WORKGROUPADMIN");
                    }

                    return false;
                }
            }

            return false;
           
        }
        #endregion
        #region IsSysAdmin

        /// <summary>
        /// Sys admin role is set at the subject level now
        /// </summary>
        public virtual bool IsSysAdmin(LoginContext loginContext)
        {
            // The cast requires the LoginContextImpl implementation; any other LoginContext throws
            // InvalidCastException here.
            LoginContextImpl loginContextImpl = ((LoginContextImpl)loginContext);
            return IsSysAdmin(loginContextImpl.Subject);  
        }
       
        #endregion
        #region IsLicenseAdmin

        public bool IsLicenseAdminForWorkgroup(LoginContext loginContext,
            int workgroupId)
        {
            // The role may be null or empty for a non-member, in which case IsWorkgroupAdmin falls
            // back to its membership and taskgroup checks.
            string role = _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject(
                loginContext.SubjectId, workgroupId);
            return IsLicenseAdminForWorkgroup(loginContext, workgroupId, role);
        }

        public bool IsLicenseAdminForWorkgroup(LoginContext loginContext,
            int workgroupId, string workgroupRole)
        {
          
            // A sysadmin passes without any workgroup lookup.
            if (IsSysAdmin(loginContext))
            {
                return true;
            }

            return IsWorkgroupAdmin(loginContext, workgroupId, workgroupRole);
        }
        #endregion   
        #region IsAuthor

        public bool IsAuthorForWorkgroup(LoginContext loginContext, 
            int workgroupId)
        {
            string role = _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject(
                loginContext.SubjectId, workgroupId);

			// Without a role, the answer uses flags gathered from every non-taskgroup workgroup
			// the subject belongs to, not just workgroupId.
			if (string.IsNullOrEmpty(role))
			{
				var permissions = GetTaskGroupPermissions(loginContext, loginContext.SubjectId, null);
				return permissions.Contains("AUTHOR");
			}
			
			PermissionSet permissionSet = GetWorkgroupRole(role);
            // A role with no Workgroup permission set yields null and therefore false.
            return permissionSet?.Flags.Contains("AUTHOR") ?? false;
        }

        public bool ManageTemplateForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            // Uses the subject's compose role, not its workgroup role, to look up the permission
            // set.
            string role = _bsMgr.WorkgroupManager.GetComposeRoleForSubject(loginContext.SubjectId, workgroupId);
            PermissionSet permissionSet = GetWorkgroupRole( role);
            if (permissionSet == null)
                return false;
            return permissionSet.Flags.Contains("MANAGETEMPLATE");
        }
        #endregion
  

        #region Permission Sets

        /// <summary>
        /// Returns null for a null or unknown title; an unknown permission type throws from the
        /// outer dictionary indexer.
        /// </summary>
        private PermissionSet GetRole(string permissionType, string title)
        {
            LoadPermissionSets();
            if (title != null)
            {
                if (_permissionSets[permissionType].permissionSetsTable.ContainsKey(title))
                {
                    return _permissionSets[permissionType].permissionSetsTable[title];
                }
                else
                {
                    return null;
                }
                
            }
            else
            {
                return null;
            }
        }
        private PermissionSet GetWorkgroupRole(string title)
        {
            return GetRole("Workgroup", title);
        }

        #endregion


        /// <summary>
        /// Gathers the distinct flags of the subject's roles across all listed non-taskgroup
        /// workgroups it is a member of, in first-seen order. For example, roles with flags "A;B"
        /// and "B;C" give [A, B, C]. Without a fetcher, one is built from the manager's permission
        /// sets and _bsMgr.
        /// </summary>
        public string[] GetTaskGroupPermissions(LoginContext loginContext, int subjectId, ISubjectWorkgroupMemberFetcher subjectWorkgroupMemberFetcher = null)
        {
            var flags = new System.Collections.ArrayList();
            subjectWorkgroupMemberFetcher = subjectWorkgroupMemberFetcher ?? new SubjectWorkgroupMemberFetcher(_bsMgr.PermissionSets, _bsMgr);
            WorkgroupDTO[] workgroupList = subjectWorkgroupMemberFetcher.ListWorkgroupsForSubject(loginContext, subjectId);
            foreach (WorkgroupDTO workgroup in workgroupList)
            {
                try
                {
                    // A TaraUserException from any lookup for one workgroup skips only that
                    // workgroup, and the remaining ones are still read.
                    if (!workgroup.IsTaskgroup && subjectWorkgroupMemberFetcher.SubjectInWorkgroup(subjectId, workgroup.ObjectId))
                    {
                        string role = subjectWorkgroupMemberFetcher.GetWorkgroupRoleForSubject(subjectId, workgroup.ObjectId);
                        PermissionSet workgrouRole = GetWorkgroupRole(role);
                        if (workgrouRole != null)
                        {
                            foreach (string flag in Utils.SplitString(workgrouRole.PermissionFlags, ';'))
                            {
                                if (!flags.Contains(flag))
                                {
                                    flags.Add(flag);
                                }
                            }
                        }
                    }
                }
                catch (TaraUserException)
                {
                }
            }

            // Converts the untyped ArrayList to a string array.
            return (string[])flags.ToArray(typeof(string));
        }

        public bool IsSysadminOrWorkgroupAdmin(LoginContext loginContext, int workgroupId)
        {
            // The workgroup part goes through _bsMgr, which may resolve to a different
            // implementation than this class's overloads.
            return IsSysAdmin(loginContext) || _bsMgr.IsWorkgroupAdmin(loginContext, workgroupId);
        }

        #region Private Methods
   
        public virtual bool IsSysAdmin(Subject subject)
        {
            // A null role is false, and the match against "SYSADMIN" is exact and case-sensitive.
            return subject.SystemRole != null && subject.SystemRole.Equals("SYSADMIN");
        }
   
        #endregion        

        #region PermissionSets
        // Workgroup and Subject Permissions are cached.
        // They will be loaded the first time required and stay in memory.
        private class PermissionTypeInfo
        {
            /// <summary>
            /// Keyed by title; a later set with the same title replaces the earlier one here.
            /// </summary>
            public Dictionary<string, PermissionSet> permissionSetsTable;
            /// <summary>
            /// Keeps every loaded set of the type, including ones whose title was replaced in the
            /// table.
            /// </summary>
            public List<PermissionSet> permissionSetsList;

            public PermissionTypeInfo()
            {
                permissionSetsTable = new Dictionary<string, PermissionSet>();
                permissionSetsList = new List<PermissionSet>();
            }

        }
        private Dictionary<string, PermissionTypeInfo> _permissionSets;

       
        /// <summary>
        /// Double-checked locking builds the whole map in a local dictionary and publishes it with
        /// a single assignment, so readers see either null or a complete map. Once set, the map is
        /// never reloaded.
        /// </summary>
        private void LoadPermissionSets()
        {
            if (_permissionSets == null)
            {
                lock (this)
                {
                    if (_permissionSets == null)
                    {
                        Dictionary<string, PermissionTypeInfo> permissionSets = new Dictionary<string, PermissionTypeInfo>();
                        IList<PermissionSet> allPermissionSets = _bsMgr.BusinessObjectManager.ListPermissionSets();
                        foreach (PermissionSet ps in allPermissionSets)
                        {
                            PermissionTypeInfo info;
                            // The first set seen for a permission type creates that type's entry,
                            // and later sets of the same type join it.
                            if (!permissionSets.ContainsKey(ps.PermissionType))
                            {
                                info = new PermissionTypeInfo();
                                permissionSets[ps.PermissionType] = info;
                            }
                            else
                            {
                                info = permissionSets[ps.PermissionType];
                            }
                            info.permissionSetsList.Add(ps);
                            info.permissionSetsTable[ps.Title] = ps;
                        }

                        _permissionSets = permissionSets;
                    }
                }
            }
        }
        #endregion
    }
}
