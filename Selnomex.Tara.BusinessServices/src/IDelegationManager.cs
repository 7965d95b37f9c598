/*
 * Declares delegation operations. Every member takes a LoginContext and works with participant
 * DTOs, subject ids and review ids.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Interface to adding/removing delegates
    /// </summary>
    public interface IDelegationManager : IBusinessManager
    {
        /// <summary>
        /// Takes the LoginContext second, unlike the other members here.
        /// </summary>
        SettingsDTO GetWatchSettings(ParticipantDTO participantDto, LoginContext loginContext);

        ParticipantDTO AddParticipantAsDelegateReviewer(LoginContext loginContext, int subjectId, int reviewId);


        EditRoleDTO[] TransferEditZoneOwnership(LoginContext loginContext, int reviewId, int newSubjectId);
        /// <summary>
        /// DelegationType is nested in the concrete DelegationManager class.
        /// </summary>
        List<EditRoleDTO> PropagateReviewZoneAssignment(LoginContext loginContext, int newParticipantSubjectId, int reviewId, DelegationManager.DelegationType delegationType);
        ParticipantDTO TransferParticipant(LoginContext loginContext, ParticipantDTO newParticipantDto);

    }
}
