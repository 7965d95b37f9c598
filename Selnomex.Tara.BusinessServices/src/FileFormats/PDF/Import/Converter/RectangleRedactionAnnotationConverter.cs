/*
 * Converts redactions without usable QuadPoints into area redactions of comment type "P" with a
 * custom type. The rectangle and other geometry come from the base converter's Rect handling.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class RectangleRedactionAnnotationConverter : PdfAnnotationToCommentDtoConverter
    {
        protected override string TargetAnnotationType => "RectangleRedaction";

        protected override string TargetAnnotationCustomType => "BlockRedaction";

        protected override string TargetCommentType => "P";

        protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
        }
    }
}
