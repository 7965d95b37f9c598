/*
 * Declares participant lookups that run inside an existing transaction. One overload finds a
 * participant by participant id and returns a DTO; the other finds one by review and subject ids
 * and returns a business object.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.Managers.Participants
{
    public interface IParticipantDataAccess
    {
        ParticipantDTO GetParticipant(RdbTransaction trans, int participantId);

        Participant GetParticipant(RdbTransaction trans, int reviewId, int subjectId);
    }
}
