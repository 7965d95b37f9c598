/*
 * Defines one enum of result codes, nested in a static class that holds nothing else.
 */
namespace Selnomex.Tara.Common
{
    public static class ExceptionCode
    {

        /// <summary>
        /// Outcomes of validating a publish-zone request; NoError takes the value zero.
        /// </summary>
        public enum PublishZoneValidationErrorCode
        {
            /// <summary>
            /// No member sets a value, so they count up by one in declaration order; inserting or
            /// reordering a member renumbers every member after it wherever the integers are stored
            /// or compared.
            /// </summary>
            NoError,
            SaveOnlyFromWordPlugin,
            InvalidEditId,
            DocumentNotInEditingMode,
            InvalidLoginId,
            ReviewRecordNotFound,
            ReviewIsCompleted,
            NotAllowZoneActions,
            NotAuthorisedToComplete,
            DataIsOutdated,
            ActionIsConflicts,
            NotAParticipant,
            /// <summary>
            /// SUCCESS is 12, not zero, so the enum's default value is NoError, not SUCCESS.
            /// </summary>
            SUCCESS,
            SKIP_VALIDATION,
            INVALID_INPUT,
            EDIT_ID_MISSING,
            WRONG_ZONE_STATUS,
            NONPARTICIPANTS,
            ACCESS_DENIED,
            ACCESS_CONFLICT,
            INVALID_REVIEW,
            REVIEW_TERMINATED,
            EDIT_OUTSIDE_BORDER,
            ACTION_FORBIDDEN,
            PublishErrorNotContributorWhoClaimedZone,
            PublishErrorZoneIsNotClaimed,
            PublishErrorParticipantIsNotInTheReview
        }
    }
}
