/*
 * Produces a FreehandAnnotation comment with rectangle adjustment on, reusing the ink-list path
 * building of InkBasedAnnotationConverter and taking its paragraph id from the drawing id
 * generator.
 */
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class FreehandAnnotationConverter : InkBasedAnnotationConverter
	{
		protected override string TargetAnnotationType => "FreehandAnnotation";
		protected override bool AdjustRect => true;

		protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
		{
			return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
		}
	}
}
