/*
 * Copies participants from a source review into a new one in two passes. CloneOwner runs early and
 * enrols the caller as an author participant with the owner's default role. Clone runs last: it
 * copies the other participants, collecting the names of those refused for the user limit, then
 * secures the caller as owner through the review manager's demote-and-promote call. Any
 * TaraUserException from Clone is rethrown as CloneReviewNotComplete, which makes the orchestrator
 * delete the new review.
 */
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public class CloneReviewParticipantHandler : ICloneReviewParticipantHandler
    {
        private readonly IReviewManager _reviewManager;
        private readonly RdbManager _rdbManager;
        private readonly IConfigManager _configManager;

        public CloneReviewParticipantHandler(IReviewManager reviewManger, RdbManager rdbManager, IConfigManager configManager)
        {
            _reviewManager = reviewManger;
            _rdbManager = rdbManager;
            _configManager = configManager;
        }

        public void CloneOwner(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            var participants = _reviewManager.ListAllParticipants(cloneReviewParamsDto.ReviewId, false);
            // Looks for the caller, who becomes the new review's owner, among the source review's
            // participants so that their existing record can be reused.
            var oldOwnerAsParticipant = participants.FirstOrDefault(x => x.SubjectId == loginContext.SubjectId);

            if (oldOwnerAsParticipant != null)
            {
                // Clears the id copied from the source record before the record is saved against
                // the new review.
                oldOwnerAsParticipant.ObjectId = 0;
            }
            else
            {
                oldOwnerAsParticipant = new ParticipantDTO
                {
                    SubjectId = loginContext.SubjectId
                };
            }

            oldOwnerAsParticipant.ReviewId = newReviewId;
            // The role comes from OwnerDefaultRole read for the new review. Zone role "Author",
            // status "O" and review time 0 are set whether the record was reused or newly created.
            oldOwnerAsParticipant.Role = _configManager.GetConfiguration(null, loginContext, ObjectType.REVIEW, newReviewId, "OwnerDefaultRole").StringParam1;
            oldOwnerAsParticipant.ReviewZoneRole = "Author";
            oldOwnerAsParticipant.Status = "O";
            oldOwnerAsParticipant.ReviewTime = 0;

            _reviewManager.SaveParticipant(loginContext, oldOwnerAsParticipant);
        }

        public List<string> Clone(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            try
            {
                var oldReview = _reviewManager.GetReview(loginContext, cloneReviewParamsDto.ReviewId);

                List<string> unclonedParticipants;
                CloneParticipants(loginContext, newReviewId, cloneReviewParamsDto, oldReview, out unclonedParticipants);

                SetNewOwner(loginContext, oldReview, newReviewId);
                // An empty list becomes null, so the caller gets null when every selected
                // participant was copied.
                return unclonedParticipants.Any() ? unclonedParticipants : null;
            }
            catch (TaraUserException)
            {
                // Any TaraUserException, including one rethrown from the participant loop, is
                // replaced with CloneReviewNotComplete carrying the new review id.
                throw new TaraUserException(TaraUserExceptionCode.CloneReviewNotComplete, "Clone review process is not complete", $"Review ID = {newReviewId}");
            }
        }

        private void CloneParticipants(LoginContext loginContext, int newReviewId, CloneReviewParamsDTO cloneReviewParamsDto, ReviewDTO oldReview, out List<string> unclonedParticipants)
        {
            // The caller is left out because CloneOwner has already added them.
            var oldParticipants = _reviewManager.ListAllParticipants(cloneReviewParamsDto.ReviewId, true).Where(x => x.SubjectId != loginContext.SubjectId).ToList();
            unclonedParticipants = new List<string>();
            // Without IncludeParticipant, only the source owner is copied, and only when that
            // owner is not the caller. For example, with owner A, participants B and C, and caller
            // B, only A is copied.
            foreach (var participant in oldParticipants.Where(x => cloneReviewParamsDto.IncludeParticipant || x.SubjectId == oldReview.OwnerId))
            {
                try
                {
                    // Each copy is tied to the new review with zero review time and status "N".
                    participant.ObjectId = 0;
                    participant.ReviewId = newReviewId;
                    participant.ReviewTime = 0;
                    participant.Status = "N";
                    _reviewManager.SaveParticipant(loginContext, participant);
                }
                catch (TaraUserException ex) when (ex.ExceptionCode == TaraUserExceptionCode.MaxUserLimitReached)
                {
                    // A participant refused for the user limit is recorded by full name, and the
                    // loop continues with the rest.
                    unclonedParticipants.Add(participant.SubjectDTO.FullName);
                }
                catch (Exception e)
                {
                    // Any other exception is written to the console and rethrown, which ends the
                    // loop.
                    Console.WriteLine(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Makes sure the caller holds owner status on the new review. It adds the caller if
        /// absent, then lets ReviewDemoteAndPromoteOwner adjust the old and new owner within one
        /// transaction.
        /// </summary>
        private void SetNewOwner(LoginContext loginContext, ReviewDTO oldReview, int newReviewId)
        {
            // The list is read once and also serves the old-owner lookup below, so a participant
            // added in this method is not in it.
            var participants = _reviewManager.ListAllParticipants(newReviewId, true);
            var newOwnerAsParticipant = participants.FirstOrDefault(x => x.SubjectId == loginContext.SubjectId);
            if (newOwnerAsParticipant == null)
            {
                var participantDto = new ParticipantDTO
                {
                    ReviewId = newReviewId,
                    SubjectId = loginContext.SubjectId,
                    Role = _configManager.GetConfiguration(null, loginContext, ObjectType.REVIEW, newReviewId, "OwnerDefaultRole").StringParam1,
                    Status = "O"
                };

                var newOwnerParticipantId = _reviewManager.SaveParticipant(loginContext, participantDto);
                newOwnerAsParticipant = _reviewManager.GetParticipant(loginContext, newOwnerParticipantId, false);
            }

            using (var rdbTransaction = _rdbManager.GetDisposableRdbTransaction(loginContext, null))
            {
                // The old owner may be absent, for example when they were refused for the user
                // limit; null is then passed to the demote-and-promote call.
                var oldOwnerAsParticipant = participants.FirstOrDefault(x => x.SubjectId == oldReview.OwnerId);
                Participant oldOwnerParticipant = oldOwnerAsParticipant == null ?
                    null :
                    _reviewManager.GetParticipant((RdbTransaction)rdbTransaction, oldOwnerAsParticipant.ObjectId);
                Participant newOwnerParticipant = _reviewManager.GetParticipant((RdbTransaction)rdbTransaction, newOwnerAsParticipant.ObjectId);
                var newOwnerParticipantDto = newOwnerParticipant == null ?
                    new ParticipantDTO() :
                    newOwnerParticipant.GetDto() as ParticipantDTO;

                // The call can change newOwnerParticipantDto through ref. Its role, zone role and
                // capacity are then copied back onto the stored record along with status "O".
                _reviewManager.ReviewDemoteAndPromoteOwner(loginContext, newReviewId, loginContext.SubjectId, rdbTransaction, oldOwnerParticipant, ref newOwnerParticipantDto);

                if (newOwnerParticipant != null)
                {
                    newOwnerParticipant.Status = "O";
                    newOwnerParticipant.Role = newOwnerParticipantDto.Role;
                    newOwnerParticipant.ReviewZoneRole = newOwnerParticipantDto.ReviewZoneRole;
                    newOwnerParticipant.Capacity = newOwnerParticipantDto.Capacity;
                    newOwnerParticipant.UpdateInDb((RdbTransaction)rdbTransaction);
                }

                _rdbManager.CommitTransaction(rdbTransaction);
            }
        }
    }
}
