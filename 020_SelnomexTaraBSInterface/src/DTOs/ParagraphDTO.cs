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
    }
}
