/*
 * Converts a standalone Text note into a freehand drawing with a sticky-note custom type. The note
 * is drawn as a fixed 20 by 20 box anchored at the top-left corner of its Rect. Its colour and
 * thickness are fixed and do not depend on the annotation's /C, /Border or /BS entries.
 */
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class StickyNoteAnnotationConverter : InkBasedAnnotationConverter
    {
        public const float StickyNoteHeight = 20;

        public const float StickyNoteWidth = 20;

        public const string StickyNoteFillColor = "#ffd100";

        /// <summary>
        /// Stroke thickness used for every sticky note, regardless of the annotation's border
        /// entries.
        /// </summary>
        public const float SticketNoteThickness = 1;

        protected override string TargetAnnotationType => "FreehandAnnotation";

        protected override string TargetAnnotationCustomType => "StickyNoteAnnotation";

        protected override string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            return ModernPdfUtility.GenerateDrawingParagraphId(pdfCommentData, totalPages);
        }

        /// <summary>
        /// Always returns the fixed yellow constant, ignoring /C.
        /// </summary>
        protected override string GetColor(PdfDictionary annotation)
        {
            return StickyNoteFillColor;
        }

        protected override string GetBorderColor(PdfDictionary annotation)
        {
            return null;
        }

        /// <summary>
        /// Ignores /Border and /BS, so the thickness is always 1.
        /// </summary>
        protected override float GetModernPdfCommentBorderThickness(PdfDictionary annotation, float defaultValue)
        {
            return SticketNoteThickness;
        }

        /// <summary>
        /// No thickness inset here. For example, Rect points (100,700) and (120,720) on a page of
        /// height 792 give x 100, y 72 and size 20 by 20, whatever the Rect's own size.
        /// </summary>
        protected override CommentRectangle GetModernPdfCommentRectangleForAnnotation(
            PdfDictionary annotation,
            Rectangle pageSize,
            float thickness)
        {
            var rectPoints = GetRectPoints(annotation);
            return rectPoints.Length != 2 ? null : new CommentRectangle
            {
                x = rectPoints.Min(p => p.x),
                y = pageSize.Height - rectPoints.Max(p => p.y),
                width = StickyNoteWidth,
                height = StickyNoteHeight
            };
        }
    }
}
