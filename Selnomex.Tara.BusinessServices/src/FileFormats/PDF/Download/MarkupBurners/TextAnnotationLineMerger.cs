/*
 * Groups a stream of rectangles into lines. Each rectangle is padded by a small tolerance and
 * unioned into the current line rectangle while it overlaps enough across the line. Otherwise the
 * finished line is returned, shrunk back, and a new line starts from that rectangle. The first
 * merge fixes the line's direction, which later rectangles must follow. The last line is obtained
 * only through GetRemainingLineRect.
 */
using System.Drawing;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
    public class TextAnnotationLineMerger
    {
        private const float GapTolerance = 0.01f;

        /// <summary>
        /// Means the rectangle joined the current line: no finished line is returned.
        /// </summary>
        private static readonly (RectangleF, bool) SameLineMergeResult = (RectangleF.Empty, false);

        private RectangleF LineRect { get; set; }

        private LineDirection CurrentDirection { get; set; }

        public RectangleF GetRemainingLineRect()
        {
            var adjustedLineRect = new RectangleF(this.LineRect.Location, this.LineRect.Size);
            // Removes the Merge padding. For example, a 10x2 rectangle padded to 10.02x2.02 comes
            // back as 10x2.
            adjustedLineRect.Inflate(-GapTolerance, -GapTolerance);
            return adjustedLineRect;
        }

        public (RectangleF, bool) Merge(RectangleF currentRect)
        {
            currentRect.Inflate(GapTolerance, GapTolerance);

            // Only true before any rectangle has been stored, so the first call just starts a
            // line.
            if (this.LineRect == RectangleF.Empty)
            {
                this.Reset(currentRect);
                return SameLineMergeResult;
            }

            var intersection = RectangleF.Intersect(this.LineRect, currentRect);

            // Non-overlapping rectangles give an empty intersection, so the ratio is 0 and they
            // are not merged.
            if (this.CurrentDirection != LineDirection.Vertical && this.IntersectsHorizontally(this.LineRect, intersection))
            {
                return this.MergeSameLine(currentRect, LineDirection.Horizontal);
            }

            if (this.CurrentDirection != LineDirection.Horizontal && this.IntersectsVertically(this.LineRect, intersection))
            {
                return this.MergeSameLine(currentRect, LineDirection.Vertical);
            }

            // Neither axis overlaps enough, so the current line is finished and the new rectangle
            // starts the next one.
            var lineRect = this.GetRemainingLineRect();
            this.Reset(currentRect);

            return (lineRect, true);
        }

        private (RectangleF, bool) MergeSameLine(RectangleF currentRect, LineDirection direction)
        {
            this.LineRect = RectangleF.Union(this.LineRect, currentRect);
            this.CurrentDirection = direction;

            return SameLineMergeResult;
        }

        private void Reset(RectangleF currentRect)
        {
            this.LineRect = currentRect;
            this.CurrentDirection = LineDirection.Unknown;
        }

        /// <summary>
        /// For example, with a line height of 2.02 and an intersection height of 1.9, the ratio is
        /// about 0.94, which merges.
        /// </summary>
        private bool IntersectsHorizontally(RectangleF currentLine, RectangleF intersection) => intersection.Height / currentLine.Height > 0.9f;

        private bool IntersectsVertically(RectangleF currentLine, RectangleF intersection) => intersection.Width / currentLine.Width > 0.9f;

        private enum LineDirection
        {
            Unknown,
            Horizontal,
            Vertical
        }
    }
}
