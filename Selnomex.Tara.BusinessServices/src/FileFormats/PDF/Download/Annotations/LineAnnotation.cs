/*
 * Burns a straight-line comment as a Line annotation. GetVertices writes the two end points under
 * the PDF L key after rotating them for the page. SetAnnotationLineEnd adds line-ending and intent
 * entries only when an end head type is present. CreateAppearance strokes the segment in
 * Rect-local coordinates, and leaves an empty appearance when either end point is missing.
 */
using Newtonsoft.Json;
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	public class LineAnnotation : SelleTraAnnotation
	{
		public LineAnnotation(IAnnotationBurnerContext context) : base(context)
		{
		}

		public override string Contents => HeadComment.CommentText;
		public override string Subject => "Line";
		public override string Subtype => "Line";

		protected override void UpdateAnnotationRectSize(float pageTop)
		{
			UpdateAnnotationRectSizeForArea(false, false);
			UpdateAnnotationRectSizeWithBorder();
		}

		protected override float[] GetVertices(out string key)
		{
			// Without both points, the base class decides both the vertices and the key.
			if (CommentData.startPoint == null || CommentData.endPoint == null)
			{
				return base.GetVertices(out key);
			}

			key = "L";

			var rotate = Context.GetPageRotation(PageNumber + 1);
			var startPoint = CommentData.startPoint;
			var endPoint = CommentData.endPoint;

			// The coordinates returned below are read from the same point objects passed to
			// RotatePoint, so any change it makes to them also reaches CommentData and the later
			// appearance drawing.
			RotatePoint(rotate, CommentData.pageData.width, CommentData.pageData.height, startPoint);
			RotatePoint(rotate, CommentData.pageData.width, CommentData.pageData.height, endPoint);

			return new[] {startPoint.x, startPoint.y, endPoint.x, endPoint.y};
		}

		/// <summary>
		/// Nothing is written when there is no end head type. Otherwise LE holds the start and end
		/// styles, and IT marks the line's intent as LineArrow.
		/// </summary>
		public override void SetAnnotationLineEnd(PdfDictionary pdfAnnotation)
		{
		    if (CommentData == null || CommentData.endHeadType == null)
		    {
		        return;
		    }
					
			pdfAnnotation.Put(new PdfName("LE"), GetLineEnd());
			pdfAnnotation.Put(new PdfName("IT"), new PdfName("LineArrow"));
		}

		/// <summary>
		/// Both ends are None here. The method is virtual so a subclass can supply other styles.
		/// </summary>
		protected virtual PdfObject GetLineEnd()
		{
			var lineEnd = new PdfArray();
			lineEnd.Add(new PdfName("None"));
			lineEnd.Add(new PdfName("None"));
			return lineEnd;
		}
		
		public override void CreateAppearance(PdfAnnotation pdfAnnotation)
		{
			var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);

			var pageRotation = Context.Reader.GetPageRotation(PageNumber + 1);
			SetMatrix(appearance, pageRotation);

			appearance.SetLineWidth(CommentData.strokewidth);
			appearance.SetColorStroke(Colour);
			appearance.SetColorFill(FillColour);

			CreateAppearanceGState(appearance, CommentData.opacity);

			// Points are moved into appearance space by subtracting the rect's lower-left corner.
			// Without both points, the appearance is left without a line.
			if (CommentData.startPoint == null || CommentData.endPoint == null)
			{
				pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
				return;
			}

			// Points are shifted by Rect's lower-left corner. For example, start (120, 300) with
			// Rect left 100 and bottom 280 is drawn at (20, 20).
			var startX = CommentData.startPoint.x - Rect.Left;
			var startY = CommentData.startPoint.y - Rect.Bottom;
			var endX = CommentData.endPoint.x - Rect.Left;
			var endY = CommentData.endPoint.y - Rect.Bottom;

			appearance.MoveTo(startX, startY);
			appearance.LineTo(endX, endY);
			appearance.Stroke();

			pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
		}
	}
}
