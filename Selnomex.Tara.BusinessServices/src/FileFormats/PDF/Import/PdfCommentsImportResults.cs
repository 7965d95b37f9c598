/*
 * Holds the outcome of a PDF comment import: per-item detailed results plus an overall status.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import
{
    public class PdfCommentsImportResults
    {
        public IEnumerable<PdfCommentImportDetailedResult> DetailedResults { get; set; }
        public Status ImportStatus { get; set; }
    }
}
