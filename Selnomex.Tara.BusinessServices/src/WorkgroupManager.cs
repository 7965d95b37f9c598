using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Cache.DataCache;
using Selnomex.Tara.BusinessServices.Cache;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

namespace Selnomex.Tara.BusinessServices
{
	/// <summary>
	/// Used to manage Workgroups and Workgroup Members
	/// </summary>
	public class WorkgroupManager : IWorkgroupManager
	{
	    private readonly BSManager _bsMgr;
        private readonly RdbManager _rdbMgr;
        private readonly DataStore _dataStore;
        private readonly BusinessObjectManager _businessObjectMgr;

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	    public WorkgroupManager(BSManager bsMgr, RdbManager rdbMgr, BusinessObjectManager businessObjectMgr, DataStore dataStore)
	    {
	        this._bsMgr = bsMgr;
	        this._rdbMgr = rdbMgr;
	        this._businessObjectMgr = businessObjectMgr;
	        this._dataStore = dataStore;
	    }

	    public virtual bool SubjectInWorkgroup(RdbTransaction trans, int subjectObjId, int workgroupId)
		{
		    return this._rdbMgr.RowExists(trans, "T_WorkgroupMember", "SubjectId=" + subjectObjId + " AND WorkgroupId=" + workgroupId);
		}

        public virtual WorkgroupDTO[] ListAllWorkgroups(LoginContext loginContext)
        {
            IList<Workgroup> workgroups = this._bsMgr.BusinessObjectManager.GetObjectList<Workgroup>(null, "Workgroup", null, null, null, null);
            return ((IEnumerable<WorkgroupDTO>)BusinessObjectManager.BusinessObjectsToDtos<WorkgroupDTO>(workgroups)).ToArray();
        }
	    

		/// <summary>
		/// This returns only the one level of child workgroups below a the given parent workgroup.
		/// It doesn't return the entire tree.
		/// </summary>
		/// <param name="transaction"></param>
		/// <param name="parentWorkgroupID"></param>
		/// <returns></returns>
        public WorkgroupDTO[] ListWorkgroupsByParentWorkgroupID(RdbTransaction transaction, int parentWorkgroupID)
        {
            IList<Workgroup> workgroups = _bsMgr.BusinessObjectManager.GetObjectList<Workgroup>(transaction, "Workgroup", null, null, string.Format("ParentWorkgroupID={0}", parentWorkgroupID), null);
            return ((IEnumerable<WorkgroupDTO>)BusinessObjectManager.BusinessObjectsToDtos<WorkgroupDTO>(workgroups)).ToArray();
        }

        /// <summary>
        /// Fetch all Workgroup & Taskgroup that is visible to the SubjectId.
        /// Includes Workgroup & Taskgroup where Subject is a Member and the parent workgroups.
        /// SubWorkgroup & MasterLicense along the way will be included too, including as parents.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <returns></returns>
        public WorkgroupDTO[] ListWorkgroupsVisibleForSubject(LoginContext loginContext)
        {
            List<WorkgroupDTO> allVisibleWorkgroup = new List<WorkgroupDTO>();
            List<WorkgroupDTO> allWorkgroups = ListAllWorkgroups(loginContext).ToList();

            // only taskgroup that's owned, where we the SubjectId is just a member needs to be displayed too.
            var ownedTaskgroup = ListWorkgroupsForSubject(null, loginContext, loginContext.SubjectId, "WORKGROUPADMIN", false, true, true);
            var masterLicenses = _bsMgr.LicenseFileManager.GetAllMasterLicenseFileDtos(null); // Don't filter out sub-license here as top level sub-license needs to be up to subject level.
            bool isSysAdmin = _bsMgr.AuthorizationManager.IsSysAdmin(loginContext);

            Func<int, List<WorkgroupDTO>> getWorkgroupDescendentsUntilNextMasterLicenseExceptTaskgroup = null;
            getWorkgroupDescendentsUntilNextMasterLicenseExceptTaskgroup = (x) =>
            {
                List<WorkgroupDTO> allDescendantswo_taskgroupWkg = new List<WorkgroupDTO>();
                List<WorkgroupDTO> children = allWorkgroups.FindAll(y => y.ParentWorkgroupId == x &&
                !y.IsTaskgroup && masterLicenses.FirstOrDefault(z => z.WorkgroupId == y.ObjectId) == null);

                allDescendantswo_taskgroupWkg.AddRange(children);

                foreach (WorkgroupDTO child in children)
                {
                    allDescendantswo_taskgroupWkg.AddRange(getWorkgroupDescendentsUntilNextMasterLicenseExceptTaskgroup(child.ObjectId));
                }
                return allDescendantswo_taskgroupWkg;
            };
            foreach (WorkgroupDTO workgroup in allWorkgroups)
            {
                bool isTaskgroup = workgroup.IsTaskgroup;
                bool hasForcePermissionOnTaskgroup = false;

                int effectiveWorkgroupId = workgroup.ObjectId;
                if (isTaskgroup)
                {
                    // For taskgroups, test its parent instead.
                    // but then test if the subject is a member of it, so we can limit
                    // load of its audits.
                    effectiveWorkgroupId = workgroup.ParentWorkgroupId;
                    hasForcePermissionOnTaskgroup = ownedTaskgroup.FirstOrDefault(x => x.ObjectId == workgroup.ObjectId) != null;
                }
                
                // test if workgroup is owned by the subject
                var isForcedWorkgroup = ownedTaskgroup.FirstOrDefault(x => x.ObjectId == effectiveWorkgroupId) != null;

                // check if there's a license attached to this workgroup.
                bool hasMasterLicense = masterLicenses.FirstOrDefault(x => x.WorkgroupId == effectiveWorkgroupId) != null;
                // union with sys admin, or isforcedworkgroup.
                var shouldConsiderWorkgroup = isSysAdmin || isForcedWorkgroup;
                if (isTaskgroup)
                {
                    //taskgroups need to consider hasForcePermissionOnTaskgroup too.
                    shouldConsiderWorkgroup = isSysAdmin || (isForcedWorkgroup && hasForcePermissionOnTaskgroup);
                }

                if (shouldConsiderWorkgroup)
                {
                    // recurse up to parent, checking for forcedworkgroups.
                    List<WorkgroupDTO> workgroupAndAllParents = new List<WorkgroupDTO>();
                    WorkgroupDTO currentWorkgroup = workgroup;

                    do
                    {
                        workgroupAndAllParents.Add(currentWorkgroup);
                        currentWorkgroup = allWorkgroups.FirstOrDefault(x => x.ObjectId == currentWorkgroup.ParentWorkgroupId);
                    } while (currentWorkgroup != null);
                    allVisibleWorkgroup = allVisibleWorkgroup.Union(workgroupAndAllParents, new WorkgroupDTOComparer()).ToList();

                    // Include all of descendant from forcedworkgroup until the next master license.
                    if (hasMasterLicense && !isTaskgroup)
                    {
                        var descendants = getWorkgroupDescendentsUntilNextMasterLicenseExceptTaskgroup(workgroup.ObjectId);
                        allVisibleWorkgroup = allVisibleWorkgroup.Union(descendants, new WorkgroupDTOComparer()).ToList();
                    }
                }
            }
            return allVisibleWorkgroup.ToArray();
        }

        public virtual WorkgroupDTO[] ListWorkgroupsForSubject(RdbTransaction trans, LoginContext loginContext, int subjectId, 
            string workgroupPermission, bool includeMember, bool includeTaskgroup = true, bool returnsAllWorkgroupsForSysAdmin = true,
            ISubjectWorkgroupMemberFetcher subjectWorkgroupMemberFetcher = null)
        {
            subjectWorkgroupMemberFetcher = subjectWorkgroupMemberFetcher ?? new SubjectWorkgroupMemberFetcher(_bsMgr.PermissionSets, _bsMgr);
            bool isSysAdmin;
            if (loginContext != null && loginContext.SubjectId == subjectId)
            {
                isSysAdmin = _bsMgr.AuthorizationManager.IsSysAdmin(loginContext);
            }
            else
            {
                var subject = subjectWorkgroupMemberFetcher.GetSubject(trans, subjectId);
                if (subject == null)
                    return null;
                isSysAdmin = _bsMgr.AuthorizationManager.IsSysAdmin(subject);
            }
            var workgroups = new List<Workgroup>();

            bool getAllWorkgroup = isSysAdmin && returnsAllWorkgroupsForSysAdmin;

            // If system administrator, get all workgroups regardless.
            if (getAllWorkgroup)
            {
                var recordList = _bsMgr.DataStore.GetRecordList(trans, "Workgroup", (string)null);
                foreach (var r in recordList)
                {
                    var wg = new Workgroup();
                    wg.init(_bsMgr.BusinessObjectManager, r);
                    workgroups.Add(wg);
                }
            }
            else
            {
                this.AddWorkgroupsWithPermissions(trans, loginContext, subjectWorkgroupMemberFetcher, 
                    workgroups, workgroupPermission, includeMember, includeTaskgroup, subjectId);
            }
            var workgroupDTOs = (BusinessObjectManager.BusinessObjectsToDtos<WorkgroupDTO>(workgroups));

            return workgroupDTOs.OrderBy(wg => wg.WorkgroupName).ToArray();
        }


