using System.Collections.Generic;
using System.Drawing;
using Selnomex.Tara.BSInterface.DTOs;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Rectangle = iTextSharp.text.Rectangle;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    /// <summary>
    /// Represent a pdf annotation.
    /// </summary>
    /// <remarks>
    /// An annotation associates an object such as a note, link, multimedia element, or an image with a location on a PDF page.
    /// Annotations are implemented as dictionaries and are the building blocks of structured PDF models.
    /// </remarks>
    public interface ISelleTraAnnotation
    {
        /// <summary>
        /// Gets the paragraph identifier.
        /// </summary>
        /// <value>
        /// The paragraph identifier.
        /// </value>
        ParagraphId ParagraphId { get; }

        /// <summary>
        /// Gets the subtype.
        /// </summary>
        /// <value>
        /// The subtype.
        /// </value>
        string Subtype { get; }

        /// <summary>
        /// Gets the subject.
        /// </summary>
        /// <value>
        /// The subject.
        /// </value>
        string Subject { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has linked annotation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has linked annotation; otherwise, <c>false</c>.
        /// </value>
        bool HasLinkedAnnotation { get; }

        /// <summary>
        /// Gets the result of [ValidationResult] validation.
        /// </summary>
        /// <value>
        /// The result of validation.
        /// </value>
        ValidationResult ValidationResult { get; }

        /// <summary>
        /// Gets the page number.
        /// </summary>
        /// <value>
        /// The page number.
        /// </value>
        int PageNumber { get; }

        /// <summary>
        /// Annotation rectangle in PDF page units. CalculateAnnotationRect fills it.
        /// </summary>
        Rectangle Rect{ get; }

        /// <summary>
        /// Gets the colours.
        /// </summary>
        /// <value>
        /// The colors.
        /// </value>
        global::iTextSharp.text.BaseColor Colour { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [use acrobat default colours].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use acrobat default colours]; otherwise, <c>false</c>.
        /// </value>
        bool UseAcrobatDefaultColours { get; set; }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="headComment">The head comment.</param>
        /// <param name="pdfCommentData">The pdf comment data.</param>
        /// <param name="replyComments">The reply comments.</param>
        void Initialize(CommentDTO headComment, ModernPdfCommentData pdfCommentData, List<CommentDTO> replyComments);

        /// <summary>Sets the line end for annotation.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        void SetAnnotationLineEnd(PdfDictionary pdfAnnotation);

        /// <summary>Sets the annotation fill colour.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        void SetAnnotationFillColour(PdfDictionary pdfAnnotation);

        /// <summary>Sets the annotation opacity.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        void SetAnnotationOpacity(PdfDictionary pdfAnnotation);

        /// <summary>Sets the annotation border.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        void SetAnnotationBorder(PdfDictionary pdfAnnotation);

        /// <summary>Sets the annotation contents.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        void SetAnnotationContents(PdfDictionary pdfAnnotation);

        /// <summary>Sets the annotation flags.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        /// <param name="flags">The flags.</param>
        void SetAnnotationFlags(PdfDictionary pdfAnnotation, params int[] flags);

        /// <summary>
        /// Updates the colours.
        /// </summary>
        void UpdateColours();

        /// <summary>
        /// Updates the opacity.
        /// </summary>
        void UpdateOpacity();

        /// <summary>
        /// Updates the stroke width.
        /// </summary>
        void UpdateStrokeWidth();

        /// <summary>
        /// Updates the border.
        /// </summary>
        void UpdateBorder();

        /// <summary>
        /// Calculates the annotation rect.
        /// </summary>
        void CalculateAnnotationRect();

        /// <summary>
        /// Creates the linked annotation.
        /// </summary>
        /// <param name="parent">The parent.</param>
        void CreateLinkedAnnotation(global::iTextSharp.text.pdf.PdfAnnotation parent);

        /// <summary>Creates the appearance.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        void CreateAppearance(global::iTextSharp.text.pdf.PdfAnnotation pdfAnnotation);

        /// <summary>Creates the vertices.</summary>
        /// <param name="pdfAnnotation">The PDF annotation.</param>
        void CreateVertices(global::iTextSharp.text.pdf.PdfAnnotation pdfAnnotation);

        /// <summary>
        /// Writes the PDF annotation.
        /// </summary>
        void WritePdfAnnotation();

        /// <summary>
        /// Adds reply annotations linked to the head comment with the given id.
        /// </summary>
        void CreateReplyAnnotation(IList<CommentDTO> replies, int headCommentId);
    }
}
