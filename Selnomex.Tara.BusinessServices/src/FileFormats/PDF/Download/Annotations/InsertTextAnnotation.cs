/*
 * Burns an inserted-text comment as a Caret annotation whose contents are the head comment's
 * paragraph text rather than its comment text. Colours are forced to blue, the Rect comes from the
 * area helper without the border enlargement, and the base caret helper draws the appearance.
 */
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;
using iTextSharp_Color = iTextSharp.text.BaseColor;
using iTextSharp_Rectangle = iTextSharp.text.Rectangle;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	public class InsertTextAnnotation : SelleTraAnnotation
	{
		public InsertTextAnnotation(IAnnotationBurnerContext context) : base(context)
		{
		}

		public override string Contents => HeadComment.ParagraphText;
		public override string Subject => "Inserted Text";
		public override string Subtype => "Caret";

		public override iTextSharp_Color DefaultColour => BlueColour;

		public override void UpdateColours()
		{
			Colour = DefaultColour;
			FillColour = DefaultColour;
		}

		protected override void UpdateAnnotationRectSize(float pageTop)
		{
			UpdateAnnotationRectSizeForArea(false, false);
		}

		public override void CreateAppearance(PdfAnnotation pdfAnnotation) => 
			CreateAppearanceCaret(pdfAnnotation);
	}
}
