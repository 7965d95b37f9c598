/*
 * Declares building one redaction annotation from PDF comment data and its paragraph comment
 * details.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
    public interface IRedactionAnnotationFactory
    {
        IRedactionAnnotation CreateRedactionAnnotation(ModernPdfCommentData pdfCommentData, ParagraphCommentDetailsDTO commentDTO);
    }
}
