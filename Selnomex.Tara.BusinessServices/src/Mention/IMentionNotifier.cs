/*
 * Declares two operations: queuing a mention notification for a comment inside a transaction, and
 * getting mention text back by comment id.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public interface IMentionNotifier
    {
        void QueueNotification(RdbTransaction trans, CommentDTO comment);

        string GetMentionText(int commentId);
    }
}
