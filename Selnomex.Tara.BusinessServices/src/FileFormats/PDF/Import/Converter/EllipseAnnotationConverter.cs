/*
 * Produces an EllipseAnnotation comment with rectangle adjustment and border turned on, and takes
 * its paragraph id from the drawing id generator. The plain color is left null, and the border
 * color is the annotation's C entry written as hex.
 */
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class EllipseAnnotationConverter : PdfAnnotationToCommentDtoConverter
	{
		protected override string TargetAnnotationType => "EllipseAnnotation";
		protected override bool AdjustRect => true;
		protected override bool HasBorder => true;

		protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
		{
			return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
		}

		protected override string GetColor(PdfDictionary annotation)
		{
			return null;
		}

		protected override string GetBorderColor(PdfDictionary annotation)
		{
			return annotation.GetColor(PdfName.C).ToHexString();
		}

		protected override string GetFillColor(PdfDictionary annotation)
		{
			// A missing base fill color falls back to TransparentColor; otherwise the base value
			// is looked up again and returned.
			return base.GetFillColor(annotation) == null ? TransparentColor : base.GetFillColor(annotation);
		}
	}
}
