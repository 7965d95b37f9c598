using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    /// <summary>
    /// Reads the text of PDF pages, keyed by page number.
    /// </summary>
    public interface IModernPdfTextReader
    {
        /// <summary>
        /// Gets the text for all the pages indexed by page number.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        IReadOnlyDictionary<int, ModernPdfPage> LoadPages(int documentId);

        /// <summary>
        /// Gets the text for a given page indexed by page number.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageNumber">The page number.</param>
        IReadOnlyDictionary<int, ModernPdfPage> LoadPages(int documentId, int pageNumber);

        /// <summary>
        /// Gets the text for the given pages partitioned by selection.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="pageNumbers">The page numbers.</param>
        IReadOnlyDictionary<int, ModernPdfPage> LoadPages(int documentId, int[] pageNumbers);
    }
}
