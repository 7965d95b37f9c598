/*
 * Burns a rectangle comment as a PDF Square annotation whose border thickness becomes the stroke
 * width. The rectangle is sized from the comment's area and widened by its border. The appearance
 * strokes a rectangle covering the whole form, and also fills it when the comment has a fill
 * colour.
 */
using Selnomex.Tara.BSInterface.DTOs;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    public class RectangleAnnotation:SelleTraAnnotation
    {
        public RectangleAnnotation(IAnnotationBurnerContext context)
            : base(context)
        { }

        public override string Contents => HeadComment.CommentText;

        public override string Subject => "Rectangle";

        public override string Subtype => "Square";

        /// <summary>
        /// Replaces the stroke width with the comment's border thickness; nothing happens when
        /// there is no comment data.
        /// </summary>
        public override void UpdateStrokeWidth()
        {
            if (CommentData != null)
            {
                CommentData.strokewidth = CommentData.borderThickness;
            }
        }

        #region    Private Methods

        
        protected override void UpdateAnnotationRectSize(float pageTop)
        {
            UpdateAnnotationRectSizeForArea(false, false);
            UpdateAnnotationRectSizeWithBorder();
        }

        public override void CreateAppearance(PdfAnnotation pdfAnnotation)
        {
            PdfAppearance appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);
            int rotation = Context.GetPageRotation(PageNumber + 1);
            SetMatrix(appearance, rotation);
            // The path lies on the form's edge, so only the inner half of the stroke falls inside
            // its bounds; doubling the width leaves the full stroke width visible.
            appearance.SetLineWidth(CommentData.strokewidth * 2);

            appearance.SetColorStroke(Colour);
            if (FillColour != null)
            {
                appearance.SetColorFill(FillColour);
            }

            CreateAppearanceGState(appearance, CommentData.opacity);
            appearance.Rectangle(0, 0, Rect.Width, Rect.Height);

            // Filling depends on the comment's fillColor string; with none only the outline is
            // drawn and the interior stays see-through.
            if (CommentData.fillColor != null)
            {
                appearance.FillStroke();
            }
            else
            {
                appearance.Stroke();
            }
            pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);

        }
        
        #endregion

    }
}
