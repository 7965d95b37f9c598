/*
 * Adds an M/L path string to the comment data for ink-list annotations. The base class first fills
 * the shared comment data, including rectangle, thickness and page data. The ink list is then
 * walked stroke by stroke, and each point is shifted into the comment rectangle's coordinates with
 * y flipped so it counts down from the page top.
 */
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

using System;
using System.Globalization;
using System.Linq;
using System.Text;

using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public abstract class InkBasedAnnotationConverter : PdfAnnotationToCommentDtoConverter
	{
		protected override void PopulatePdfCommentData(PdfReader reader, PdfDictionary annotation, ModernPdfCommentData pdfCommentData, ModernPdfPage pdfPageData)
		{
			base.PopulatePdfCommentData(reader, annotation, pdfCommentData, pdfPageData);
			PopulatePath(pdfCommentData, annotation);
		}

		private static void PopulatePath(ModernPdfCommentData pdfCommentData, PdfDictionary annotation)
		{
			var inkList = annotation.GetAsArray(PdfCustomName.InkList);
			if (inkList?.Size > 0)
			{
				// The offsets make points relative to the rectangle origin plus half the stroke
				// thickness; for example, rectangle x 100 with thickness 4 gives offsetX -98.
				var offsetX = -pdfCommentData.rectangle.x + pdfCommentData.thickness / 2;
				var offsetY = -pdfCommentData.rectangle.y + pdfCommentData.thickness / 2;
				var pageHeight = pdfCommentData.pageData.height;
				pdfCommentData.path = GetPathFromPdfInkList(inkList, offsetX, offsetY, pageHeight);
			}
		}

		private static string GetPathFromPdfInkList(PdfArray inkList, float offsetX, float offsetY, float pageHeight)
		{
			var result = new StringBuilder();
			foreach (var inkObject in inkList.ArrayList.OfType<PdfArray>())
			{
				var op = "M";
				foreach (var iPoint in inkObject.GetPoints())
				{
					result.Append(op);
					result.AppendFormat(CultureInfo.InvariantCulture, "{0}", iPoint.x + offsetX);
					result.Append(",");
					result.AppendFormat(CultureInfo.InvariantCulture, "{0}", pageHeight - iPoint.y + offsetY);
					op = "L";
				}
			}

			return result.ToString();
		}
	}
}
