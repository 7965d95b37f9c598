/*
 * Produces a HighlightAnnotation comment whose original text is the selected text already stored
 * on the comment data. Its paragraph id comes from the text-selection id generator, and all other
 * settings are left to TextBasedAnnotationConverter.
 */
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class HighlightAnnotationConverter : TextBasedAnnotationConverter
	{
		protected override string TargetAnnotationType => "HighlightAnnotation";

		protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
		{
			return ModernPdfUtility.GenerateTextSelectionParagraphId(pdfCommentData, totalPages);
		}

		protected override string GetOriginalText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
		{
			return pdfCommentData.selectedText;
		}
	}
}
