/*
 * Declares participant lookups at manager level. It offers the same two lookups as the data access
 * layer, participant id to DTO and review plus subject ids to business object, and adds DTO
 * overloads that take a login context and an includeReviewDto flag.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.Managers.Participants
{
    public interface IParticipantManager
    {
        ParticipantDTO GetParticipant(RdbTransaction currentTransaction, int participantId);

        ParticipantDTO GetParticipant(LoginContext loginContext, int participantId, bool includeReviewDto);

        /// <summary>
        /// Takes both a login context and a transaction. The other DTO overloads take only one of
        /// the two.
        /// </summary>
        ParticipantDTO GetParticipant(LoginContext loginContext, RdbTransaction currentTransaction, int participantId, bool includeReviewDto);

        Participant GetParticipant(RdbTransaction currentTransaction, int reviewId, int subjectId);

        ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto);
    }
}
