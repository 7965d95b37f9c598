/*
 * Reads, creates, updates and deletes distribution lists and their entries, checking the caller's
 * rights through the BSManager passed to the constructor. Each public method that takes a
 * LoginContext checks access first and throws TaraUserException when it fails; only then does it
 * load records through the DataStore or BusinessObjectManager and turn them into DTOs. A list
 * owned by a workgroup has OwnerSubjectId 0, and a list owned by one subject carries that
 * subject's id. The overloads that take an RdbTransaction run no rights check and pass the
 * transaction through to the data layer. The two bulk deletes by workgroup must run entries first,
 * then lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Business operations for managing distribution lists. 
    /// This class should only be instantiated by BSManager.
    /// </summary>
    public class DistListManager
    {
        /// <summary>
        /// Source of the workgroup, rights, configuration and DataStore services used by every
        /// method; it is set once in the constructor.
        /// </summary>
        private BSManager _bsMgr;
        /// <summary>
        /// Used for quoting the title in the duplicate check and for running the raw DELETE
        /// statements.
        /// </summary>
        private Rdb.RdbManager _rdbMgr;
        /// <summary>
        /// Cached from BSManager.BusinessObjectManager when the object is built, so a later change
        /// to that BSManager property does not reach this field; some methods read the property
        /// directly instead.
        /// </summary>
        private BusinessObjects.BusinessObjectManager _businessObjectMgr;

        /// <summary>
        /// Creates a new DistListManager on behalf of BSManager
        /// </summary>
        /// <param name="bsMgr">BSManager</param>
        public DistListManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
            _rdbMgr = _bsMgr.RdbManager;
            _businessObjectMgr = _bsMgr.BusinessObjectManager;
        }

        /// <summary>
        /// Returns only the lists that the caller owns in the given workgroup. Access needs
        /// workgroup membership, workgroup admin rights or sysadmin rights, and in addition
        /// subjectId must be the caller's own id.
        /// </summary>
        public DistListDTO[] ListDistLists(LoginContext loginContext, int workgroupId, int subjectId)
        {
            // The three tests are joined with AND on their negations, so the call is refused only
            // when the caller is neither a member, nor a workgroup admin, nor a sysadmin.
            if (!_bsMgr.WorkgroupManager.SubjectInWorkgroup(null, loginContext.SubjectId, workgroupId)	&&
                !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) &&
                !_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.LackingWorkgroupMembership, BSResource.BSResource126,
                    BSResource.BSResource70 + loginContext.SubjectId + BSResource.BSResource127 + workgroupId);
            }

            // Even a sysadmin cannot list another subject's private lists here, because this check
            // does not look at admin rights.
            if (subjectId != loginContext.SubjectId)
            {
                throw new TaraUserException(TaraUserExceptionCode.NotCurrentSubject, BSResource.BSResource128,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource129 + subjectId);
            }

            // The cast to RdbTransaction picks the data overload over the LoginContext overload,
            // since a bare null would fit both.
            IList<DistList> redList = ListDistLists((RdbTransaction)null, workgroupId, subjectId);

            return BusinessObjectManager.BusinessObjectsToDtos<DistListDTO>(redList).ToArray();
        }

        /// <summary>
        /// List all distlists of the mentioned workgroup owned by the mentioned subject
        /// </summary>
        /// <param name="trans">connection to database</param>
        /// <param name="workgroupId">Workgroup Object ID</param>
        /// <param name="subjectId">Subject Object ID</param>
        /// <returns></returns>
        public IList<DistList> ListDistLists(RdbTransaction trans, int workgroupId, int subjectId)
        {
            // Matches the owner subject and the owner workgroup together, so a list owned by the
            // same subject in another workgroup is left out.
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(trans, "DistList", "OwnerSubjectId=" + subjectId + " AND OwnerWorkgroupId=" + workgroupId);
            return _businessObjectMgr.RecordListToObjectList<DistList>(records);
        }

        /// <summary>
        /// List the distlists owned by the workgroup itself
        /// </summary>
        public DistListDTO[] ListDistLists(LoginContext loginContext, int workgroupId)
        {
            // The same membership, admin or sysadmin test as the other listing methods; there is
            // no owner check, because workgroup-owned lists belong to no subject.
            if (!_bsMgr.WorkgroupManager.SubjectInWorkgroup(null, loginContext.SubjectId, workgroupId) &&
                !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) &&
                !_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.LackingWorkgroupMembership, BSResource.BSResource126,
                    BSResource.BSResource70 + loginContext.SubjectId + BSResource.BSResource127 + workgroupId);
            }

            IList<DistList> redList = ListDistLists(workgroupId);

            return BusinessObjectManager.BusinessObjectsToDtos<DistListDTO>(redList).ToArray();
        }

        /// <summary>
        /// List all distlists of the mentioned workgroup owned the workgroup itself
        /// </summary>
        /// <param name="workgroupId">Workgroup Object ID</param>
        public IList<DistList> ListDistLists(int workgroupId)
        {
            // OwnerSubjectId=0 marks lists owned by the workgroup itself, so lists private to any
            // subject are left out; no transaction is passed.
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(null, "DistList", "OwnerWorkgroupId=" + workgroupId + " AND OwnerSubjectId=0");
            return _bsMgr.BusinessObjectManager.RecordListToObjectList<DistList>(records);
        }

        /// <summary>
        /// Returns every list in the workgroup, whatever its owner subject, with no rights check;
        /// this differs from the LoginContext overloads, which leave out other subjects' private
        /// lists.
        /// </summary>
        public IList<DistList> ListAllDistLists(RdbTransaction trans, int workgroupId)
        {
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(trans, "DistList", "OwnerWorkgroupId=" + workgroupId);
            return _bsMgr.BusinessObjectManager.RecordListToObjectList<DistList>(records); ;
        }

        /// <summary>
        /// Uses the workgroup stored in the login context.
        /// </summary>
        public DistListDTO[] ListAllDistLists(LoginContext loginContext)
        {
            return ListAllDistLists(loginContext, loginContext.WorkgroupId);
        }

        /// <summary>
        /// Combines the workgroup-owned lists with the caller's own private lists; lists private to
        /// other subjects are not included.
        /// </summary>
        public DistListDTO[] ListAllDistLists(LoginContext loginContext, int workgroupId)
        {
            if (!_bsMgr.WorkgroupManager.SubjectInWorkgroup(null, loginContext.SubjectId, workgroupId) &&
                !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) &&
                !_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.LackingWorkgroupMembership, BSResource.BSResource126,
                    BSResource.BSResource70 + loginContext.SubjectId + BSResource.BSResource127 + workgroupId);
            }

            IList<DistList> redList = ListDistLists(workgroupId);
            IList<DistList> subjectRedList = ListDistLists((RdbTransaction)null, workgroupId, loginContext.SubjectId);

            // Workgroup lists are added first and the caller's lists after them. For example, 2
            // workgroup lists and 3 private ones give 5 DTOs in that order. The two queries cannot
            // overlap, since one needs OwnerSubjectId 0 and the other the caller's id.
            IList<DistList> totalRedList = new List<DistList>();

            foreach (DistList red in redList)
            {
                totalRedList.Add(red);
            }

            foreach (DistList subjectRed in subjectRedList)
            {
                totalRedList.Add(subjectRed);
            }

            return BusinessObjectManager.BusinessObjectsToDtos<DistListDTO>(totalRedList).ToArray();
        }

        /// <summary>
        /// List Distribution List Entries
        /// </summary>
        /// <param name="loginContext">Login Context</param>
        /// <param name="refObjectType">Reference object type</param>
        /// <param name="refObjectId">Reference object ID</param>
        /// <param name="workgroupId">workgroupId</param>
        /// <param name="requiredRight">Right to be checked</param>
        /// <returns></returns>
        public DistEntryDTO[] ListDistEntries(LoginContext loginContext, string searchString, ObjectType refObjectType, int refObjectId, int workgroupId, string requiredRight = "")
        {
            // Builds candidate entries from workgroup members that match searchString, not from a
            // stored list, so the results cannot be saved back.
            IList wkGroupMemberProRedList;

            // Only a workgroup admin or a sysadmin takes the path where a workgroupId of zero or
            // less is replaced by -1. Any other caller passes workgroupId through unchanged.
            if (_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) ||
                _bsMgr.IsSysAdmin(loginContext))
            {
                if (workgroupId <= 0)
                    wkGroupMemberProRedList = _bsMgr.WorkgroupManager.ListWorkgroupMembers(loginContext, null, -1, searchString, false, refObjectType, refObjectId, requiredRight);
                else
                    wkGroupMemberProRedList = _bsMgr.WorkgroupManager.ListWorkgroupMembers(loginContext, null, workgroupId, searchString, false, refObjectType, refObjectId, requiredRight);
            }
            else
                wkGroupMemberProRedList = _bsMgr.WorkgroupManager.ListWorkgroupMembers(loginContext, null, workgroupId, searchString, false, refObjectType, refObjectId, requiredRight);

            // A null member list gives null rather than an empty array, so callers must handle
            // both.
            if (wkGroupMemberProRedList == null) return null;

            DistEntryDTO[] rets = new DistEntryDTO[wkGroupMemberProRedList.Count];

            // When refObjectType is WORKGROUP and the id is zero or less, the
            // ParticipantDefaultRole setting is read for object id 1 instead. For example,
            // (WORKGROUP, 0) becomes (WORKGROUP, 1), while (WORKGROUP, 7) is left as it is.
            int objectId = refObjectId;
            if (refObjectType == ObjectType.WORKGROUP && objectId <= 0)
            {
                objectId = 1;
            }
            // The configuration is read once, outside the loop, and its trimmed StringParam1
            // becomes the role of every candidate entry.
            ConfigDTO roleConfig = _bsMgr.GetConfiguration(loginContext, refObjectType, objectId, "ParticipantDefaultRole");

            for (int i = 0; i < wkGroupMemberProRedList.Count; i++)
            {
                // The untyped IList is cast item by item, so an element that is not a
                // WorkgroupMember throws InvalidCastException.
                WorkgroupMember wgp = (WorkgroupMember)wkGroupMemberProRedList[i];

                rets[i] = new DistEntryDTO();
                rets[i].Role = roleConfig.StringParam1.Trim();
                rets[i].SubjectId = wgp.SubjectId;
                rets[i].DistListId = -1; // disable save
                rets[i].SubjectDTO = (SubjectDTO)wgp.Subject.GetDto();
            }
            return rets;
        }

        /// <summary>
        /// List Distribution List Entries
        /// </summary>
        /// <param name="loginContext">Login Context</param>
        /// <param name="distListId">the mentioned distlist Id, if it's Any,NoEmail of Manager return candidate users</param>
        /// <param name="refObjectType">Reference object type</param>
        /// <param name="refObjectId">Reference object ID</param>
        /// <param name="showInactiveUsers">ShowInactiveUsers</param>
        /// <param name="workgroupId">workgroupId</param>
        /// <param name="requiredRight">Right to be checked</param>
        /// <returns></returns>
        public DistEntryDTO[] ListDistEntries(LoginContext loginContext, int distListId, ObjectType refObjectType, int refObjectId, bool showInactiveUsers, int workgroupId, string requiredRight = "")
        {
            // Three ids stand for built-in candidate sources rather than stored lists. For any of
            // them the else branch returns workgroup members; any other id is treated as a real
            // stored list.
            if (distListId != DistLists.DISTLIST_ID_EVERYONE && distListId != DistLists.DISTLIST_ID_FINDUSER && distListId != DistLists.DISTLIST_ID_DISTLIST)
            {
                // Load the distribution list; GetDistList checks the subject is in its workgroup and owns it
                GetDistList(loginContext, distListId);

                // The real entries come from BusinessObjectManager, filtered by showInactiveUsers
                // and by the reference object and right. The rights check was already done by the
                // GetDistList call above, whose DTO result is not used.
                IList<DistEntry> redList = _businessObjectMgr.ListDistEntries(loginContext, null, distListId, showInactiveUsers, refObjectType, refObjectId, requiredRight);
                return BusinessObjectManager.BusinessObjectsToDtos<DistEntryDTO>(redList).ToArray();
            }
            else
            {
                // The candidate path checks the rights on the workgroupId argument, because there
                // is no stored list whose workgroup could be checked.
                if (!_bsMgr.WorkgroupManager.SubjectInWorkgroup(null, loginContext.SubjectId, workgroupId) &&
                    !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) &&
                    !_bsMgr.IsSysAdmin(loginContext))
                {
                    throw new TaraUserException(TaraUserExceptionCode.LackingWorkgroupMembership, BSResource.BSResource130,
                        BSResource.BSResource70 + loginContext.SubjectId + BSResource.BSResource131 + distListId);
                }

                // This path reads members with their external source and does not filter by any
                // search string; the false argument matches the one passed in the search overload.
                IList<WorkgroupMember> wkGroupMemberProRedList = _bsMgr.WorkgroupManager.ListWorkgroupMembersWithExtSource(loginContext, null, workgroupId, false,
                                                                                       refObjectType, refObjectId, requiredRight);

                if (wkGroupMemberProRedList == null) return null;

                DistEntryDTO[] rets = new DistEntryDTO[wkGroupMemberProRedList.Count];
                // Unlike the search overload, refObjectId is passed unchanged here, so a WORKGROUP
                // reference with id 0 reads the configuration of object 0.
                ConfigDTO roleConfig = _bsMgr.GetConfiguration(loginContext, refObjectType, refObjectId, "ParticipantDefaultRole");

                for (int i = 0; i < wkGroupMemberProRedList.Count; i++)
                {
                    WorkgroupMember wgp = wkGroupMemberProRedList[i];

                    rets[i] = new DistEntryDTO();
                    rets[i].Role = roleConfig.StringParam1.Trim();
                    rets[i].SubjectId = wgp.SubjectId;
                    rets[i].DistListId = -1; // disable save
                    rets[i].SubjectDTO = (SubjectDTO)wgp.Subject.GetDto();
                }
                return rets;
            }
        }

        /// <summary>
        /// List distribution list entries for the mentioned subject from the mentioned workgroup
        /// </summary>
        /// <param name="trans">connection to database</param>
        /// <param name="workgroupId">Workgroup Object ID</param>
        /// <param name="subjectId">subject object ID</param>
        /// <returns></returns>
        public IList<DistEntry> ListDistEntriesBySubject(RdbTransaction trans, int workgroupId, int subjectId)
        {
            // Builds a join condition: an entry row (alias de) links to its list row (alias dl) by
            // DistListId = ObjectId. Rows are kept when the list belongs to the workgroup and the
            // entry names the subject.
            StringBuilder sb = new StringBuilder();
            sb.Append("dl.").Append("OwnerWorkgroupId").Append("=").Append(workgroupId)
              .Append(" AND de.").Append("DistListId").Append("=dl.").Append("ObjectId")
              .Append(" AND de.").Append("SubjectId").Append("=").Append(subjectId);
            // The alias and the T_DistList table are passed as separate arguments and are combined
            // with the condition by the DataStore; no rights check runs here.
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(trans, "DistEntry", "de", "T_DistList dl", sb.ToString(), null);
            return _businessObjectMgr.RecordListToObjectList<DistEntry>(records);
        }

        /// <summary>
        /// Get the Distribution List with the mentioned ID
        /// </summary>
        /// <param name="trans">the connection to database</param>
        /// <param name="distlistid">Object ID</param>
        public DistList GetDistList(RdbTransaction trans, int distlistid)
        {
            // No rights check is made; the LoginContext overload adds it.
            return (DistList)_bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(DistList), distlistid);
        }

        /// <summary>
        /// Get the Distribution List with the mentioned ID
        /// </summary>
        /// <param name="loginContext">login user</param>
        /// <param name="distlistid">Object ID</param>
        public DistListDTO GetDistList(LoginContext loginContext, int distlistid)
        {
            // The list is loaded before any check, because the rights check needs the list's
            // owning workgroup.
            DistList distList = GetDistList((RdbTransaction)null, distlistid);

            if (!_bsMgr.WorkgroupManager.SubjectInWorkgroup(null, loginContext.SubjectId, distList.OwnerWorkgroupId) &&
                !_bsMgr.IsWorkgroupAdmin(loginContext, distList.OwnerWorkgroupId) &&
                !_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.LackingWorkgroupMembership, BSResource.BSResource130,
                    BSResource.BSResource70 + loginContext.SubjectId + BSResource.BSResource131 + distlistid);
            }

            // OwnerSubjectId 0 means the list is owned by the workgroup and any member may read
            // it. A nonzero owner must be the caller, and admin rights do not bypass this.
            if (distList.OwnerSubjectId != 0
                && distList.OwnerSubjectId != loginContext.SubjectId)
            {
                throw new TaraUserException(TaraUserExceptionCode.NotCurrentSubject, BSResource.BSResource132,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource129 + distList.OwnerSubjectId);
            }

            return (DistListDTO)distList.GetDto();

        }

        /// <summary>
        /// Save DistributionList
        /// </summary>
        /// <param name="loginContext">The loginContext represent who invoke this function</param>
        /// <param name="dto">DistributionList DTO</param>
        /// <returns>ObjectId of the DistributionList that is updated or created</returns>
        public int SaveDistList(LoginContext loginContext, DistListDTO dto)
        {
            // The role is looked up in the workgroup named by the DTO, so the first rights check
            // applies to the target workgroup of the save.
            String roleOfSubject = _bsMgr.GetWorkgroupRoleForSubject(loginContext, loginContext.SubjectId, dto.OwnerWorkgroupId);

            // A caller passes as sysadmin, as workgroup admin, or when their workgroup role has
            // the CREATEREVIEW or DELEGATOR permission; the error text names only CREATEREVIEW.
            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, dto.OwnerWorkgroupId)
            && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "CREATEREVIEW")
            && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "DELEGATOR"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NotWorkgroupAdmin, BSResource.BSResource133,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource134 +
                    "CREATEREVIEW");
            }

            // Check existing DistributionList(Title) inside the same workgroup
            StringBuilder whereclause = new StringBuilder();
            // Titles must be unique for each pair of owner workgroup and owner subject. The
            // ObjectId <> clause keeps the list being updated from matching itself. For example,
            // renaming list 12 to a title held only by list 12 finds no rows, while the same title
            // on list 15 of the same owner finds one.
            whereclause.Append("OwnerWorkgroupId")
                .Append("=").Append(dto.OwnerWorkgroupId)
                .Append(" AND ")
                .Append("OwnerSubjectId")
                .Append("=").Append(dto.OwnerSubjectId)
                .Append(" AND ")
                .Append("Title")
                .Append("=").Append(_rdbMgr.AddQuotes(dto.Title))
                .Append(" AND ")
                .Append("ObjectId")
                .Append("<>").Append(dto.ObjectId);
            IList<DataRecord> redlist = _bsMgr.DataStore.GetRecordList(null, "DistList", whereclause.ToString());

            if (redlist.Count > 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.DuplicatedEntryKey, BSResource.BSResource135, null);
            }


            DistList distList;

            // An ObjectId of 0 means a new list; any other value loads the stored list.
            if (dto.ObjectId == 0)
            {
                distList = (DistList)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(DistList));
            }
            else
            {
                distList = (DistList)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(DistList), dto.ObjectId);

                // The second check uses the stored list's current workgroup. Moving a list to
                // another workgroup therefore needs rights in both the old and the new one.
                String storedRole = _bsMgr.GetWorkgroupRoleForSubject(loginContext, loginContext.SubjectId, distList.OwnerWorkgroupId);

                if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, distList.OwnerWorkgroupId)
                && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", storedRole, "CREATEREVIEW")
                && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", storedRole, "DELEGATOR"))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NotWorkgroupAdmin, BSResource.BSResource133,
                        BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource134 +
                        "CREATEREVIEW");
                }
            }

            // Ownership and title are copied from the DTO for new and existing lists alike, so the
            // caller controls OwnerSubjectId and can set 0 to make the list owned by the
            // workgroup.
            distList.OwnerWorkgroupId = dto.OwnerWorkgroupId;
            distList.OwnerSubjectId = dto.OwnerSubjectId;
            distList.Title = dto.Title;

            distList.UpdateInDb();

            // The id is read after UpdateInDb, so a new list returns whatever id the save leaves
            // on the object.
            return distList.ObjectId;
        }


        /// <summary>
        /// Creates or updates each given entry in the list. The rights check runs against the
        /// list's owning workgroup before any entry is touched.
        /// </summary>
        public void SaveDistListEntries(LoginContext loginContext, int distListId, DistEntryDTO[] dedto)
        {
            // The list is loaded only to find its workgroup for the rights check.
            DistList distList = (DistList)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(DistList), distListId);

            String roleOfSubject = _bsMgr.GetWorkgroupRoleForSubject(loginContext, loginContext.SubjectId, distList.OwnerWorkgroupId);

            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, distList.OwnerWorkgroupId)
           && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "CREATEREVIEW")
           && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "DELEGATOR"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NotWorkgroupAdmin, BSResource.BSResource136,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource134 + "CREATEREVIEW");
            }

            //
            // Save DistributionList Matrix
            //
            if (dedto != null)
            {
                // Each entry is written before the next one is handled, so a rights error on a
                // later entry comes after earlier entries have already been saved. A null array
                // saves nothing, but the rights check has still run.
                foreach (DistEntryDTO le in dedto)
                {
                    // This writes the target list id into the caller's DTO as well, and that value
                    // is later copied to the stored entry.
                    le.DistListId = distListId;
                    DistEntry distEntry;

                    if (le.ObjectId == 0)
                    {
                        distEntry = (DistEntry)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(DistEntry));
                    }
                    else
                    {
                        distEntry = (DistEntry)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(DistEntry),
                                                                                             le.ObjectId);
                        // An existing entry is refused only when it belongs to a different list
                        // and that list's workgroup differs from this list's workgroup. An entry
                        // from another list in the same workgroup is accepted and ends up moved
                        // here.
                        if (distEntry.DistListId != distListId &&
                            ((DistList)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(DistList), distEntry.DistListId)).OwnerWorkgroupId != distList.OwnerWorkgroupId)
                        {
                            throw new TaraUserException(TaraUserExceptionCode.NotWorkgroupAdmin, BSResource.BSResource136,
                                BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource134 + "CREATEREVIEW");
                        }
                    }
                    distEntry.DistListId = le.DistListId;
                    distEntry.SubjectId = le.SubjectId;
                    distEntry.Role = le.Role;
                    distEntry.ManagerDelegator = le.ManagerDelegator;
                    distEntry.UpdateInDb();
                }
            }
        }

        /// <summary>
        /// Delete the mentioned distributionList entry
        /// </summary>
        /// <param name="loginContext">login context for which 
        /// securitychecks and notification are made.
        /// </param>        
        /// <param name="objectid">unique Id</param>
        public void DeleteDistListEntry(LoginContext loginContext, int objectid)
        {
            // The entry is loaded first so that its list, and through it the owning workgroup, can
            // be found for the rights check.
            DistEntry distentry = (DistEntry)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(DistEntry), objectid);
            DistList distList = (DistList)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(DistList), distentry.DistListId);

            String roleOfSubject = _bsMgr.GetWorkgroupRoleForSubject(loginContext, loginContext.SubjectId, distList.OwnerWorkgroupId);

            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, distList.OwnerWorkgroupId)
           && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "CREATEREVIEW")
           && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "DELEGATOR"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NotWorkgroupAdmin, BSResource.BSResource137,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource134 + "CREATEREVIEW");
            }

            // Deletion goes through the business object with the login context and no transaction.
            distentry.DeleteFromDb(null, loginContext);
        }
        /// <summary>
        /// Delete the mentioned distributionList entry
        /// </summary>
        /// <param name="trans">connection to database</param>
        /// <param name="ownerWorkgroupId">ownerWorkgroupId</param>
        public void DeleteDistListEntryByOwnerWorkgroupId(RdbTransaction trans, int ownerWorkgroupId)
        {
            // Builds one DELETE that removes every entry whose list belongs to the workgroup,
            // through a subquery on T_DistList. It must run before
            // DeleteDistListByOwnerWorkgroupId; otherwise the subquery finds no lists and the
            // entries are left behind.
            StringBuilder sb = new StringBuilder();
            sb.Append("DELETE FROM T_").Append("DistEntry").Append(" WHERE ").Append("DistListId").Append(" in (SELECT ").Append("ObjectId").Append(" FROM T_")
                .Append("DistList").Append(" WHERE ").Append("OwnerWorkgroupId").Append(" =").Append(ownerWorkgroupId).Append(" )");
            _rdbMgr.UpdateRows(trans, sb.ToString());
        }

        /// <summary>
        /// Delete the mentioned distribution list
        /// </summary>
        /// <param name="trans">connection to database</param>
        /// <param name="ownerWorkgroupId">ownerWorkgroupId</param>
        public void DeleteDistListByOwnerWorkgroupId(RdbTransaction trans, int ownerWorkgroupId)
        {
            // Removes every list of the workgroup, both workgroup-owned and private, with no
            // rights check; it uses the caller's transaction so it can be combined with the entry
            // delete.
            StringBuilder sb = new StringBuilder();
            sb.Append("DELETE FROM T_").Append("DistList").Append(" WHERE ").Append("OwnerWorkgroupId").Append(" =").Append(ownerWorkgroupId);
            _rdbMgr.UpdateRows(trans, sb.ToString());
        }


        /// <summary>
        /// Delete the mentioned distribution list
        /// </summary>
        public void DeleteDistList(LoginContext loginContext, int objectid)
        {
            // The list is loaded to get its owning workgroup, on which the same four-way rights
            // test as in the save methods is run.
            DistList distList = (DistList)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(DistList), objectid);

            String roleOfSubject = _bsMgr.GetWorkgroupRoleForSubject(loginContext, loginContext.SubjectId, distList.OwnerWorkgroupId);

            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, distList.OwnerWorkgroupId)
           && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "CREATEREVIEW")
           && !_bsMgr.HasRequiredPermission(loginContext, "Workgroup", roleOfSubject, "DELEGATOR"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NotWorkgroupAdmin, BSResource.BSResource137,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource134 + "CREATEREVIEW");
            }

            // Only this list object's DeleteFromDb is called; this method does not delete the
            // entries itself.
            distList.DeleteFromDb(null, loginContext);
        }

    }
}
