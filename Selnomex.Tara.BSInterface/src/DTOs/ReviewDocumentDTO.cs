/*
 * Serializable link between a review and a document, with optional full DTOs, a reference-only
 * flag and a clone flag.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ReviewDocumentDTO
    {
        public int ObjectId;
        public int ReviewId;
        public ReviewDTO ReviewDTO;
        public int DocumentId;
        public DocumentDTO DocumentDTO;
        public bool ReferenceOnly;
        public bool IsClone;
    }
}
