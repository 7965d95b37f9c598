/*
 * Chooses the converter for one annotation from its subtype. For some subtypes it also looks at
 * the reply links (/IRT) between that annotation and the rest of the same annotation array. Each
 * converter instance is created on first use and then returned for every later call on this
 * factory. Any state a converter keeps, such as the text selection finders cached by page index,
 * therefore lives as long as the factory. Converters for ignored subtypes are cached per subtype
 * name. Any subtype not listed falls to a substitute converter.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class PdfAnnotationToCommentDtoConverterFactory
    {
        /// <summary>
        /// annotations must be the array that annotation belongs to; the link checks only search
        /// within it.
        /// </summary>
        public IPdfAnnotationToCommentDtoConverter CreateConverter(PdfArray annotations, PdfDictionary annotation)
        {
            var annotationSubtype = annotation.GetAsName(PdfName.Subtype);
            // The subtype name without its leading slash; for example "/Ink" becomes "Ink".
            switch (annotationSubtype.ToString().Substring(1))
            {
                case "Line":
                    return _lineConverter.Value;
                case "Square":
                    return _rectangleConverter.Value;
                case "Circle":
                    return _ellipseConveter.Value;
                case "Ink":
                    return _freehandConverter.Value;
                case "PolyLine":
                    return _polylineConverter.Value;
                // A note that replies via /IRT to another annotation in this array is skipped. A
                // standalone note becomes a sticky note.
                case "Text":
                    return HasLinkedAnnotation(annotation, annotations)
                        ? GetIgnoredConverter(annotationSubtype.ToString().Substring(1))
                        : _stickyNoteConverter.Value;
                case "Highlight":
                    return _highlightConverter.Value;
                // A strike-out whose /IRT target is in this array becomes a replacement; otherwise
                // it is a plain deletion.
                case "StrikeOut":
                    return HasLinkedAnnotation(annotation, annotations)
                        ? _replaceTextConverter.Value
                        : _deleteTextConverter.Value;
                // A caret is skipped when any annotation other than a Text note points to it via
                // /IRT. A caret referenced only by notes, or by nothing, becomes an insertion.
                case "Caret":
                    return IsLinkedAnnotation(annotation, annotations, PdfName.Text)
                    ? GetIgnoredConverter(annotationSubtype.ToString().Substring(1))
                    : _insertTextConverter.Value;
                // Redactions with whole quadrilaterals of QuadPoints are treated as text
                // redactions; all others as area redactions.
                case "Redact":
                    return AnnotationIsTextRedaction(annotation) ? _textRedactionConverter.Value : _rectangleRedactionConverter.Value;
                case "Link":
                case "Popup":
                    return GetIgnoredConverter(annotationSubtype.ToString().Substring(1));

                // Any subtype not handled above, including a misspelt or custom one, goes to the
                // substitute converter.
                default:
                    return _substitudeAnnotationConverter.Value;
            }
        }

        /// <summary>
        /// GetOrAdd may build more than one Lazy when calls race, but only the stored one is
        /// returned and evaluated. Each subtype name therefore ends up with a single ignored
        /// converter.
        /// </summary>
        private IPdfAnnotationToCommentDtoConverter GetIgnoredConverter(string pdfAnnotationType)
        {
            return _ignoredConverters
                .GetOrAdd(pdfAnnotationType, _ => new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new IgnoredAnnotationConverter(pdfAnnotationType))).Value;
        }

        /// <summary>
        /// Returns true when some other annotation in the array names target as its /IRT. The
        /// target itself and annotations whose subtype is in excludeSourceSubtypes are skipped. The
        /// match uses reference equality, so it relies on both lookups resolving to the same
        /// dictionary object.
        /// </summary>
        private static Boolean IsLinkedAnnotation(
            PdfDictionary target,
            PdfArray allAnnotations,
            params PdfName[] excludeSourceSubtypes)
        {
            for (var i = 0; i < allAnnotations.Size; i++)
            {
                var annotation = allAnnotations.GetAsDict(i);
                if (annotation == target || excludeSourceSubtypes.Contains(annotation.GetAsName(PdfName.Subtype)))
                {
                    continue;
                }

                var related = annotation.GetAsDict(PdfName.Irt);
                if (related == target)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when source has an /IRT entry and that dictionary appears in the same
        /// array. A reply whose parent is not in this array counts as unlinked.
        /// </summary>
        private static Boolean HasLinkedAnnotation(PdfDictionary source, PdfArray allAnnotations)
        {
            var related = source.Contains(PdfName.Irt) ? source.GetAsDict(PdfName.Irt) : null;
            if (related == null)
            {
                return false;
            }

            for (var idx = 0; idx < allAnnotations.Size; idx++)
            {
                var annotation = allAnnotations.GetAsDict(idx);
                if (annotation == related)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each quadrilateral takes eight numbers. For example, 16 values mean two text quads,
        /// while a missing, empty or 6-value array means an area redaction.
        /// </summary>
        private static Boolean AnnotationIsTextRedaction(PdfDictionary annotation)
        {
            var annotationQuadPoints = annotation.GetAsArray(PdfName.Quadpoints);

            return annotationQuadPoints != null && annotationQuadPoints.Size > 0 && annotationQuadPoints.Size % 8 == 0;
        }

        /// <summary>
        /// Each Lazy uses the default thread-safe mode, so concurrent first calls still create only
        /// one converter instance.
        /// </summary>
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _lineConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new LineAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _rectangleConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new RectangleAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _ellipseConveter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new EllipseAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _freehandConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new FreehandAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _polylineConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new PolylineAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _stickyNoteConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new StickyNoteAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _highlightConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new HighlightAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _replaceTextConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new ReplaceTextAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _deleteTextConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new DeleteTextAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _insertTextConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new InsertTextAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _textRedactionConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new TextRedactionAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _rectangleRedactionConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new RectangleRedactionAnnotationConverter());
        private readonly Lazy<IPdfAnnotationToCommentDtoConverter> _substitudeAnnotationConverter = new Lazy<IPdfAnnotationToCommentDtoConverter>(() => new SubstituteAnnotationConverter());
        /// <summary>
        /// Keyed by subtype name, for example "Popup" or "Link"; filled on demand by
        /// GetIgnoredConverter.
        /// </summary>
        private readonly ConcurrentDictionary<string, Lazy<IPdfAnnotationToCommentDtoConverter>> _ignoredConverters = new ConcurrentDictionary<string, Lazy<IPdfAnnotationToCommentDtoConverter>>();
    }
}
