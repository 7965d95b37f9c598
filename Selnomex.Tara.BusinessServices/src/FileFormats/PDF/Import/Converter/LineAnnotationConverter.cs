/*
 * Produces a LineAnnotation comment with rectangle adjustment on and a drawing paragraph id, and
 * adds start and end points plus an end head type. The points come from the four-number L array
 * with y flipped to count down from the page top. The LineEnd pair decides whether a head is
 * drawn; when only the start end is an arrow, the points are swapped so the head sits on the end
 * point.
 */
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;
using iTextSharp.text;
using iTextSharp.text.pdf;

using System.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class LineAnnotationConverter : PdfAnnotationToCommentDtoConverter
	{
		private static readonly string[] SupportedLineEndTypes = {"/ClosedArrow", "/OpenArrow"};

		protected override string TargetAnnotationType => "LineAnnotation";
		protected override bool AdjustRect => true;

		protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
		{
			return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
		}

		protected override void PopulatePdfCommentData(PdfReader reader, PdfDictionary annotation, ModernPdfCommentData pdfCommentData, ModernPdfPage pdfPageData)
		{
			base.PopulatePdfCommentData(reader, annotation, pdfCommentData, pdfPageData);
			PopulateLineParams(pdfCommentData, annotation);
		}

		private static void PopulateLineParams(ModernPdfCommentData pdfCommentData, PdfDictionary annotation)
		{
			var lineArray = annotation.GetAsArray(PdfName.L);
			// Anything other than exactly four coordinates leaves the start point, end point and
			// head type unset.
			if (lineArray?.Size != 4)
			{
				return;
			}

			var pt1 = new Point {x = lineArray.GetAsNumber(0).FloatValue, y = pdfCommentData.pageData.height - lineArray.GetAsNumber(1).FloatValue};
			var pt2 = new Point {x = lineArray.GetAsNumber(2).FloatValue, y = pdfCommentData.pageData.height - lineArray.GetAsNumber(3).FloatValue};
			var hasEndArrow = IsArrow(annotation, out var isSwapped);
			pdfCommentData.startPoint = isSwapped ? pt2 : pt1;
			pdfCommentData.endPoint = isSwapped ? pt1 : pt2;
			pdfCommentData.endHeadType = hasEndArrow ? "FilledTriangle" : "None";
		}

		private static bool IsArrow(PdfDictionary annotation, out bool isSwapped)
		{
			isSwapped = false;
			var lineEnd = annotation.GetAsArray(PdfCustomName.LineEnd);
			if (lineEnd?.Size != 2)
			{
				return false;
			}

			// The end entry is checked first, so when both ends are arrows no swap happens;
			// ClosedArrow and OpenArrow both become FilledTriangle.
			if (IsSupportedLineEnd(lineEnd, 1))
			{
				return true;
			}

			if (IsSupportedLineEnd(lineEnd, 0))
			{
				isSwapped = true;
				return true;
			}

			return false;
		}

		private static bool IsSupportedLineEnd(PdfArray array, int index)
		{
			return SupportedLineEndTypes.Contains(array.GetAsName(index).ToString());
		}
	}
}
