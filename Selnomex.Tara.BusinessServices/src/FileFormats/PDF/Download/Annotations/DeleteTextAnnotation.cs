/*
 * Burns a cross-out comment into the PDF as a StrikeOut annotation whose contents are the head
 * comment text. Stroke and fill colour are both forced to the red default. The area and QuadPoints
 * come from the base text-selection helpers, using the rotation of page PageNumber + 1, and the
 * base strike-out helper draws the appearance.
 */
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;
using iTextSharp_Color = iTextSharp.text.BaseColor;
using iTextSharp_Rectangle = iTextSharp.text.Rectangle;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	public class DeleteTextAnnotation : SelleTraAnnotation
	{
		public DeleteTextAnnotation(IAnnotationBurnerContext context) : base(context)
		{
		}

		public override string Contents => HeadComment.CommentText;
		public override string Subject => "Cross-Out";
		public override string Subtype => "StrikeOut";

		public override iTextSharp_Color DefaultColour => RedColour;

		/// <summary>
		/// Any colour held in the comment data is discarded, so a strike-out always renders in
		/// DefaultColour.
		/// </summary>
		public override void UpdateColours()
		{
			Colour = DefaultColour;
			FillColour = DefaultColour;
		}

		protected override void UpdateAnnotationRectSize(float pageTop) =>
			UpdateAnnotationRectSizeForTextSelection(pageTop);

		protected override float[] GetVertices(out string key)
		{
			key = "QuadPoints";
			return GetVerticesForTextSelection(CommentData, Context.GetPageRotation(PageNumber + 1));
		}

		public override void CreateAppearance(PdfAnnotation pdfAnnotation) => 
			CreateAppearanceStrikeOut(pdfAnnotation);
	}
}
