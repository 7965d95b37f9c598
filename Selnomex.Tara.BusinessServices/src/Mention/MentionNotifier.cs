/*
 * Turns mentions in comments into queued review emails and renders a comment's mention text.
 * Placeholders parsed from the comment text give subject ids. The user manager resolves these ids
 * to subjects, and a 'Mention' email is queued for each resolved subject inside the caller's
 * transaction. The short constructor supplies the comment parser and a plain-text formatter, so
 * rendered mentions become bare full names.
 */
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class MentionNotifier : IMentionNotifier
    {
        private readonly IUserManager _userManager;
        private readonly ICommentManager _commentManager;
        private readonly IQueueManager _queueManager;
        private readonly IMentionParser<CommentDTO> _parser;
        private readonly IMentionRenderer<CommentDTO> _renderer;

        public MentionNotifier(IUserManager userManager, ICommentManager commentManager, IQueueManager queueManager,
            IMentionParser<CommentDTO> parser, IMentionFormatter formatter)
        {
            _userManager = userManager;
            _commentManager = commentManager;
            _queueManager = queueManager;
            _parser = parser;
            // The renderer uses the same parser and keeps formatted placeholders cached for the
            // life of this notifier, so later Analyze calls skip keys it has already seen.
            _renderer = new MentionRenderer<CommentDTO>(_parser, formatter);
        }

        public MentionNotifier(IUserManager userManager, ICommentManager commentManager, IQueueManager queueManager) : 
            this(userManager, commentManager, queueManager, new CommentDtoMentionParser(), new PlainTextMentionFormatter())
        {
        }

        public void QueueNotification(RdbTransaction trans, CommentDTO comment)
        {
            var mentionedSubjects = GetMentionedSubjects(comment.CommentText)?.ToList();

            if (mentionedSubjects == null || mentionedSubjects.Count == 0)
                return;

            // Null entries from the lookup are skipped. Each remaining subject gets its own email,
            // so the lookup result decides whether a subject mentioned twice is emailed once or
            // twice.
            foreach (var mentionedSubject in mentionedSubjects.Where(x => x != null))
                _queueManager.QueueSendReviewEmail(trans, comment.ReviewId, comment.DocumentId, comment.ParagraphId, comment.ObjectId, comment.SubjectId, 0, mentionedSubject.ObjectId, "Mention", 0, null, null);
        }

        public void QueueNotification(RdbTransaction trans, IEnumerable<CommentDTO> commentDtos)
        {
            foreach (var commentDto in commentDtos)
                QueueNotification(trans, commentDto);
        }

        public string GetMentionText(int commentId)
        {
            // The read runs without a transaction, and an unknown comment id yields an empty
            // string.
            var commentDTO = _commentManager.GetComment(null, commentId);

            if (commentDTO == null)
                return "";

            _renderer.Analyze(commentDTO, x => _userManager.ListSubjectsByIds(x));

            // Only placeholders cached by Analyze are replaced; any others stay as raw text.
            return _renderer.RenderText(commentDTO.CommentText);
        }

        private IEnumerable<SubjectDTO> GetMentionedSubjects(string text)
        {
            var placeholders = _parser.ParsePlaceholdersFromText(text).ToList();
            // Only the subject ids go to the lookup, and the placeholder keys are dropped.
            return _userManager.ListSubjectsByIds(placeholders.Select(x => x.Value).ToArray());
        }
    }
}
