/*
 * Converts Square annotations into rectangle drawings. The /C stroke colour becomes the border
 * colour and the main colour stays null. The fill falls back to the transparent marker, and the
 * rectangle is inset by the stroke thickness.
 */
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class RectangleAnnotationConverter : PdfAnnotationToCommentDtoConverter
    {
        protected override string TargetAnnotationType => "RectangleAnnotation";

        protected override bool AdjustRect => true;

        /// <summary>
        /// Makes borderThickness equal to the stroke thickness read from /Border or /BS.
        /// </summary>
        protected override bool HasBorder => true;

        protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
        }

        /// <summary>
        /// Null because the stroke colour is reported through GetBorderColor instead.
        /// </summary>
        protected override string GetColor(PdfDictionary annotation)
        {
            return null;
        }

        protected override string GetBorderColor(PdfDictionary annotation)
        {
            return annotation.GetColor(PdfName.C).ToHexString();
        }

        /// <summary>
        /// A missing interior colour becomes "transparent" rather than null.
        /// </summary>
        protected override string GetFillColor(PdfDictionary annotation)
        {
            return base.GetFillColor(annotation) == null ? TransparentColor : base.GetFillColor(annotation);
        }
    }
}
