/*
 * Burns a free-form polyline annotation from the comment's list of points. GetVertices flattens
 * the points into the PDF Vertices array in page coordinates, choosing the mapping by page
 * rotation and falling back to the base class when there are no points. CreateAppearance strokes
 * the same points as one open path inside the annotation rectangle. Points are measured from the
 * top of the page, so y is flipped against a page height.
 */
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    public class PolylineAnnotation : SelleTraAnnotation
    {
        public PolylineAnnotation(IAnnotationBurnerContext context)
            : base(context)
        {}

        public override string Contents => HeadComment.CommentText;

        public override string Subject => "Polygonal Line";

        public override string Subtype => "PolyLine";

        #region    Private Methods
        protected override void UpdateAnnotationRectSize(float pageTop)
        {
            UpdateAnnotationRectSizeForArea(false, false);
        }

        protected override float[] GetVertices(out string key)
        {
            if (CommentData.points == null)
            {
                 return base.GetVertices(out key);
            }

            key = "Vertices";
            int rotation = Context.Reader.GetPageRotation(PageNumber + 1);
            var mediaBox = Context.Reader.GetPageSize(PageNumber + 1);

            // The default case covers rotation 0 and any unlisted value; there a point (10, 20) on
            // a 792-high media box becomes 10, 772, while rotation 90 just swaps each pair to y,
            // x.
            switch (rotation)
            {
                case 90:
                    return CommentData.points.SelectMany(x => new[] { x.y, x.x }).ToArray();
                case 180:
                    return CommentData.points.SelectMany(x => new[] { mediaBox.Width - x.x, x.y, mediaBox.Width - x.x, x.y }).ToArray();
                case 270:
                    return CommentData.points.SelectMany(x => new[] { mediaBox.Width - x.y, mediaBox.Height - x.x, mediaBox.Width - x.y, mediaBox.Height - x.x }).ToArray();
                default:
                    return CommentData.points.SelectMany(x => new[] { x.x, mediaBox.Height - x.y }).ToArray();
            }
        }

        public override void CreateAppearance(PdfAnnotation pdfAnnotation)
        {
            if (CommentData.points == null)
            {
                // Without points no normal appearance is set on the annotation.
                return;
            }

            int rotation = Context.Reader.GetPageRotation(PageNumber + 1);
            var mediaBox = Context.Reader.GetPageSize(PageNumber + 1);
            PdfAppearance appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);
            SetMatrix(appearance, rotation);
            appearance.SetLineWidth(CommentData.strokewidth);
            appearance.SetColorStroke(Colour);
            CreateAppearanceGState(appearance, CommentData.opacity);

            // On pages turned 90 or 270 the media box width is the visible height, so it is the
            // one used to flip y.
            float pageHeight = rotation == 90 || rotation == 270 ? mediaBox.Width : mediaBox.Height;
            for (int i = 0; i < CommentData.points.Count; i++)
            {
                float px = CommentData.points[i].x - Rect.Left;
                // With page height 792, point y 100 and Rect.Bottom 600, py is 92; the border is
                // then added to both coordinates.
                float py = pageHeight - CommentData.points[i].y - Rect.Bottom;

                // The first point starts the path and every later one extends it, so an empty list
                // strokes nothing and a single point draws no visible line.
                if (i == 0)
                {
                    appearance.MoveTo(px + CommentData.border, py + CommentData.border);
                    continue;
                }
                appearance.LineTo(px + CommentData.border, py + CommentData.border);
            }
            appearance.Stroke();
            pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);

        }

        #endregion

    }
}
