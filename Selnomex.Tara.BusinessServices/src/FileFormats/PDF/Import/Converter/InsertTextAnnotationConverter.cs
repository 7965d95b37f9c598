/*
 * Produces a FreehandAnnotation comment with custom type InsertTextAnnotation and comment type P.
 * The annotation's own comment text becomes the paragraph text, the comment text is left empty,
 * and the rectangle is a fixed 4 by 10 marker placed from the PDF Rect.
 */
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

using System;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
	public class InsertTextAnnotationConverter : InkBasedAnnotationConverter
	{
		protected override string TargetAnnotationType => "FreehandAnnotation";
		protected override string TargetAnnotationCustomType => "InsertTextAnnotation";
		protected override string TargetCommentType => "P";

		protected override string GetCommentText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
		{
			return "";
		}

		protected override string GetParagraphText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
		{
			return GetPdfAnnotationCommentText(annotation);
		}

		protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
		{
			return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
		}

		protected override CommentRectangle GetModernPdfCommentRectangleForAnnotation(PdfDictionary annotation, iTextSharp.text.Rectangle pageSize, float thickness)
		{
			var rectArray = annotation.GetAsArray(PdfName.Rect);
			if (rectArray == null)
			{
				return null;
			}

			// The marker is centered horizontally on Rect and sits just above its lower edge in
			// top-down coordinates; for example, Rect 100,200,120,210 on an 800-high page gives x
			// 108 and y 590.
			var rect = new CommentRectangle{width = 4, height = 10};
			rect.x = (rectArray.GetAsNumber(0).FloatValue + rectArray.GetAsNumber(2).FloatValue) / 2 - rect.width / 2;
			rect.y = pageSize.Height - Math.Min(rectArray.GetAsNumber(1).FloatValue, rectArray.GetAsNumber(3).FloatValue) - rect.height;
			return rect;
		}
	}
}
