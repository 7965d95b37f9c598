using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    /// <summary>
    /// Converts a an iTextSharp <see cref="PdfDictionary"/> annotation into
    /// a SelleTra <see cref="CommentDTO"/>
    /// </summary>
    /// <remarks>
    /// As iTextSharp comes with its own PdfAnnotation class, we explicitly refer
    /// to PdfDictionary to avoid any name clashes and keep things <see langword="explicit"/>
    /// about what is actually being converted.
    ///
    /// Details about this object type are here:
    /// http://itextpdf.com/themes/keyword.php?id=115
    /// 
    /// For a more formal definition of how to declare annotations see:
    /// http://partners.adobe.com/public/developer/en/pdf/PDFReference16.pdf
    /// Search this document for /Annot Directive.
    /// </remarks>
    public interface IPdfAnnotationToCommentDtoConverter
    {
        /// <summary>
        /// Converts one annotation dictionary. The reader and page data give page context for the
        /// conversion.
        /// </summary>
        PdfAnnotationConversionResult Convert(
            PdfReader reader,
            int reviewId,
            int documentId,
            string commentCategory,
            ModernPdfPage pdfPageData,
            PdfDictionary annotation);
    }
}
