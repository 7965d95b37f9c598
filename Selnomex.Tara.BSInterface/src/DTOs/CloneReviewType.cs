/*
 * Two clone choices; an unset field holds FinalCopy, value zero.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public enum CloneReviewType
    {
        FinalCopy,
        OriginalCopy        
    }
}
