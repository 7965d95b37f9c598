/*
 * Carries the result of an accept-or-close-all action on a review: counts of accepted or closed
 * items, conflicts and errors, plus the ids of the paragraphs it touched.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class AcceptCloseAllDTO : BusinessObjectDTO
    {
        public int AcceptedClosedCount { get; set; }
        public int ConflictingCount { get; set; }
        public int ErrorCount { get; set; }
        public string[] AffectedParagraphIds { get; set; }
    }
}
