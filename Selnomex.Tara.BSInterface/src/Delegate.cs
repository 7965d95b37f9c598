/*
 * Declares the delegation contract: searching and listing delegate candidates, checking a
 * candidate's permission flags, performing managerial or simple participant delegation, and
 * reading back delegation text and participants by delegator.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
	/// <summary>
	/// Inside this namespace the name Delegate binds to this class, not System.Delegate, despite
	/// the using System directive; write System.Delegate to reach the framework type.
	/// </summary>
	public class Delegate
	{
		#region constructor
		public Delegate()
		{
		}
		#endregion

		public interface Methods
		{
			List<DistEntryDTO> SearchDelegateCandidates(LoginContext loginContext, string searchText, int reviewId);
			List<DistEntryDTO> GetDelegateCandidatesFromDistributionList(LoginContext loginContext, int distributionId, int reviewId, int workgroundId, bool includeInactiveUser);
			bool IsCandidateHasRole(LoginContext loginContext, WorkgroupMemberDTO workgroupMember, string[] permissionFlags);
			bool ProcessManagerialDelegation(LoginContext loginContext, List<ParticipantDTO> selectedParticipantDTO, int reviewId);
			string GetDelegatedByText(LoginContext loginContext, int delegatedBy);
			bool ProcessSimpleDelegation(LoginContext loginContext, int reviewId, int oldParticipantId, int newParticipantId, string instruction);
			List<ParticipantDTO> ListParticipantsByDelegatorId(LoginContext loginContext, int reviewId, int managerDelegatorId);
		}
	}
}
