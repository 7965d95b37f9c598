/*
 * Builds text ids that locate a comment on a PDF page from its zero-based page, Y and X, using
 * invariant culture so the ids compare as plain strings. Drawing ids add width and height, and
 * text-selection ids add start index and length. Also supplies JSON settings for the comment data.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    public static class ModernPdfUtility
    {
        private static string GenerateGeneralParagraphId(ModernPdfCommentData pdfCommentData, int totalPageNumber)
        {
            // The page index is padded to the digit count of the page total, so page 3 of 120
            // gives "P002". Coordinates keep six integer digits, so 12.5 gives "000012.50".
            var paragraphId = $"P{(pdfCommentData.pageNumber - 1).ToString(CultureInfo.InvariantCulture).PadLeft(totalPageNumber.ToString(CultureInfo.InvariantCulture).Length, '0')};" +
                $"Y{pdfCommentData.rectangle.y.ToString("000000.00", CultureInfo.InvariantCulture)};" +
                $"X{pdfCommentData.rectangle.x.ToString("000000.00", CultureInfo.InvariantCulture)};";

            // Drops the trailing semicolon, so callers add their own ";" before appending parts.
            return paragraphId.TrimEnd(';');
        }

        public static string GenerateDrawingParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            return GenerateGeneralParagraphId(pdfCommentData, totalPages) + $";" +
                $"W{Math.Round(pdfCommentData.rectangle.width, 2).ToString(".00", CultureInfo.InvariantCulture)};" +
                $"H{Math.Round(pdfCommentData.rectangle.height, 2).ToString(".00", CultureInfo.InvariantCulture)}";
        }

        public static string GenerateTextSelectionParagraphId(ModernPdfCommentData pdfCommentData, int totalPages)
        {
            // When both values are zero, only the general id is returned.
            return (pdfCommentData.startIndex > 0 || pdfCommentData.textLength > 0) ?
                GenerateGeneralParagraphId(pdfCommentData, totalPages) + $";L0;C{pdfCommentData.startIndex};N{pdfCommentData.textLength.ToString("000000", CultureInfo.InvariantCulture)}"
                : GenerateGeneralParagraphId(pdfCommentData, totalPages);
        }

        public static JsonSerializerSettings GetDefaultModernPdfDataJsonSerializerSettings()
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };

            // The Z is literal text, written whatever the date's kind.
            settings.Converters.Add(new IsoDateTimeConverter
            {
                DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'"
            });

            return settings;
        }
    }
}
