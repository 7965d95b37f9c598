/*
 * Converts redactions whose QuadPoints form whole quadrilaterals into text-selection redactions of
 * comment type "P". The covered page text is recorded as the original text, and the paragraph id
 * comes from the drawing generator.
 */
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class TextRedactionAnnotationConverter : TextBasedAnnotationConverter
    {
        protected override string TargetAnnotationType => "TextSelectionRedaction";

        protected override string TargetCommentType => "P";

        /// <summary>
        /// This is the text found under the quads; it stays unset when no QuadPoints were read.
        /// </summary>
        protected override string GetOriginalText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
        {
            return pdfCommentData.selectedText;
        }

        protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
        }
    }
}
