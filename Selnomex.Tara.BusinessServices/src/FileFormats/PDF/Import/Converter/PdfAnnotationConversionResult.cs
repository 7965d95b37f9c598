/*
 * Holds the outcome of converting one PDF annotation. The private constructor means a result can
 * only be made through the four static factories. Ok and Substituted both report Success and
 * differ only in IsSubstituted. Ignored and Error report no success and carry no comment.
 * PageNumber, IndexInPage and Success have public setters, so a caller can stamp position and
 * outcome onto a result after a factory has built it.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Converter
{
    public class PdfAnnotationConversionResult
    {
        /// <summary>
        /// Plain success: the annotation mapped straight onto a target type, and commentDto holds
        /// the converted comment.
        /// </summary>
        public static PdfAnnotationConversionResult Ok(string pdfAnnotationType, string modernPdfAnnotationType, CommentDTO commentDto)
        {
            return new PdfAnnotationConversionResult
            {
                PdfAnnotationType = pdfAnnotationType,
                ModernPdfAnnotationType = modernPdfAnnotationType,
                CommentDto = commentDto,
                Success = true,
                IsIgnored = false,
                IsSubstituted = false
            };
        }

        /// <summary>
        /// Same as Ok, except IsSubstituted is true, which marks a comment produced for an
        /// annotation type that had no direct mapping.
        /// </summary>
        public static PdfAnnotationConversionResult Substituted(string pdfAnnotationType, string modernPdfAnnotationType, CommentDTO commentDto)
        {
            return new PdfAnnotationConversionResult
            {
                PdfAnnotationType = pdfAnnotationType,
                ModernPdfAnnotationType = modernPdfAnnotationType,
                CommentDto = commentDto,
                Success = true,
                IsIgnored = false,
                IsSubstituted = true
            };
        }

        /// <summary>
        /// The annotation type name is kept so callers can report what was skipped.
        /// ModernPdfAnnotationType is an empty string rather than null, and there is no comment.
        /// </summary>
        public static PdfAnnotationConversionResult Ignored(string pdfAnnotationType)
        {
            return new PdfAnnotationConversionResult
            {
                PdfAnnotationType = pdfAnnotationType,
                ModernPdfAnnotationType = "",
                CommentDto = null,
                Success = false,
                IsIgnored = true,
                IsSubstituted = false,
            };
        }

        /// <summary>
        /// Both type names are empty strings because the failure may happen before the subtype is
        /// known. Only Exception carries information.
        /// </summary>
        public static PdfAnnotationConversionResult Error(Exception exception)
        {
            return new PdfAnnotationConversionResult
            {
                PdfAnnotationType = "",
                ModernPdfAnnotationType = "",
                CommentDto = null,
                Success = false,
                IsIgnored = false,
                IsSubstituted = false,
                Exception = exception
            };
        }

        /// <summary>
        /// Private, so every instance comes from one of the factories above and its flag
        /// combination stays consistent.
        /// </summary>
        private PdfAnnotationConversionResult()
        {
        }

        public String PdfAnnotationType { get; private set; }

        public String ModernPdfAnnotationType { get; private set; }

        public CommentDTO CommentDto { get; private set; }

        /// <summary>
        /// Not set by any factory; it stays 0 until the caller assigns it.
        /// </summary>
        public int PageNumber { get; set; }

        public int IndexInPage { get; set;}

        /// <summary>
        /// Publicly settable, unlike IsIgnored and IsSubstituted, so a caller can downgrade an Ok
        /// result after creating it.
        /// </summary>
        public Boolean Success { get; set; }

        public Boolean IsIgnored { get; private set; }

        public Boolean IsSubstituted { get; private set; }

        public Exception Exception { get; private set; }
    }
}
