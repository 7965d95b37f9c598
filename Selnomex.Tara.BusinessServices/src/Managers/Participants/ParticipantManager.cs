/*
 * Serves participant lookups by id or by review and subject pair, each inside a using-scoped
 * transaction from RdbManager, and hands the read to IParticipantDataAccess. Overloads without a
 * transaction argument pass null to GetDisposableRdbTransaction; the others pass the caller's
 * transaction along. When includeReviewDto is true and a participant is found, the review DTO is
 * attached through ReviewManager. Only the data access object comes through the constructor.
 * RdbManager and ReviewManager are public properties that must be assigned before use, and
 * ReviewManager is needed only when review DTOs are requested.
 */
using System.Diagnostics.CodeAnalysis;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices.Managers.Participants
{
    public class ParticipantManager : IParticipantManager
    {
        #region Init
        public IParticipantDataAccess ParticipantDataAccess { get; set; }
        public RdbManager RdbManager { get; set; }
        public IReviewManager ReviewManager { get; set; }

        public ParticipantManager(IParticipantDataAccess participantDataAccess)
        {
            this.ParticipantDataAccess = participantDataAccess;
        }

        #endregion

        public ParticipantDTO GetParticipant(RdbTransaction currentTransaction, int participantId)
        {
            using (IDisposableRdbTransaction trans = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                // Passes a null login context and includeReviewDto false, so this path never
                // touches ReviewManager.
                return GetParticipant((LoginContext)null, (RdbTransaction)trans, participantId, false);
            }
        }

        [ExcludeFromCodeCoverage]
        public ParticipantDTO GetParticipant(LoginContext loginContext, int participantId, bool includeReviewDto)
        {
            using (IDisposableRdbTransaction trans = RdbManager.GetDisposableRdbTransaction(loginContext, null))
            {
                return GetParticipant(loginContext, (RdbTransaction)trans, participantId, includeReviewDto);
            }
        }

        public ParticipantDTO GetParticipant(LoginContext loginContext, RdbTransaction currentTransaction, int participantId, bool includeReviewDto)
        {
            // When reached from the overloads above, currentTransaction is the wrapper they
            // opened, so this call receives an existing transaction rather than null.
            using (IDisposableRdbTransaction trans = RdbManager.GetDisposableRdbTransaction(loginContext, currentTransaction))
            {
                ParticipantDTO participantDTO = ParticipantDataAccess.GetParticipant((RdbTransaction)trans, participantId);
                if (participantDTO == null || !includeReviewDto)
                {
                    return participantDTO;
                }
                // The review is fetched with the login context only; the transaction opened here
                // is not passed to GetReview.
                participantDTO.ReviewDTO = ReviewManager.GetReview(loginContext, participantDTO.ReviewId);
                return participantDTO;
            }
        }

        public virtual Participant GetParticipant(RdbTransaction currentTransaction, int reviewId, int subjectId)
        {
            using (IDisposableRdbTransaction trans = RdbManager.GetDisposableRdbTransaction(null, currentTransaction))
            {
                return ParticipantDataAccess.GetParticipant((RdbTransaction)trans, reviewId, subjectId);
            }
        }

        public ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto)
        {
            using (IDisposableRdbTransaction trans = RdbManager.GetDisposableRdbTransaction(loginContext, null))
            {
                // Goes through the virtual overload, which opens its own wrapper around this
                // transaction, so an override of that method changes this path too.
                Participant participant = GetParticipant((RdbTransaction)trans, reviewId, subjectId);
                if (participant == null)
                {
                    return null;
                }
                // A direct cast, unlike the "as" in the data access class, so a result that is not
                // a ParticipantDTO throws InvalidCastException here.
                ParticipantDTO participantDTO = (ParticipantDTO)participant.GetDto();
                if (!includeReviewDto)
                {
                    return participantDTO;
                }
                participantDTO.ReviewDTO = ReviewManager.GetReview(loginContext, participant.ReviewId);
                return participantDTO;
            }
        }
    }
}
