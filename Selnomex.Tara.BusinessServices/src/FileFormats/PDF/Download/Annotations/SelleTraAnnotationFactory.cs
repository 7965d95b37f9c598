/*
 * Builds the annotation object for one head comment. The comment's JSON CommentData is parsed into
 * ModernPdfCommentData, a class is picked by its mark type from MarkTypeAnnotations, and the
 * result is initialised with the head comment, the parsed data and the replies. JSON that fails to
 * parse, an unmapped mark type and redactions while proposed redactions are off each map to a
 * shared IgnoredAnnotation. Missing or null data gives a GeneralCommentAnnotation.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations 
{
    public class SelleTraAnnotationFactory 
    {
        /// <summary>
        /// These are single static instances returned for every matching comment. Apart from
        /// InvalidAnnotation, they still receive Initialize on each use.
        /// </summary>
        private static readonly ISelleTraAnnotation InvalidAnnotation = new IgnoredAnnotation("Invalid CommentData");
        private static readonly ISelleTraAnnotation UnknownTypeAnnotation = new IgnoredAnnotation("Unknown Mark Type");
        private static readonly ISelleTraAnnotation BurntRedactionAnnotation = new IgnoredAnnotation("Burnt Redaction");

		/// <summary>
		/// The three redaction types yield real annotations only when the context enables proposed
		/// redactions. Otherwise the shared burnt-redaction placeholder is returned.
		/// </summary>
		private static readonly IDictionary<SelleTraMarkTypes, Func<IAnnotationBurnerContext, ISelleTraAnnotation>> MarkTypeAnnotations = 
			new Dictionary<SelleTraMarkTypes, Func<IAnnotationBurnerContext, ISelleTraAnnotation>>
		{
			{ SelleTraMarkTypes.Arrow, c => new ArrowAnnotation(c) },
			{ SelleTraMarkTypes.Line, c => new LineAnnotation(c) },
			{ SelleTraMarkTypes.Rectangle, c => new RectangleAnnotation(c) },
			{ SelleTraMarkTypes.Ellipse, c => new EllipseAnnotation(c) },
			{ SelleTraMarkTypes.Polyline, c => new PolylineAnnotation(c) },
			{ SelleTraMarkTypes.Freehand, c => new FreehandAnnotation(c) },
			{ SelleTraMarkTypes.StickyNote, c => new StickyNoteAnnotation(c) },
			{ SelleTraMarkTypes.HighlightText, c => new HighlightTextAnnotation(c) },
			{ SelleTraMarkTypes.DeleteText, c => new DeleteTextAnnotation(c) },
			{ SelleTraMarkTypes.ReplaceText, c => new ReplaceTextAnnotation(c) },
			{ SelleTraMarkTypes.InsertText, c => new InsertTextAnnotation(c) },
			{SelleTraMarkTypes.PageRedaction, c => c.IsProposedRedactionsEnabled ? (ISelleTraAnnotation)new FullPageRedactionAnnotation(c) : BurntRedactionAnnotation},
			{SelleTraMarkTypes.BlockRedaction, c => c.IsProposedRedactionsEnabled ? (ISelleTraAnnotation)new FilledRectangleRedactionAnnotation(c) : BurntRedactionAnnotation},
			{SelleTraMarkTypes.TextSelectionRedaction, c => c.IsProposedRedactionsEnabled ? (ISelleTraAnnotation)new TextSelectionRedactionAnnotation(c) : BurntRedactionAnnotation}
		};

		public ISelleTraAnnotation CreateAnnotation(IAnnotationBurnerContext context, CommentDTO headComment, List<CommentDTO> replyComments)
		{
			ModernPdfCommentData pdfCommentData;
			try
			{
				// A null CommentData is parsed as an empty string, which Json.NET turns into a
				// null result rather than an exception, so it leads to a general comment.
				pdfCommentData = JsonConvert.DeserializeObject<ModernPdfCommentData>(headComment.CommentData ?? "");
			}
			catch (JsonException)
			{
				// Invalid JSON returns before Initialize, so this instance is never initialised.
				return InvalidAnnotation;
			}

			var annotation = CreateAnnotation(context, pdfCommentData);
			annotation.Initialize(headComment, pdfCommentData, replyComments);
			return annotation;
		}

		private static ISelleTraAnnotation CreateAnnotation(IAnnotationBurnerContext context, ModernPdfCommentData pdfCommentData)
		{
			if (pdfCommentData == null)
			{
				return new GeneralCommentAnnotation(context);
			}

			// A mark type missing from the map returns the shared unknown-type placeholder instead
			// of throwing.
			return MarkTypeAnnotations.ContainsKey(pdfCommentData.MarkType) ? 
				MarkTypeAnnotations[pdfCommentData.MarkType](context) : UnknownTypeAnnotation;
		}
    }
}
