using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
    /// <summary>
    /// Burns redaction markup into the PDF.
    /// </summary>
    public interface IPdfMarkupBurner
    {
        /// <summary>
        /// Burns all renditions in the document.
        /// </summary>
        /// <remarks>
        /// This enables more efficient reading and writing from the document download request file stream.
        /// </remarks>
        /// <param name="redactionAnnotations"></param>
        bool Burn(IEnumerable<IRedactionAnnotation> redactionAnnotations);
    }
}
