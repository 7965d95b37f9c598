/*
 * Describes one search hit in a review: the document, paragraph, section and comment it belongs
 * to, the matched text with its surrounding paragraph, and the position of the match.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public class ContextSearchDTO
    {
        public int ContextSearchId { get; set; }
        public int DocumentId { get; set; }
        public string ParagraphId { get; set; }
        public int HeadCommentId { get; set; }
        public int CommentId { get; set; }
        public int SubjectId { get; set; }
        public int CommentNumber { get; set; }
        public string CommentType { get; set; }
        public ContextType ContextType { get; set; }
        public string Comment { get; set; }
        public string ReconcileText { get; set; }
        public string Paragraph { get; set; }
        public string DocumentPart { get; set; }
        public string SectionId { get; set; }
        public bool IsFeedbackDocument { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// StartIndex and Length give the match as a span of characters; for example, 10 and 4
        /// cover positions 10 through 13.
        /// </summary>
        public int StartIndex { get; set; }
        public int Length { get; set; }
        public int PageId { get; set; }
        public string ParagraphForHighlightIndex { get; set; }
    }
}