        private void AddWorkgroupsWithPermissions(RdbTransaction trans, LoginContext loginContext, ISubjectWorkgroupMemberFetcher subjectWorkgroupMemberFetcher, 
            ICollection<Workgroup> workgroups, string workgroupPermission,
            bool includeMember, bool includeTaskgroup, int subjectId)
        {
            if (workgroupPermission != null || includeMember)
            {
                var fetchedWorkgroups = subjectWorkgroupMemberFetcher
                    .ListWorkgroupsWhereSubjectHasPermission(loginContext, trans, subjectId, workgroupPermission);
                foreach (var workgroup in fetchedWorkgroups)
                {
                    if (workgroup.IsTaskgroup)
                    {
                        if (includeTaskgroup)
                        {
                            workgroups.Add(workgroup);
                        }
                    }
                    else
                    {
                        workgroups.Add(workgroup);
                    }
                }
            }
        }
        
        /// <summary>
        /// Deprecate this function and get the workgroups by using SubjectWorkgroupMemberFetcher.
        /// to get the workgroups where the subject has permissions.  This is because this function
        /// gets the roles from the Permissionset independently from the workgroup.
		/// Returns all workgroups where the subject has membership or the given permission.
        /// </summary>
        public virtual IList<Workgroup> ListWorkgroupsWhereSubjectHasPermission(
            LoginContext loginContext, 
            RdbTransaction trans, 
            int subjectId, 
            string requiredPermission)
		{
		    string sql = @"SELECT w.ObjectId, wm.WorkgroupRole, w.WorkgroupName, w.LicenseId, w.ExtRef, w.ExtSource, w.IsTaskgroup, w.descriptionnote, w.IsPublic, w.IsAllMonitor, w.ParentWorkgroupId, wm.ComposeRole "
					 + " FROM T_WorkgroupMember wm, T_Workgroup w "
					 + " WHERE wm.WorkgroupId = w.ObjectId "
					 + "AND wm.SubjectId=" + subjectId;

            var workgroups = new System.Collections.Generic.List<Workgroup>();
			RdbSelect dbSelect = this._rdbMgr.GetSelect(trans, sql);
			try
			{
				while (dbSelect.Reader.Read())
				{
				    string workgroupRole = this._rdbMgr.FetchStringValue(dbSelect.Reader, 1);
				    int objId = dbSelect.Reader.IsDBNull(0) ? 0 : dbSelect.Reader.GetInt32(0);
					string workgroupName = this._rdbMgr.FetchStringValue(dbSelect.Reader, 2);
                    int licenseId = (dbSelect.Reader.IsDBNull(3)) ? 0 : dbSelect.Reader.GetInt32(3);
					string extRef = this._rdbMgr.FetchStringValue(dbSelect.Reader, 4);
					string extSource = this._rdbMgr.FetchStringValue(dbSelect.Reader, 5);
                    string descriptionNote = this._rdbMgr.FetchStringValue(dbSelect.Reader, 7);
				    bool isTaskgroup = ( (dbSelect.Reader.IsDBNull(6)) ? 0 : dbSelect.Reader.GetInt32(6) == 0 ? 0 : 1) != 0;
				    bool isPublic = ((dbSelect.Reader.IsDBNull(8)) ? 0 : dbSelect.Reader.GetInt32(8) == 0 ? 0 : 1) != 0;
				    bool isAllMonitor = ((dbSelect.Reader.IsDBNull(9)) ? 0 : dbSelect.Reader.GetInt32(9) == 0 ? 0 : 1) != 0;
                    int parentObjId = (dbSelect.Reader.IsDBNull(10)) ? 0 : dbSelect.Reader.GetInt32(10);
                    string composeRole = this._rdbMgr.FetchStringValue(dbSelect.Reader, 11);
			        
				    /* include the workgroup when: 
						 * no permission is required,
						 * the workgroup role or the compose role matches the requested permission,
						 * or this workgroup is a taskgroup and the workgroup role grants AUTHOR.
				    */
				    if ( requiredPermission == null
						   || _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", workgroupRole, requiredPermission)
						   || _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", composeRole, requiredPermission)
						   || (isTaskgroup && _bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", workgroupRole, "AUTHOR")))
					{
					    var readWorkgroup = (Workgroup) this._bsMgr.BusinessObjectManager.MakeBlankBusinessObject(typeof (Workgroup), objId);
						readWorkgroup.LicenseId = licenseId;
						readWorkgroup.WorkgroupName = workgroupName;
					    readWorkgroup.DescriptionNote = descriptionNote;
						readWorkgroup.ExtRef = extRef;
						readWorkgroup.ExtSource = extSource;
						readWorkgroup.IsTaskgroup = isTaskgroup;
						readWorkgroup.IsPublic = isPublic;
						readWorkgroup.IsAllMonitor = isAllMonitor;
						readWorkgroup.ParentWorkgroupId = parentObjId;
						workgroups.Add(readWorkgroup);
					}
					else if ( (workgroupRole == null || workgroupRole.Trim() == string.Empty) && isTaskgroup )
                    {
                        /* requested permission matches the role in current authoring session */
                        if ( loginContext.PermissionFlags.Contains(requiredPermission)
                            || (loginContext.PermissionFlags.Contains("AUTHOR") 
							&& !requiredPermission.ToString().ToUpper(CultureInfo.InvariantCulture).Contains("MONITOR") )
						) {
							var gw = (Workgroup) _bsMgr.BusinessObjectManager.MakeBlankBusinessObject(typeof (Workgroup), objId);
                            gw.LicenseId = licenseId;
							gw.WorkgroupName = workgroupName;
							gw.ExtRef = extRef;
							gw.ExtSource = extSource;
							gw.IsTaskgroup = isTaskgroup;
							gw.IsPublic = isPublic;
							gw.IsAllMonitor = isAllMonitor;
							gw.ParentWorkgroupId = parentObjId;
							workgroups.Add(gw);
                        }
                    }
				}

				return workgroups;
			}
			finally
			{
				this._rdbMgr.CloseSelect(dbSelect);
			}
		}

		public IList<Workgroup> ListWorkgroupsForLicense(RdbTransaction trans, int licenseId)
		{
			var groups = this._bsMgr.DataStore.GetRecordList(trans, "Workgroup", " LicenseId=" + licenseId);
			return this._bsMgr.BusinessObjectManager.RecordListToObjectList<Workgroup>(groups);
		}

	    public WorkgroupDTO[] SearchWorkgroupsForLicense(LoginContext loginContext, string searchString)
		{
			var groups = this._bsMgr.DataStore.GetRecordList((RdbTransaction)null, "Workgroup", " LicenseId=" + loginContext.WorkgroupDTO.LicenseId + " AND WorkgroupName like " + this.AddLikeOperators(searchString) + " order by WorkgroupName");
			var workgroups = this._bsMgr.BusinessObjectManager.RecordListToObjectList<Workgroup>(groups);
			return BusinessObjectManager.BusinessObjectsToDtos<WorkgroupDTO>(workgroups).ToArray();
		} // SearchWorkgroupsForLicense

        public WorkgroupDTO[] SearchAllTaskgroups(LoginContext loginContext, string searchString)
        {
            string sqlWhere = " IsTaskgroup = 1 ";
            sqlWhere += " AND WorkgroupName LIKE " + this.AddLikeOperators(searchString) + " ORDER BY WorkgroupName ";
            var groups = this._bsMgr.DataStore.GetRecordList((RdbTransaction)null, "Workgroup", sqlWhere);
            var workgroups = this._bsMgr.BusinessObjectManager.RecordListToObjectList<Workgroup>(groups);
            return BusinessObjectManager.BusinessObjectsToDtos<WorkgroupDTO>(workgroups).ToArray();
        } // SearchAllTaskgroups


		private string AddLikeOperators(string searchString)
		{
			return this._bsMgr.RdbManager.AddQuotes(searchString.Replace('*', '%'));
		}

		public WorkgroupDTO[] RenderWorkgroupNames(LoginContext loginContext, WorkgroupDTO[] workgroups)
		{
			if (workgroups == null)
				return null;
			var licenseIds = new Hashtable();
			foreach (WorkgroupDTO workgroup in workgroups)
			{
				if (!licenseIds.ContainsKey(workgroup.LicenseId))
					licenseIds.Add(workgroup.LicenseId, workgroup.LicenseId);
			}
			if (licenseIds.Count <= 1 || !this._bsMgr.IsSubscriptionMode())
				return workgroups;

			var licenseIdArray = new int[licenseIds.Count];
			licenseIds.Values.CopyTo(licenseIdArray, 0);
			var licenses = this._bsMgr.LicenseFileManager.GetLicenseFileDtos(null, licenseIdArray);
			var licenseTable = new Hashtable();
			foreach (LicenseFileDTO license in licenses)
			{
				licenseTable.Add(license.ObjectId, license);
			}
			for (int i = 0; i < workgroups.Length; i++)
			{
				string customerName = ((LicenseFileDTO)licenseTable[workgroups[i].LicenseId]).CustomerName;
				var newName = new StringBuilder();
				newName.Append(workgroups[i].WorkgroupName).Append(" (").Append(customerName).Append(") ");
				workgroups[i].WorkgroupName = newName.ToString();
			}
			return workgroups;
		}



        /// <summary>
        /// Returns the workgroup role for a subject.
        /// </summary>
        public virtual string GetWorkgroupRoleForSubject(int subjectId, int workgroupId)
		{
            WorkgroupMember workgroupMember = GetWorkgroupMember((RdbTransaction)null, subjectId, workgroupId);
            return workgroupMember != null ? workgroupMember.WorkgroupRole : "";
		}

        public string GetComposeRoleForSubject(int subjectId, int workgroupId)
        {
            WorkgroupMember workgroupMember = GetWorkgroupMember((RdbTransaction)null, subjectId, workgroupId);
            return workgroupMember != null ? workgroupMember.ComposeRole : "";
        }

        /// <summary>
        /// Return the Workgroup Member by the specified Workgroup Member ID.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupMemberId"></param>
        /// <returns></returns>
        public WorkgroupMemberDTO GetWorkgroupMember(LoginContext loginContext, int workgroupMemberId)
        {
            WorkgroupMember member = GetWorkgroupMember((RdbTransaction)null, workgroupMemberId);
            if (member == null)
                return null;
            Subject subject = this._bsMgr.UserManager.GetSubject((RdbTransaction)null, member.SubjectId, false);
            member.Subject = subject;
            return (WorkgroupMemberDTO)member.GetDto();
        }
        
        /// <summary>
        /// Return the Workgroup Member by the specified Workgroup Member ID.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="workgroupMemberId"></param>
        /// <returns></returns>
		public virtual WorkgroupMember GetWorkgroupMember(RdbTransaction trans, int workgroupMemberId)
		{
            return (WorkgroupMember)(this._bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(WorkgroupMember), workgroupMemberId));
		}

        public WorkgroupMemberDTO GetWorkgroupMember(LoginContext loginContext, int subjectid, int workgroupid)
        {
            WorkgroupMember wgmember = GetWorkgroupMember((RdbTransaction)null, subjectid, workgroupid);
            return (wgmember == null) ? null : (WorkgroupMemberDTO)wgmember.GetDto();
        }

        /// <summary>
        /// Return the array of Workgroup Members by the specified Workgroup ID.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <param name="showInactiveUsers">Whether to fetch inactive subject</param>
        /// <returns></returns>
        public WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId, bool showInactiveUsers)
        {
            List<WorkgroupMember> members;

            if (!this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) && !this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
            {
                Workgroup wg = GetWorkgroup((RdbTransaction)null, workgroupId);
                if (wg == null || !(wg).IsTaskgroup)
                {
                    WorkgroupMember member = GetWorkgroupMember((RdbTransaction)null, loginContext.SubjectId, workgroupId);
                    if (member == null)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.AccessDenied, BSResource.BSResource279,
                        BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource280 + workgroupId);
                    }
                }
            }

