/*
 * Converts a strike-out that has a linked /IRT annotation into a replace-text comment. The comment
 * text is empty. The paragraph text is the linked annotation's text, and the original text is the
 * page text found under the strike-out's QuadPoints.
 */
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class ReplaceTextAnnotationConverter : TextBasedAnnotationConverter
    {
        protected override string TargetAnnotationType => "StrikethroughAnnotation";

        protected override string TargetAnnotationCustomType => "ReplaceTextAnnotation";

        protected override string TargetCommentType => "P";

        protected override string GetCommentText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
        {
            return "";
        }

        protected override string GetParagraphText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
        {
            // The factory picks this converter only when /IRT resolves to an annotation in the
            // same array, so the replacement wording is read from that linked annotation.
            return GetPdfAnnotationCommentText(annotation.GetAsDict(PdfName.Irt));
        }

        protected override string GetOriginalText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
        {
            // Set during population by the text selection lookup; it stays unset when the
            // annotation has no QuadPoints.
            return pdfCommentData.selectedText;
        }

        protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            return ModernPdfUtility.GenerateTextSelectionParagraphId(pdfCommentData, totalPages);
        }
    }
}
