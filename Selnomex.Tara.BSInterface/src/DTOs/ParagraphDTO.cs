using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Serializable paragraph record. Paragraph ids are strings, while the object, document and
    /// review ids are ints.
    /// </summary>
    [Serializable]
    public class ParagraphDTO
    {
        public int ObjectId;
        public int DocumentId;
        public int ReviewId;
        public string ParentParagraphId;
        /// <summary>
        /// String ids that link this paragraph to its parent and its source paragraph.
        /// </summary>
        public string SourceParagraphId;
        public string ParagraphId;
        public int ParagraphNumber;
        public string ParagraphViewHtml;
        public string ParagraphEditHtml;
        public int Position;
        public ParagraphType ParagraphType;
        public int ModificationCount;
        public int SubjectId;
        public DateTime CreateDate;
        public DateTime UpdateDate;

        /// <summary>
        /// Flags read from the document map's paragraph node. IsNewParagraph marks a paragraph
        /// added during the review, which the original document does not hold.
        /// </summary>
        public bool ContainsObjects;
        public bool ContainsFEObjects;
        public bool ContainsPictObjects;
        public bool containsDrawingObjects;
        public bool IsPlainTextControl;
        public bool IsNewParagraph;
    }
}
