/*
 * Writes reply comments as text annotations tied to their head comment. For each reply it creates
 * a text annotation on a copy of the head's rectangle and sets its opacity and rich-text body. It
 * also sets an In-Reply-To string built from a fixed prefix and the head comment id, the creation
 * and modification dates, and the print and locked flags. Each annotation is then added to the
 * page taken from the reply's paragraph id. The burner can later swap that In-Reply-To string for
 * a reference to the annotation whose name or reply key matches it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    internal class ReplyAnnotation : SelleTraAnnotation
    {
        /// <summary>
        /// Joined with the head comment id to form the In-Reply-To string, so head id 42 gives
        /// "REPLY_42".
        /// </summary>
        public const string IrtName = "REPLY_";

        public ReplyAnnotation(IAnnotationBurnerContext context) : base(context)
        {
        }

        public void AddReply(IAnnotationBurnerContext context, Rectangle rect, IList<CommentDTO> replies, int headCommentId)
        {
            // A new rectangle with the same corners, so the annotations never hold the caller's
            // rectangle object.
            var newRect = new Rectangle(rect.Left, rect.Bottom, rect.Right, rect.Top);

            foreach (var reply in replies)
            {
                var replyAnnotation = PdfAnnotation.CreateText(context.Stamper.Writer, newRect, reply.SubjectDTO.FullName, "", true, "Comment");

                replyAnnotation.Put(PdfName.CA, new PdfNumber(0.GetFractionFromValue(255f)));

                var richtext = CreateRichtextComment(reply,reply.CommentText);
                replyAnnotation.Put(PdfName.Rc, new PdfString(richtext));

                // A plain string for now; the burner's second pass matches it against annotation
                // names or reply keys and replaces it with an object reference.
                replyAnnotation.Put(PdfName.Irt, new PdfString($"{IrtName}{headCommentId}"));
                replyAnnotation.Put(PdfName.Creationdate, new PdfDate(reply.CreateDate));
                replyAnnotation.Put(PdfName.M, new PdfDate(reply.UpdateDate));

                SetAnnotationFlags(replyAnnotation, PdfAnnotation.FLAGS_PRINT, PdfAnnotation.FLAGS_LOCKED);

                var paragraphId = new ParagraphId(reply.ParagraphId);
                // iText page numbers start at 1, so the paragraph's page index P is shifted up by
                // one.
                context.Stamper.AddAnnotation(replyAnnotation, paragraphId.P + 1);
            }
        }

        public override string Subtype { get; }
        public override string Subject { get; }
        public override string Contents { get; }

        [ExcludeFromCodeCoverage]
        protected override void UpdateAnnotationRectSize(float pageTop)
        {
            throw new NotImplementedException();
        }
    }
}
