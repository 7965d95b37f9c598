using System.Collections.Generic;
using System.Linq;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Mention
{
    /// <summary>
    /// Validations for posting comments/replies containing mentions.
    /// </summary>
    public class MentionValidator
    {
        private readonly IReviewManager _reviewMgr;

        public MentionValidator(IReviewManager reviewManager)
        {
            _reviewMgr = reviewManager;
        }

        /// <summary>
        /// Only status null or "O" is validated; any other status skips the mention checks.
        /// </summary>
        public static bool ExcludeValidations(CommentDTO commentDto)
        {
            // no validations if a comment's status isn't defined as valid
            return commentDto.Status != null && commentDto.Status != "O";
        }

        /// <summary>
        /// Determines when the submitted comment/reply contains a mention that it is valid.  This means that the
        /// subject has permission to mention the listed subjects.
        /// <para>
        /// Precision: if ANY user is in the comment/reply is not permissible, an exception is raised. 
        /// </para>
        /// </summary>
        public void Validate(int subjectId, CommentDTO commentDto)
        {
            // Null comments, blank text and comments with other statuses pass without any
            // permission lookup.
            if (commentDto == null || commentDto.CommentText.IsNullOrWhiteSpace() || ExcludeValidations(commentDto))
                return;

            var parser = new MentionParser();
            // Distinct, so a user mentioned several times is checked only once.
            var mentionedCommentSubjectIds = 
                parser.ParsePlaceholders(commentDto.CommentText).Select(kvp => kvp.Value).Distinct();

            Validate(subjectId, commentDto.ReviewId, mentionedCommentSubjectIds);
        }

        public void Validate(int subjectId, IEnumerable<CommentDTO> lstCommentDto)
        {
            // filter out the status of DELETED comments
            var comments = lstCommentDto?.Where(c => !ExcludeValidations(c));

            if (comments == null || !comments.Any())
                return;

            var parser = new MentionParser();
            var mentionedCommentSubjectIds =
                parser.ParsePlaceholders(comments.Select(c => c.CommentText))
                    .Select(kvp => kvp.Value)
                    .Distinct();

            // All comments are assumed to belong to one review, and the first one's ReviewId is
            // used for everyone.
            Validate(subjectId, comments.First().ReviewId, mentionedCommentSubjectIds);
        }

        /// <summary>
        /// Validates the data between a review and a set of users who can be mentioned across comments.
        /// </summary>
        public void Validate(int subjectId, int reviewId, IEnumerable<int> mentionedSubjectIds)
        {
            // Without any mentions, the review manager is not queried.
            if (mentionedSubjectIds == null || !mentionedSubjectIds.Any())
                return;

            // Permissions are those of the commenting subject within this review.
            var permissibleSubjectIds = _reviewMgr.ListPermissibleMentionSubjectIds(subjectId, reviewId);

            Validate(mentionedSubjectIds, permissibleSubjectIds);
        }

        /// <summary>
        /// Validates a set of mentioned subjects against permissible subjects
        /// </summary>
        public static void Validate(IEnumerable<int> mentionedSubjectIds, IEnumerable<int> permissibleSubjectIds)
        {
            if (mentionedSubjectIds == null || !mentionedSubjectIds.Any())
                return;

            // Any mention with an empty permission list is rejected.
            if (permissibleSubjectIds == null || !permissibleSubjectIds.Any())
                throw new HttpRequestValidationException();

            var mentionedSubjectIdSet = new HashSet<int>(mentionedSubjectIds);
            // Every mentioned id must be permissible. For example, mentions {3,5} against
            // permissible {3,4} fail because of 5.
            var containsAll = mentionedSubjectIdSet.IsSubsetOf(permissibleSubjectIds);

            if(!containsAll)
                throw new HttpRequestValidationException();
        }
    }
}
