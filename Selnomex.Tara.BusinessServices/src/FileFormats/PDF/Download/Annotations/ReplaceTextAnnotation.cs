/*
 * Burns a text replacement as a struck-out text selection linked to a Caret annotation that
 * carries the replacement text. The strike-out takes its rectangle and QuadPoints from the text
 * selection. CreateLinkedAnnotation places a small caret at the end of the selection, gives it the
 * comment's rich text and replies, ties the two together through RT, IT, Nm and IRT entries, and
 * adds it to the page. Replies are attached only to the caret, because the parent's reply creation
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    public class ReplaceTextAnnotation : DeleteTextAnnotation
    {
        public ReplaceTextAnnotation(IAnnotationBurnerContext context)
            : base(context)
        { }

        public override BaseColor DefaultColour => BlueColour;

        /// <summary>
        /// Stroke and fill are both set to blue without running the base logic.
        /// </summary>
        public override void UpdateColours()
        {
            Colour = DefaultColour;
            FillColour = DefaultColour;
        }

        protected override void UpdateAnnotationRectSize(float pageTop)
        {
            UpdateAnnotationRectSizeForTextSelection(pageTop);
        }

        public override void CreateLinkedAnnotation(PdfAnnotation parent)
        {
            var rect = Rect;
            // Caret height when there are no line groups; the caret's top then stays at the
            // rectangle's top.
            var height = 10f;

            // With line groups, the last line of the last group sets the caret's top, its y
            // flipped against the page height, and its height.
            if (CommentData.lineGroups?.Any() == true)
            {
                var lineGroup = CommentData.lineGroups.Last();
                var line = lineGroup.lines.Last();
                var left = line.x;
                rect.Right = left + line.width;
                rect.Top = lineGroup.pageData.height - line.y;
                height = line.height;
            }

            // The caret is 12 wide and centred on the selection rectangle's right edge: a right
            // edge of 300 gives 294 to 306.
            rect.Left = Rect.Right - 6;
            rect.Right = rect.Left + 12;
            rect.Bottom = rect.Top - height;

            var pdfAnnotation = new PdfAnnotation(Context.Stamper.Writer, rect);
            pdfAnnotation.Put(PdfName.TYPE, PdfName.Annot);
            pdfAnnotation.Put(PdfName.Subtype, new PdfName("Caret"));
            pdfAnnotation.Color = Colour;
            CreateAppearanceCaret(pdfAnnotation);
            // 4 and 128 are the PDF Print and Locked flag bits.
            SetAnnotationFlags(pdfAnnotation, new[] { 4, 128 });

            pdfAnnotation.Title = HeadComment.SubjectDTO.FullName;
            pdfAnnotation.Put(PdfName.Creationdate, new PdfDate(HeadComment.CreateDate));
            pdfAnnotation.Put(PdfName.M, new PdfDate(HeadComment.UpdateDate));
            if (HeadComment.ParagraphText != null)
            {
                // The rich text moves from the struck-out parent to the caret, so it appears only
                // on the replacement.
                var richText = CreateRichtextComment(HeadComment, HeadComment.ParagraphText);
                pdfAnnotation.Put(PdfName.Rc, new PdfString(richText));

                if (parent.Contains(PdfName.Rc))
                    parent.Remove(PdfName.Rc);
            }

            // Add reference to parent Annotation
            parent.Put(new PdfName("RT"), PdfName.Group);
            // RT Group together with the IRT set below groups the strike-out with the caret, and
            // IT marks it as the strike-out half of a text edit.
            parent.Put(new PdfName("IT"), new PdfName("StrikeOutTextEdit"));

            // Personalise caret as 'Replace' and set the content as 'Replacement Text'
            pdfAnnotation.Put(new PdfName("IT"), new PdfName("Replace"));
            pdfAnnotation.Put(new PdfName("Subj"), new PdfString("Replacement Text"));

            // The caret's name is built from the comment number and reused as the parent's IRT
            // value.
            var nm = "MOSX_" + HeadComment.CommentNumber;
            pdfAnnotation.Put(PdfName.Nm, new PdfString(nm));
            // Replies go onto the caret here, after it is named and before the parent is linked,
            // keeping the order the note below relies on.
            CreateReplyAnnotationForReplaceTextAnnotation(pdfAnnotation);

            // Note it is IMPORTANT to set 'IRT' third, otherwise some or all applications (especially Preview)
            // do not show the reply of a reply in a thread
            parent.Put(PdfName.Irt, new PdfString(nm));

            Context.Stamper.AddAnnotation(pdfAnnotation, PageNumber + 1);
            System.Diagnostics.Debug.WriteLine("Adding Caret annotation to page " + (PageNumber + 1));
        }

        protected override float[] GetVertices(out string key)
        {
            key = "QuadPoints";
            // The same text-selection QuadPoints serve the strike-out at any page rotation.
            return GetVerticesForTextSelection(CommentData, Context.GetPageRotation(PageNumber + 1));
        }

        public override void CreateReplyAnnotation(PdfAnnotation pdfAnnotation)
        {
            // Discard replies for Text Replacements
            // to avoid the discarded information showing up.
        }

        private void CreateReplyAnnotationForReplaceTextAnnotation(PdfAnnotation pdfAnnotation)
        {
            // The reply relationship is set up only when there is at least one reply.
            if (!ReplyComments.Any()) return;
            SetReplyRelationship(pdfAnnotation);
        }

        public override void CreateAppearance(PdfAnnotation pdfAnnotation)
        {
            CreateAppearanceStrikeOut(pdfAnnotation);
        }
    }
}
