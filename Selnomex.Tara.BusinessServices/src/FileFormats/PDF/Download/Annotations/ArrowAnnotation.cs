/*
 * Renders a line annotation as a straight arrow with a filled triangular head at its end point.
 * The annotation rectangle is sized first, from paragraph dimensions or the spread of the points,
 * and then grown by a border that scales with the stroke width. CreateAppearance draws in
 * coordinates relative to that rectangle's lower-left corner, so it depends on the rectangle
 * already being final. The head is a fixed downward-pointing triangle rotated to the line's
 * direction, and the shaft stops at the head's base.
 */
using System;
using iTextSharp.text.pdf;
using System.Diagnostics;
using iTextSharp.text;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    public class ArrowAnnotation : LineAnnotation
    {
        public ArrowAnnotation(IAnnotationBurnerContext context)
            : base(context)
        { }

        protected override void UpdateAnnotationRectSize(float pageTop)
        {
            UpdateAnnotationRectSizeForArrow(CommentData.startPoint.x, CommentData.startPoint.y,
                                                CommentData.endPoint.x, CommentData.endPoint.y);
            // Gives five times the stroke width as padding, since sin(30°) is 0.5; a stroke width
            // of 2 adds 10 around the rectangle so the arrowhead is not clipped.
            float border = (float)(CommentData.strokewidth * 10 * Math.Sin(Math.PI / 6));
            UpdateAnnotationRectSizeWithBorder(border);
        }

        protected override PdfObject GetLineEnd()
        {
            PdfArray PE = new PdfArray();
            // The PDF line-ending array names the start style first and the end style second, so
            // only the end point gets a closed arrow.
            PE.Add(new PdfName("None"));
            PE.Add(new PdfName("ClosedArrow"));
            return PE;
        }

        private void UpdateAnnotationRectSizeForArrow(float sx, float sy, float ex, float ey)
        {

            // A missing W becomes 0 and a missing H -1, so both fall through to the fallbacks below.
            float width = ParagraphId.W ?? 0;
            float height = ParagraphId.H ?? -1;
            if (width < 0)
            {
                width *= -1;
                Debug.WriteLine("Error: having to correct negative width in parseParagaphId for comment " + CommentData.uid + ", page " + (this.ParagraphId.P + 1) + ", with paragraphId: " + ParagraphId);
            }
            // Use the default width (18) if no paragraphId information and the given width is zero
            if (width <= 0)
            {
                // A spread under 0.01 counts as zero: start x 100 and end x 100.005 give width 18,
                // while 100 and 160 give 60.
                width = Math.Abs(sx - ex) < 0.01 ? 18 : Math.Abs(ex - sx);  // if length is effectively zero, use 18 
            }

            // Use the default height (18) if no paragraphId information and the given height is zero
            if (height <= 0)
            {
                height = Math.Abs(sy - ey) < 0.01 ? 18 : Math.Abs(ey - sy);  // if length is effectively zero, use 18
            }


            int rotate = Context.GetPageRotation(PageNumber + 1);
            // Upright and upside-down pages keep the current Left and Top and only extend right
            // and down; for other rotations the origin comes from ParagraphId and the top is
            // measured against the media box width, because the page axes are swapped.
            if (rotate == 0 || rotate == 180)
            {
                Rect.Right = Rect.Left + width;
                Rect.Bottom = Rect.Top - height;
            }
            else
            {
                Rect.Left = ParagraphId.X;
                Rectangle mediaBox = Context.GetPageSize(PageNumber + 1);
                Rect.Top = mediaBox.Width - ParagraphId.Y;
                Rect.Right = Rect.Left + width;
                Rect.Bottom = Rect.Top - height;
            }
        }

        public override void CreateAppearance(PdfAnnotation pdfAnnotation)
        {
            PdfAppearance appearance = PdfAppearance.CreateAppearance(Context.Stamper.Writer, Rect.Width, Rect.Height);
            int rotation = Context.Reader.GetPageRotation(PageNumber + 1);
            SetMatrix(appearance, rotation);
            appearance.SetLineWidth(CommentData.strokewidth);
            appearance.SetColorStroke(Colour);
            appearance.SetColorFill(FillColour);
            CreateAppearanceGState(appearance, CommentData.opacity);

            // Subtracting the rectangle's left and bottom puts the points in the appearance's own
            // space, whose origin is the rectangle's lower-left corner.
            float sx = CommentData.startPoint.x - Rect.Left;
            float sy = CommentData.startPoint.y - Rect.Bottom;
            float ex = CommentData.endPoint.x - Rect.Left;
            float ey = CommentData.endPoint.y - Rect.Bottom;

            double degree = CalculateDegree(sx, sy, ex, ey);
            // Both head points sit 30 units behind the tip and 8 to either side; for a line
            // pointing right (degree 90) they become (ex-30, ey-8) and (ex-30, ey+8), and their
            // midpoint is (ex-30, ey).
            Point arrowPoint1 = Rotate(ex, ey, ex - 8, ey + 30, degree);
            Point arrowPoint2 = Rotate(ex, ey, ex + 8, ey + 30, degree);
            Point arrowMidPoint = GetMidPoint(arrowPoint1, arrowPoint2);

            // The shaft ends at the base midpoint rather than the tip, so its stroke does not show
            // through the filled head.
            appearance.MoveTo(sx, sy);
            appearance.LineTo(arrowMidPoint.x, arrowMidPoint.y);
            appearance.Stroke();

            appearance.MoveTo(ex, ey);
            appearance.LineTo(arrowPoint1.x, arrowPoint1.y);
            appearance.LineTo(arrowPoint2.x, arrowPoint2.y);
            appearance.ClosePathFillStroke();
            appearance.Fill();

            pdfAnnotation.SetAppearance(PdfAnnotation.AppearanceNormal, appearance);

        }

        private double CalculateDegree(float sx, float sy, float ex, float ey)
        {
            // Turns the direction from Atan2's range of -180 to 180 into the counter-clockwise
            // turn from a downward-pointing head, in 0 to 360: pointing down (-90) gives 0, right
            // (0) gives 90, left (180) gives 270, and -135 gives 315.
            double angleDegreeBaseZero = Math.Atan2(ey - sy, ex - sx) * 180 / Math.PI;
            return angleDegreeBaseZero + (angleDegreeBaseZero < -90 ? 450 : 90);
        }

        private Point Rotate(float originX, float originY, float pointX, float pointY, double degree)
        {
            // At 0 degrees the unrotated triangle already points down, matching a line heading
            // straight down, so the point is returned unchanged.
            if (degree.Equals(0))
            {
                return new Point() { x = pointX, y = pointY };
            }

            // The negated angle together with the sign pattern below turns the point
            // counter-clockwise by degree around the origin point.
            double radians = -1 * (Math.PI / 180) * degree;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);

            double newpointx = cos * (pointX - originX) + sin * (pointY - originY) + originX;
            double newpointy = cos * (pointY - originY) - sin * (pointX - originX) + originY;
            return new Point() { x = (float)newpointx, y = (float)newpointy };
        }

        private Point GetMidPoint(Point point1, Point point2)
        {
            return new Point() { x = (point1.x + point2.x) / 2, y = (point1.y + point2.y) / 2 };
        }
    }
}
