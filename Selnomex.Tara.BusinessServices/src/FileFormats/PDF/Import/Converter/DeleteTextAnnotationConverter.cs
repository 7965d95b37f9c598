/*
 * Produces a StrikethroughAnnotation comment with custom type DeleteTextAnnotation and comment
 * type P. The original text is the selected text already gathered on the comment data, and the
 * paragraph id comes from the text-selection id generator.
 */
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class DeleteTextAnnotationConverter : TextBasedAnnotationConverter
	{
		protected override string TargetAnnotationType => "StrikethroughAnnotation";
		protected override string TargetAnnotationCustomType => "DeleteTextAnnotation";
		protected override string TargetCommentType => "P";

		protected override string GetOriginalText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
		{
			return pdfCommentData.selectedText;
		}

		protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
		{
			return ModernPdfUtility.GenerateTextSelectionParagraphId(pdfCommentData, totalPages);
		}
	}
}
