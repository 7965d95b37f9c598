/*
 * Offline comment sync outcomes; NONE is zero, the default value.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public enum OfflineReviewCommentSyncError
    {
        NONE,
        PARAGRAPH_ID_NOT_FOUND,
        EDITZONE_ERROR,
        REVIEWZONE_ERROR
    }
}
