using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection
{
    /// <summary>
    /// Maps between areas of a page and runs of its text, using the page-text rectangles: one
    /// [x, y, width, height] per character, y measured from the top of the page.
    /// </summary>
    public class PdfTextSelectionFinder
    {
        private readonly List<CharRectangle> _charRectangles;

        public PdfTextSelectionFinder(float[][] rectangles)
        {
            _charRectangles = rectangles
                .Select((r, i) => new CharRectangle { Index = i, Rectangle = new RectangleF(r[0], r[1], r[2], r[3]) })
                .ToList();
        }

        /// <summary>
        /// The characters whose centre lies in one of the areas, from the first to the last of
        /// them. No character in any area gives an empty selection at 0.
        /// </summary>
        public TextSelection FindTextSelection(IEnumerable<RectangleF> areas)
        {
            var areaList = areas.ToList();
            var hits = _charRectangles
                .Where(c => areaList.Any(a => Contains(a, Centre(c.Rectangle))))
                .Select(c => c.Index)
                .ToList();
            return hits.Any() ? new TextSelection(hits.Min(), hits.Max()) : new TextSelection(0, -1);
        }

        /// <summary>
        /// The box around all characters of the selection; empty when none are on the page.
        /// </summary>
        public RectangleF FindTextRect(TextSelection selection)
        {
            var rects = SelectedRectangles(selection).ToList();
            return rects.Any() ? rects.Aggregate(RectangleF.Union) : RectangleF.Empty;
        }

        /// <summary>
        /// One box per text line of the selection: a character whose centre is below the bottom
        /// of the line so far starts a new line.
        /// </summary>
        public List<Line> GetLines(TextSelection selection)
        {
            var lines = new List<RectangleF>();
            foreach (var rect in SelectedRectangles(selection))
            {
                if (lines.Any() && Centre(rect).Y <= lines[lines.Count - 1].Bottom && Centre(rect).Y >= lines[lines.Count - 1].Top)
                {
                    lines[lines.Count - 1] = RectangleF.Union(lines[lines.Count - 1], rect);
                }
                else
                {
                    lines.Add(rect);
                }
            }
            return lines.Select(l => new Line { x = l.X, y = l.Y, width = l.Width, height = l.Height }).ToList();
        }

        private IEnumerable<RectangleF> SelectedRectangles(TextSelection selection)
        {
            return _charRectangles
                .Where(c => c.Index >= selection.StartIndex && c.Index <= selection.EndIndex)
                .Select(c => c.Rectangle);
        }

        private static PointF Centre(RectangleF rect)
        {
            return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        private static bool Contains(RectangleF area, PointF point)
        {
            // Inclusive on every side, so a zero-width joining character on an area's edge counts.
            return point.X >= area.Left && point.X <= area.Right && point.Y >= area.Top && point.Y <= area.Bottom;
        }
    }
}
