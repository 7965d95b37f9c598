/*
 * Declares the participant contract. It holds integer sort keys, string values for who may set
 * capacity, the participant role names, and a Methods interface for reading, listing, saving and
 * deleting participants and for subteams. GetParticipant and ListParticipants are overloaded, so
 * each call is matched by its argument count and types.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    // sorting type keys for listing participants
    public class Participants
    {
        /// <summary>
        /// These keys use the same range, 1 to 4, as the Reviews sort keys but stand for different
        /// orders there; end date is 3 here and 2 in Reviews. Pass a key only to the list it
        /// belongs to.
        /// </summary>
        public const int SORT_BY_PARTICIPANT_STATUS = 1;
        public const int SORT_BY_REVIEW_STATUS = 2;
        public const int SORT_BY_END_DATE = 3;
        public const int SORT_BY_REVIEW_TITLE = 4;

        public const string CapacitySetByParticipantRole = "Participant";
        public const string CapacitySetByEitherRole = "Either";
        /// <summary>
        /// Its text equals PARTICIPANT_ROLE_OWNER, so a plain string compare cannot tell this
        /// capacity setting from the role.
        /// </summary>
        public const string CapacitySetByOwnerRole = "Owner";

        public const string PARTICIPANT_ROLE_OWNER = "Owner";
        public const string PARTICIPANT_ROLE_OWNER_CONTRIBUTOR = "Owner-Contributor";
        public const string PARTICIPANT_ROLE_VIEWER = "Viewer";
        public const string PARTICIPANT_ROLE_REVIEWER = "Reviewer";
        public const string PARTICIPANT_ROLE_AUTHOR = "Author";
        public const string PARTICIPANT_ROLE_AUTHOR_CONTRIBUTOR = "Author-Contributor";
        public const string PARTICIPANT_ROLE_CONTRIBUTOR = "Contributor";
        public const string PARTICIPANT_ROLE_SUPER_CONTRIBUTOR = "Super-Contributor";
        /// <summary>
        /// Several role names hold hyphens or spaces, so any match must use the exact text shown.
        /// </summary>
        public const string PARTICIPANT_ROLE_REPLY_ONLY = "Reply Only";
        public const string PARTICIPANT_ROLE_COMMENT_ONLY = "Comment Only";
        public const string PARTICIPANT_ROLE_PROPOSE_CHANGE_ONLY = "Propose Change Only";

        public interface Methods
        {
            ParticipantDTO GetParticipant(LoginContext loginContext, int participantId, bool includeReviewDto);
            /// <summary>
            /// Finds a participant by review and subject instead of by participant id. This
            /// overload takes three ints and the other takes two, so the two never clash.
            /// </summary>
            ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto);
            ParticipantDTO[] ListParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto);
            ParticipantDTO[] ListParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto, bool includeSubjectExtSourceDto);
            ParticipantDTO[] ListAllParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto);
            ParticipantDTO[] ListParticipantsBySubject(LoginContext loginContext, ListParticipantParamsDTO listParticipantParamsDto);
            ParticipantDTO[] ListParticipantsParagraphWatch(LoginContext loginContext,
                int reviewId, int documentId, string paragraphId);
            int SaveParticipant(LoginContext loginContext, ParticipantDTO participantDto);
            void DeleteParticipant(LoginContext loginContext, int participantId);
            int GetParticipantsSubReviewCountByReviewId(LoginContext loginContext, int subjectId, int reviewId, bool excludeCompletedReview);
            void SaveSubteams(LoginContext loginContext, int reviewId, SubteamDTO[] subteams);
            /// <summary>
            /// The default of true is written into each call site at compile time, so changing it
            /// here takes effect only after callers are rebuilt.
            /// </summary>
            SubteamDTO[] ListSubteams(LoginContext loginContext, int reviewId, bool includeParticipantDtos = true);
        }
    }
}
