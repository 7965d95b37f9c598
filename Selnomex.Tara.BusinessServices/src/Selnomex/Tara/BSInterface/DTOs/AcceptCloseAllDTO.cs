/*
 * Carries the counts from the accept-or-close preview and the bulk operation, plus the affected
 * paragraph ids.
 */
using System.Xml.Serialization;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BSInterface.DTOs
{
    public class AcceptCloseAllDTO: BusinessObjectDTO
    {
        public int AcceptedClosedCount { get; set; }

        public int ConflictingCount { get; set; }

        public int ErrorCount { get; set; }

        public string[] AffectedParagraphIds { get; set; }
    }
}
