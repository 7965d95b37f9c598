/*
 * Turns one PDF annotation dictionary into a CommentDTO through a fixed sequence that subclasses
 * customise with hooks. Convert reads the subtype name, then has CreatePdfCommentData fill a
 * ModernPdfCommentData: first with defaults, then through the PopulatePdfCommentData hook. It then
 * builds the DTO from that data and serializes the data as JSON into CommentData. The comment data
 * must be complete before the DTO is built, because GetCommentText, GetOriginalText,
 * GetParagraphText and GetParagraphId all read from it. Subclasses must supply
 * TargetAnnotationType and GetParagraphId, and may override the geometry, colour, text and result
 * hooks. The serializer settings are static and shared by every converter.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public abstract class PdfAnnotationToCommentDtoConverter : IPdfAnnotationToCommentDtoConverter
    {
        /// <summary>
        /// Built once in the static constructor and reused for every serialization across all
        /// subclasses.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSerializerSettings;
        /// <summary>
        /// Prefix of every generated uid, marking the comment as created by import.
        /// </summary>
        private const string PrefixImportAnnotation = "IA_";

        /// <summary>
        /// Marker value for a fill colour that subclasses return when the annotation has no
        /// interior colour.
        /// </summary>
        protected const String TransparentColor = "transparent";

        static PdfAnnotationToCommentDtoConverter()
        {
            JsonSerializerSettings = ModernPdfUtility.GetDefaultModernPdfDataJsonSerializerSettings();
        }

        /// <summary>
        /// The annotation's own page is described by pdfPageData. reviewId, documentId and
        /// commentCategory are copied unchanged onto the DTO.
        /// </summary>
        public PdfAnnotationConversionResult Convert(
            PdfReader reader,
            int reviewId,
            int documentId,
            string commentCategory,
            ModernPdfPage pdfPageData,
            PdfDictionary annotation)
        {
            // A PdfName prints with its leading slash, so Substring(1) strips it; for example
            // "/Square" becomes "Square".
            var pdfAnnotationType = annotation.GetAsName(PdfName.Subtype).ToString().Substring(1);
            // Must run before the DTO initializer below, because the text and paragraph hooks read
            // fields this call fills, such as selectedText.
            var modernPdfCommentData = CreatePdfCommentData(reader, annotation, pdfPageData);

            // ObjectId, Status and the category come from fixed values and parameters. CommentData
            // is the JSON form of the fully populated comment data, and the paragraph id is
            // derived from that data and the document's total page count.
            var commentDto = new CommentDTO
            {
                ReviewId = reviewId,
                DocumentId = documentId,
                ObjectId = 0,
                Status = "O",
                CommentType = TargetCommentType,
                CommentText = GetCommentText(annotation, modernPdfCommentData),
                CategoryText = commentCategory,
                OriginalText = GetOriginalText(annotation, modernPdfCommentData),
                ParagraphText = GetParagraphText(annotation, modernPdfCommentData),
                CommentData = JsonConvert.SerializeObject(modernPdfCommentData, JsonSerializerSettings),
                ParagraphId = GetParagraphId(modernPdfCommentData, reader.NumberOfPages)
            };

            return CreateConversionResult(pdfAnnotationType, modernPdfCommentData.MarkType.ToString(), commentDto);
        }

        protected virtual ModernPdfCommentData CreatePdfCommentData(
           PdfReader reader,
           PdfDictionary annotation,
           ModernPdfPage pdfPageData)
        {
            // Page size in PDF units. Its width and height become pageData, which later steps use
            // to flip y coordinates.
            var pageSize = reader.GetPageSize(pdfPageData.Number);
            // The uid is the prefix plus a new GUID with its hyphens removed, for example
            // "IA_3f2504e04f8941d39a0c0305e82c3301". data stays null unless a subclass names a
            // custom type. Opacity 255 and thickness 1 act as fallbacks that the hooks receive as
            // defaults.
            var modernPdfCommentData = new ModernPdfCommentData
            {
                uid = string.Format("{0}{1}", PrefixImportAnnotation, Guid.NewGuid()).Replace("-", string.Empty),
                type = TargetAnnotationType,
                data = TargetAnnotationCustomType != null
                    ? new Data { CustomMarkType = TargetAnnotationCustomType }
                    : null,
                opacity = 255,
                thickness = 1f,
                pageData = new MediaBox
                {
                    width = pageSize.Width,
                    height = pageSize.Height
                }
            };

            // Runs after the defaults are set, because the thickness and opacity getters are
            // passed the current values as their fallback.
            PopulatePdfCommentData(reader, annotation, modernPdfCommentData, pdfPageData);

            return modernPdfCommentData;
        }

        /// <summary>
        /// Overridable so a subclass can wrap the same comment in a different kind of result.
        /// </summary>
        protected virtual PdfAnnotationConversionResult CreateConversionResult(
            string inputAnnotationType,
            string resultAnnotationType,
            CommentDTO comment)
        {
            return PdfAnnotationConversionResult.Ok(inputAnnotationType, resultAnnotationType, comment);
        }

        /// <summary>
        /// Name of the target drawing or markup type, written into the comment data's type field.
        /// </summary>
        protected abstract string TargetAnnotationType { get; }

        /// <summary>
        /// Each subclass picks the paragraph id generator that fits its data: drawing-based or
        /// text-selection-based.
        /// </summary>
        protected abstract string GetParagraphId(ModernPdfCommentData pdfCommentData, int totalPages);

        /// <summary>
        /// When null, the comment data's data field is left null rather than given an empty custom
        /// type.
        /// </summary>
        protected virtual string TargetAnnotationCustomType => null;

        /// <summary>
        /// Default comment type; the redaction and replace-text converters override it with "P".
        /// </summary>
        protected virtual string TargetCommentType => "C";

        /// <summary>
        /// When true, the rectangle is inset by half the thickness on the left and top and shrunk
        /// by the full thickness in size.
        /// </summary>
        protected virtual Boolean AdjustRect => false;

        /// <summary>
        /// When true, borderThickness takes the stroke thickness; otherwise it is 0.
        /// </summary>
        protected virtual Boolean HasBorder => false;

        /// <summary>
        /// By default the comment text is the annotation's own text, taken from Contents or from
        /// the rich-text entry.
        /// </summary>
        protected virtual string GetCommentText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
        {
            return GetPdfAnnotationCommentText(annotation);
        }

        protected virtual string GetOriginalText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
        {
            return null;
        }

        protected virtual string GetParagraphText(PdfDictionary annotation, ModernPdfCommentData pdfCommentData)
        {
            return null;
        }

        /// <summary>
        /// The order matters: thickness is resolved before the rectangle because the rectangle uses
        /// it, and borderThickness is derived after thickness is final.
        /// </summary>
        protected virtual void PopulatePdfCommentData(
            PdfReader reader,
            PdfDictionary annotation,
            ModernPdfCommentData pdfCommentData,
            ModernPdfPage pdfPageData)
        {
            pdfCommentData.pageNumber = pdfPageData.Number;
            pdfCommentData.creationDateTime = annotation.GetDateTime(PdfName.Creationdate);
            pdfCommentData.modificationDateTime = annotation.GetDateTime(PdfName.M);
            // Starts from the default of 1 set in CreatePdfCommentData unless a subclass changed
            // it.
            pdfCommentData.thickness = GetModernPdfCommentBorderThickness(annotation, pdfCommentData.thickness);
            pdfCommentData.rectangle = GetModernPdfCommentRectangleForAnnotation(
                annotation,
                reader.GetPageSize(pdfPageData.Number),
                pdfCommentData.thickness);
            pdfCommentData.color = GetColor(annotation);
            pdfCommentData.fillColor = GetFillColor(annotation);
            pdfCommentData.borderColor = GetBorderColor(annotation);
            // The cast drops any fraction, so a thickness of 2.5 gives a borderThickness of 2.
            pdfCommentData.borderThickness = HasBorder ? (int) pdfCommentData.thickness : 0;
            pdfCommentData.opacity = GetOpacity(annotation, pdfCommentData.opacity);
        }

        /// <summary>
        /// Prefers the plain-text Contents entry and falls back to the RC rich-text content only
        /// when Contents is absent.
        /// </summary>
        protected static String GetPdfAnnotationCommentText(PdfDictionary annotation)
        {
            var annotationContents = annotation?.GetAsString(PdfName.Contents);
            return annotationContents == null ? annotation.GetRichTextContent(PdfName.Rc) : annotationContents.ToUnicodeString();
        }

        /// <summary>
        /// Converts the PDF Rect, whose origin is bottom-left with y pointing up, into a
        /// top-left-origin box. For example, on a page of height 792 with points (100,500) and
        /// (300,600), AdjustRect on and thickness 2, the result is x 101, y 193, width 198 and
        /// height 98.
        /// </summary>
        protected virtual CommentRectangle GetModernPdfCommentRectangleForAnnotation(
            PdfDictionary annotation,
            Rectangle pageSize,
            float thickness)
        {
            var rectPoints = GetRectPoints(annotation);
            // A Rect that is missing or not four numbers produces no points here, and the comment
            // gets no rectangle.
            if (rectPoints.Length != 2)
            {
                return null;
            }

            var adjust = AdjustRect ? thickness : 0f;
            return new CommentRectangle
            {
                x = rectPoints.Min(p => p.x) + adjust / 2f,
                y = pageSize.Height - rectPoints.Max(p => p.y) + adjust / 2f,
                width = Math.Abs(rectPoints[1].x - rectPoints[0].x - adjust),
                height = Math.Abs(rectPoints[1].y - rectPoints[0].y - adjust)
            };
        }

        /// <summary>
        /// The width is read from the /Border array (index 2) first. /BS /W is read only when there
        /// is no /Border array at all. A /Border array with fewer than three entries therefore
        /// falls back to defaultValue without checking /BS. IntValue drops fractions.
        /// </summary>
        protected virtual float GetModernPdfCommentBorderThickness(PdfDictionary annotation, float defaultValue)
        {
            var borderArray = annotation.GetAsArray(PdfName.Border);
            var borderDict = annotation.GetAsDict(PdfName.Bs);
            if (borderArray != null)
            {
                if (borderArray.Size >= 3)
                {
                    return borderArray.GetAsNumber(2).IntValue;
                }
            }
            else if (borderDict != null && borderDict.Contains(PdfName.W))
            {
                return borderDict.GetAsNumber(PdfName.W).IntValue;
            }

            return defaultValue;
        }

        /// <summary>
        /// Stroke colour comes from the /C entry, converted to a hex string.
        /// </summary>
        protected virtual string GetColor(PdfDictionary annotation)
        {
            return annotation.GetColor(PdfName.C).ToHexString();
        }

        /// <summary>
        /// Fill colour comes from the /IC interior-colour entry.
        /// </summary>
        protected virtual string GetFillColor(PdfDictionary annotation)
        {
            return annotation.GetColor(PdfCustomName.IC).ToHexString();
        }

        /// <summary>
        /// No border colour by default; the rectangle converter supplies one.
        /// </summary>
        protected virtual String GetBorderColor(PdfDictionary annotation)
        {
            return null;
        }

        /// <summary>
        /// /CA holds the constant opacity as a fraction. It is scaled against 255, and the current
        /// opacity is passed as the fallback.
        /// </summary>
        protected virtual int GetOpacity(PdfDictionary annotation, int defaultValue)
        {
            return annotation.GetValueFromFraction(PdfName.CA, 255, defaultValue);
        }

        /// <summary>
        /// Returns an empty array rather than null when /Rect is absent or is not exactly four
        /// numbers, so callers only need a length check.
        /// </summary>
        protected static Point[] GetRectPoints(PdfDictionary annotation)
        {
            var rectArray = annotation.GetAsArray(PdfName.Rect);
            if (rectArray == null || rectArray.Size != 4)
            {
                return new Point[0];
            }

            return rectArray.GetPoints().ToArray();
        }
    }
}
