/*
 * Burns a comment that has no mark data as a Text annotation: an 18-point icon near the top centre
 * of page 1. Each instance takes the next index from the context in its constructor, and
 * CalculateAnnotationRect shifts the icon 9 points right and 9 points down per index, so several
 * general comments fan out diagonally instead of overlapping.
 */
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	public class GeneralCommentAnnotation : SelleTraAnnotation
	{
		public GeneralCommentAnnotation(IAnnotationBurnerContext context) : base(context)
		{
			Index = context.GetNextGeneralCommentIndex();
		}

		public int Index { get; }

		public override string Contents => HeadComment.CommentText;
		public override string Subject => "General comment";
		public override string Subtype => "Text";

		/// <summary>
		/// No stroke width or rect resizing applies, because CalculateAnnotationRect sets the whole
		/// Rect itself.
		/// </summary>
		public override void UpdateStrokeWidth() { }

		protected override void UpdateAnnotationRectSize(float pageTop) { }
		
		public override void CalculateAnnotationRect()
		{
			// Example: index 2 on an unrotated 612 by 792 page gives Left (612 - 18) / 2 + 18 =
			// 315, Top 774, Right 333 and Bottom 756.
			var yPosition = Index * 9f;
			var pageSize = Context.GetPageSize(1);

			var pageRotation = Context.Reader.GetPageRotation(1);
			Rect = new iTextSharp.text.Rectangle(0, 0);

			// On a quarter-turned page the page height is used for centring and the right edge
			// serves as the top.
			if (pageRotation == 90 || pageRotation == 270)
			{
				Rect.Left = ((pageSize.Top - pageSize.Bottom) - 18f) / 2f + yPosition;
				Rect.Top = pageSize.Right - yPosition;
			}
			else
			{
				Rect.Left = ((pageSize.Right - pageSize.Left) - 18f) / 2f + yPosition;
				Rect.Top = pageSize.Top - yPosition;	
			}

			Rect.Right = Rect.Left + 18f;
			Rect.Bottom = Rect.Top - 18f;
		}

		public override void UpdateColours()
		{
			Colour = DefaultColour;
			FillColour = DefaultColour;
		}

		public override void CreateAppearance(PdfAnnotation pdfAnnotation) =>
			CreateAppearanceComment(pdfAnnotation);
	}
}
