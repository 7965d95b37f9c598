/*
 * Converts the same way as StickyNoteAnnotationConverter, but marks the result as Substituted. It
 * also replaces the rectangle with a fixed 20 by 20 box centered between the two rectangle points.
 * Any point count other than two yields a null rectangle.
 */
using System;
using System.Linq;

using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class SubstituteAnnotationConverter : StickyNoteAnnotationConverter
	{
		protected override CommentRectangle GetModernPdfCommentRectangleForAnnotation(PdfDictionary annotation, iTextSharp.text.Rectangle pageSize, float thickness)
		{
			var pointArray = GetRectPoints(annotation);
			if (pointArray.Length != 2)
			{
				return null;
			}

			var rect = new System.Drawing.RectangleF
			{
				X = pointArray.Min(p => p.x),
				Y = pageSize.Height - pointArray.Max(p => p.y),
				Width = Math.Abs(pointArray[1].x - pointArray[0].x),
				Height = Math.Abs(pointArray[1].y - pointArray[0].y),
			};
			// For example, points (100,700) and (140,660) on a 792-high page give X 100, Y 92 and
			// a 40 by 40 span, so the box lands at x 110, y 102.
			var modernPdfCommentRectangle = new CommentRectangle()
			{
				x = rect.X + (rect.Width / 2) - 10,
				y = rect.Y + (rect.Height / 2) - 10,
				width = 20,
				height = 20
			};
			return modernPdfCommentRectangle;
		}

		protected override PdfAnnotationConversionResult CreateConversionResult(string inputAnnotationType, string resultAnnotationType, CommentDTO comment)
		{
			return PdfAnnotationConversionResult.Substituted(inputAnnotationType, resultAnnotationType, comment);
		}
	}
}
