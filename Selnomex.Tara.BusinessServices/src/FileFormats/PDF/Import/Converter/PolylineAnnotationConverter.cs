/*
 * Converts a PolyLine annotation into a polyline drawing. The common fields come from the base
 * converter, and the vertices are then copied with y flipped to a top-left origin. AdjustRect
 * insets the bounding rectangle by the stroke thickness.
 */
using System.Linq;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class PolylineAnnotationConverter : PdfAnnotationToCommentDtoConverter
    {
        protected override string TargetAnnotationType => "PolylineAnnotation";

        protected override bool AdjustRect => true;

        protected override void PopulatePdfCommentData(
            PdfReader reader,
            PdfDictionary annotation,
            ModernPdfCommentData pdfCommentData,
            ModernPdfPage pdfPageData)
        {
            base.PopulatePdfCommentData(reader, annotation, pdfCommentData, pdfPageData);
            PopulatePoints(pdfCommentData, annotation);
        }

        protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
        }

        /// <summary>
        /// If /Vertices is missing, points is left unset. Otherwise each vertex's y is measured
        /// from the top; for example, on a page of height 792, (50,700) becomes (50,92).
        /// </summary>
        private static void PopulatePoints(ModernPdfCommentData pdfCommentData, PdfDictionary annotation)
        {
            var vertices = annotation.GetAsArray(PdfCustomName.Vertices);
            if (vertices == null)
            {
                return;
            }

            pdfCommentData.points = vertices
                .GetPoints()
                .Select(p => new Point
                {
                    x = p.x,
                    y = pdfCommentData.pageData.height - p.y
                })
                .ToList();
        }
    }
}
