/*
 * Pairs a paragraph id and its text with the feedback type it carries.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{    
    [Serializable]
    public class FeedbackParagraphDTO
    {
        public string ParagraphId;
        public string FeedbackType;
        public string ParagraphText;
    }
}
