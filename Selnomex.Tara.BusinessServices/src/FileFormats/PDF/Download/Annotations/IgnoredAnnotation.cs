/*
 * Represents an annotation that is to be skipped: it holds only a validation message, reports no
 * linked annotation and the "Ignored" subtype, and nearly every other member throws
 * NotImplementedException. Only the constructor, ValidationResult, HasLinkedAnnotation, Subtype,
 * UseAcrobatDefaultColours and Initialize are usable, so callers must check one of these before
 * any geometry, drawing or writing call.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using iTextSharp.text.pdf;
using iTextSharp_Rectangle = iTextSharp.text.Rectangle;
using Selnomex.Tara.BSInterface.DTOs;
using iTextSharp_Color = iTextSharp.text.BaseColor;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
	[ExcludeFromCodeCoverage]
	public class IgnoredAnnotation : ISelleTraAnnotation
	{
		/// <summary>
		/// With no argument, the message is "Ignored annotation"; callers can pass their own reason
		/// instead.
		/// </summary>
		public IgnoredAnnotation(string message = "Ignored annotation")
		{
			// ValidationResult is get-only, so the message is fixed once the object is built.
			ValidationResult = new ValidationResult {Message = message};
		}
		
		/// <summary>
		/// Reading Colour throws, unlike HasLinkedAnnotation just below, which is safe to read.
		/// </summary>
		public iTextSharp_Color Colour => throw new System.NotImplementedException();
		public bool HasLinkedAnnotation => false;
		public ValidationResult ValidationResult { get; }

		/// <summary>
		/// Reading PageNumber, ParagraphId, Rect or Subject throws, so this object must not be
		/// sorted, grouped or placed by page or position.
		/// </summary>
		public int PageNumber => throw new System.NotImplementedException();
		public ParagraphId ParagraphId => throw new System.NotImplementedException();
		public iTextSharp_Rectangle Rect => throw new System.NotImplementedException();
		public string Subject => throw new System.NotImplementedException();
		/// <summary>
		/// "Ignored" is the only marker callers can test without triggering an exception.
		/// </summary>
		public string Subtype => "Ignored";
		/// <summary>
		/// Plain auto-property: it keeps whatever is set, and nothing in this class reads it.
		/// </summary>
		public bool UseAcrobatDefaultColours { get; set; }


		/// <summary>
		/// This must stay a no-op, because the factory always calls it, including on the shared
		/// static instances.
		/// </summary>
		public void Initialize(CommentDTO headComment, ModernPdfCommentData pdfCommentData, List<CommentDTO> replyComments) { }

		/// <summary>
		/// From here on, every method except Initialize throws when called.
		/// </summary>
		public void CalculateAnnotationRect() =>
			throw new System.NotImplementedException();

		public void CreateAppearance(PdfAnnotation pdfAnnotation) =>
			throw new System.NotImplementedException();

		public void CreateLinkedAnnotation(PdfAnnotation parent) =>
			throw new System.NotImplementedException();

		public void CreateVertices(PdfAnnotation pdfAnnotation) =>
			throw new System.NotImplementedException();

		public void SetAnnotationBorder(PdfDictionary pdfAnnotation) =>
			throw new System.NotImplementedException();

		public void SetAnnotationContents(PdfDictionary pdfAnnotation) =>
			throw new System.NotImplementedException();

		public void SetAnnotationFillColour(PdfDictionary pdfAnnotation) =>
			throw new System.NotImplementedException();

		public void SetAnnotationFlags(PdfDictionary pdfAnnotation, params int[] flags) =>
			throw new System.NotImplementedException();

		public void SetAnnotationLineEnd(PdfDictionary pdfAnnotation) =>
			throw new System.NotImplementedException();

		public void SetAnnotationOpacity(PdfDictionary pdfAnnotation) =>
			throw new System.NotImplementedException();

		public void UpdateBorder() =>
			throw new System.NotImplementedException();

		public void UpdateColours() =>
			throw new System.NotImplementedException();

		public void UpdateOpacity() =>
			throw new System.NotImplementedException();

		public void UpdateStrokeWidth() =>
			throw new System.NotImplementedException();

		public void WritePdfAnnotation() =>
			throw new System.NotImplementedException();
		public void CreateReplyAnnotation(IList<CommentDTO> replies, int headCommentId)
		{
			throw new System.NotImplementedException();
		}
	}
}
