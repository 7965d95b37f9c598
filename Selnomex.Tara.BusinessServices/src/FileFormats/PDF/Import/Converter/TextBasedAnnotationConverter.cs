/*
 * Base for converters that mark text, such as strike-out and text redaction. After the common
 * fields are filled, it sets thickness to 2 and turns each QuadPoints quadrilateral into a
 * top-left-origin line box. It then asks a PdfTextSelectionFinder which page characters those
 * boxes cover. The resulting start index, length and text go into the comment data, together with
 * a single line group holding all the boxes. Finders are cached per converter instance and keyed
 * by page index.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using iTextSharp.text.pdf;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public abstract class TextBasedAnnotationConverter : PdfAnnotationToCommentDtoConverter
    {
        /// <summary>
        /// Cached per instance and per page index, so repeated annotations on one page reuse the
        /// finder instead of rebuilding it.
        /// </summary>
        private readonly ConcurrentDictionary<int, PdfTextSelectionFinder> _textSelectionFinders =
            new ConcurrentDictionary<int, PdfTextSelectionFinder>();

        protected override void PopulatePdfCommentData(
            PdfReader reader,
            PdfDictionary annotation,
            ModernPdfCommentData pdfCommentData,
            ModernPdfPage pdfPageData)
        {
            base.PopulatePdfCommentData(reader, annotation, pdfCommentData, pdfPageData);
            // Overrides the thickness read from the border entries after base population has
            // finished.
            pdfCommentData.thickness = 2;

            var lines = GetLinesFromQuadPoints(annotation, pdfCommentData.pageData.height);

            // When there are no QuadPoints, or an empty list, the selection fields and lineGroups
            // stay unset.
            if (lines != null && lines.Any())
            {
                PopulateTextSelection(pdfCommentData, pdfPageData, lines);
                PopulateLineGroups(pdfCommentData, lines);
            }
        }

        /// <summary>
        /// Each quad becomes its bounding box, with y flipped. For example, x from 72 to 200 and y
        /// from 700 to 712 on a page of height 792 give x 72, y 80, width 128 and height 12.
        /// </summary>
        private static List<Line> GetLinesFromQuadPoints(PdfDictionary annotation, float pageHeight)
        {
            var quadPointsArray = annotation.GetAsArray(PdfCustomName.QuadPoints);
            return quadPointsArray != null ? quadPointsArray.GetQuadPoints().Select(quadPoint =>
            {
                var rightMostPoint = quadPoint.Max(p => p.x);
                var bottomMostPoint = quadPoint.Max(p => p.y);
                var leftMostPoint = quadPoint.Min(p => p.x);
                var topMostPoint = quadPoint.Min(p => p.y);

                return new Line
                {
                    x = leftMostPoint,
                    y = pageHeight - bottomMostPoint,
                    width = rightMostPoint - leftMostPoint,
                    height = bottomMostPoint - topMostPoint
                };
            }).ToList() : null;
        }

        private void PopulateTextSelection(
            ModernPdfCommentData pdfCommentData,
            ModernPdfPage pdfPageData,
            IEnumerable<Line> lines)
        {
            var textSelectionFinder = GetTextSelectionFinder(pdfPageData);
            // The line boxes are already in top-left coordinates, the same space as the page
            // data's character rectangles.
            var rectangles = lines.Select(line => new RectangleF(line.x, line.y, line.width, line.height));
            var textSelection = textSelectionFinder.FindTextSelection(rectangles);
            pdfCommentData.startIndex = textSelection.StartIndex;
            pdfCommentData.textLength = textSelection.TextLength;
            // Cuts the covered substring out of the page text using the selection that was found.
            pdfCommentData.selectedText = textSelection.GetText(pdfPageData.Text);
        }

        /// <summary>
        /// Every line goes into a single group that reuses the start index and length just set.
        /// PopulateTextSelection must therefore run first.
        /// </summary>
        private static void PopulateLineGroups(ModernPdfCommentData pdfCommentData, List<Line> lines)
        {
            pdfCommentData.lineGroups = new List<LineGroup>
            {
                new LineGroup
                {
                    // Shares the same MediaBox object as the comment data rather than a copy.
                    pageData = pdfCommentData.pageData,
                    pageNumber = pdfCommentData.pageNumber,
                    startIndex = pdfCommentData.startIndex,
                    textLength = pdfCommentData.textLength,
                    lines = lines
                }
            };
        }

        /// <summary>
        /// The finder for a page index is built from that page's Rectangles on first request; later
        /// requests with the same Index reuse it.
        /// </summary>
        protected PdfTextSelectionFinder GetTextSelectionFinder(ModernPdfPage pdfPageData)
        {
            return _textSelectionFinders.GetOrAdd(
                pdfPageData.Index, _ => new PdfTextSelectionFinder(pdfPageData.Rectangles));
        }
    }
}
