/*
 * Serializable bookmark record that ties a review, document and paragraph to a subject, with its
 * title, text, view setting, update date and icon.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class BookmarkDTO
    {
        public int ObjectId;
        public int DocumentId;
        public int ReviewId;
        public string ParagraphId;
        public int SubjectId;
        public SubjectDTO SubjectDTO;
        public string Title;
        public string BookmarkText;
        public int PublicView;
        public DateTime UpdateDate;
        public string BookmarkIcon;
    }
}
