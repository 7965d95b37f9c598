/*
 * Caches, per role kind, the permission sets returned by the business services interface, and
 * answers role queries by filtering those cached lists. The constructor fetches the "Workgroup",
 * "Review" and "ReviewZone" kinds once and builds four fixed placeholder sets that live outside
 * the cache. ListRolesForWorkgroup is the shared base: it drops contribute-related roles unless
 * the workgroup's license allows SelleTra contributors. The monitor, SelleTra and PleaseCompose
 * variants narrow its result further. Methods without a workgroup argument use the login context's
 * home workgroup, and title lookups go through GetRole.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.Permissions
{
    /*
	 * Stores the roles (permission sets) that a user can use to select.
	 * Exclude:
	 *  1) roles that are for director user only
	 *  2) roles that are not assigned to the workgroup
	 */
    public class PermissionSetCache : IPermissionSetCache
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/*
		 * Not support for thread-static because:
		 * 1) Permission will not change
		 * 2) Company will not create new roles record during run-time
		 * Strategy is changed to be create all of instance at system init time and return all time.
		 * That speed up the performance 
		 */
        private Dictionary<string, PermissionSetList> _permissionSets;

        /// <summary>
        /// These four sets are built in code, not loaded from the service, so GetRole never returns
        /// them and they appear in no cached list.
        /// </summary>
        private PermissionSet _blankPermissionSet;
        private PermissionSet _naPermissionSet;
        private PermissionSet _pleaseSelectPermissionSet;
        private PermissionSet _hiddenOwnerPermissionSet;

        private BSInterface.BSInterface _bsMgr;

        /// <summary>
        /// Leaves every field at its default; the cache is only filled by the constructor that
        /// takes a BSInterface.
        /// </summary>
        public PermissionSetCache()
        {
        }

        public PermissionSetCache(BSInterface.BSInterface bsMgr)
        {
            _bsMgr = bsMgr;
            _permissionSets = new Dictionary<string, PermissionSetList>();

            // Only these three kinds become keys. Any other permissionType passed to the list or
            // lookup methods throws KeyNotFoundException from the dictionary indexer.
            string[] roleKindTypes = new[] {"Workgroup", "Review", "ReviewZone"};
            foreach (string roleKind in roleKindTypes)
            {
                _permissionSets[roleKind] =  new PermissionSetList(bsMgr.ListPermissionSets(roleKind));
            }

            // The blank set has an empty flag string while N/A and Please Select carry null flags;
            // the hidden owner set has an empty title but carries CREATEREVIEW.
            _blankPermissionSet = new PermissionSet(new PermissionSetDTO() { Title = "", PermissionFlags = "" });
            _naPermissionSet = new PermissionSet(new PermissionSetDTO() { Title = "N/A", PermissionFlags = null });
            _pleaseSelectPermissionSet = new PermissionSet(new PermissionSetDTO() { Title = "Please Select", PermissionFlags = null });
            _hiddenOwnerPermissionSet = new PermissionSet(new PermissionSetDTO() { Title = "", PermissionFlags = "CREATEREVIEW" });
        }

        #region IPermissionSetCache Members

        public List<PermissionSet> ExtractRoleUnderMaximumRole(LoginContext loginContext, PermissionSet maximumRole)
        {
            // Uses the caller's home workgroup, so HomeWorkgroupDTO must be set on the login
            // context.
            return ExtractRoleUnderMaximumRoleForWorkgroup(loginContext, loginContext.HomeWorkgroupDTO, maximumRole);
        }

        public List<PermissionSet> ExtractRoleUnderMaximumRoleForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup, PermissionSet maximumRole)
        {
            List<PermissionSet> permissionSetList = new List<PermissionSet>();
            try
            {
                // Monitor roles never reach the subset test because this list already excludes
                // them.
                List<PermissionSet> roleList = ListNonMonitorWorkgroupRolesForWorkgroup(loginContext, workgroup);
                foreach (PermissionSet role in roleList)
                {
                    // A role is kept only when its flags are a subset of the maximum role's flags.
                    // For example, with a maximum of {A, B}, a role {A} is kept and a role {A, C}
                    // is dropped.
                    bool isUnder = role.Flags.IsSubsetOf(maximumRole.Flags);
                    if (isUnder)
                    {
                        permissionSetList.Add(role);
                    }
                }
            }
            catch (Common.TaraUserException)
            {
            }
            // A TaraUserException raised while listing or filtering is swallowed and the list as
            // filled so far is returned, so callers cannot tell that case from having no matching
            // roles.
            return permissionSetList;
        }
        
        public List<PermissionSet> ExtractSelleTraRoleUnderMaximumRoleForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup, PermissionSet maximumRole)
        {
            List<PermissionSet> permissionSetList = new List<PermissionSet>();
            try
            {
                // Same subset rule as the method above, applied only to SelleTra roles that
                // are neither monitor nor delegator.
                List<PermissionSet> roleList = ListNonMonitorNonDelegatorSelleTraWorkGroupRolesForWorkgroup(loginContext, workgroup);
                foreach (PermissionSet role in roleList)
                {
                    bool isUnder = role.Flags.IsSubsetOf(maximumRole.Flags);
                    if (isUnder)
                    {
                        permissionSetList.Add(role);
                    }
                }
            }
            catch (Common.TaraUserException)
            {
            }
            return permissionSetList;
        }

        // Main Method
        public List<PermissionSet> ListRolesForWorkgroup(LoginContext loginContext, string permissionType, WorkgroupDTO workgroup)
        {
            // This is the cached list itself, shared by every caller asking for this kind.
            List<PermissionSet> permissionSetList = _permissionSets[permissionType].PermissionSetsList;

            //ASCLCM-7971: Defect fix - SelleTra Contributor security role should be assigned for the Contributor users, else not.
            Boolean hasSelleTraContributorLicense = _bsMgr.HasSelleTraContributorLicense(loginContext, workgroup.LicenseId);
            // With the license, the shared cached list is returned as is, so callers must not
            // modify it. Without it, FindAll builds a new list with no role carrying CONTRIBUTE or
            // DEFINEEDITZONE: a Workgroup kind of {Reader, Contributor with CONTRIBUTE} yields
            // only Reader for an unlicensed workgroup. The license is checked on every call, not
            // cached.
            return hasSelleTraContributorLicense ? permissionSetList : permissionSetList.FindAll(ps => !ps.ContainsFlag("CONTRIBUTE") 
            && !ps.ContainsFlag("CONTRIBUTE") && !ps.ContainsFlag("DEFINEEDITZONE"));
        }

        /// <summary>
        /// Returns a list of roles for Resolving in a Review. 
        /// The list excludes CONTRIBUTE or DEFINEEDITZONE roles. 
        /// Also it should not exclude MONITOR role for directors. 
        /// Hence this is a separate method from ListRolesForWorkgroup(). 
        /// </summary>
        /// <returns></returns>
        public IList<PermissionSet> ListRolesForReview()
        {
            // Needs no login context or license check; FindAll returns a new list on each call, so
            // the cache itself is not handed out.
            return _permissionSets["Review"].PermissionSetsList.FindAll(ps => !ps.ContainsFlag("CONTRIBUTE") 
            && !ps.ContainsFlag("DEFINEEDITZONE"));
        }

        public List<PermissionSet> ListRoles(LoginContext loginContext, string permissionType)
		{
            // Resolves against the caller's home workgroup, so that workgroup's license decides
            // whether contribute roles appear.
            return ListRolesForWorkgroup(loginContext, permissionType, loginContext.HomeWorkgroupDTO);
        }

        public virtual List<PermissionSet> ListReviewRoles(LoginContext loginContext)
        {
            return ListRoles(loginContext,"Review");
        }

        public virtual List<PermissionSet> ListReviewZoneRoles(LoginContext loginContext)
        {
            return ListRoles(loginContext,"ReviewZone");
        }

        public List<PermissionSet> ListWorkgroupRoles(LoginContext loginContext)
        {
            return ListRoles(loginContext, "Workgroup");
        }

		public List<PermissionSet> ListNonMonitorWorkgroupRoles(LoginContext loginContext)
		{
            return ListNonMonitorWorkgroupRolesForWorkgroup(loginContext, loginContext.HomeWorkgroupDTO);
        }

        public List<PermissionSet> ListNonMonitorWorkgroupRolesForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup)
        {
            List<PermissionSet> workgroupRoles = this.ListRolesForWorkgroup(loginContext, "Workgroup", workgroup);
            // Always a new list from FindAll, even when the license check returned the shared
            // cached list.
            return workgroupRoles.FindAll(delegate(PermissionSet ps) { return !ps.ContainsFlag("MONITOR"); });
        }

        public List<PermissionSet> ListNonMonitorSelleTraWorkgroupRoles(LoginContext loginContext)
        {
            List<PermissionSet> workgroupRoles = this.ListRoles(loginContext, "Workgroup");
            // Product is compared by exact, case-sensitive string equality, so a role whose
            // Product is null or cased differently is dropped.
            return workgroupRoles.FindAll(delegate (PermissionSet ps) { return !ps.ContainsFlag("MONITOR") && ps.Product == "SelleTra"; });
        }

        public List<PermissionSet> ListNonMonitorNonDelegatorSelleTraWorkGroupRoles(LoginContext loginContext)
        {
            return ListNonMonitorNonDelegatorSelleTraWorkGroupRolesForWorkgroup(loginContext, loginContext.HomeWorkgroupDTO);
        }

        public List<PermissionSet> ListNonMonitorNonDelegatorSelleTraWorkGroupRolesForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup)
        {
            List<PermissionSet> workgroupRoles = this.ListRolesForWorkgroup(loginContext, "Workgroup", workgroup);
            // Delegator roles are also dropped, so for the home workgroup this result is never
            // larger than ListNonMonitorSelleTraWorkgroupRoles.
            return workgroupRoles.FindAll(delegate (PermissionSet ps) { return !ps.ContainsFlag("MONITOR") && !ps.ContainsFlag("DELEGATOR") && ps.Product == "SelleTra"; });
        }

        public List<PermissionSet> ListNonMonitorPleaseComposeWorkgroupRoles(LoginContext loginContext)
        {
            return ListNonMonitorPleaseComposeWorkgroupRolesForWorkgroup(loginContext, loginContext.HomeWorkgroupDTO);
        }

        public List<PermissionSet> ListNonMonitorPleaseComposeWorkgroupRolesForWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup)
        {
            List<PermissionSet> workgroupRoles = this.ListRolesForWorkgroup(loginContext, "Workgroup", workgroup);
            // Same filter shape as the SelleTra variants, but it keeps roles whose Product is
            // exactly "PleaseCompose".
            return workgroupRoles.FindAll(delegate (PermissionSet ps) { return !ps.ContainsFlag("MONITOR") && ps.Product == "PleaseCompose"; });
        }

        // In case the role is deleted, the method return null;
        public PermissionSet GetRole(string permissionType, string title)
        {
            // A null or empty title short-circuits to null before ContainsKey, which would throw
            // on a null key. An unknown permissionType still throws from the outer indexer.
            if (!string.IsNullOrEmpty(title) && _permissionSets[permissionType].PermissionSetsDict.ContainsKey(title))
            {
                return _permissionSets[permissionType].PermissionSetsDict[title];
            }
            return null;
        }
            
        public virtual PermissionSet GetReviewRole(string title)
        {
            return GetRole("Review", title);
        }

        public virtual PermissionSet GetReviewZoneRole(string title)
        {
            return GetRole("ReviewZone", title);
        }

        public PermissionSet GetWorkgroupRole(string title)
        {
            return GetRole("Workgroup", title);
        }

        /// <summary>
        /// Does the same lookup as GetWorkgroupRole. No SelleTra product filter is applied.
        /// </summary>
        public PermissionSet GetSelleTraWorkgroupRole(string title)
        {
            return GetRole("Workgroup", title);
        }

        public PermissionSet BlankRole
        {
            get { return _blankPermissionSet; }
        }

        public PermissionSet NAPermissionSet
        {
            get { return _naPermissionSet; }
        }

        public PermissionSet PleaseSelectPermissionSet
        {
            get { return _pleaseSelectPermissionSet; }
        }

        public PermissionSet HiddenOwnerRolePermissionSet
        {
            get { return _hiddenOwnerPermissionSet; }
        }

        /// <summary>
        /// Looked up by title on each access, so these return null when the Workgroup kind has no
        /// role with that exact title.
        /// </summary>
        public PermissionSet MonitorOnlyRole { get { return GetWorkgroupRole("Monitor Only"); } }
        public PermissionSet AdminOnlyRole { get { return GetWorkgroupRole("Admin Only"); } }

        #endregion IPermissionSetCache Members

        // PermissionSets list, dictionary
        private class PermissionSetList
        {
            /// <summary>
            /// The list keeps the array order and every entry, including repeated titles; the
            /// dictionary holds one set per title.
            /// </summary>
            public List<PermissionSet> PermissionSetsList;
            public Dictionary<string, PermissionSet> PermissionSetsDict;

            public PermissionSetList(PermissionSetDTO[] roles)
            {
                PermissionSetsList = new List<PermissionSet>();
                PermissionSetsDict = new Dictionary<string, PermissionSet>();
                foreach (PermissionSetDTO psDto in roles)
                {
                    PermissionSet ps = new PermissionSet(psDto);
                    PermissionSetsList.Add(ps);
                    // Indexer assignment lets a later DTO with the same title replace the earlier
                    // one in the dictionary while both stay in the list; a null Title throws
                    // ArgumentNullException.
                    PermissionSetsDict[psDto.Title] = ps;
                }
            }
        }
    }
}
