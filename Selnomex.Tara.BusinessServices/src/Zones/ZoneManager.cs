/*
 * Manages edit zones, which are paragraph ranges in documents that support collaborative editing,
 * within reviews. It decides whether a subject may see or act on zones, works out a permission set
 * for each paragraph, and reads, saves, checks out, completes and deletes zones together with
 * their roles, versions and stored files. Public methods take a transaction from
 * RdbManager.GetDisposableRdbTransaction, passing the caller's transaction, and commit only when
 * they write; protected and private helpers reuse the transaction they are given. Paragraph ranges
 * come from a word document map cached by DocumentCacheManager per review, document and
 * modification count. Apart from the data and file-store access set by the constructor, every
 * collaborator is a settable property and must be assigned before any call that uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.Permissions;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using SharedUtils = Selnomex.Tara.Shared.SharedUtils;
using PermissionSet = Selnomex.Tara.Shared.PermissionSet;

namespace Selnomex.Tara.BusinessServices.Zones
{
    /// <summary>
    /// Keeps no state of its own beyond the injected collaborators, so each call depends only on
    /// its arguments and what the collaborators return.
    /// </summary>
    public class ZoneManager : IZoneManager
    {
        /// <summary>
        /// Used only when a version's stored file is deleted, so the file store is never touched
        /// for any other operation.
        /// </summary>
        private readonly ZoneFileStoreAccess _zoneFileStoreAccess;
        /// <summary>
        /// The constructor sets this, and it stays publicly settable. Every read and write of zone,
        /// role and version rows goes through it.
        /// </summary>
        public IZoneDataAccess ZoneDataAccess { get; set; }
        public RdbManager RdbManager { get; set; }
        public IQueueManager QueueManager { get; set; }
        public IUserManager UserManager { get; set; }
        public ISettingsManager SettingsManager { get; set; }
        public IReviewManager ReviewManager { get; set; }
        public IParticipantManager ParticipantManager { get; set; }
        public IRenderManager RenderManager { get; set; }
        public IAuthorizationManager AuthorizationManager { get; set; }
        public IConfigManager ConfigManager { get; set; }
        public BSInterface.ReviewFlows.Methods ReviewFlowManager { get; set; }
        public IFileFormatManager FileFormatManager { get; set; }
        public IFileStore FileStore { get; set; }
        /// <summary>
        /// Because the member lookup for a simple name finds this property before the using alias,
        /// calls written as PermissionSet.GetReviewRole or PermissionSet.GetReviewZoneRole go to
        /// this cache and not to a static method of the shared type.
        /// </summary>
        public IPermissionSetCache PermissionSet { get; set; }

        /// <summary>
        /// Only these two dependencies are set here. RdbManager, ReviewManager, ParticipantManager
        /// and the other properties stay null until a container or caller assigns them, and most
        /// methods dereference RdbManager first.
        /// </summary>
        public ZoneManager(IZoneDataAccess zoneDataAccess, ZoneFileStoreAccess zoneFileStoreAccess)
        {
            ZoneDataAccess = zoneDataAccess;
            _zoneFileStoreAccess = zoneFileStoreAccess;
        }

        /// <summary>
        /// Returns null when the subject is not a participant of the review, or when the
        /// participant has no review zone role. Otherwise it returns the zone role's set, limited
        /// by the participant's review-role set.
        /// </summary>
        public PermissionSet GetDefaultZonePermissionSet(RdbTransaction currenTransaction, int subjectId, int reviewId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currenTransaction))
            {
                PermissionSet defaultRolePermissionSet = null;

                var participant = ParticipantManager.GetParticipant(transaction, reviewId, subjectId);
                
                // A participant whose ReviewZoneRole is empty or only whitespace gets no default,
                // so the null result falls through to callers.
                if (!string.IsNullOrWhiteSpace(participant?.ReviewZoneRole))
                {
                    defaultRolePermissionSet = PermissionSet.GetReviewZoneRole(participant.ReviewZoneRole);

                    var maxPermissionSet = PermissionSet.GetReviewRole(participant.Role);

                    // RestrictPermissionSet does not intersect flags. If the zone role grants even
                    // one permission the review role lacks, the whole review-role set replaces it.
                    // For example, zone role {Comment, Change} with review role {Comment} gives
                    // {Comment}.
                    defaultRolePermissionSet = RestrictPermissionSet(defaultRolePermissionSet, maxPermissionSet);
                }
                
                return defaultRolePermissionSet;
            }
        }

        /// <summary>
        /// Returns a dictionary of ParagraphId to PermissionSet for each existing paragraph id.
        /// </summary>
        /// <param name="currenTransaction">Current transaction.</param>
        /// <param name="subjectId">Subject of performing paragraphs retrieval.</param>
        /// <param name="reviewId">Review of retrieving paragraphs.</param>
        /// <param name="documentId">Document containing paragraphs to retrieve.</param>
        /// <param name="modificationCount">Document's modification count.</param>
        /// <param name="defaultPermissionSet">Default paragraph permissions of review.</param>
        /// <returns>Returns a dictionary of ParagraphId to PermissionSet for each existing paragraph id.</returns>
        public Dictionary<string, PermissionSet> GetParagraphZonePermissionSets(
            RdbTransaction currenTransaction, int subjectId, int reviewId, int documentId, int modificationCount, PermissionSet defaultPermissionSet)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currenTransaction))
            {
                // Keyed by paragraph id. Later writes replace earlier ones, so where zone ranges
                // overlap, the last zone processed decides a paragraph's entry, and zones without
                // a role for this subject are processed last.
                Dictionary<string, PermissionSet> paragraphIdsAndPermissions = new Dictionary<string, PermissionSet>();

                var document = ReviewManager.GetDocument(transaction, documentId);
                // The document and its format are read first, because a format without
                // collaborative editing ends the method before any zone query.
                var format = FileFormatManager.GetFormat(document.FormatName);

                //non-Word document does not have zone
                if (!format.SupportsCollaborativeEditing)
                {
                    // An empty dictionary, never null, so callers can look up paragraphs without a
                    // null check.
                    return new Dictionary<string, PermissionSet>();
                }

                // Only this subject's role rows, on zones of this document and review, with
                // NotIncludeCompletedEdit set.
                var listEditRolesParams = new ListExtendedEditRoleDTO
                {
                    ReviewId = reviewId,
                    DocumentId = documentId,
                    SubjectId = subjectId,
                    NotIncludeCompletedEdit = true
                };

                var zoneRoles = ZoneDataAccess.ListExtendedEditRoles(transaction, listEditRolesParams);

                // The map is requested from the shared cache for this exact modification count.
                // The factory lambda casts the format's adapter to MSWordAdapter to build the map,
                // so the format must expose that adapter type.
                var wordMap = DocumentCacheManager.Instance.GetDocumentMap(reviewId, documentId,
                                                        modificationCount, () => ((MSWordAdapter)FileFormatManager
                                                            .GetFileFormatAdapter(document.FormatName))
                                                            .CreateWordDocumentMap(reviewId, documentId,
                                                                                   modificationCount));

                var participant = ParticipantManager.GetParticipant(transaction, reviewId, subjectId);
                // The participant's review-role set is both the fallback when no default is given
                // and the ceiling applied to zone-role sets. It is null for non-participants.
                var participantPermissionSet = participant != null ? PermissionSet.GetReviewRole(participant.Role) : null;

                foreach (ExtendedEditRoleDTO zoneRole in zoneRoles)
                {
                    // A null range means the map could not resolve the zone's start or end
                    // paragraphs. That zone then contributes no entries.
                    var paragraphIds = wordMap.GetParagraphInRange(zoneRole.StartParagraphId, zoneRole.EndParagraphId);

                    if (paragraphIds != null)
                    {
                        foreach (var paragraphId in paragraphIds)
                        {
                            var zoneRolePermissionSet = PermissionSet.GetReviewZoneRole(zoneRole.ReviewZoneRole);

                
                            // When the zone role has a set, the result is that set capped by the
                            // participant set, and defaultPermissionSet is ignored. Only zones
                            // without a role for the subject fall back to the default.
                            var permissionSet = GetApplicablePermissionSet(zoneRolePermissionSet, defaultPermissionSet ,participantPermissionSet);
                            // Stored as a ZonePermissionSet carrying the zone's EditDTO, so a
                            // caller can tell which zone governs each paragraph.
                            paragraphIdsAndPermissions[paragraphId] = new ZonePermissionSet(permissionSet, zoneRole.ToEditDto()); // apply
                        }
                    }
                    
                }        

                // Lists every zone of the document that has edit-in-word enabled, whoever it
                // belongs to, so zones where this subject has no role can be found.
                var zoneListParams = new ListEditDTO()
                {
                    ReviewId = reviewId,
                    DocumentId = documentId,
                    IsEditInWordEnabled = true,
                    NotIncludeCompletedEdit = true
                };

                var zones = ZoneDataAccess.ListEdits(transaction, zoneListParams);
                // A zone is hidden when none of the subject's role rows refers to it. For example,
                // with zones 5 and 7 and a role only on zone 5, only zone 7 is hidden. The query
                // is lazy and runs during the loop below.
                var hiddenZones = zones.Where(e => zoneRoles.All(r => r.EditId != e.ObjectId)); 
                
                foreach (var hiddenZone in hiddenZones)
                {
                    var paragraphIds = wordMap.GetParagraphInRange(hiddenZone.StartParagraphId, hiddenZone.EndParagraphId);
                    if (paragraphIds != null)
                    {
                        foreach (var paragraphId in paragraphIds)
                        {
                      
                            // With no zone role, this yields defaultPermissionSet when set,
                            // otherwise the participant's review-role set.
                            var permissionSet = GetApplicablePermissionSet(null, defaultPermissionSet ,participantPermissionSet);
                            // Both inputs can be null, for a non-participant with no default;
                            // those paragraphs are then left out of the result.
                            if (permissionSet != null)
                            {
                                paragraphIdsAndPermissions[paragraphId] = new ZonePermissionSet(permissionSet, hiddenZone);
                            }
                        }
                    }
                }

                return paragraphIdsAndPermissions;
            }
        }

        /// <summary>
        /// Worked cases: no zone role, a default D and participant P give D; no zone role, no
        /// default and P give P; zone role Z with P gives Z, or P if Z has a flag that P lacks; Z
        /// with no participant gives Z unchanged.
        /// </summary>
        private PermissionSet GetApplicablePermissionSet(PermissionSet zoneRolePermissionSet, PermissionSet defaultZoneRolePermissionSet, PermissionSet participantRolePermissionSet)
        {
            // by default, choose the default zone role permissions if it exists; if not, use participant's role permissions
            var result = defaultZoneRolePermissionSet ?? participantRolePermissionSet;

            // if assigned zone role permission set exists, and has lower permissions, 
            // override the default and participant permissions
            return zoneRolePermissionSet != null ? RestrictPermissionSet(zoneRolePermissionSet, participantRolePermissionSet) : result;
        }

        /// <summary>
        /// Returns maxPermissionSet whole when permissionSet holds any of eleven flags that
        /// maxPermissionSet lacks; otherwise returns permissionSet. A null maximum imposes no
        /// limit. permissionSet must be non-null whenever maxPermissionSet is set, since its flags
        /// are read.
        /// </summary>
        private PermissionSet RestrictPermissionSet(PermissionSet permissionSet, PermissionSet maxPermissionSet)
        {
            if (maxPermissionSet == null)
            {
                return permissionSet;
            }

            // Each level tests one flag: "!p || m" is true when permissionSet does not exceed the
            // maximum on that flag, and the nesting continues. The first flag that exceeds it
            // falls to a ": true". The innermost level is true only when WorkgroupAdmin exceeds.
            // Example: Change present in permissionSet but not in maxPermissionSet makes the
            // result true.
            var restrictedPermissionSet =
                    !permissionSet.HasDoReviewPermission || maxPermissionSet.HasDoReviewPermission
                        ? !permissionSet.HasAuthorPermission || maxPermissionSet.HasAuthorPermission
                            ? !permissionSet.HasChangePermission || maxPermissionSet.HasChangePermission
                                  ? !permissionSet.HasCommentPermission || maxPermissionSet.HasCommentPermission
                                        ? !permissionSet.HasContributePermission ||
                                          maxPermissionSet.HasContributePermission
                                              ? !permissionSet.HasCreateReviewPermission ||
                                                maxPermissionSet.HasCreateReviewPermission
                                                    ? !permissionSet.HasDefineEditZonePermission ||
                                                      maxPermissionSet.HasDefineEditZonePermission
                                                        ? !permissionSet.HasDelegatorPermission ||
                                                          maxPermissionSet.HasDelegatorPermission
                                                              ? !permissionSet.HasReplyPermission ||
                                                                maxPermissionSet.HasReplyPermission
                                                                    ? !permissionSet.HasMonitorPermission ||
                                                                      maxPermissionSet.HasMonitorPermission
                                                                        ? permissionSet.HasWorkgroupAdminPermission &&
                                                                          !maxPermissionSet.HasWorkgroupAdminPermission
                                                                        : true
                                                                    : true
                                                              : true
                                                        : true
                                                    : true
                                              : true
                                        : true
                                  : true
                            : true
                        : true;

            return restrictedPermissionSet ? maxPermissionSet : permissionSet;
        }

        /// <summary>
        /// Reports whether any id the caller still holds is missing from the document's current
        /// zone list. Example: current ids {3, 4} against existing {4} gives true. A null list
        /// gives false, and an empty list gives false.
        /// </summary>
        public bool HasDeletedZones(RdbTransaction currentTransaction, int reviewId, int documentId, IEnumerable<int> currentZoneIds)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                bool hasDeletedZone = false;

                var listZonesByDocumentParams = new ListEditDTO
                                                    {
                                                        ReviewId = reviewId,
                                                        DocumentId = documentId,
                                                        NotIncludeCompletedEdit = true
                                                    };

                // Listed with NotIncludeCompletedEdit set, so any zone that this filter leaves out
                // counts as deleted here along with zones that were removed.
                var existingZoneIds = ZoneDataAccess.ListEdits(transaction, listZonesByDocumentParams).Select(
                    zone => zone.ObjectId);

                // Except compares against the lazily projected ids, so the zone query runs here,
                // inside the transaction.
                if (currentZoneIds != null)
                    hasDeletedZone = currentZoneIds.Except(existingZoneIds).Any();

                return hasDeletedZone;
            }
        }
        
        /// <summary>
        /// Applies the review and document gates first, which even monitors cannot bypass. After
        /// that, any single one of these allows showing zones: being a monitor, a review of type
        /// "Template", being a participant, or being a system administrator when the root workgroup
        /// enables EnterAnyReview.
        /// </summary>
        public bool AllowShowZone(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId, bool isMonitor)
        {
            using (var transaction =
                             RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                if (!AllowZoneByReviewAndDocument(transaction, subjectId, reviewId, documentId))
                {
                    return false;
                }

                if (isMonitor)
                {
                    return true;
                }

                // Checks run from cheapest to costliest. The review, participant, subject and
                // configuration are loaded only when an earlier check has not already decided the
                // result.
                var review = ReviewManager.GetReview(transaction, reviewId);
                if (review.ReviewType == "Template")
                {
                    return true;
                }

                var participant = ParticipantManager.GetParticipant(transaction, reviewId, subjectId);
                bool isParticipant = participant != null;

                if (isParticipant)
                {
                    return true;
                }

                var subject = UserManager.GetSubject(transaction, subjectId, false);
                bool isAdmin = AuthorizationManager.IsSysAdmin(subject);
                // The setting is read from the root workgroup, not from the review's own
                // workgroup, so it applies to the whole system.
                bool canEnterAnyReview = ConfigManager.GetConfiguration(transaction, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview").IsIntParam1True;
                if (isAdmin && canEnterAnyReview)
                {
                    return true;
                }

                return false;                
            }
        }

        /// <summary>
        /// Requires the zone-action gates and then, because &amp;&amp; binds tighter than ||,
        /// either review ownership alone or a review of type "Review" in which the subject is a
        /// super contributor.
        /// </summary>
        public bool AllowDoZone(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                if (!AllowZoneActions(transaction, subjectId, reviewId, documentId))
                {
                    return false;
                }

                // Ownership decides before the review is loaded, so an owner passes whatever the
                // review type is.
                return ReviewManager.IsReviewOwner(reviewId, subjectId)
                       || ReviewManager.GetReview(transaction, reviewId).ReviewType == "Review"
                       && IsSuperContributor(transaction, reviewId, subjectId);
            }
        }

        //R13.1 T380 Super contributor has the same rights as the review owner when it comes to zone management and any other action that owner also includes the right to approve zone.
        //Super contributor is a contributor:
        //Has all Contributor rights (“Contribute” permission)
        //Has the right to approve zones (“DefineEditZone” permission)  
        private bool IsSuperContributor(RdbTransaction currentTransaction, int reviewId, int subjectId)
        {
            // Owners are excluded so that this check only describes non-owner participants.
            // AllowDoZone tests ownership separately.
            var isReviewOwner = ReviewManager.IsReviewOwner(reviewId, subjectId);
            if (isReviewOwner) return false;
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
               
                var participant = ParticipantManager.GetParticipant(transaction, reviewId, subjectId);
                var participantPs = participant != null ? PermissionSet.GetReviewRole(participant.Role) : null;
                 // Both flags come from the participant's review-role set. A non-participant, with
                 // a null set, is never a super contributor.
                 return participantPs != null && participantPs.HasContributePermission && participantPs.HasDefineEditZonePermission;
            }

        }

        /// <summary>
        /// Adds three refusals on top of the review and document gates: offline mode, a review that
        /// is a sub-review, and a review whose Status is "T".
        /// </summary>
        public bool AllowZoneActions(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                if (!AllowZoneByReviewAndDocument(transaction, subjectId, reviewId, documentId))
                {
                    return false;
                }

                if (ConfigManager.IsInOfflineMode())
                    return false;

                var review = ReviewManager.GetReview(transaction, reviewId);

                // Any SubReviewParentId other than Reviews.NOT_SUB_REVIEW marks a sub-review, and
                // no zone actions are allowed on one.
                if (review.SubReviewParentId != Reviews.NOT_SUB_REVIEW)
                {
                    return false;
                }
                else if (review.Status == "T")
                {
                    return false;
                }

                return true;
            }
        }
        
        /// <summary>
        /// Four refusals run in order: a review flow without AllowDoZone, a reference-only review
        /// document, a document of type "FB", and a format without collaborative editing. Passing
        /// all four returns true.
        /// </summary>
        public bool AllowZoneByReviewAndDocument(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                //Check the BS flow
                var review = ReviewManager.GetReview(transaction, reviewId);
                // The flow is looked up by the review's ReviewFlow value, so the review must be
                // loaded first.
                var reviewFlow = ReviewFlowManager.GetReviewFlow(review.ReviewFlow);
                if (!reviewFlow.AllowDoZone)
                    return false;

                    //Check whether document is "Reference Only"
                var reviewDocument = ReviewManager.GetReviewDocument(transaction, reviewId, documentId);
                if (reviewDocument.ReferenceOnly)
                    return false;

                //Check whether the document type is FB
                var document = ReviewManager.GetDocument(transaction, documentId);
                if (document.DocumentType == "FB")
                    return false;
                
                //Check whether document format is MsWord
                var format = FileFormatManager.GetFormat(document.FormatName);
                if (!format.SupportsCollaborativeEditing)
                    return false;

              
                return true;
            }
        }

        /// <summary>
        /// Returns null when no row exists. Otherwise it fills in the zone's paragraph ids,
        /// versions (newest first), derived status, roles with display names, current download
        /// holder, the latest uploader's delegatee and the holder's subject DTO.
        /// </summary>
        public EditDTO GetZone(RdbTransaction currentTransaction, int editId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {

                var zone = ZoneDataAccess.GetEdit(transaction, editId);

                if (zone == null)
                    return null;

                // get paragraph ids from zone

                var document = ReviewManager.GetDocument(transaction, zone.DocumentId);
                // The adapter is resolved here and captured by the factory lambda, which only uses
                // it if the map has to be built.
                var fileFormatAdaptor = FileFormatManager.GetFileFormatAdapter(document.FormatName);

                //  Load Wordmap if not already loaded, else get it from a Cache.

                var wordMap = DocumentCacheManager.Instance.GetDocumentMap(zone.ReviewId, zone.DocumentId,
                                                    document.ModificationCount,
                                                    () => ((MSWordAdapter)fileFormatAdaptor).CreateWordDocumentMap(zone.ReviewId, 
                                                            zone.DocumentId, document.ModificationCount));

                // The range is resolved against a map built for the document's current
                // ModificationCount, so the ids match the latest stored content.
                zone.ParagraphIds = wordMap.GetParagraphInRange(
                    zone.StartParagraphId, zone.EndParagraphId).ToList();

                var tempZone = zone;
                // Descending order puts the latest version at index 0. This method, CompleteZone
                // and SaveZoneAsReadOnly all rely on that.
                tempZone.EditVersionDTOs = ListEditVersions(
                    transaction,
                    new ListEditVersionDTO
                        {
                            EditId = editId,
                            Descending = true
                        })?.ToList();

                // The status combines the version list with the stored EditInWordStatus; the
                // display text is then derived from that status.
                zone.ZoneStatus = SharedUtils.GetZoneStatus(
                    zone.EditVersionDTOs?.ToArray(),
                    zone.EditInWordStatus);
                zone.DisplayEditInWordStatus =
                    SharedUtils.GetEditInWordStatusDisplayText(zone.ZoneStatus);

                // Roles are loaded only when the data-access layer did not already return them
                // with the zone; in that case names and the download holder are not recomputed
                // here.
                if (zone.EditRoleDTOs == null)
                {
                    var listEditRoleParams = new ListEditRoleDTO { EditId = editId };
                    var editRoles = ListEditRoles(transaction, listEditRoleParams);
                    if (editRoles != null)
                    {
                        // The first role that is both checked out and a contributor counts as the
                        // download holder. Any other checked-out contributors are ignored.
                        zone.EditInWordDownloadedBy =
                            editRoles.FirstOrDefault(editRole => editRole.CheckOut && editRole.IsContributor);
                        zone.EditRoleDTOs = editRoles.ToList();

                        // All subject names are fetched in one batched call and matched by
                        // ObjectId. A role whose subject is not returned keeps its existing
                        // SubjectName.
                        var subjectIds = editRoles.Select(editRole => editRole.SubjectId).ToArray();
                        var subjects = UserManager.ListSubjectsByIds(subjectIds);
                        editRoles.ForEach(editRole =>
                            {
                                var sub = subjects?.ToList().Find(s => s.ObjectId == editRole.SubjectId);
                                if (sub != null)
                                {
                                    editRole.SubjectName = sub.FullName;
                                }
                            });
                    }
                }

                // Runs only when a latest version exists and names an uploader; an uploader id of
                // 0 means none, and the delegatee id stays as loaded.
                if(zone.EditVersionDTOs != null && zone.EditVersionDTOs.Any() && zone.EditVersionDTOs[0].UploadedBySubjectId != 0)
                {
                    var participantDtos = ReviewManager.ListAllParticipants(zone.ReviewId, false);
                    // If the delegation chain yields no participant, 0 is stored, which
                    // CompleteZone and SaveZoneAsReadOnly read as "use the uploader".
                    zone.EditVersionDTOs[0].UploadedByDelegateeSubjectId = GetDelegatee(participantDtos, zone.EditVersionDTOs[0].UploadedBySubjectId)?.SubjectId ?? 0;
                }
//2.2.0.17 begin
                // for editinwordsubject 
                if (zone.EditInWordDownloadedBy != null)
                {
                    // The holder's subject is loaded with the same flag GetSubject receives
                    // elsewhere in this class, and is exposed as a SubjectDTO.
                    var subject = UserManager.GetSubject(transaction, zone.EditInWordDownloadedBy.SubjectId, false);
                    zone.SubjectDTO = (SubjectDTO)subject?.GetDto();
                }
//2.2.0.17 end
                return zone;
            }
        }

        /// <summary>
        /// Passes straight through to the data layer, which shapes the XML with the given element
        /// name.
        /// </summary>
        public XElement GetZoneAsXml(RdbTransaction currentTransaction, int editId, string elementName)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                return ZoneDataAccess.GetEditAsXml(transaction, editId, elementName);
            }
        }

        /// <summary>
        /// Builds one EditDTO per zone from the extended role rows of a document, grouped by
        /// EditId. Because zones are formed from role rows, a zone with no role rows matching the
        /// filter does not appear. A nonzero subjectId narrows each zone's role list to that
        /// subject.
        /// </summary>
        public IEnumerable<EditDTO> GetZones(RdbTransaction currentTransaction, int reviewId, int documentId,
                                             int modificationCount, int subjectId, DateTime updateDate)
        {
                using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
                {

                    var listEditRolesParams = new ListExtendedEditRoleDTO()
                    {
                        ReviewId = reviewId,
                        DocumentId = documentId,
                        NotIncludeCompletedEdit = true, 
                        UpdateDate = updateDate
                    };

                    var editRoles = ZoneDataAccess.ListExtendedEditRoles(transaction, listEditRolesParams);

                    var document = ReviewManager.GetDocument(transaction, documentId);
                    var fileFormatAdaptor = FileFormatManager.GetFileFormatAdapter(document.FormatName);

                    //  Load Wordmap if not already loaded, else get it from a Cache.
                    var wordMap = DocumentCacheManager.Instance.GetDocumentMap(reviewId, documentId,
                                                        modificationCount, () =>
                                                                {
                                                                    // This factory builds the map from the adapter's
                                                                    // table of contents, unlike GetZone and
                                                                    // GetParagraphZonePermissionSets, which ask
                                                                    // MSWordAdapter for it.
                                                                    var root = fileFormatAdaptor.GetTableOfContents(documentId, modificationCount);
                                                                    return new WordDocumentMap(root, true);
                                                                });
                    // get a dictionary of participants
                    var participants = ReviewManager.ListAllParticipants(reviewId, true);
                    // ToDictionary throws ArgumentException if two participants share a SubjectId,
                    // so participant subject ids must be unique within the review.
                    var participantDictionary = participants.ToDictionary(
                            p => p.SubjectId, p => p);

                    // Each group holds every role row of one zone. Fields that describe the zone
                    // are read from the group's first row, and a group is never empty, so
                    // firstRole is always set here.
                    var zones = editRoles.GroupBy(r => r.EditId).Select(g =>
                    {
                        var roles = g.ToList();
                        var firstRole = roles.FirstOrDefault();
                        var editId = firstRole?.EditId ?? 0;
                        var editInWordEnabled = firstRole?.IsEditInWordEnabled ?? false;

                        // Role names come from the participant dictionary. A role whose subject is
                        // not a participant makes the indexer throw KeyNotFoundException. Roles
                        // are sorted by name, ignoring case.
                        var editRoleDtos = GetReviewZoneRoles(g.ToList(), participantDictionary).OrderBy(r => r.SubjectName, StringComparer.InvariantCultureIgnoreCase).ToList();

                        // One version query runs per zone. The final ToList forces every
                        // projection to run now, inside the using block, before the transaction is
                        // disposed.
                        var editVersionDtos = ListEditVersions(transaction,
                            new ListEditVersionDTO { EditId = editId, Descending = true }).ToList();
                        var editInWordStatus = firstRole?.EditInWordStatus;
                        var zoneStatus = SharedUtils.GetZoneStatus(editVersionDtos.ToArray(), editInWordStatus);
                        var displayEditInWordStatus = SharedUtils.GetEditInWordStatusDisplayText(zoneStatus);

                        return new EditDTO
                        {
                            ObjectId = g.Key,
                            Title = firstRole?.Title,
                            Description = firstRole?.Description,
                            DefaultRoleForZone = firstRole?.DefaultRoleForZone,
                            StartParagraphId = firstRole?.StartParagraphId,
                            EndParagraphId = firstRole?.EndParagraphId,
                            EditRoleDTOs = editRoleDtos,
                            DisplayStartParagraphId =
                                fileFormatAdaptor.FormatParagraphIdForDisplay(
                                    firstRole?.StartParagraphId, false),
                            DisplayEndParagraphId =
                                fileFormatAdaptor.FormatParagraphIdForDisplay(
                                    firstRole?.EndParagraphId, false),
                            DisplayEditInWordStatus = displayEditInWordStatus,
                            DisplayContributors = GetContributorDetailsForZone(editRoleDtos),
                            IsEditInWordEnabled = editInWordEnabled,
                            EditInWordDownloadedBy = editRoleDtos.FirstOrDefault(editRole => editRole.CheckOut && editRole.IsContributor),
                            EditInWordStatus = firstRole?.EditInWordStatus,
                            EditVersionDTOs = editVersionDtos,
                            ZoneStatus = zoneStatus
                        };
                    }).ToList();

                    // populate paragraphs for each zone
                    // get role for given user
                    foreach (var zone in zones)
                    {
                        // Ranges come from the cached map requested above for the caller's
                        // modificationCount.
                        zone.ParagraphIds = wordMap.GetParagraphInRange(zone.StartParagraphId, zone.EndParagraphId).ToList();

                        // if subjectId = 0, means caller does not want to display role
                        if (subjectId != 0)
                        {
                            // Filtering happens after DisplayContributors and
                            // EditInWordDownloadedBy were computed, so those two still reflect
                            // every role on the zone.
                            zone.EditRoleDTOs = zone.EditRoleDTOs.FindAll(editRole => editRole.SubjectId == subjectId);
                        }

                        if (zone.EditVersionDTOs != null && zone.EditVersionDTOs.Any() && zone.EditVersionDTOs[0].UploadedBySubjectId != 0)
                        {
                            // Same delegatee lookup as in GetZone, but over the participants
                            // already loaded for the dictionary, so no extra query runs per zone.
                            zone.EditVersionDTOs[0].UploadedByDelegateeSubjectId = GetDelegatee(participants, zone.EditVersionDTOs[0].UploadedBySubjectId)?.SubjectId ?? 0;
                        }
                    }

                    return zones;
                }
            } 

        /// <summary>
        /// Follows a delegation chain and returns the last participant found. Example:
        /// B.DelegatedBy is A and B.IsDelegated is true; C.DelegatedBy is B and C.IsDelegated is
        /// false. Starting from A, the lookup goes to B, continues, reaches C and returns C. A
        /// missing link at any step returns null.
        /// </summary>
        private ParticipantDTO GetDelegatee(ParticipantDTO[] participants, int delegatorSubjectId)
        {
            ParticipantDTO participant;
            
            do {
                participant = participants.FirstOrDefault(p => p.DelegatedBy == delegatorSubjectId);

                // The found participant becomes the next delegator, and 0 when nothing was found,
                // so the next lookup searches for participants delegated by that subject.
                delegatorSubjectId = participant?.SubjectId ?? 0;
                 
            } while (participant?.IsDelegated ?? false);

            return participant;
        }
        
        /// <summary>
        /// Derives the status text through the same two SharedUtils calls that GetZone and GetZones
        /// use, reading versions newest first.
        /// </summary>
        private string GetEditInWordStatusDisplayText(RdbTransaction transaction, int editId, bool isEditInWordEnabled, string editInWordStatus)
        {
            var editVersions = ListEditVersions(transaction, new ListEditVersionDTO() { EditId = editId, Descending = true });
            var zoneStatus = SharedUtils.GetZoneStatus(editVersions?.ToArray(), editInWordStatus);
            return SharedUtils.GetEditInWordStatusDisplayText(zoneStatus);
        }

        /// <summary>
        /// Joins contributor names with "; ", for example "Ann; Bo". An empty string is returned
        /// when no role is a contributor. Null names are joined as empty entries.
        /// </summary>
        private static string GetContributorDetailsForZone(IEnumerable<EditRoleDTO> editRoleDtos)
        {
            var contributors = editRoleDtos.Where(r => r.IsContributor).ToList();
            var totalContributors = contributors.Count;

            if (totalContributors == 0)
                return string.Empty;

            return string.Join("; ", contributors.Select(x => x.SubjectName));
        }

        private IEnumerable<EditRoleDTO> GetReviewZoneRoles(IEnumerable<ExtendedEditRoleDTO> editRoles,
            IReadOnlyDictionary<int, ParticipantDTO> subjectIdParticipantDictionary)
        {
            // The projection is lazy, so the dictionary lookups run when the caller enumerates. A
            // null dictionary makes the null-conditional chain yield a null SubjectName; a missing
            // key throws.
            var result = editRoles.Select(e =>
            {
                var dto = e.ToEditRoleDto();

                dto.SubjectName = subjectIdParticipantDictionary?[e.SubjectId].SubjectDTO?.FullName;

                return dto;
            });

            return result;
        }

        /// <summary>
        /// Lists the zones.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="param">The param.</param>
        /// <returns>List of Zones.</returns>
        public IList<EditDTO> ListZones(RdbTransaction currentTransaction, ListEditDTO param)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Returns the data layer's list unchanged, without resolving paragraphs, roles or
                // status.
                return ZoneDataAccess.ListEdits(transaction, param);
            }
        }

        /// <summary>
        /// Saves Zone and Roles.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="zone">Zone to save.</param>
        /// <param name="allocatorSubjectId">Subject allocating the contributors.</param>
        /// <returns>Zone Id after save.</returns>
        public int SaveZoneAndRoles(RdbTransaction currentTransaction, EditDTO zone, int allocatorSubjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // An existing zone must still be present, or the save fails with DataChanged. The
                // stored EditInWordStatus replaces the incoming one, so this path cannot change
                // the edit-in-word state.
                if (zone.ObjectId != 0)
                {
                    var tempZone = ZoneDataAccess.GetEdit(transaction, zone.ObjectId);
                    if (tempZone == null)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.DataChanged,
                            App_GlobalResources.BSResource.DataIsOutdatedError);
                    }
                    zone.EditInWordStatus = tempZone.EditInWordStatus;
                }

                // Edit-in-word is enabled exactly when at least one role is a contributor.
                // EditRoleDTOs must not be null.
                zone.IsEditInWordEnabled = zone.EditRoleDTOs.Any(r => r.IsContributor);

                zone.ObjectId = ZoneDataAccess.SaveEdit(transaction, zone);

                // Roles are saved after the zone, because each role takes the zone's new ObjectId.
                // New contributors receive allocation e-mails.
                SaveRolesAndSendEmail(transaction, zone, allocatorSubjectId);

                transaction.Commit();

                return zone.ObjectId;
            }
        }

        public int SaveZone(RdbTransaction currentTransaction, EditDTO editDto)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                editDto.ObjectId = ZoneDataAccess.SaveEdit(transaction, editDto);

                transaction.Commit();

                return editDto.ObjectId;
            }
        }

        /// <summary>
        /// Deletes the zone.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="editId">The edit id.</param>
        public void DeleteZone(RdbTransaction currentTransaction, int editId)
        {
            // Deletes dependent data before the zone row: the edit-in-word queue, every version
            // with its stored file, then all roles, and finally the zone row itself.
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var zone = ZoneDataAccess.GetEdit(transaction, editId);

                if (zone == null)
                {
                    // A missing zone throws instead of returning, so DeleteZones and other callers
                    // see a user error.
                    throw new TaraUserException(
                        TaraUserExceptionCode.InvalidSearchFieldException,
                        App_GlobalResources.BSResource.BSResource138);
                    //"No record found to delete."
                }

                // delete edit in word queue
                QueueManager.DeleteEditQueue(transaction, 0, zone.ObjectId);

                // delete all edit version
                var listParams = new ListEditVersionDTO { EditId = editId };
                // Each version's file extension depends on the document's server version, so the
                // document must still exist at this point.
                DeleteEditVersionsAndFile(transaction, listParams, zone);

                // delete edit roles
                var listEditRoleParams = new ListEditRoleDTO { EditId = editId };
                ZoneDataAccess.DeleteEditRoles(transaction, listEditRoleParams);

                // delete edit
                ZoneDataAccess.DeleteEdit(transaction, zone.ObjectId);

                transaction.Commit();
            }
        }

        public void DeleteZones(RdbTransaction currentTransaction, ListEditDTO listEditParams)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Each zone is deleted through DeleteZone, which takes its transaction from this
                // one and commits; this method commits once more at the end.
                var edits = ZoneDataAccess.ListEdits(transaction, listEditParams);

                foreach (var edit in edits)
                {
                    DeleteZone(transaction, edit.ObjectId);
                }

                transaction.Commit();
            }
        }

        // 2.2.0.6 save edit version back to database and checkin edit in word queue
        public void CompleteZone(RdbTransaction currentTransaction, int editId, int callerSubjectId)
        {
            // Marks the zone finished, marks its latest version with status "PF", and, if no role
            // holds the checkout, gives it to the latest uploader or that uploader's delegatee.
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // save edit as complete status
                var zone = GetZone(transaction, editId);
                if (zone == null)
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.InvalidSearchFieldException,
                        App_GlobalResources.BSResource.BSResource138); //"No record found to delete."
                }
                zone.EditInWordStatus = "F";
                // The DTO saved here is the enriched one from GetZone, not a freshly read row.
                ZoneDataAccess.SaveEdit(transaction, zone);

                // save edit version as PendingApproval
                var editVersion = GetLastEditVersion(transaction, editId);
                if (editVersion == null)
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.InvalidSearchFieldException,
                        "Unable to retrieve last uploading contributor's subject Id");
                }
                // The caller is recorded as the last updater, so the version shows who completed
                // the zone and not who uploaded it.
                editVersion.LastUpdatedBySubjectId = callerSubjectId;
                editVersion.Status = "PF";
                ZoneDataAccess.SaveEditVersion(transaction, editVersion);

                // if nobody has the zone checked out, check it out for the uploading contributor
                var listEditRoleParams = new ListExtendedEditRoleDTO { EditId = editId, CheckOut = true };
                var editRoles = ZoneDataAccess.ListExtendedEditRoles(transaction, listEditRoleParams);
                // An existing checkout is left as it is. Only a zone with no checked-out role gets
                // one assigned.
                if (!editRoles.Any())
                {
                    // GetZone ran the same newest-first version query in this transaction, and
                    // editVersion was non-null, so index 0 exists. A delegatee id of 0 means none,
                    // and the uploader is used.
                    var subjectId = zone.EditVersionDTOs[0].UploadedByDelegateeSubjectId != 0 
                            ? zone.EditVersionDTOs[0].UploadedByDelegateeSubjectId 
                            : zone.EditVersionDTOs[0].UploadedBySubjectId;

                    var uploadingEditRole =
                        ZoneDataAccess.ListEditRoles(transaction,
                            new ListEditRoleDTO { EditId = editId, SubjectId = subjectId }).FirstOrDefault();

                    // If that subject has no role row on the zone, the zone stays without a
                    // checkout.
                    if (uploadingEditRole != null)
                    {
                        uploadingEditRole.CheckOut = true;
                        ZoneDataAccess.SaveEditRole(transaction, uploadingEditRole);
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Lists the edit roles.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="listEditRoleParams">The list edit role params.</param>
        /// <returns>The list edit roles.</returns>
        public IList<EditRoleDTO> ListEditRoles(RdbTransaction currentTransaction, ListEditRoleDTO listEditRoleParams)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Returns the data layer's list unchanged; these pass-through methods add only the
                // transaction wrapper.
                return ZoneDataAccess.ListEditRoles(transaction, listEditRoleParams);
            }
        }

        /// <summary>
        /// Lists the extended edit roles.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="listExtendedEditRoleParams">The list extended edit role params.</param>
        /// <returns>The list extended edit roles.</returns>
        public IList<ExtendedEditRoleDTO> ListExtendedEditRoles(RdbTransaction currentTransaction, ListExtendedEditRoleDTO listExtendedEditRoleParams)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                return ZoneDataAccess.ListExtendedEditRoles(transaction, listExtendedEditRoleParams);
            }
        }

        /// <summary>
        /// Gets the edit role.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="editRoleId">The edit role id.</param>
        /// <returns>The edit role.</returns>
        public EditRoleDTO GetEditRole(RdbTransaction currentTransaction, int editRoleId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Returns whatever the data layer gives for a missing id; no exception is raised
                // here.
                return ZoneDataAccess.GetEditRole(transaction, editRoleId);
            }
        }

        /// <summary>
        /// Saves the edit role.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="editRoleDto">The edit role dto.</param>
        /// <returns>The edit role id.</returns>
        public int SaveEditRole(RdbTransaction currentTransaction, EditRoleDTO editRoleDto)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // The returned id is written back into the DTO, so a newly inserted role carries
                // its id after the call.
                editRoleDto.ObjectId = ZoneDataAccess.SaveEditRole(transaction, editRoleDto);

                transaction.Commit();

                return editRoleDto.ObjectId;
            }
        }

        /// <summary>
        /// Deletes the edit roles.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="listEditRoleParams">The list edit role params.</param>
        public void DeleteEditRoles(RdbTransaction currentTransaction, ListEditRoleDTO listEditRoleParams)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                ZoneDataAccess.DeleteEditRoles(transaction, listEditRoleParams);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets the edit version.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="editVersionId">The edit version id.</param>
        /// <returns>The edit version.</returns>
        public EditVersionDTO GetEditVersion(RdbTransaction currentTransaction, int editVersionId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Reads a single version by id, with no zone or file information attached.
                return ZoneDataAccess.GetEditVersion(transaction, editVersionId);
            }
        }

        /// <summary>
        /// Gets the last edit version.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="editId">The edit id.</param>
        /// <returns>The last edit version.</returns>
        public EditVersionDTO GetLastEditVersion(RdbTransaction currentTransaction, int editId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // find latest edit version
                return ZoneDataAccess.ListEditVersions(transaction,
                                                          new ListEditVersionDTO
                                                              {
                                                                  EditId = editId,
                                                                  Descending = true
                                                              }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Lists the edit versions.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="listEditVersionParams">The list edit version params.</param>
        /// <returns>The edit versions.</returns>
        public IList<EditVersionDTO> ListEditVersions(RdbTransaction currentTransaction,
                                                      ListEditVersionDTO listEditVersionParams)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                return ZoneDataAccess.ListEditVersions(transaction, listEditVersionParams);
            }
        }

        /// <summary>
        /// Saves the edit version.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="editVersionDto">The edit version dto.</param>
        /// <returns>The id of the saved edit version.</returns>
        public int SaveEditVersion(RdbTransaction currentTransaction, EditVersionDTO editVersionDto)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // The returned id is written back into the DTO, so a new version carries its id
                // after the call.
                editVersionDto.ObjectId = ZoneDataAccess.SaveEditVersion(transaction, editVersionDto);

                transaction.Commit();

                return editVersionDto.ObjectId;
            }
        }

        /// <summary>
        /// Deletes the last edit version and it's corresponding queue.
        /// </summary>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <param name="editVersionId">The edit version id.</param>
        public void DeleteEditVersionAndQueue(RdbTransaction currentTransaction, int editVersionId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
               
                var editVersion = ZoneDataAccess.GetEditVersion(transaction, editVersionId);
                if (editVersion == null)
                {
                    return;
                }
                // The zone is needed for the queue call and for locating the version's file.
                var zone = ZoneDataAccess.GetEdit(transaction, editVersion.EditId);

                // make edit in word processed
                QueueManager.DeleteEditQueue(transaction, 0, zone.ObjectId);

                // delete last edit version              
                DeleteEditVersionAndFile(transaction, editVersion, zone);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes the row and then the stored file without committing; the caller's transaction
        /// commits both.
        /// </summary>
        protected void DeleteEditVersionAndFile(RdbTransaction currentTransaction, EditVersionDTO editVersion, EditDTO zone)
        {
            ZoneDataAccess.DeleteEditVersion(currentTransaction, editVersion.ObjectId);

            DeleteEditZoneFile(currentTransaction, zone, editVersion);
        }

        protected void DeleteEditVersionsAndFile(RdbTransaction currentTransaction, ListEditVersionDTO listEditVersionParams, EditDTO zone)
        {
            // Every version matching the parameters is deleted together with its file. Callers
            // pick the set: all versions of a zone, or only those with status "S".
            var editVersions = ListEditVersions(currentTransaction, listEditVersionParams);

            foreach (var editVersion in editVersions)
            {
                DeleteEditVersionAndFile(currentTransaction, editVersion, zone);
            }
        }

        /// <summary>
        /// Get zone (with version) in which the given paragraph would fall in.
        /// </summary>
        /// <param name="currentTransaction">Current transaction.</param>
        /// <param name="editId">Zone id to retrieve.</param>
        /// <returns>Zone id to retrieve.</returns>
        public EditDTO GetEditZone(RdbTransaction currentTransaction, int editId)
        {
            // A zone that exists but has edit-in-word disabled is reported as null, just like a
            // zone that does not exist.
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var zone = GetZone(transaction, editId);
                return (zone != null && zone.IsEditInWordEnabled) ? zone : null;
            }
        }

        /// <summary>
        /// Saves editZone (with version) in which the given paragraph would fall in.
        /// If zone exists, related paragraphs added, otherwise, zone is created.
        /// </summary>
        /// <param name="currentTransaction">Current transaction.</param>
        /// <param name="editDto">Zone and version data.</param>
        /// <returns>Zone id.</returns>
        public int SaveEditZone(RdbTransaction currentTransaction, EditDTO editDto)
        {
            // If an open zone already covers the start paragraph, that zone is updated, and its
            // stored DefaultRoleForZone is kept. Otherwise the DTO is saved with whatever ObjectId
            // it carries.
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {              
                var zone = GetZoneForParagraph(transaction, editDto.ReviewId, editDto.DocumentId, editDto.StartParagraphId);
                if (zone != null)
                {
                    editDto.ObjectId = zone.ObjectId;
                    editDto.DefaultRoleForZone = zone.DefaultRoleForZone;
                }

                editDto.ObjectId = ZoneDataAccess.SaveEdit(transaction, editDto);

                transaction.Commit();

                return editDto.ObjectId;
            }
        }

        /// <summary>
        /// Removes editZone (with version).
        /// </summary>
        /// <param name="currentTransaction">Current transaction.</param>
        /// <param name="editId">Id of zone to remove.</param>
        public void RemoveEditZone(RdbTransaction currentTransaction, int editId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Check for the existence of edits before proceeding with the delete.
                var zone = ZoneDataAccess.GetEdit(transaction, editId);
                // A missing zone throws. The queue and versions are cleared below before any role
                // is changed.
                if (zone == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.InvalidSearchFieldException, App_GlobalResources.BSResource.BSResource138); //"No record found to delete."
                }

                // delete edit in word queue
                QueueManager.DeleteEditQueue(transaction, 0, zone.ObjectId);

                // delete all edit version
                var listParams = new ListEditVersionDTO { EditId = editId };
                DeleteEditVersionsAndFile(transaction, listParams, zone);

                // delete contributors
                var listEditRoleParams = new ListEditRoleDTO { EditId = editId, IsContributor = true };
                // Only contributor rows are visited. A row without a review zone role is deleted;
                // a row with one keeps its review zone role and loses only the contributor flag.
                var editRoles = ZoneDataAccess.ListEditRoles(transaction, listEditRoleParams);
                foreach (var editRole in editRoles)
                {
                    if (string.IsNullOrEmpty(editRole.ReviewZoneRole))
                    {
                        // if download as edit role is null, delete the edit role
                        // else, just remove contributor and assign null to edit role
                        ZoneDataAccess.DeleteEditRole(transaction, editRole.ObjectId);
                    }
                    else
                    {
                        editRole.IsContributor = false;
                        ZoneDataAccess.SaveEditRole(transaction, editRole);
                    }
                }

                // The second query also includes the rows just demoted. If any non-contributor row
                // remains, the zone survives with edit-in-word switched off; otherwise the zone is
                // deleted.
                listEditRoleParams.IsContributor = false;
                editRoles = ZoneDataAccess.ListEditRoles(transaction, listEditRoleParams);
                if (editRoles.Any())
                {
                    zone.IsEditInWordEnabled = false;
                    zone.EditInWordStatus = "P";
                    zone.SubjectId = 0;
                    ZoneDataAccess.SaveEdit(transaction, zone);
                }
                else
                {
                    ZoneDataAccess.DeleteEdit(transaction, zone.ObjectId);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Makes the given subjects the zone's contributors. Missing subjects get new contributor
        /// rows, existing non-contributor rows are promoted, and every other row loses the
        /// contributor flag but is kept. Newly allocated subjects are e-mailed. A missing zone
        /// returns without changes.
        /// </summary>
        public void UpdateEditZoneRoles(RdbTransaction currentTransaction, int editId, IEnumerable<int> subjectIds, int allocatorSubjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var zone = ZoneDataAccess.GetEdit(transaction, editId);
                if (zone == null) return;

                // The query runs once, before any change. The lazy filters below compare against
                // this snapshot, so new rows do not affect them, and subjectIds is enumerated
                // several times and must support that.
                var currentEditRoles = ZoneDataAccess.ListEditRoles(transaction, new ListEditRoleDTO { EditId = editId});

                //-Update review role
                //  1) add new records to the selected rolemembers
                var newSubjectIds =
                    subjectIds.Where(s => currentEditRoles.All(c => c.SubjectId != s));
                // Example: rows for subject 1 (a contributor) and subject 2 (not one), with input
                // {2, 3}. Subject 3 gets a new row here, subject 2 is promoted below, and subject
                // 1 is demoted.
                foreach (var subjectId in newSubjectIds)
                {
                    var role = new EditRoleDTO
                                   {
                                       EditId = editId,
                                       SubjectId = subjectId,
                                       IsContributor = true
                                   };
                    // The row is saved first, and the e-mail then carries the zone ID, as on the
                    // other allocation paths.
                    role.ObjectId = ZoneDataAccess.SaveEditRole(transaction, role);
                    SendEditZoneAllocatedEmail(transaction, allocatorSubjectId, role.SubjectId, zone.ReviewId,
                                               editId);
                }

                // 2) mark subjects in the new list who are already in the DB but not yet contributors as contributors
                var subjectIdsInEditRolesNotContributor =
                    currentEditRoles.Where(
                        c =>
                        !c.IsContributor &&
                        subjectIds.Any(
                            s =>
                            s == c.SubjectId));

                // Subjects that were already contributors are not e-mailed again, because the
                // filter requires the flag to be off.
                foreach (var editRole in subjectIdsInEditRolesNotContributor)
                {
                    editRole.IsContributor = true;
                    ZoneDataAccess.SaveEditRole(transaction, editRole);
                    SendEditZoneAllocatedEmail(transaction, allocatorSubjectId, editRole.SubjectId, zone.ReviewId,
                                               editId);
                }

                var deselectedSubjects =
                    currentEditRoles.Where(
                        c => subjectIds.All(s => s != c.SubjectId));

                // Any row whose subject is absent from the input is saved with the flag off,
                // including rows that were never contributors.
                foreach (var editRole in deselectedSubjects)
                {
                   editRole.IsContributor = false;
                    ZoneDataAccess.SaveEditRole(transaction, editRole);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Saves ReviewZone (with version) in which the given paragraph would fall in.
        /// If zone exists, related paragraphs are modified, otherwise, new zone is created.
        /// </summary>
        /// <param name="currentTransaction">Current transaction.</param>
        /// <param name="editDto">Zone and version data.</param>
        /// <returns>Zone id.</returns>
        public int SaveReviewZone(RdbTransaction currentTransaction, EditDTO editDto)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // If an existing open zone covers the start paragraph, its edit-in-word fields are
                // copied into the DTO, so saving review-role data does not overwrite the checkout
                // state, holder or status.
                var zone = GetZoneForParagraph(transaction, editDto.ReviewId, editDto.DocumentId, editDto.StartParagraphId);
                if (zone != null)
                {
                    editDto.ObjectId = zone.ObjectId;
                    editDto.IsEditInWordEnabled = zone.IsEditInWordEnabled;
                    editDto.SubjectId = zone.SubjectId;
                    editDto.EditInWordStatus = zone.EditInWordStatus;
                }

                editDto.ObjectId = ZoneDataAccess.SaveEdit(transaction, editDto);


                transaction.Commit();

                return editDto.ObjectId;
            }
        }

        /// <summary>
        /// Removes ReviewRoleZone (with version).
        /// </summary>
        /// <param name="currentTransaction">Current transaction.</param>
        /// <param name="editId">Id of zone to remove.</param>
        public void RemoveReviewZone(RdbTransaction currentTransaction, int editId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Check for the existence of edits before proceeding with the delete.
                var zone = ZoneDataAccess.GetEdit(transaction, editId);
                if (zone == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.InvalidSearchFieldException, App_GlobalResources.BSResource.BSResource138); //"No record found to delete."
                }

                // Does the same work as RemoveReviewZones does for each zone, but checks first
                // that the zone exists.
                RemoveReviewZone(transaction, zone);

                transaction.Commit();
            }
        }

        protected void SaveRolesAndSendEmail(RdbTransaction currentTransaction, EditDTO zone, int allocatorSubjectId)
        { 
            // Existing rows are matched by SubjectId, so a role already on the zone is updated in
            // place and keeps its checkout flag. Rows whose subject is not in zone.EditRoleDTOs
            // are left untouched.
            var existingEditRoles = ZoneDataAccess.ListEditRoles(currentTransaction, new ListEditRoleDTO { EditId = zone.ObjectId });

            foreach (var role in zone.EditRoleDTOs)
            {
                var existingEdit = existingEditRoles?
                    .FirstOrDefault(r => r.SubjectId == role.SubjectId);
                role.ObjectId = existingEdit?.ObjectId ?? 0;
                role.EditId = zone.ObjectId;
                role.CheckOut = existingEdit?.CheckOut ?? false;
                // An empty review zone role is stored as null, so checks elsewhere that compare
                // with null or use IsNullOrEmpty agree.
                if (string.IsNullOrEmpty(role.ReviewZoneRole))
                {
                    role.ReviewZoneRole = null;
                }

                ZoneDataAccess.SaveEditRole(currentTransaction, role);

                //--check to see if an email needs to be sent to notify the subject that he has been allocated to edit this zone.
                if (allocatorSubjectId != 0 && role.IsContributor && !(existingEdit?.IsContributor ?? false))
                {
                    // Sent only when an allocator is given (nonzero) and the subject has just
                    // become a contributor. Example: an existing non-contributor row saved as a
                    // contributor triggers one e-mail; a row that was already a contributor
                    // triggers none.
                    SendEditZoneAllocatedEmail(currentTransaction, allocatorSubjectId, role.SubjectId, zone.ReviewId, zone.ObjectId);
                }
            }
        }

        /// <summary>
        /// Removes the zone's review-role side. Contributor rows keep their row and lose the review
        /// zone role, and other rows are deleted. The zone itself survives only if it is used for
        /// edit-in-word.
        /// </summary>
        protected void RemoveReviewZone(RdbTransaction currentTransaction, EditDTO zone)
        {
            var listParams = new ListEditRoleDTO { EditId = zone.ObjectId };
            var editRoles = ZoneDataAccess.ListEditRoles(currentTransaction, listParams);
            foreach (var editRole in editRoles)
            {
                if (editRole.IsContributor)
                {
                    editRole.ReviewZoneRole = null;
                    ZoneDataAccess.SaveEditRole(currentTransaction, editRole);
                }
                else
                {
                    ZoneDataAccess.DeleteEditRole(currentTransaction, editRole.ObjectId);
                }
            }

            if (zone.IsEditInWordEnabled)
            {
                //only remove roles on the edit zone, keeping the edit zone itself
                zone.DefaultRoleForZone = null;
                ZoneDataAccess.SaveEdit(currentTransaction, zone);
            }
            else
            {
                // delete edit
                ZoneDataAccess.DeleteEdit(currentTransaction, zone.ObjectId);
            }

        }

        public void RemoveReviewZones(RdbTransaction currentTransaction, ListEditDTO listEditParams)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Calls the protected overload directly, so zones are processed as listed without
                // a separate existence check for each one.
                var edits = ZoneDataAccess.ListEdits(transaction, listEditParams);

                foreach (var edit in edits)
                {
                    RemoveReviewZone(transaction, edit);
                }

                transaction.Commit();
            }
        }

        public void CopyReviewZones(RdbTransaction currentTransaction, int reviewId, int subjectId, EditDTO[] editsDto,
            bool copyForSubReview)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // The participant is looked up once, for the target review. Without one, zones are
                // still copied but get no role row.
                var participant = ParticipantManager.GetParticipant(transaction, reviewId, subjectId);
                foreach (EditDTO editDto in editsDto)
                {
                    // Each copy is inserted as a new zone (ObjectId 0) in the target review and
                    // owned by the given subject, keeping the source's range, default role, title
                    // and description.
                    var zone = new EditDTO
                                    {
                                        ObjectId = 0,
                                        DocumentId = editDto.DocumentId,
                                        ReviewId = reviewId,
                                        StartParagraphId = editDto.StartParagraphId,
                                        EndParagraphId = editDto.EndParagraphId,
                                        DefaultRoleForZone = editDto.DefaultRoleForZone,
                                        Title = editDto.Title,
                                        Description = editDto.Description,
                                        SubjectId = subjectId
                                        // No need to copy the EditInWordStatus
                                    };

                    // save edit
                    var zoneId = ZoneDataAccess.SaveEdit(transaction, zone);

                    //save if exists, review zone role
                    // If Copying for subReview, give subReview Role
                    var subReviewParentReviewZoneRole = string.Empty;
                    if (copyForSubReview)
                    {
                        // The role is read from the source zone by its id. It is null when that
                        // subject had no row there, and the participant's own review zone role is
                        // then used.
                        subReviewParentReviewZoneRole = GetEditRoleByEditIdAndSubjectId(transaction, editDto.ObjectId, subjectId)?.ReviewZoneRole;
                    }
                    if (participant == null)
                    {
                        continue;
                    }

                    // The role row is written for the participant found above. The parent review's
                    // zone role is used only when copying for a sub-review and that role is
                    // non-empty.
                    var editRole = new EditRoleDTO
                                        {
                                            EditId = zoneId,
                                            SubjectId = participant.SubjectId,
                                            // If Copying for subReview the Reviewer role of the Parent Review carried only in Text only.
                                            ReviewZoneRole = !copyForSubReview || string.IsNullOrEmpty(subReviewParentReviewZoneRole)
                                            ? participant.ReviewZoneRole : subReviewParentReviewZoneRole
                                        };
                    ZoneDataAccess.SaveEditRole(transaction, editRole);
                }

                transaction.Commit();
            }
        }
        public EditRoleDTO GetEditRoleByEditIdAndSubjectId(RdbTransaction currentTransaction, int editId, int subjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var listEditRoleParams = new ListEditRoleDTO { EditId = editId, SubjectId = subjectId };
                var editRoles = ListEditRoles(transaction, listEditRoleParams);

                // Returns the first matching row, or null when the subject has no role on the
                // zone.
                return editRoles?.FirstOrDefault();
            }
        }
        public bool IsAllocatedToEditZone(RdbTransaction currentTransaction, int reviewId, int subjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var listExtendedEditRoleDto = new ListExtendedEditRoleDTO
                {
                    ReviewId = reviewId,
                    SubjectId = subjectId,
                    IsContributor = true
                };

                // True when the subject is a contributor on at least one zone in any document of
                // the review.
                return ZoneDataAccess.ListExtendedEditRoles(transaction, listExtendedEditRoleDto).Any();
            }
        }
        public void CheckOutEditZone(RdbTransaction currentTransaction, int editId, int subjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var zone = ZoneDataAccess.GetEdit(transaction, editId);
                // A missing zone, or one without edit-in-word, returns silently, and nothing is
                // committed.
                if (zone == null || !zone.IsEditInWordEnabled)
                {
                    return;
                }

                // The zone status is set to "E" even when another subject already holds the
                // checkout; in that case no role is changed.
                zone.EditInWordStatus = "E";
                ZoneDataAccess.SaveEdit(transaction, zone);

                var listEditRoleParams = new ListExtendedEditRoleDTO { EditId = editId, CheckOut = true };
                var editRoles = ZoneDataAccess.ListExtendedEditRoles(transaction, listEditRoleParams);

                //check out check box on the subject's contributor role
                if (!editRoles.Any())
                {
                    var editRole =
                        ZoneDataAccess.ListEditRoles(transaction,
                                                     new ListEditRoleDTO { EditId = editId, SubjectId = subjectId }).
                            FirstOrDefault();
                    // A missing row or a non-contributor row leaves the checkout unassigned,
                    // though the zone status was already changed.
                    if ((editRole?.IsContributor).GetValueOrDefault())
                    {
                        editRole.CheckOut = true;
                        ZoneDataAccess.SaveEditRole(transaction, editRole);
                    }
                }

                transaction.Commit();

            }
        }

        public void UncheckOutEditZone(RdbTransaction currentTransaction, int editId)
        {
           
                using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
                {
                    var zone = ZoneDataAccess.GetEdit(transaction, editId);
                    // A missing zone, or one without edit-in-word, returns without changes.
                    if (zone == null || !zone.IsEditInWordEnabled)
                    {
                        return;
                    }

                    // Sets status "P". Every checked-out role is then released, so no download
                    // holder remains.
                    zone.EditInWordStatus = "P";
                //  DownloadedBy and GetVersion are to be retrieved from EditRole and FileSynchStatus respectively.
                    ZoneDataAccess.SaveEdit(transaction, zone);

                    var listEditRoleParams = new ListEditRoleDTO { EditId = editId, CheckOut = true };
                    var editRoles = ZoneDataAccess.ListEditRoles(transaction, listEditRoleParams);

                    //Uncheck checkbox for all users
                    foreach (var editRole in editRoles)
                    {
                        editRole.CheckOut = false;
                        ZoneDataAccess.SaveEditRole(transaction, editRole);
                    }

                    transaction.Commit();
                }
        }
 
        public void ResetEditZone(RdbTransaction currentTransaction, int editId)
        {       
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var zone = ZoneDataAccess.GetEdit(transaction, editId);
                if (zone == null || !zone.IsEditInWordEnabled)
                {
                    return;
                }

                // The checkout is released before versions with status "S" and their files are
                // deleted, all within this one transaction.
                UncheckOutEditZone(transaction, editId);

                //find edit versions which are not approved and delete all of them subsequently
                var listEditVersionParams = new ListEditVersionDTO { EditId = editId, Status = "S" };

                DeleteEditVersionsAndFile(transaction, listEditVersionParams, zone);

                transaction.Commit();
            }

        }

        public bool IsCheckOutUser(RdbTransaction currentTransaction, int editId, int subjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var listEditRoleParams = new ListExtendedEditRoleDTO { EditId = editId, SubjectId = subjectId, IsEditInWordEnabled = true, CheckOut = true };
                var editRoles = ZoneDataAccess.ListExtendedEditRoles(transaction, listEditRoleParams);

                // True only if this subject holds a checkout on this zone while edit-in-word is
                // enabled.
                return editRoles.Any();
            }
        }

        public bool IsZoneCheckedOut(RdbTransaction currentTransaction, int editId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var listEditRoleParams = new ListExtendedEditRoleDTO { EditId = editId, IsEditInWordEnabled = true, CheckOut = true };
                var editRoles = ZoneDataAccess.ListExtendedEditRoles(transaction, listEditRoleParams);

                return editRoles.Any();
            }
        }

        public bool IsExclusiveContributor(RdbTransaction currentTransaction, int editId, int subjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var listEditRoleParams = new ListExtendedEditRoleDTO { EditId = editId, IsEditInWordEnabled = true, IsContributor = true };
                var editRoles = ZoneDataAccess.ListExtendedEditRoles(transaction, listEditRoleParams);

                // Take(2) stops counting after two rows. Example: a single contributor who is this
                // subject gives true; two contributors, or one who is someone else, gives false.
                return (editRoles.Take(2).Count() == 1) && editRoles.First().SubjectId == subjectId;
            }
        }

        public void SaveZoneAsReadOnly(RdbTransaction currentTransaction, int editId, int callerSubjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // GetZone is used because the uploader and delegatee ids from the latest version
                // are needed below.
                var zone = GetZone(transaction, editId);
                if (zone == null)
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.DataChanged,
                        App_GlobalResources.BSResource.DataIsOutdatedError);
                }

                var editVersion = GetLastEditVersion(transaction, editId);
                if (editVersion == null)
                {
                    throw new TaraUserException(
                        TaraUserExceptionCode.InvalidSearchFieldException,
                        "Unable to retrieve last uploading contributor's subject Id");
                }

                // All checkouts are released first, and then the checkout goes to the latest
                // uploader's delegatee, or to the uploader when there is none. This moves the
                // checkout away from anyone else who held it, and sets the zone status to "E"
                // through CheckOutEditZone.
                UncheckOutEditZone(transaction, editId);
                // Index 0 exists because GetLastEditVersion just found a version with the same
                // newest-first query.
                var contributorSubjectId = zone.EditVersionDTOs[0].UploadedByDelegateeSubjectId != 0 ? 
                                                    zone.EditVersionDTOs[0].UploadedByDelegateeSubjectId :
                                                    zone.EditVersionDTOs[0].UploadedBySubjectId;
                CheckOutEditZone(transaction, editId, contributorSubjectId);

                // save edit version as DenySavingChanges
                editVersion.Status = "R";
                editVersion.LastUpdatedBySubjectId = callerSubjectId;
                SaveEditVersion(transaction, editVersion);
                transaction.Commit();

            }
        }

        public void SaveZoneAsAllowComments(RdbTransaction currentTransaction, int editId, int callerSubjectId)
        {
            using (var transaction = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                var zone = ZoneDataAccess.GetEdit(transaction, editId);

                if (zone == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.DataChanged, App_GlobalResources.BSResource.DataIsOutdatedError);
                }

                //uncheck out all contributor subjects
                UncheckOutEditZone(transaction, editId);

                // Checkouts are released even when no version exists, in which case only the zone
                // status changes to "P".
                var editVersion = GetLastEditVersion(transaction, editId);
                if (editVersion != null)
                {
                    editVersion.Status = "P";
                    editVersion.LastUpdatedBySubjectId = callerSubjectId;
                    SaveEditVersion(transaction, editVersion);                
                }

                transaction.Commit();

            }
        }

        protected static string GetEditZoneFileExtension(string documentServerVersion)
        {
            // The default applies to any server version that CompareVersionStrings ranks below
            // "4.2.0"; a result of zero or more switches to ".docx".
            var editZoneExt = ".xml";
            if (Common.Utils.CompareVersionStrings(documentServerVersion, "4.2.0") >= 0)
            {
                editZoneExt = ".docx"; //DOCX_EXTENSION
            }
            return editZoneExt;
        }

        protected void DeleteEditZoneFile(RdbTransaction transaction, EditDTO zone, EditVersionDTO editVersion)
        {
            var docDto = ReviewManager.GetDocument(transaction, zone.DocumentId);
            // The extension comes from the document's ServerVersion, so the file deleted matches
            // the format in which it was saved.
            var editZoneExt = GetEditZoneFileExtension(docDto.ServerVersion);

            _zoneFileStoreAccess.DeleteSavedEditZoneFile(zone.DocumentId, editVersion.Version, zone.ObjectId, editZoneExt);
        }


        /// <summary>
        /// Gets the zone for paragraph.
        /// </summary>
        /// <param name="transaction">Current transaction.</param>
        /// <param name="reviewId">Id of review.</param>
        /// <param name="documentId">Id of document.</param>
        /// <param name="paragraphId">Id of paragraph.</param>
        /// <returns>Zone in which the paragraph would fall in.</returns>
        protected EditDTO GetZoneForParagraph(RdbTransaction transaction, int reviewId, int documentId, string paragraphId)
        {
            // Only open zones of the document, in the order the data layer returns them.
            var listEditParams = new ListEditDTO() { ReviewId = reviewId, DocumentId = documentId, NotIncludeCompletedEdit = true };

            var zones = ZoneDataAccess.ListEdits(transaction, listEditParams);

            return zones.FirstOrDefault(z =>
            {
                // Ranges are resolved by RenderManager with no transaction, not through the cached
                // word map.
                var paragraphRange = RenderManager.GetExistingRange(null, z.DocumentId, z.StartParagraphId, z.EndParagraphId);

                // The match is by a paragraph ID of the zone's range or by the zone start. The
                // first zone listed wins.
                return paragraphRange != null && paragraphRange.Any(p => p.Equals(paragraphId) || paragraphId.Equals(z.StartParagraphId));
            });
        }

//2.2.0.17 begin
        protected void SendEditZoneAllocatedEmail(RdbTransaction transaction, int allocatorSubjectId, int allocateeSubjectId,
                                                int reviewId, int editId)
        {
            // get settings
            var setting = SettingsManager.FindSetting(transaction, "Review", reviewId,
                                           "EmailOptions",
                                           "EditAllocate", false);
            // Without the review's "EditAllocate" e-mail setting, nothing is queued.
            if (setting == null) return;

            var review = ReviewManager.GetReview(transaction, reviewId);
            // E-mail is queued only while the review Status is "P" or "O"; the queue sends it
            // later, outside this transaction.
            if (review.Status == "P" ||
                review.Status == "O")
            {
                QueueManager.QueueSendEditTypeEmail(transaction, allocatorSubjectId, allocateeSubjectId, reviewId, editId, "EditAllocate");
            }
        }
//2.2.0.17 end

//2.2.0.17 begin
        public bool HasHiddenZones(LoginContext loginContext, int oldReviewId, DocumentDTO document)
        {
            // Linked review documents and comment attachments never report hidden zones.
            if (document.IsLinkedReviewDocument || document.IsCommentAttachment)
            {
                return false;
            }
            var documentId = document.ObjectId;
            // With no positive oldReviewId, every review containing the document is checked in
            // which the subject holds the "DOREVIEW" right; otherwise only that review is checked.
            var reviewIds = oldReviewId <= 0 ? this.GetReviewIds(loginContext, documentId) : new[] { oldReviewId };
            foreach (var reviewId in reviewIds)
            {
                // A review where zones cannot be shown is skipped unless its document is
                // reference-only or the review is a sub-review; in those two cases the checks
                // below still run.
                if (!AllowShowZone(null, loginContext.SubjectId, reviewId, documentId, false))
                {
                    var reviewDocument = this.ReviewManager.GetReviewDocument(loginContext, reviewId, documentId);
                    if (!(reviewDocument?.ReferenceOnly ?? false))
                    {
                        var review = this.ReviewManager.GetReview(loginContext, reviewId);
                        if ((review?.SubReviewParentId ?? 0) == 0)
                        {
                            continue;
                        }
                    }
                }
                var participantDto = this.ParticipantManager.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
                // True when the participant's own review zone role lacks DoReview, so the subject
                // is limited in at least some zones.
                if((participantDto != null) && participantDto.ReviewZoneRole != null && !PermissionSet.GetReviewZoneRole(participantDto.ReviewZoneRole).HasDoReviewPermission)
                {
                    return true;
                }
                var listParams = new ListExtendedEditRoleDTO { ReviewId = reviewId, SubjectId = loginContext.SubjectId, DocumentId = documentId };
                // Otherwise true when any of the subject's role rows on this document carries a
                // review zone role without DoReview. Rows with no review zone role are ignored.
                var exists = ZoneDataAccess.ListExtendedEditRoles(null, listParams).Any(z => !string.IsNullOrEmpty(z.ReviewZoneRole) && !PermissionSet.GetReviewZoneRole(z.ReviewZoneRole).HasDoReviewPermission);
                if (exists)
                {
                    return true;
                }
            }

            return false;
        }
//2.2.0.17 end

        private IEnumerable<int> GetReviewIds(LoginContext loginContext, int documentId)
        {
            var reviewDocDtos = this.ReviewManager.ListReviewDocumentsForDocument(loginContext, documentId);
            // The filter is lazy, so the right check runs for each review as HasHiddenZones
            // enumerates, and the loop can stop early without checking the rest.
            return reviewDocDtos.Select(x => x.ReviewId)
                .Where(reviewId =>
                       this.ReviewManager.HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0,
                                                              "DOREVIEW"));
        }
    }
}
