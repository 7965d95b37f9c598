/*
 * Burns an ellipse comment as a Circle annotation and draws its appearance as four cubic Bézier
 * curves inside Rect. The outline is stroked first, then a second, inset ellipse is filled when
 * the comment has a fill colour. Rect is sized from the area plus the border, so it must be
 * computed before CreateAppearance runs.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	public class EllipseAnnotation : SelleTraAnnotation
	{
		public EllipseAnnotation(IAnnotationBurnerContext context) : base(context)
		{
		}

		public override string Contents => HeadComment.CommentText;
		public override string Subject => "Oval";
		public override string Subtype => "Circle";

		public override void UpdateStrokeWidth()
        {
            // If fillColour is null, which can't be configured from UI for Ellipse and Polyline, and cannot be saved, we will use
			// the border to fill the circle which can be done by increasing the stroke width with border using the original annotation xfdf
			// values.
			if (this.CommentData != null)
			{
				this.CommentData.strokewidth = this.CommentData.borderThickness;
			}
			
		}

		protected override void UpdateAnnotationRectSize(float pageTop)
		{
			UpdateAnnotationRectSizeForArea(false, false);
			UpdateAnnotationRectSizeWithBorder();
		}

		public override void CreateAppearance(PdfAnnotation pdfAnnotation)
		{
			// The appearance box is the annotation Rect, so all drawing below uses coordinates
			// local to that box.
			var appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);
			SetMatrix(appearance, Context.Reader.GetPageRotation(PageNumber + 1));

			appearance.SetLineWidth(CommentData.strokewidth);
			appearance.SetColorStroke(Colour);

			if (FillColour != null)
			{
				appearance.SetColorFill(FillColour);
			}

			CreateAppearanceGState(appearance, CommentData.opacity);

			// The stroke and the fill are separate paths, so the inner fill paints over the inside
			// half of the stroke.
			DrawOuterCircle(appearance);
			DrawInnerCircle(appearance);

			pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);
		}

		private void DrawOuterCircle(PdfAppearance appearance)
		{
			DrawCircle(appearance);
			appearance.Stroke();
		}

		private void DrawInnerCircle(PdfAppearance appearance)
		{
			if (CommentData.fillColor == null)
			{
				return;
			}

			// This assignment changes CommentData.border for the rest of this object's life, which
			// insets the filled ellipse by the stroke width.
			CommentData.border = CommentData.strokewidth;
			DrawCircle(appearance);
			appearance.Fill();
		}

		private void DrawCircle(PdfAppearance appearance)
		{
			var xCenter = Rect.Width / 2;
			var yCenter = Rect.Height / 2;

			var leftEdge = CommentData.border;
			var bottomEdge = CommentData.border;
			var rightEdge = Rect.Width - CommentData.border;
			var topEdge = Rect.Height - CommentData.border;

			// 0.551784 is the usual factor for approximating a quarter ellipse with one cubic
			// curve. For a 100 by 60 Rect with border 2, the centre is (50, 30), the edges run
			// 2..98 and 2..58, xDia is about 26.49 and yDia about 15.45.
			var xDia = 0.551784f * (rightEdge - xCenter);
			var yDia = 0.551784f * (topEdge - yCenter);


			// The path starts at the top middle and runs right, bottom, left and back to the top
			// before it closes.
			appearance.MoveTo(xCenter, topEdge);
			appearance.CurveTo(xCenter + xDia, topEdge, rightEdge, yCenter + yDia, rightEdge, yCenter);
			appearance.CurveTo(rightEdge, yCenter - yDia, xCenter + xDia, bottomEdge, xCenter, bottomEdge);
			appearance.CurveTo(xCenter - xDia, bottomEdge, leftEdge, yCenter - yDia, leftEdge, yCenter);
			appearance.CurveTo(leftEdge, yCenter + yDia, xCenter - xDia, topEdge, xCenter, topEdge);
			appearance.ClosePath();
		}
	}
}
