/*
 * Hands a participant's place in a review to another subject, either by simple delegation (the
 * participant passes on their own role) or by managerial delegation (a delegator manager adds
 * reviewers under themselves). Every read and write of reviews, participants, edit roles and
 * settings goes through the shared BSManager. Simple delegation saves the old and new participant
 * records in one transaction. After that it moves eligible contributor edit roles, copies each
 * edit's zone role to the new subject and demotes the delegator's roles to Viewer. Managerial
 * delegation adds each selected subject delegated by the caller and copies the caller's edit roles
 * without changing them. Candidate searches leave out subjects already participating in the
 * review.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

namespace Selnomex.Tara.BusinessServices
{
    public class DelegationManager : IDelegationManager
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly BSManager _bsMgr;

        /// <summary>
        /// Tells PropagateReviewZoneAssignment whether the delegator's own edit roles are demoted
        /// (Simple) or left untouched (Managerial).
        /// </summary>
        public enum DelegationType
        {
            Simple,
            Managerial
        };

        public DelegationManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// Listing of delegate cadidates.
        /// </summary>
        public List<DistEntryDTO> SearchDelegateCandidates(LoginContext loginContext, string searchText, int reviewId)
        {
            ReviewDTO reviewDto = _bsMgr.GetReview(loginContext, reviewId);
            // The review's flow decides which distribution entries match the search text.
            IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(reviewDto.ReviewFlow);

            List<DistEntryDTO> distEntriesInSearchText = new List<DistEntryDTO>(reviewFlow.GetListOfDistributionEntries(loginContext, searchText, reviewId));
            List<DistEntryDTO> existingParticipants = new List<DistEntryDTO>();
            ParticipantDTO[] participants = _bsMgr.ListAllParticipants(loginContext, reviewId, false);
            // Matches are gathered first and removed in a second loop, because removing items from
            // a List while a foreach enumerates it throws.
            foreach (DistEntryDTO distEntryDto in distEntriesInSearchText)
            {
                // A candidate counts as existing when any participant of the review has the same
                // SubjectId; for example 3 candidates against 50 participants take 150
                // comparisons.
                int count = participants.Count(p => p.SubjectId == distEntryDto.SubjectId);
                if (count > 0)
                {
                    existingParticipants.Add(distEntryDto);
                }
            }

            foreach (DistEntryDTO existingParticipant in existingParticipants)
            {
                distEntriesInSearchText.Remove(existingParticipant);
            }

            return distEntriesInSearchText;
        }
        /// <summary>
        /// Listing of delegate cadidates by workgroup or reviewcycletemplate.
        /// </summary>
        public List<DistEntryDTO> SearchDelegateCandidates(LoginContext loginContext, int distributionId, int reviewId, int workgroundId, bool includeInactiveUser)
        {
            ReviewDTO reviewDto = _bsMgr.GetReview(loginContext, reviewId);
            IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(reviewDto.ReviewFlow);
            // Same participant filter as the text search, but the candidates come from the flow's
            // listing by distribution, workgroup and the inactive-user flag.
            DistEntryDTO[] resultDtos = reviewFlow.GetListOfDistributionEntries(loginContext, distributionId, reviewId, workgroundId, includeInactiveUser);
            List<DistEntryDTO> existingParticipants = new List<DistEntryDTO>();
            ParticipantDTO[] participants = _bsMgr.ListAllParticipants(loginContext, reviewId, false);
            // ToList gives a separate list that the removal loop can change without touching
            // resultDtos.
            List<DistEntryDTO> distEntriesInSearchText = resultDtos.ToList();
            foreach (DistEntryDTO distEntryDto in distEntriesInSearchText)
            {
                int count = participants.Count(p => p.SubjectId == distEntryDto.SubjectId);
                if (count > 0)
                {
                    existingParticipants.Add(distEntryDto);
                }
            }

            foreach (DistEntryDTO existingParticipant in existingParticipants)
            {
                distEntriesInSearchText.Remove(existingParticipant);
            }

            return distEntriesInSearchText;
        }

        /// <summary>
        /// Returns participants whose DelegatedBy equals managerDelegatorId, in the order
        /// ListAllParticipants returns them; the list is empty when none match.
        /// </summary>
        public List<ParticipantDTO> ListParticipantsByDelegatorId(LoginContext loginContext, int reviewId, int managerDelegatorId)
        {
            List<ParticipantDTO> participants = new List<ParticipantDTO>();
            ParticipantDTO[] review = _bsMgr.ListAllParticipants(loginContext, reviewId, false);
            foreach (ParticipantDTO reviewer in review)
            {
                if (reviewer.DelegatedBy == managerDelegatorId)
                {
                    participants.Add(reviewer);
                }
            }

            return participants;
        }

        /// <summary>
        /// Information if candidate can participate in delegate operation process.
        /// </summary>
        public bool IsCandidateHasRole(LoginContext loginContext, WorkgroupMemberDTO workgroupMember, string[] permissionFlags)
        {
            WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(loginContext, workgroupMember.WorkgroupId);
            // A workgroup that cannot be found counts as having no role.
            if (workgroup == null)
                return false;

            // For a regular workgroup, permissions are checked by role alone; for a taskgroup, the
            // other HasRequiredPermission overload also receives the member's subject and
            // workgroup ids.
            if (!workgroup.IsTaskgroup)
            {
                if (workgroupMember.WorkgroupRole == string.Empty)
                    return false;

                // Empty flags are skipped in this branch, and every other flag must be granted; an
                // empty permissionFlags array yields true in both branches.
                foreach (string permissionFlag in permissionFlags)
                {
                    if (permissionFlag != string.Empty)
                        if (_bsMgr.HasRequiredPermission(loginContext, "Workgroup", workgroupMember.WorkgroupRole, permissionFlag) == false)
                            return false;
                }

                return true;
            }
            else
            {
                foreach (string permissionFlag in permissionFlags)
                {
                    bool hasRole = _bsMgr.HasRequiredPermission(loginContext, workgroupMember.SubjectId,
                        workgroupMember.WorkgroupId, "Workgroup", workgroupMember.WorkgroupRole, permissionFlag);
                    if (hasRole == false)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Appends the subject's full name to the BSResource319 text; returns an empty string when
        /// the subject is not found.
        /// </summary>
        public string GetDelegatedByText(LoginContext loginContext, int delegatedBy)
        {
            string delegatedByText = string.Empty;
            SubjectDTO firstSubject = _bsMgr.GetSubject(loginContext, delegatedBy, false);
            if (firstSubject != null)
            {
                delegatedByText = BSResource.BSResource319 + firstSubject.FullName;
            }
            return delegatedByText;
        }

        public virtual SettingsDTO GetWatchSettings(ParticipantDTO participantDto,
            LoginContext loginContext)
        {
            return _bsMgr.GetSettings(loginContext, "Participant", participantDto.ObjectId, "Watch", true);
        }

        /// <summary>
        /// Adds subjectId to the review as a participant delegated by the caller. Capacity and
        /// subteams come from the caller's own participant record, the zone role is the caller's as
        /// mapped by GetDelegatorReviewZoneRole, and the role is the flow's default participant
        /// role.
        /// </summary>
        public virtual ParticipantDTO AddParticipantAsDelegateReviewer(LoginContext loginContext, int subjectId, int reviewId)
        {
            ParticipantDTO delegateDto = _bsMgr.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
            string resultReviewZoneRole = GetDelegatorReviewZoneRole(delegateDto);

            ParticipantDTO participantDto = new ParticipantDTO
            {
                DelegatedBy = loginContext.SubjectId, 
                ReviewId = reviewId,
                SubjectId = subjectId
            };

            // Without a participant record for the caller, Capacity and SubteamList keep the DTO's
            // initial values, and the zone role is null.
            if (delegateDto != null)
            {
                participantDto.Capacity = delegateDto.Capacity;
                participantDto.SubteamList.AddRange(delegateDto.SubteamList);
            }

            ReviewDTO reviewDto = _bsMgr.GetReview(loginContext, reviewId);
            IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(reviewDto.ReviewFlow);
            participantDto.Role = reviewFlow.GetParticipantsDefaultRole(loginContext, ObjectType.REVIEW, reviewId);
            participantDto.ReviewZoneRole = resultReviewZoneRole;
            // TransferParticipant saves and then reloads, so the caller gets the stored state of
            // the participant.
            return TransferParticipant(loginContext, participantDto);
        }

        /// <summary>
        /// Duplicates an EditRole and assign it the given participant.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="editRoleId">Id od the EditRole that will be copied.</param>
        /// <param name="newParticipantSubjectId">Id of the subject that will have the new Editrole.</param>
        /// <returns>New EditRoleDTO.</returns>
        internal EditRoleDTO DuplicateEditRoleToNewParticipant(LoginContext loginContext,
            int editRoleId,
            int newParticipantSubjectId)
        {
            //The old editRole.
            EditRoleDTO editRoleDto = _bsMgr.GetEditRole(loginContext, editRoleId);

            // try to replacing an existing EditRole
            EditRoleDTO existingEditRole = _bsMgr.ListParticipantEditRole(loginContext,
                    new ListEditRoleDTO
                    {
                        EditId = editRoleDto.EditId,
                        SubjectId = newParticipantSubjectId
                    }
                )
                .FirstOrDefault();

            // copy existing new EditRole or create a new one
            EditRoleDTO newEditRole = existingEditRole ?? new EditRoleDTO();

            // share same ReviewZoneRole, but don't retain CheckOut; its irregular
            newEditRole.ReviewZoneRole = editRoleDto.ReviewZoneRole;
            
            // EditId and SubjectId are set after the lookup so that a newly created role gets
            // them; a reused role already has the same values.
            newEditRole.EditId = editRoleDto.EditId;
            newEditRole.SubjectId = newParticipantSubjectId;
            // The role is reloaded by the id SaveEditRole returns, so the result reflects what was
            // saved.
            int newEditRoleId = _bsMgr.SaveEditRole(loginContext, newEditRole);

            return _bsMgr.GetEditRole(loginContext, newEditRoleId);
        }

        /// <summary>
        /// Maps a delegator's zone role for a delegate: null stays null; Hidden, Viewer and
        /// Reviewer are kept; any other non-null value becomes Reviewer.
        /// </summary>
        internal string GetDelegatorReviewZoneRole(ParticipantDTO delegatorDto)
        {
            string resultReviewZoneRole = null;
            if (delegatorDto != null)
            {
                resultReviewZoneRole = delegatorDto.ReviewZoneRole;
                if (resultReviewZoneRole != null
                    && resultReviewZoneRole != "Hidden" && resultReviewZoneRole != "Viewer" && resultReviewZoneRole != "Reviewer")
                {
                    resultReviewZoneRole = "Reviewer";
                }
            }

            return resultReviewZoneRole;
        }

        public virtual EditRoleDTO[] TransferEditZoneOwnership(LoginContext loginContext, int reviewId, int newSubjectId)
        {
            // Uses the caller as the old subject, so only the caller's own eligible contributor
            // roles move to newSubjectId.
            return TransferEditZoneOwnership(loginContext, reviewId, loginContext.SubjectId, newSubjectId);
        }

        private EditRoleDTO[] TransferEditZoneOwnership(LoginContext loginContext, int reviewId, int oldSubjectId, int newSubjectId)
        {
            ParticipantDTO newParticipantDto = _bsMgr.GetParticipant(loginContext, reviewId, newSubjectId, false);
            // The target must already be a participant of the review; otherwise TaraException is
            // thrown before any edit role changes.
            if (newParticipantDto == null)
            {
                throw new TaraException("Participant not in this review.");
            }

            ListExtendedEditRoleDTO searchExtendedEditRoleCriteria = new ListExtendedEditRoleDTO();
            searchExtendedEditRoleCriteria.ReviewId = reviewId;
            searchExtendedEditRoleCriteria.SubjectId = oldSubjectId;
            searchExtendedEditRoleCriteria.IsContributor = true;
            searchExtendedEditRoleCriteria.NotIncludeCompletedEdit = true;
            searchExtendedEditRoleCriteria.IsEditInWordEnabled = true;
            // Only the old subject's contributor roles on edits that are not yet completed and have
            // edit-in-Word enabled move to the new subject.
            ExtendedEditRoleDTO[] editList = _bsMgr.ListExtendedEditRoles(loginContext, searchExtendedEditRoleCriteria);

            List<EditRoleDTO> propagatedEditList = new List<EditRoleDTO>();

            // For each matching role, the old holder keeps its zone role but loses contributor
            // status and checkout. The new subject gets a fresh role carrying the old contributor
            // flag, checkout and zone role.
            foreach (ExtendedEditRoleDTO editDto in editList)
            {
                EditRoleDTO newEditRoleDto = new EditRoleDTO();
                newEditRoleDto.EditId = editDto.EditId;
                newEditRoleDto.SubjectId = newSubjectId;
                newEditRoleDto.ReviewZoneRole = editDto.ReviewZoneRole;
                newEditRoleDto.IsContributor = editDto.IsContributor;
                newEditRoleDto.CheckOut = editDto.CheckOut;
                EditRoleDTO oldEditRoleDto = editDto.ToEditRoleDto();
                oldEditRoleDto.IsContributor = false;
                oldEditRoleDto.CheckOut = false;
                // The old role is saved before the new one, and both DTOs go into the result, so
                // the array holds two entries per transferred role.
                _bsMgr.SaveEditRole(loginContext, oldEditRoleDto);
                _bsMgr.SaveEditRole(loginContext, newEditRoleDto);
                propagatedEditList.Add(oldEditRoleDto);
                propagatedEditList.Add(newEditRoleDto);
            }

            return propagatedEditList.ToArray();
        }

        public bool ProcessSimpleDelegation(LoginContext loginContext, int reviewId, int oldParticipantSubjectId, int newParticipantSubjectId, string instruction)
        {
            ParticipantDTO oldParticipantDto = _bsMgr.GetParticipant(loginContext, reviewId, oldParticipantSubjectId, false);
            // The transaction covers only the two participant saves below.
            RdbTransaction transaction = _bsMgr.RdbManager.GetTransaction();
            try
            {
                ParticipantDTO newParticipantDto = new ParticipantDTO
                {
                    SubjectDTO = _bsMgr.GetSubject(loginContext, newParticipantSubjectId, false),
                    ReviewId = reviewId,
                    SubjectId = newParticipantSubjectId,
                    Description = instruction,
                    Role = oldParticipantDto.Role,
                    DelegatedBy = oldParticipantDto.SubjectId,
                    ManagerDelegator = oldParticipantDto.ManagerDelegator,
                    ReviewZoneRole = oldParticipantDto.ReviewZoneRole,
                    Capacity = oldParticipantDto.Capacity
                };
               
                // The new participant gets the old participant's subteams in addition to role,
                // capacity, zone role and manager-delegator flag.
                newParticipantDto.SubteamList.AddRange(oldParticipantDto.SubteamList); // copy the subste
                // The old participant becomes Delegated with status C. Its zone role drops to
                // Viewer unless it is null or Hidden, and clearing ManagerDelegator makes it fail
                // the check in ProcessManagerialDelegation.
                oldParticipantDto.Role = "Delegated";
                oldParticipantDto.Status = "C";
                if (oldParticipantDto.ReviewZoneRole != null
                    && oldParticipantDto.ReviewZoneRole != "Hidden")
                {
                    oldParticipantDto.ReviewZoneRole = "Viewer";
                }
                // The summary uses the new subject's full name; if GetSubject found no subject,
                // the exception is caught below like any other failure.
                oldParticipantDto.Summary = DelegationResource.ReviewDelegatedTo+ newParticipantDto.SubjectDTO.FullName;
                oldParticipantDto.ManagerDelegator = false;
                _bsMgr.ReviewManager.SaveParticipant(transaction, loginContext, oldParticipantDto, false);
                _bsMgr.ReviewManager.SaveParticipant(transaction, loginContext, newParticipantDto, false);
                _bsMgr.RdbManager.CommitTransaction(transaction);
            }
            catch (Exception ex)
            {
                // Any failure in the try block is logged at Info level and rethrown as
                // TaraUserException carrying the original message. The finally block closes the
                // transaction either way, and none of the later steps run.
                Log.Info($"Delegation failed for user {newParticipantSubjectId} in review {reviewId}", ex);
                throw new TaraUserException(TaraUserExceptionCode.Json_Error, ex.Message, "", ex);
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(transaction);
            }
            // These steps run after the commit and outside the transaction, so the participant
            // changes stay saved if one of them throws.
            TransferEditZoneOwnership(loginContext, reviewId, oldParticipantSubjectId, newParticipantSubjectId);
            PropagateReviewZoneAssignment(loginContext, oldParticipantSubjectId, newParticipantSubjectId, reviewId, DelegationType.Simple);

            // When e-mail is enabled for the review, the old participant's Watch settings are
            // saved with IntParam1 set to 0 and IntParam2 set to 1.
            bool isEmailEnabled = _bsMgr.ConfigManager.CanSendEmailsForReview(null, loginContext, reviewId);
            if (isEmailEnabled)
            {
                SettingsDTO watchSettingsDto = GetWatchSettings(oldParticipantDto, loginContext);
                watchSettingsDto.IntParam1 = 0;
                watchSettingsDto.IntParam2 = 1;
                _bsMgr.SaveSettings(loginContext, watchSettingsDto);
            }

            // The method either returns true or throws.
            return true;
        }


        public virtual ParticipantDTO TransferParticipant(LoginContext loginContext, ParticipantDTO newParticipantDto)
        {
            // Saves the DTO and reloads it by review and subject, so the returned record is the
            // stored one.
            _bsMgr.SaveParticipant(loginContext, newParticipantDto);
            return _bsMgr.GetParticipant(loginContext, newParticipantDto.ReviewId, newParticipantDto.SubjectId, false);
        }

        public bool ProcessManagerialDelegation(LoginContext loginContext, List<ParticipantDTO> selectedParticipantDtos, int reviewId)
        {
            // Two conditions must both hold: the caller's workgroup role grants DELEGATOR, and the
            // caller's participant record has ManagerDelegator set; otherwise nothing is added.
            bool isDelegatorWorkGroup = _bsMgr.HasRequiredPermission(loginContext, "Workgroup", loginContext.WorkgroupRole, "DELEGATOR");
            ParticipantDTO currentParticipantDto = _bsMgr.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);

            if (!isDelegatorWorkGroup | !currentParticipantDto.ManagerDelegator)
            {
                throw new TaraException("Must have a delegator flag and be assigned as a Delegator Manager to perform Add Participant");
            }

            // Each selected subject is added as delegated by the caller and then gets copies of
            // the caller's edit roles. The Managerial type leaves the caller's roles unchanged.
            // The iterations share no transaction, so an exception stops the loop with the earlier
            // subjects already added.
            foreach (ParticipantDTO participant in selectedParticipantDtos)
            {
                ParticipantDTO addedParticipant= AddParticipantAsDelegateReviewer(loginContext, participant.SubjectId, reviewId);
                PropagateReviewZoneAssignment(loginContext, addedParticipant.SubjectId, reviewId, DelegationType.Managerial);
            }

            return true;
        }

        public virtual List<EditRoleDTO> PropagateReviewZoneAssignment(LoginContext loginContext, int newParticipantSubjectId, int reviewId, DelegationType delegationType)
        {
            // Uses the caller as the delegator whose edit roles are copied.
            return PropagateReviewZoneAssignment(loginContext, loginContext.SubjectId, newParticipantSubjectId, reviewId, delegationType);
        }

        private List<EditRoleDTO> PropagateReviewZoneAssignment(LoginContext loginContext, int delegatorSubjectId, int newParticipantSubjectId, int reviewId, DelegationType delegationType)
        {
            ParticipantDTO newParticipantDto = _bsMgr.GetParticipant(loginContext, reviewId, newParticipantSubjectId, false);
            // The receiving subject must already be a participant of the review before any role is
            // copied.
            if (newParticipantDto == null)
            {
                throw new TaraException("Participant is not in the review for zone-reassignment");
            }
            
            // Every edit of the review is visited, whether or not the delegator has a role on it.
            List<EditDTO> reviewEdits = _bsMgr.ListEdits(loginContext, new ListEditDTO { ReviewId = reviewId })
                .ToList();

            List<EditRoleDTO> resultEditRoleDtoList = new List<EditRoleDTO>();

            foreach (EditDTO editDto in reviewEdits)
            {
                // SingleOrDefault throws if the delegator has more than one role on the same edit;
                // edits where the delegator has no role are skipped.
                EditRoleDTO delegatorEditRoleDto = _bsMgr.ListParticipantEditRole(loginContext, new ListEditRoleDTO
                    {
                        EditId = editDto.ObjectId,
                        SubjectId = delegatorSubjectId
                    })
                .ToList()
                .SingleOrDefault();

                if (delegatorEditRoleDto != null)
                {
                    // Copies the delegator's zone role to the new participant, reusing that
                    // participant's existing role on the edit if there is one.
                    DuplicateEditRoleToNewParticipant(loginContext, delegatorEditRoleDto.ObjectId, newParticipantSubjectId);

                    // Only simple delegation demotes the delegator: any zone role other than null
                    // or Hidden becomes Viewer, so Reviewer becomes Viewer while Hidden stays
                    // Hidden.
                    if (delegationType == DelegationType.Simple)
                    {
                        delegatorEditRoleDto.ReviewZoneRole = delegatorEditRoleDto.ReviewZoneRole != null
                                                              && delegatorEditRoleDto.ReviewZoneRole != "Hidden"
                            ? "Viewer"
                            : delegatorEditRoleDto.ReviewZoneRole;
                        
                        _bsMgr.SaveEditRole(loginContext, delegatorEditRoleDto);
                        // The result lists only the delegator roles that were demoted, so a
                        // Managerial call always returns an empty list.
                        resultEditRoleDtoList.Add(delegatorEditRoleDto);
                    }
                }
            }

            return resultEditRoleDtoList;
        }
    }
}