            members = this.ListWorkgroupMembers((RdbTransaction)null, workgroupId, showInactiveUsers);

            return BusinessObjectManager.BusinessObjectsToDtos<WorkgroupMemberDTO>(members).ToArray();
        }

        /// <summary>
        /// Returns an array of Workgroup members that the logged-in User has the specified privilege to view.
        /// </summary>
        /// <remarks>
        /// The WorkgroupID can only be left un-specified (ie. zero) if the logged-in user is a System Administrator or
        /// is using the service within the context of one of his/her Workgroup Administrator or Author Workgroups.
        /// 
        /// Similarly, the loginContext is only used to determine whether an authorized user is System/
        /// Workgroup Administrator.
        /// </remarks>
        /// <param name="loginContext">LoginContext of the logged-in user.</param>
        /// <param name="workgroupId">Workgroup the user wants to see the members of.</param>
        /// <param name="ownerId">Review whose potential primary reviewers the user is attempting to find.</param>
        /// <param name="permissionType">User Permission used to specify whether the viewer wants to know review owners or primary reviewers</param>
        /// <param name="requiredRight">Privilege the logged-in user needs to list the Workgroup Members.</param>
        /// <returns></returns>
        public WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId,
            int ownerId, string permissionType, string requiredRight, bool showInactiveUsers)
        {
            IList<WorkgroupMember> members;

            if (!this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) && !this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
            {
                Workgroup wg = GetWorkgroup((RdbTransaction)null, workgroupId);
                if(wg == null || !(wg).IsTaskgroup)
                {
                    WorkgroupMember member = GetWorkgroupMember((RdbTransaction)null, loginContext.SubjectId, workgroupId);
                    if (member == null)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.AccessDenied, BSResource.BSResource279,
                        BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource280 + workgroupId);
                    }
                }
            }

            members = ListWorkgroupMembers((RdbTransaction)null, loginContext, workgroupId, ownerId, 
                permissionType, requiredRight, showInactiveUsers);
            
            return BusinessObjectManager.BusinessObjectsToDtos<WorkgroupMemberDTO>(members).ToArray();
        }

        public IList ListWorkgroupMembers(
            LoginContext loginContext,
            RdbTransaction trans,
            int workgroupid,
            string searchString,
            bool showInactiveUsers,
            ObjectType refObjectType,
            int refObjectId,
            string requiredRight = ""
            )
		{
            var sql = new StringBuilder();
            if (workgroupid > 0)
            {
                sql.Append("wm.WorkgroupId = ").Append(workgroupid).Append(" AND s.ObjectId = wm.SubjectId AND (");
                sql.Append(this._bsMgr.RdbManager.MakeIgnoreCaseClause("s.FullName", "LIKE", this.AddLikeOperators(searchString)));
                sql.Append(" OR ").Append(this._bsMgr.RdbManager.MakeIgnoreCaseClause("ses.subjectref", "LIKE", this.AddLikeOperators(searchString)));
                sql.Append(" OR ").Append(this._bsMgr.RdbManager.MakeIgnoreCaseClause("s.mailaddress", "LIKE", this.AddLikeOperators(searchString)));
                sql.Append(") AND s.ObjectId = wm.SubjectId AND ses.SubjectId=s.ObjectId");
            }
            else
            {
                sql.Append(" (").Append(this._bsMgr.RdbManager.MakeIgnoreCaseClause("s.mailaddress", "LIKE", this.AddLikeOperators(searchString)));
                sql.Append(" OR ").Append(this._bsMgr.RdbManager.MakeIgnoreCaseClause("ses.subjectref", "LIKE", this.AddLikeOperators(searchString)));
                sql.Append(" OR ").Append(this._bsMgr.RdbManager.MakeIgnoreCaseClause("s.FullName", "LIKE", this.AddLikeOperators(searchString)));
                sql.Append(") AND s.ObjectId = wm.SubjectId AND ses.SubjectId=s.ObjectId");
            }

            if (!showInactiveUsers)
            {
                sql.Append(" AND s.Active=1");
            }

            var members = this._dataStore.GetRecordList(trans, "WorkgroupMember", "wm", "T_Subject s,T_SubjectExtSource ses", sql.ToString(),
                new OrderByElement[] { new OrderByElement("s.FullName", OrderByElement.Direction.ASCENDING) });

            var subjectTable = this._dataStore.GetRecordDict(trans, "Subject", "s", "T_WorkgroupMember wm,T_SubjectExtSource ses", sql.ToString(), null)
                .Cast<DictionaryEntry>()
                .Select(rec =>
                {
                    var s = new Subject();
                    s.init(this._businessObjectMgr, (DataRecord)rec.Value);
                    return s;
                })
                .ToDictionary(s => s.ObjectId);

            int ownerId = this._businessObjectMgr.GetOwnerId(loginContext, refObjectType, refObjectId);
            var workgroupMemberMap = new Dictionary<int, WorkgroupMember>(); // Used to prevent duplicate workgroup members.
            var subjectWorkgroupMemberFetcher = new SubjectWorkgroupMemberFetcherWithCache(_bsMgr.PermissionSets, _bsMgr,
                new int?(workgroupid), subjectTable.Values);

            foreach (var member in members)
            {
                bool hasOwnerOrAuthorRight = true;

                if (!string.IsNullOrWhiteSpace(requiredRight) && ownerId > 0)
                {
                    hasOwnerOrAuthorRight = this._businessObjectMgr
                        .HasOwnerOrAuthorRight(loginContext, member, ownerId, requiredRight, subjectWorkgroupMemberFetcher);
                }

                if (hasOwnerOrAuthorRight)
                {
                    var readWorkgroupMember = new WorkgroupMember();
                    readWorkgroupMember.init(_businessObjectMgr, member);

                    if (!(workgroupMemberMap.ContainsKey(readWorkgroupMember.SubjectId)))
                    {
                        readWorkgroupMember.Subject = subjectTable[readWorkgroupMember.SubjectId];
                        workgroupMemberMap.Add(readWorkgroupMember.SubjectId, readWorkgroupMember);
                    }

                }
            }

            return workgroupMemberMap.Values.ToArray();

		}

        /// <summary>
		/// Retrieves all members of a given Workgroup.
		/// </summary>
		public virtual List<WorkgroupMember> ListWorkgroupMembers(RdbTransaction trans, int workgroupid, bool showInactiveUsers)
        {
            var workgroups = new System.Collections.Generic.List<WorkgroupMember>();

            StringBuilder sql = new StringBuilder();
            sql.Append("wm.WorkgroupId = ").Append(workgroupid).Append(" AND s.ObjectId = wm.SubjectId");
            if (!showInactiveUsers)
            {
                sql.Append(" AND s.Active=1");
            }

            var members = this._dataStore.GetRecordList(trans, "WorkgroupMember", "wm", "T_Subject s", sql.ToString(),
                new OrderByElement[] { new OrderByElement("s.FullName", OrderByElement.Direction.ASCENDING) });

            var subjectTable = this._dataStore.GetRecordDict(trans, "Subject", "s", "T_WorkgroupMember wm", sql.ToString(), null);

            foreach (var member in members)
            {
                var readWorkgroupMember = new WorkgroupMember();
                readWorkgroupMember.init(this._businessObjectMgr, member);

                var readSubject = new Subject();
                readSubject.init(this._businessObjectMgr, (DataRecord) subjectTable[readWorkgroupMember.SubjectId]);

                readWorkgroupMember.Subject = readSubject;
                workgroups.Add(readWorkgroupMember);
            }
			return workgroups;
		}

        /// <summary>
        /// Returns the members of a given Workgroup who have the required right.
        /// </summary>
        /// <param name="trans"></param>
        /// <returns></returns>
        public IList<WorkgroupMember> ListWorkgroupMembers(RdbTransaction trans, LoginContext loginContext,
            int workgroupid, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("wm.WorkgroupId = ").Append(workgroupid).Append(" AND s.ObjectId = wm.SubjectId");
            if (!showInactiveUsers)
            {
                sql.Append(" AND s.Active=1");
            }

            var members = this._dataStore.GetRecordList(trans, "WorkgroupMember", "wm", "T_Subject s", sql.ToString(),
                new OrderByElement[] { new OrderByElement("s.FullName", OrderByElement.Direction.ASCENDING) });

            var subjectTable = this._dataStore.GetRecordDict(trans, "Subject", "s", "T_WorkgroupMember wm", sql.ToString(), null)
                .Cast<DictionaryEntry>()
                .Select(rec =>
                {
                    var s = new Subject();
                    s.init(this._businessObjectMgr, (DataRecord)rec.Value);
                    return s;
                })
                .ToDictionary(s => s.ObjectId);

            var subjectWorkgroupMemberFetcher = new SubjectWorkgroupMemberFetcherWithCache(_bsMgr.PermissionSets, _bsMgr,
                new int?(workgroupid), subjectTable.Values);

            var workgroupMemberList = new List<WorkgroupMember>();

            foreach (var member in members)
            {// Remove subjects with insufficient permissions to see the review/wiki owned by the current user from the list.
                bool hasOwnerOrAuthorRight = this._businessObjectMgr.HasOwnerOrAuthorRight(loginContext, member, ownerId, requiredRight, 
                    subjectWorkgroupMemberFetcher);

                if (hasOwnerOrAuthorRight)
                {
                    var readWorkgroupMember = new WorkgroupMember();
                    readWorkgroupMember.init(_businessObjectMgr, member);
                    readWorkgroupMember.Subject = subjectTable[readWorkgroupMember.SubjectId];
                    workgroupMemberList.Add(readWorkgroupMember);
                }
            }
            return workgroupMemberList;
		}

        public IList<WorkgroupMember> ListWorkgroupMembersWithExtSource(
            LoginContext loginContext,
            RdbTransaction trans,
            int workgroupid,
            bool showInactiveUsers,
            ObjectType refObjectType,
            int refObjectId,
            string requiredRight = ""
            )
        {
            var sql = new StringBuilder();
            sql.Append("wm.WorkgroupId = ").Append(workgroupid).Append(" AND s.ObjectId = wm.SubjectId");

            if (!showInactiveUsers)
            {
                sql.Append(" AND s.Active=1");
            }

            var members = this._dataStore.GetRecordList(trans, "WorkgroupMember", "wm", "T_Subject s", sql.ToString(),
                new OrderByElement[] { new OrderByElement("s.FullName", OrderByElement.Direction.ASCENDING) });

            var subjectTable = this._dataStore.GetRecordDict(trans, "Subject", "s", "T_WorkgroupMember wm", sql.ToString(), null)
                .Cast<DictionaryEntry>()
                .Select(rec =>
                {
                    var s = new Subject();
                    s.init(this._businessObjectMgr, (DataRecord)rec.Value);
                    return s;
                })
                .ToDictionary(s => s.ObjectId);

            var extSourceTable = this._dataStore.GetRecordList((RdbTransaction)null, "SubjectExtSource", "s", "T_WorkgroupMember wm", sql.ToString(), (OrderByElement[])null);
            var extSourceList = this._bsMgr.BusinessObjectManager.RecordListToObjectList<SubjectExtSource>(extSourceTable).Cast<SubjectExtSource>().ToList();

            var extSourceGroups = extSourceList.GroupBy(e => e.SubjectId)
                .ToDictionary(x => x.Key, x => x.ToArray());

            int ownerId = this._businessObjectMgr.GetOwnerId(loginContext, refObjectType, refObjectId);

            var subjectWorkgroupMemberFetcher = new SubjectWorkgroupMemberFetcherWithCache(_bsMgr.PermissionSets, _bsMgr,
                new int?(workgroupid), subjectTable.Values);

            var workgroupMemberList = new List<WorkgroupMember>();
            foreach(var member in members)
            {// Remove subjects with insufficient permissions to see the review/wiki owned by the current user from the list.
                var hasOwnerOrAuthorRight = true;

                if (!string.IsNullOrWhiteSpace(requiredRight) && ownerId > 0)
                {
                    hasOwnerOrAuthorRight = this._businessObjectMgr
                        .HasOwnerOrAuthorRight(loginContext, member, ownerId, requiredRight, subjectWorkgroupMemberFetcher);
                }

                if (hasOwnerOrAuthorRight)
                {
                    var readWorkgroupMember = new WorkgroupMember();
                    readWorkgroupMember.init(_businessObjectMgr, member);
                    var readSubject = subjectTable[readWorkgroupMember.SubjectId];
                    readSubject.SubjectExtSources = extSourceGroups.ContainsKey(readWorkgroupMember.SubjectId) ? extSourceGroups[readWorkgroupMember.SubjectId] : null;
                    readWorkgroupMember.Subject = readSubject;
                    workgroupMemberList.Add(readWorkgroupMember);
                }
            }
            return workgroupMemberList;
        }

        #region SaveWorkgroupMember
        /// <summary>
        /// Remove a WorkgroupMember and all pending reviews for this WorkgroupMember, in its own transaction.
        /// </summary>
        public void DeleteWorkgroupMember(LoginContext loginContext, int workgroupMemberId)
        {
            WorkgroupMember member = GetWorkgroupMember((RdbTransaction)null, workgroupMemberId);
            bool isAuthoringPermittedByConfiguration = this._bsMgr.ConfigManager.IsPermittedByConfiguration((RdbTransaction)null, loginContext, 
                ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, CONFIG_TASKGROUPS_FOR_REVIEW);

            if (!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext) 
                && !this._bsMgr.IsWorkgroupAdmin(loginContext, member.WorkgroupId) 
                && !this._bsMgr.HasRequiredPermission(loginContext, "Workgroup", loginContext.WorkgroupRole, "WORKGROUPADMIN") )
            {
                if(!isAuthoringPermittedByConfiguration || !loginContext.PermissionFlags.Contains("WORKGROUPADMIN") && !loginContext.PermissionFlags.Contains("AUTHOR"))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup,
                            BSResource.BSResource281, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource282 + member.SubjectId + BSResource.BSResource283 + member.WorkgroupId);
                }
            }

            var trans = this._bsMgr.RdbManager.GetTransaction(loginContext);
            try
            {
                Subject memberSubject = this._bsMgr.UserManager.GetSubject(trans, member.SubjectId, false);
                this._bsMgr.ReviewManager.CompleteAllReviewsForUser(trans, memberSubject, member.WorkgroupId, loginContext);
                member.DeleteFromDb(trans, loginContext);

                if (memberSubject.WorkgroupId == member.WorkgroupId)
                {
                    // If user is still assigned to the workgroup after workgroup member deleted, set its homeworkgroupid to 0.
                    memberSubject.WorkgroupId = 0;
                    memberSubject.UpdateInDb(trans);
                }

                this._bsMgr.RdbManager.CommitTransaction(trans);
            }
            finally
            {
                this._bsMgr.RdbManager.CloseTransaction(trans);
            } // try
        }

        /// <summary>
        /// Remove a WorkgroupMember and all pending reviews for this WorkgroupMember.
        /// </summary>
        public virtual void DeleteWorkgroupMember(RdbTransaction trans, LoginContext loginContext, int workgroupMemberId)
        {
            WorkgroupMember member = GetWorkgroupMember(trans, workgroupMemberId);
            bool isAuthoringPermittedByConfiguration = this._bsMgr.ConfigManager.IsPermittedByConfiguration(trans, loginContext,
                ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, CONFIG_TASKGROUPS_FOR_REVIEW);

            if (!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext)
                && !this._bsMgr.IsWorkgroupAdmin(loginContext, member.WorkgroupId)
                && !this._bsMgr.HasRequiredPermission(loginContext, "Workgroup", loginContext.WorkgroupRole, "WORKGROUPADMIN"))
            {
                if (!isAuthoringPermittedByConfiguration || !loginContext.PermissionFlags.Contains("WORKGROUPADMIN") && !loginContext.PermissionFlags.Contains("AUTHOR"))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup,
                            BSResource.BSResource281, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource282 + member.SubjectId + BSResource.BSResource283 + member.WorkgroupId);
                }
            }

            Subject memberSubject = this._bsMgr.UserManager.GetSubject(trans, member.SubjectId, false);
            this._bsMgr.ReviewManager.CompleteAllReviewsForUser(trans, memberSubject, member.WorkgroupId, loginContext);
            member.DeleteFromDb(trans, loginContext);

            if (memberSubject.WorkgroupId == member.WorkgroupId)
            {
                // If user is still assigned to the workgroup after workgroup member deleted, set its homeworkgroupid to 0.
                memberSubject.WorkgroupId = 0;
                memberSubject.UpdateInDb(trans);
            }
		}


        #endregion


        #region WorkgroupManager functions airdropped in from ManagerPlus

        #region SaveWorkgroup
        /// <summary>
        /// Persists a given Workgroup into the Tara database.
        /// </summary>
        /// <param name="loginContext">Login context of the logged-in user.</param>
        /// <param name="ddto">Workgroup to be persisted.</param>
        /// <returns>Object id of the persisted Workgroup.</returns>
        public int SaveWorkgroup(LoginContext loginContext, WorkgroupDTO ddto)
        {
            //Validate
            Lazy<WorkgroupDTO[]> lazyAllWorkgroups = new Lazy<WorkgroupDTO[]>(() => this.ListAllWorkgroups(loginContext));
            ValidateMoveWorkgroup(loginContext, ddto, lazyAllWorkgroups);

            // Verify that the user has permission to create child workgroup or taskgroup.
            if (!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext) && !this._bsMgr.IsWorkgroupAdmin(loginContext) && !ddto.IsTaskgroup)
            {
                throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup,
                        BSResource.BSResource284, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);
            }
            // Verify that the user has permission to create add a taskgroup to this workgroup.
            if (loginContext.WorkgroupRole != null && loginContext.WorkgroupRole.Trim() != "")
            {
                if (!loginContext.PermissionFlags.Contains("AUTHOR") && !loginContext.PermissionFlags.Contains("WORKGROUPADMIN") && ddto.IsTaskgroup)
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnTaskgroup,
                        BSResource.BSResource300, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);
                }
            }
            else
            {
                if (!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext) && !this._bsMgr.IsWorkgroupAdmin(loginContext) 
                    && !loginContext.PermissionFlags.Contains("CREATEREVIEW") && ddto.IsTaskgroup)
                {// Check if role permission exists, if not check for authoring permission.
                    throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnTaskgroup,
                        BSResource.BSResource300, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);
                }
            }

            var haveDuplicates = lazyAllWorkgroups.Value.Count(w => ddto.ObjectId == 0
                && w.ParentWorkgroupId == ddto.ParentWorkgroupId
                && string.Equals(w.WorkgroupName.ToLower(CultureInfo.InvariantCulture).Trim(),
                        ddto.WorkgroupName.ToLower(CultureInfo.InvariantCulture).Trim()));

            if (haveDuplicates > 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.DuplicateWorkgroupName, 
                    string.Format(BSResource.DuplicateWorkgroupName, ddto.ParentWorkgroupId, ddto.WorkgroupName), string.Empty);
            }

            // this was done where user does not have permission to create object outside of the workgroup.
            var trans = this._bsMgr.RdbManager.GetTransaction(loginContext);
            try
            {
            bool forceMakeAdmin = false;
            int parentWorkgroupId = ddto.ParentWorkgroupId;
            if (ddto.ObjectId == 0
                && _bsMgr.AuthorizationManager.IsWorkgroupAdmin(loginContext, parentWorkgroupId, null))
            {
                forceMakeAdmin = true;
            }

            int objId = SaveWorkgroup(trans, ddto);
            if (forceMakeAdmin && objId > 0 && !this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
            {
                var dto = GetWorkgroup(trans, objId);
                var newMemberToWg = new WorkgroupMemberDTO();
                newMemberToWg.SubjectId = loginContext.SubjectId;
                if(!ddto.IsTaskgroup)
                {
                    if (ddto.IsAllMonitor)
                        newMemberToWg.WorkgroupRole = "Admin-Monitor";
                    else
                        newMemberToWg.WorkgroupRole = "Admin Only";
                }
                else
                {
                    newMemberToWg.WorkgroupRole = string.Empty;
                }
                newMemberToWg.ComposeRole = string.Empty;
                newMemberToWg.WorkgroupId = objId;
                this.SaveWorkgroupMember(trans,dto,newMemberToWg,loginContext);
            }
            _bsMgr.RdbManager.CommitTransaction(trans);

            return objId;
            }
            finally
            {
                this._bsMgr.RdbManager.CloseTransaction(trans);
            }
        }

        void ValidateMoveWorkgroup(LoginContext loginContext, WorkgroupDTO ddto, Lazy<WorkgroupDTO[]> lazyAllWorkgroups)
        {
            //For New: We currently allow the following;
            //Any Type of Workgroup/Taskgroup to create a Child Workgroup;
            if(ddto.ObjectId == 0)
                return;

            //Get a DTO makes it easier to use - Just for readability
            WorkgroupDTO current = GetWorkgroup(loginContext, ddto.ObjectId);
            //If Parent didn't change, no further checking required
            if (current.ParentWorkgroupId == ddto.ParentWorkgroupId)
                return;
            //If you have gotten to this point, you must be moving the workgroup

            //Rule #1: User Must be Sysadmin
            if(!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
                throw new TaraUserException(TaraUserExceptionCode.OnlySysadminCanMoveWorkgroup, BSResource.OnlySysadminCanMoveWorkgroup ,
        BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);

            //Rule #2: New Parent Workgroup cannot be a Taskgroup
            WorkgroupDTO newParent = GetWorkgroup(loginContext, ddto.ParentWorkgroupId);
            if (newParent.IsTaskgroup)
                throw new TaraUserException(TaraUserExceptionCode.WorkgroupCannotMoveToATaskgroup, BSResource.WorkgroupCannotMoveToATaskgroup,
        BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);

            //Rule #3: Current Workgroup cannot be a child of a Read-Only Workgroup
            if (current.IsLocked())
                throw new TaraUserException(TaraUserExceptionCode.WorkgroupIsLocked, BSResource.YouCannotMakeChangesToALockedWorkgroup,
        BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);

            //Rule #4: Moved Workgroup's Parent cannot be a child of a Read-Only Workgroup
            if (newParent.IsLocked())
                throw new TaraUserException(TaraUserExceptionCode.ParentWorkgroupIsLocked, BSResource.YouCannotMakeChangesToALockedWorkgroup,
        BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);

            //Rule # 5: Workgroup License must belong to the new Workgroup
            if(ddto.LicenseId != newParent.LicenseId)
                throw new TaraUserException(TaraUserExceptionCode.ObjectIdDidNotMatchWorkgroup, BSResource.WorkgroupMustHaveTheSameParentLicense,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);

            //Rule # 6: Child cannot be parent
            if(IsMyDescendant(lazyAllWorkgroups.Value, current.ObjectId, newParent.ObjectId))
                throw new TaraUserException(TaraUserExceptionCode.WorkgroupCannotMoveToItsChildWorkgroup, BSResource.WorkgroupCannotMoveToItsChildWorkgroup,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + ddto.WorkgroupName);
        }

        /// <summary>
        /// Check if Parent is ancestor of given workgroup.  Avoids multiple queries to DB.
        /// </summary>
        /// <param name="parentWorkgroupId"></param>
        /// <param name="workgroupIdToCheck"></param>
        /// <returns></returns>
        public static bool IsMyDescendant(WorkgroupDTO[] allWorkgroups, int parentWorkgroupId, int workgroupIdToCheck)
        {
            // Easiest to check if ParentID is the same as the workgroup
            if (parentWorkgroupId == workgroupIdToCheck)
                return true;
            // Get Current Workgroup
            var currentParentIdToCheck = workgroupIdToCheck;
            while (true)
            {   // Loop till we reach the head or ParentId is an ancestor.
                // Get ParentWorkgroup and continue - Need the parentParent to check.
                var parentCheck = allWorkgroups.FirstOrDefault(x=> x.ObjectId == currentParentIdToCheck);

                if (parentCheck == null)
                    return false;
                if (parentWorkgroupId == parentCheck.ParentWorkgroupId)
                    return true;
                if (parentCheck.ParentWorkgroupId == Workgroups.ROOT_WORKGROUP_ID || parentCheck.ParentWorkgroupId == Workgroups.WORKGROUP_ID_NONE)  // Not the parent and has reached the top and not found
                    return false;
                currentParentIdToCheck = parentCheck.ParentWorkgroupId;
            } 
        }

        /// <summary>
        /// Persists a given Workgroup into the Tara database.
        /// </summary>
        /// <param name="trans">Object that represents the transaction with the database.</param>
        /// <param name="ddto">Workgroup to be persisted.</param>
        /// <returns>Object id of the persisted Workgroup.</returns>
        public int SaveWorkgroup(RdbTransaction trans, WorkgroupDTO ddto)
        {
            Workgroup workgroup;
            if (ddto.ObjectId == 0)
            {
                workgroup = (Workgroup)this._bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Workgroup));
            }
            else
            {
                workgroup = GetWorkgroup(trans, ddto.ObjectId);
            }

            int licenseId = ddto.LicenseId;
            // A new workgroup takes the license of its parent workgroup.
            if (ddto.ObjectId == 0)
            {
                var parentWorkgroup = this._bsMgr.WorkgroupManager.GetWorkgroup(trans, ddto.ParentWorkgroupId);
                licenseId = parentWorkgroup.LicenseId;
        } // if
            workgroup.LicenseId = licenseId;
            workgroup.WorkgroupName = ddto.WorkgroupName;
            workgroup.DescriptionNote = ddto.DescriptionNote;
            workgroup.ExtRef = ddto.ExtRef;
            workgroup.ExtSource = ddto.ExtSource;
            workgroup.IsTaskgroup = ddto.IsTaskgroup;
            workgroup.IsPublic = ddto.IsPublic;
            workgroup.IsAllMonitor = ddto.IsAllMonitor;
            workgroup.ParentWorkgroupId = ddto.ParentWorkgroupId;
            workgroup.UpdateInDb(trans);


            return workgroup.ObjectId;
        }
        #endregion


		/// <summary>
		/// To return the details of a given Workgroup.
		/// </summary>
		/// <param name="loginContext">login detail for the login user</param>
		/// <param name="workgroupId">returns details of which workgroup</param>
		/// <returns>the workgroupDTO</returns>
		public virtual WorkgroupDTO GetWorkgroup(LoginContext loginContext, int workgroupId)
		{
			Workgroup wgroup = this.GetWorkgroup((RdbTransaction)null, workgroupId);
            if (wgroup == null)
            {
				if (!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext) && !this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) && !this._bsMgr.WorkgroupManager.SubjectInWorkgroup(null, loginContext.SubjectId, workgroupId))
				{
					throw new TaraUserException(TaraUserExceptionCode.NoPermissionOnWorkgroup, 
							BSResource.BSResource286, 
							BSResource.BSResource70 + loginContext.SubjectDTO.FullName + BSResource.BSResource71 + workgroupId
						);
			}
				return null;
			}
			else
            return (WorkgroupDTO)this.GetWorkgroup((RdbTransaction)null, workgroupId).GetDto();
        }
    
        /// <summary>
        /// Returns all descendant workgroups of the given workgroup, recursively.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
        public WorkgroupDTO[] GetWorkgroupDescendents(RdbTransaction transaction, int workgroupId)
        {
            var recursiveDescendents = new List<WorkgroupDTO>();
            var firstDescendents = this.ListWorkgroupsByParentWorkgroupID(transaction, workgroupId);
            recursiveDescendents.AddRange(firstDescendents);
            foreach (var descendent in firstDescendents)
            {
                recursiveDescendents.AddRange(this.GetWorkgroupDescendents(transaction, descendent.ObjectId));
            }
            return recursiveDescendents.ToArray();
        }

        public WorkgroupDTO[] GetWorkgroupDescendents(LoginContext loginContext, int workgroupId)
        {
            return this.GetWorkgroupDescendents((RdbTransaction)null, workgroupId);
        }

		/// <summary>
		/// Returns the array of ancestor workgroup DTOs given it's descendent's workgroup id
		/// </summary>
		public WorkgroupDTO[] GetWorkgroupAncestors(LoginContext loginContext, int workgroupId, bool includeRoot)
		{
			Workgroup current = this.GetWorkgroup((RdbTransaction)null, workgroupId);
			var workgroupDtos = new List<WorkgroupDTO> { (WorkgroupDTO)current.GetDto() };

			while (current.ParentWorkgroupId > 0)
			{
				if (!includeRoot && current.ParentWorkgroupId == Workgroups.ROOT_WORKGROUP_ID)
				{
					break;
				}
				current = this.GetWorkgroup((RdbTransaction)null, current.ParentWorkgroupId);
				workgroupDtos.Insert(0, (WorkgroupDTO)current.GetDto());
			}
            return workgroupDtos.ToArray();
		}

		/// <summary>
		/// Return the Workgroup by the specified workgroupName.
		/// </summary>
		/// <param name="loginContext"></param>
		/// <param name="workgroupName"></param>
		/// <returns></returns>
		public WorkgroupDTO GetWorkgroupByName(LoginContext loginContext, string workgroupName)
		{
			Workgroup wgroup = this.GetWorkgroupByName((RdbTransaction)null, workgroupName);
			if (wgroup == null)
				return null;
			return (WorkgroupDTO)wgroup.GetDto();
		}

        /// <summary>
        /// Return the child taskgroup by the specified workgroupName.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupName"></param>
        /// <returns></returns>
        public WorkgroupDTO GetChildTaskgroupByName(LoginContext loginContext, int workgroupId, string workgroupName)
        {
            var workgroup = this.GetChildTaskgroupByName((RdbTransaction)null, workgroupId, workgroupName);
            if (workgroup == null)
                return null;
            return (WorkgroupDTO)workgroup.GetDto();
        }

        /// <summary>
        /// Check if the given workgroup can be deleted by the logged-in user.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
        public bool CheckIfWorkgroupCanBeDeleted(LoginContext loginContext, int workgroupId)
        {
            return workgroupId != Workgroups.ROOT_WORKGROUP_ID;
        }

        /// <summary>
        /// Return all subjects whose home workgroup is the given workgroup
        /// </summary>
        /// <returns></returns>
        public IList<Subject> GetListOfSubjectsByHomeWorkgroupId(RdbTransaction trans, int workgroupId)
        {
            IList<Subject> subjectList;
            subjectList = this._bsMgr.BusinessObjectManager.GetObjectList<Subject>(trans, "Subject", null, null, "HomeWorkgroupId = " + workgroupId.ToString(), null);
            
            return subjectList;
        }

        /// <summary>
        /// Return all subjects whose home workgroup is the given workgroup
        /// </summary>
        /// <returns></returns>
        public IList<SubjectDTO> GetListOfSubjectsByHomeWorkgroupId(LoginContext loginContext, int workgroupId)
        {
            WorkgroupDTO workgroupDTO = this.GetWorkgroup(loginContext, workgroupId);
            if (!this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) 
                && !this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext) 
                && !this._bsMgr.IsMasterLicenseAdminForWorkgroup(loginContext, workgroupId)
                && !workgroupDTO.IsTaskgroup)
            {
                throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup,
                        BSResource.UnableToGetListOfSubjectByHomeWorkgroupIdDueToPermissionIssue,
                        BSResource.BSResource52 + " = " + loginContext.SubjectId + " " + string.Format(BSResource.WorkgroupId, workgroupId));
            }

            IList<Subject> subjectList = this.GetListOfSubjectsByHomeWorkgroupId((RdbTransaction)null, workgroupId);

            if (subjectList == null)
            {
                return new List<SubjectDTO>();
            }

            return BusinessObjectManager.BusinessObjectsToDtos<SubjectDTO>(subjectList);
        }

        public IList<SubjectDTO> GetListOfSubjectsBySystemRole(LoginContext loginContext, string systemRole)
        {
            if (!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup,
                    BSResource.BSResource52 + loginContext.SubjectId + LicenseResource.IsNotSysadmin, (string)null);
            }

            IList<Subject> subjectList = this._bsMgr.BusinessObjectManager.GetObjectList<Subject>(null, "Subject", null, null, "SystemRole = " + this._bsMgr.RdbManager.AddQuotes(systemRole), null);
            return BusinessObjectManager.BusinessObjectsToDtos<SubjectDTO>(subjectList);
        }

        /// <summary>
        /// Delete a workgroup and all review assigned to this workgroup.
        /// <remarks>This function is also used to drive unit tests.</remarks>
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId">workgroup id</param>
        /// <param name="confirmedDelete">whether the user understand the review and users assigned to this workgroup will be removed</param>
        /// <returns></returns>
        public void DeleteWorkgroup(LoginContext loginContext, int workgroupId, bool confirmedDelete)
        {
            var aWorkgroup = this.GetWorkgroup((RdbTransaction)null, workgroupId);
	        bool isSysAdmin = this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext);

            var workgroupCanBeDeleted = this.CheckIfWorkgroupCanBeDeleted(loginContext, workgroupId);
            if(!workgroupCanBeDeleted) return;

            if (aWorkgroup == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.ObjectNotFound, BSResource.WORKGROUP_NO_LONGER_EXISTS_MESSAGE, string.Format(BSResource.WorkgroupId, workgroupId));
            }

			var subWorkgroups = this.ListWorkgroupsByParentWorkgroupID(null, aWorkgroup.ObjectId);
			if (subWorkgroups.Any())
			{
				throw new TaraUserException(TaraUserExceptionCode.WorkgroupSubWorkgroupNotEmpty, BSResource.WORKGROUP_CANNOT_DELETE_WITH_SUBWORKGROUPS_MESSAGE, string.Format(BSResource.WorkgroupId, workgroupId));
			}

			// If it has any license belonging to this workgroup, don't let the user. If master license belonging to this, then top level sub-license might have workgroup ref.
			if (aWorkgroup.LicenseId > 1)
			{
				var license = this._bsMgr.LicenseFileManager.GetLicenseFileDto(null, aWorkgroup.LicenseId);
				if (license?.WorkgroupId == aWorkgroup.ObjectId)
				{
					throw new TaraUserException(TaraUserExceptionCode.WorkgroupCannotDeleteHasLicense, BSResource.WORKGROUP_CANNOT_DELETE_WORKGROUP_WITH_LICENSE, string.Format(BSResource.WorkgroupId, workgroupId));
                }
            }

            // Do this as user must be at least sysadmin to do this action. Sysadmin is allowed to delete any workgroup including with Users and Reviews
            // If an item is in this workgroup, let the sysadmin check it themselves or use confirmDelete option.
            var subjectsAssignedToWorkgroup = this.GetListOfSubjectsByHomeWorkgroupId(loginContext, workgroupId);
            if(!isSysAdmin && subjectsAssignedToWorkgroup.Count > 0)
                throw new TaraUserException(TaraUserExceptionCode.HomeworkgroupCannotContanUsers, BSResource.WORKGROUP_CANNOT_DELETE_WITH_HOMEWORKGROUP_USER_MESSAGE, string.Format(BSResource.WorkgroupId, workgroupId)); // Have user do actions manually and delete not via API.

            var reviewFilters = new ListReviewDTO
            {
                WorkgroupId = workgroupId,
                IncludeDeletedReviews = true
            };
            var allReviewsWorkgroup = this._bsMgr.ListReviews(loginContext, reviewFilters);
            if (!isSysAdmin && allReviewsWorkgroup.Length > 0)
            {// There are reviews, tell the logged-in user to remove the reviews first.
                if(aWorkgroup.IsTaskgroup)
                    throw new TaraUserException(TaraUserExceptionCode.TaskgroupCannotDeleteHasReview, BSResource.TASKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_MESSAGE, string.Format(BSResource.WorkgroupId, workgroupId));
                else
                    throw new TaraUserException(TaraUserExceptionCode.WorkgroupCannotDeleteHasReview, BSResource.WORKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_MESSAGE, string.Format(BSResource.WorkgroupId, workgroupId));
            }

            if (!isSysAdmin && this._bsMgr.ListReviewMetrics(loginContext, workgroupId).Any())
            {// There are review metrics, tell the logged-in user to remove the review metrics first.
                throw new TaraUserException(TaraUserExceptionCode.ReviewMetricsExists, BSResource.WORKGROUP_CANNOT_DELETE_WITH_CONTAIN_REVIEW_METRICS_MESSAGE, string.Format(BSResource.WorkgroupId, workgroupId));
            }

            if (!this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) && !isSysAdmin && !aWorkgroup.IsTaskgroup)
            {
                throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup, BSResource.BSResource299,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource287 + workgroupId);
            }

            if (loginContext.WorkgroupRole != null)
            {
                if (!isSysAdmin 
                    && !this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId)
                    && !loginContext.WorkgroupRole.Contains("AUTHOR") 
                    && !loginContext.WorkgroupRole.Contains("Admin")
                    && !loginContext.PermissionFlags.Contains("WORKGROUPADMIN") 
                    && !loginContext.PermissionFlags.Contains("AUTHOR")
                    && aWorkgroup.IsTaskgroup)
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnTaskgroup,
                        BSResource.BSResource298, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource287 + workgroupId);
                }
            }
            else
            {
                if (!isSysAdmin
                    && !this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId)
                    && !loginContext.PermissionFlags.Contains("WORKGROUPADMIN")
                           && !loginContext.PermissionFlags.Contains("AUTHOR")
                           && aWorkgroup.IsTaskgroup) // If author in this workgroup then they should be able to see the taskgroup tree.
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnTaskgroup,
                        BSResource.BSResource298, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource287 + workgroupId);
                }
            }

			var groupReviews = new ListReviewDTO {WorkgroupId = workgroupId, ParentReviewId = -1, IsTaskgroup = aWorkgroup.IsTaskgroup};
			var allReviews = this._bsMgr.ListReviews(loginContext, groupReviews);
			if (allReviews.Length > 0)
			{
				if (!isSysAdmin && !this._bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
				{
					throw new TaraUserException(TaraUserExceptionCode.WorkgroupCannotDeleteHasReview, BSResource.BSResource301, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource287 + workgroupId);
                        }
            }

            // If system administrator, and confirmation has not been provided, throw exception.
            if (isSysAdmin && !confirmedDelete)
            {
                if(allReviews.Length > 0)
                {
                    int countWorkgroupMembers = this._bsMgr.ListWorkgroupMembers(loginContext, workgroupId, false).Length;
                    throw new TaraUserException(TaraUserExceptionCode.CantDeleteWithoutConfirmation, BSResource.WORKGROUP_CANNOT_DELETE_WORKGROUP_WITHOUT_CONFIRMATION_TITLE,
                        string.Format(BSResource.WORKGROUP_CANNOT_DELETE_WORKGROUP_WITHOUT_CONFIRMATION, allReviews.Length,
                            countWorkgroupMembers));
                }
            }

            var trans = this._bsMgr.RdbManager.GetTransaction(loginContext);
            try
            {
                aWorkgroup.DeleteFromDb(trans, loginContext, aWorkgroup.ParentWorkgroupId, aWorkgroup.ParentWorkgroupId, false);
                this._bsMgr.RdbManager.CommitTransaction(trans);
            }
            finally
            {
                this._bsMgr.RdbManager.CloseTransaction(trans);
            }

            // If I delete my workgroup membership then
            // Remove the current workgroup from the logincontext.
            if (loginContext.WorkgroupId == aWorkgroup.ObjectId)
            {
                ((LoginContextImpl)loginContext).SetDefaultWorkgroup();
            }
        }

		/// <summary>
		/// Insert or update a WorkgroupMember in the TARA database.
		/// </summary>
		/// <param name="loginContext">login context of the login user</param>
		/// <param name="ddto">this parameter indicates whether the creating object is a workgroup member or not.</param>
		/// <returns>the object id of the workgroup member that was saved.</returns>
		/// <remarks>If errors like "Violation of PRIMARY KEY constraint 'PK_WorkgroupMember'" are still being seen, then
		/// consider changing the code to call 'DeleteWorkgroupMember' if the function (at the end) realized that 
		/// an insert is called for, but the user is already a member of the workgroup.</remarks>
		public int SaveWorkgroupMember(LoginContext loginContext, WorkgroupMemberDTO ddto)
		{
			if (ddto.SubjectId == 0)
			{
				throw new TaraUserException(TaraUserExceptionCode.SubjectNotFound,
						BSResource.BSResource289, 
						BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource290 + ddto.SubjectId
					);
			}

			Workgroup workgroup = this.GetWorkgroup((RdbTransaction)null, ddto.WorkgroupId);
			if (workgroup == null)
			{
				throw new TaraUserException(TaraUserExceptionCode.WorkgroupNotFound, 
						BSResource.BSResource291, 
						BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource292 + ddto.WorkgroupId
					);
			}

			if (!this._bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
			{
		        var workgroupRoleStr = this.GetWorkgroupRoleForSubject(loginContext.SubjectId,  ddto.WorkgroupId);
				if (!this._bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", workgroupRoleStr, "WORKGROUPADMIN"))
				{
					if (!(workgroup.IsTaskgroup))
					{
						throw new TaraUserException(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup,
								BSResource.BSResource293, 
								BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource294 + ddto.SubjectId + BSResource.BSResource295 + ddto.WorkgroupId
							);
					}
				}
			}

			RdbTransaction trans = this._bsMgr.RdbManager.GetTransaction(loginContext);
			try
			{
				int objId = this.SaveWorkgroupMember(trans, workgroup, ddto, loginContext);
				this._bsMgr.RdbManager.CommitTransaction(trans);

				return objId;
			}
			finally
			{
				this._bsMgr.RdbManager.CloseTransaction(trans);
			}
		}

		public void DeleteWorkgroupMemberByOwnerWorkgroupId(RdbTransaction trans, LoginContext loginContext, int workgroupId)
		{
			bool newTransaction = trans == null;
			try
			{
				if (newTransaction)
					trans = this._rdbMgr.GetTransaction(loginContext);

				StringBuilder sql = new StringBuilder();
				sql.Append("DELETE FROM T_").Append("WorkgroupMember")
					.Append(" WHERE ").Append("WorkgroupId").Append(" =").Append(workgroupId);

				this._rdbMgr.UpdateRows(trans, sql.ToString());

				if (newTransaction)
					this._rdbMgr.CommitTransaction(trans);
			}
			finally
			{
				if (newTransaction)
					this._rdbMgr.CloseTransaction(trans);
			}
		}

        public WorkgroupDTO[] GetWorkgroupPath(LoginContext loginContext, int workgroupId)
        {
            var workgroupPath = this.GetWorkgroupPath((RdbTransaction)null, workgroupId);
            return BusinessObjectManager.BusinessObjectsToDtos<WorkgroupDTO>(workgroupPath).ToArray();
        }

		/// <summary>
		/// Returns workgroup hierarchy of a given workgroup by ID in BusinessObject form.
		/// </summary>
		public IList<Workgroup> GetWorkgroupPath(RdbTransaction trans, int workgroupId)
		{
			var workgroupList = new System.Collections.Generic.List<Workgroup>();

			int parentWorkgroupId = workgroupId;
			do
			{
				Workgroup workgroup = this.GetWorkgroup(trans, parentWorkgroupId);
				workgroupList.Add(workgroup);
				parentWorkgroupId = workgroup.ParentWorkgroupId;
			} while (parentWorkgroupId != 0);

			return workgroupList;
		}

        /// <summary>
        /// Return whether the given workgroup contains sub workgroup or not.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
		public bool IsContainSubWorkgroup(LoginContext loginContext, int workgroupId)
		{
			var allWorkgroups = this.ListAllWorkgroups(loginContext);
			return allWorkgroups.Any(workgroupDto => workgroupDto.ParentWorkgroupId == workgroupId);
		}

		/// <summary>
		/// Return the Workgroup Member by the specified Subject ID and Workgroup ID.
		/// </summary>
		/// <param name="trans"></param>
		/// <param name="subjectId"></param>
		/// <param name="workgroupId"></param>
		/// <returns></returns>
		public virtual WorkgroupMember GetWorkgroupMember(RdbTransaction trans, int subjectId, int workgroupId)
		{
			string where = "SubjectId=" + subjectId + " AND workgroupid=" + workgroupId;
            return (WorkgroupMember)(this._bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(WorkgroupMember), where));
		}

		/// <summary>
		/// Return the Workgroup by the specified workgroupName.
		/// </summary>
		/// <param name="trans"></param>
		/// <param name="workgroupName"></param>
		/// <returns></returns>
		public Workgroup GetWorkgroupByName(RdbTransaction trans, string workgroupName)
		{
			string where = "workgroupname=" + this._bsMgr.RdbManager.AddQuotes(workgroupName);
            return (Workgroup)(this._bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(Workgroup), where));
		}

        /// <summary>
        /// Return the child taskgroup by the specified workgroupName.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="workgroupName"></param>
        /// <returns></returns>
        private Workgroup GetChildTaskgroupByName(RdbTransaction trans, int workgroupId, string workgroupName)
        {
            string sql = "WorkgroupName = " + this._bsMgr.RdbManager.AddQuotes(workgroupName) + " ";
            sql += " AND ParentWorkgroupId = " + workgroupId + " ";
            sql += " AND IsTaskgroup = 1 ";
            return (Workgroup)(this._bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(Workgroup), sql));
        }

		public virtual Workgroup GetWorkgroup(RdbTransaction trans, int workgroupid)
		{
            return (Workgroup)(this._bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(Workgroup), workgroupid));
		}

		/// <summary>
		/// Persists a given WorkgroupMember into the Tara database.
		/// </summary>
		/// <param name="trans">Object that represents the transaction with the database.</param>
		/// <param name="workgroup">Workgroup to be persisted.</param>
		/// <param name="ddto">WorkgroupMember to be persisted.</param>
		/// <returns>Object id of the persisted WorkgroupMember.</returns>
        /// <remarks>If errors like "Violation of PRIMARY KEY constraint 'PK_WorkgroupMember'" are still being seen, then
        /// consider changing the code to call 'DeleteWorkgroupMember' if the function (at the end) realized that 
        /// an insert is called for, but the user is already a member of the workgroup.</remarks>
        public virtual int SaveWorkgroupMember(RdbTransaction trans, Workgroup workgroup, 
            WorkgroupMemberDTO ddto, LoginContext loginContext)
		{
			log.Debug("Syncing workgroup member " + ddto.ObjectId);

			Subject subject = this._bsMgr.UserManager.GetSubject(trans, ddto.SubjectId, false);
            Workgroup homeWorkgroup = this.GetWorkgroup(trans, subject.HomeWorkgroupId);

            WorkgroupMember member;
            if (!workgroup.IsTaskgroup)
            {
                //Check license for Named User limitation
                LicenseFileDTO licenseFile = _bsMgr.LicenseFileManager.GetLicenseFileDto(trans, homeWorkgroup.LicenseId);
                if (licenseFile.SelleTraLicenseType == "Named")
                {
                    this._bsMgr.LicenseFileManager.CheckCanUserConsumeLicense(trans, homeWorkgroup.LicenseId, 
                        ddto.SubjectId, ddto.WorkgroupRole);
                }
                if (licenseFile.PleaseComposeLicenseType == "Named")
                {
                    this._bsMgr.LicenseFileManager.CheckCanUserConsumeLicense(trans, homeWorkgroup.LicenseId, 
                        ddto.SubjectId, ddto.ComposeRole);
                }
            }

            if (ddto.ObjectId == 0)
            {
                if (this._bsMgr.IsSubscriptionMode())
                {
                    // subscription should only allow a user from one master-license to be added to a workgroup with another master-license.
                    LicenseFileDTO subjectLicense = _bsMgr.LicenseFileManager.GetMasterLicenseFileDtoOrTopLevelSublicenseFileDtoForSublicense(null, homeWorkgroup.LicenseId);
                    LicenseFileDTO workgroupLicense = _bsMgr.LicenseFileManager.GetMasterLicenseFileDtoOrTopLevelSublicenseFileDtoForSublicense(null, workgroup.LicenseId);

                    if (subjectLicense.ObjectId != workgroupLicense.ObjectId)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.ObjectIdDidNotMatchWorkgroup,
                            BSResource.CannotAddUserToOutsideWorkgroup, String.Format("Subject Master License: {0}, Workgroup Master License: {1}", subjectLicense.ObjectId, workgroupLicense.ObjectId));
                    }
                }
                
                // New workgroup member.
                member = (WorkgroupMember)(this._bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(WorkgroupMember)));
                member.WorkgroupId = ddto.WorkgroupId;
                member.SubjectId = ddto.SubjectId;
            }
            else
            {// Updating existing workgroup member.
                member = this.GetWorkgroupMember(trans, ddto.ObjectId);
                if (member == null || member.WorkgroupId != workgroup.ObjectId)
                {
                    throw new TaraUserException(TaraUserExceptionCode.ObjectIdDidNotMatchWorkgroup,
                        BSResource.BSResource293, String.Format("Workgroup Member: {0}, Workgroup: {1}", ddto.ObjectId, workgroup.ObjectId));
                }
                if (member.WorkgroupRole != ddto.WorkgroupRole)
                {
                    // Has role changed, if no longer have CREATEREVIEW right then complete any MRV.
                    if(!this._bsMgr.AuthorizationManager.HasRequiredPermission("Workgroup", ddto.WorkgroupRole, "CREATEREVIEW"))
                    {
                        this._bsMgr.ReviewManager.CompleteAllReviewsForUser(trans, subject, member.WorkgroupId, loginContext);
                    }
                }
            }
            member.WorkgroupRole = ddto.WorkgroupRole;
            member.ComposeRole = ddto.ComposeRole;
			member.UpdateInDb(trans);

            // Taskgroups are mapped to the Master license of its parent, so taskgroups are excluded here.
            if (!workgroup.IsTaskgroup)
            {
                _bsMgr.LicenseFileManager.CheckHasLicenseCountExceeded(trans, homeWorkgroup.LicenseId);
            }

            return member.ObjectId;
		}

		private bool HasSubjectExtSourceChanged(SubjectExtSourceDTO extSourceFromDB, SubjectExtSourceDTO givenSubjectExtSourceDto)
		{
			if (extSourceFromDB.Active != givenSubjectExtSourceDto.Active) return true;
			if (extSourceFromDB.ExtRef != givenSubjectExtSourceDto.ExtRef) return true;
			if (extSourceFromDB.SubjectRef != givenSubjectExtSourceDto.SubjectRef) return true;

			return false;
		}
        #endregion
	}
}
