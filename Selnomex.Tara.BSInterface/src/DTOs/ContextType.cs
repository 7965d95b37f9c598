/*
 * Six context kinds; None is zero, the default value.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public enum ContextType
    {
        None,
        Original,
        ProposedChanges,
        Comment,
        CommentReply,
        Reconcile
    }
}
