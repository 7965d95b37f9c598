/*
 * Holds the options for cloning a review: the source review, the new title, which parts to copy
 * and whether the copy's status is reset.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public class CloneReviewParamsDTO
    {
        public int ReviewId { get; set; }
        public string ReviewTitle { get; set; }
        public bool IncludeComment { get; set; }
        public bool IncludeParticipant { get; set; }
        public bool IsResetReviewStatus { get; set; }
        public CloneReviewType CloneReviewType { get; set; }
        public string ReviewType { get; set; }
    }
}
