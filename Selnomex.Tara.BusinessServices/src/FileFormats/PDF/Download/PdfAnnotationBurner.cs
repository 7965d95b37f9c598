/*
 * Burns comments into a copy of a PDF. AddCommentsToDocument opens the input with a reader and a
 * stamper that writes to the output. It builds a context from the caller's selection and the
 * optional redaction config, then writes each comment thread as an annotation followed by its
 * replies. Once the reader and stamper are closed, a second pass runs only if some annotation
 * reports linked annotations. That pass moves the output to a temporary file and stamps it back,
 * turning In-Reply-To strings into references to the annotation whose name or reply key matches.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public class PdfAnnotationBurner : IPdfAnnotationBurner
    {
        /// <summary>
        /// May be null, as with the parameterless constructor; the context then has no redaction
        /// config.
        /// </summary>
        private readonly Func<RedactionCategory> _loadRedactionCategoryConfigFunc;

        public PdfAnnotationBurner(Func<RedactionCategory> loadRedactionCategoryConfigFunc)
        {
            _loadRedactionCategoryConfigFunc = loadRedactionCategoryConfigFunc;
        }

        public PdfAnnotationBurner() : this(null)
        {
        }

        public void AddCommentsToDocument(string inputFilename, string outputFilename,
            ParagraphCommentDetailsDTO[] comments, IPdfCustomSelection customSelection)
        {
            // Set inside the try but read after the finally, so linking starts only once the first
            // output file is fully closed.
            var hasLinkedAnnotations = false;
            PdfReader pdfReader = null;
            PdfStamper pdfStamper = null;

            try
            {
                pdfReader = new PdfReader(inputFilename);
                pdfStamper = new PdfStamper(pdfReader, new FileStream(outputFilename, FileMode.Create, FileAccess.Write, FileShare.None));

                // Proposed redactions are enabled only when neither burn-all nor accepted-only is
                // selected.
                var context = new AnnotationBurnerContext(pdfReader, pdfStamper)
                {
                    UseAcrobatDefaultColours = customSelection.CleanComments,
                    IsProposedRedactionsEnabled = !customSelection.BurnAllRedaction && !customSelection.IsAcceptedRedactionOnly,
                    RedactionCategory = _loadRedactionCategoryConfigFunc?.Invoke()
                };

                var annotationsWritten = AddCommentsToPdf(context, comments, customSelection);

                hasLinkedAnnotations = annotationsWritten.Any(x => x.HasLinkedAnnotation);
            }
            finally
            {
                // The stamper is closed before the reader it reads from; closing the stamper
                // writes out the PDF.
                pdfStamper?.Close();
                pdfReader?.Close();
            }

            if (hasLinkedAnnotations)
            {
                // Reopens the file just written, which is why it must run after both objects above
                // are closed.
                ResolveLinkedAnnotations(outputFilename);
            }
        }

        private static IEnumerable<ISelleTraAnnotation> AddCommentsToPdf(IAnnotationBurnerContext context,
            IEnumerable<ParagraphCommentDetailsDTO> paragraphs, IPdfCustomSelection customSelection)
        {
            var selleTraAnnotationFactory = new SelleTraAnnotationFactory();
            var annotationsWritten = new List<ISelleTraAnnotation>();
            // Each paragraph holds an array of threads. A paragraph with two or more threads is
            // walked in reverse, so [A, B, C] yields C, B, A; zero or one thread is taken as is.
            var threads = paragraphs.SelectMany(p => p.Comments.Length <= 1
                ? p.Comments
                : p.Comments.AsEnumerable().Reverse());

            foreach (var thread in threads)
            {
                // The head is the first comment with no parent; every comment with a positive
                // parent id is a reply.
                var headComment = thread.FirstOrDefault(x => x.ParentCommentId == 0);
                var replies = thread.Where(x => x.ParentCommentId > 0).ToList();

                Debug.WriteLine("Comment " + annotationsWritten.Count);
                var annotation = selleTraAnnotationFactory.CreateAnnotation(context, headComment, replies.ToList());
                // Invalid annotations are skipped and not added to the result, so they cannot
                // trigger the linking pass.
                if (!annotation.ValidationResult.IsValid)
                {
                    continue;
                }
                // The updates run in a fixed order before WritePdfAnnotation, and the replies are
                // created only after the head annotation is written.
                annotation.UpdateStrokeWidth();
                annotation.UpdateBorder();
                annotation.CalculateAnnotationRect();
                annotation.UpdateColours();
                annotation.UpdateOpacity();

                annotation.WritePdfAnnotation();
                annotation.CreateReplyAnnotation(replies, headComment.ObjectId);
                annotationsWritten.Add(annotation);
            }

            return annotationsWritten;
        }

        private static void ResolveLinkedAnnotations(string outputFilename)
        {
            // The temporary name appends "_tmp", so "out.pdf" becomes "out.pdf_tmp". A stale
            // temporary file is deleted first because File.Move fails when the destination exists.
            var tmpFileName = $"{outputFilename}_tmp";

            Debug.WriteLine($"Resolving annotations containing IRT entries");

            if (File.Exists(tmpFileName))
                File.Delete(tmpFileName);
            File.Move(outputFilename, tmpFileName);

            var pdfReader = new PdfReader(tmpFileName);
            var pdfStamper = new PdfStamper(pdfReader, new FileStream(outputFilename, FileMode.Create, FileAccess.Write, FileShare.None));
            var pageCount = pdfReader.NumberOfPages;
            // The loop counts from 0 while PDF pages are numbered from 1, hence page + 1.
            for (var page = 0; page < pageCount; page++)
            {
                var annots = pdfReader.GetPageN(page + 1).GetAsArray(PdfName.Annots);

                if (annots == null)
                {
                    continue;
                }

                for (var j = 0; j < annots.Size; j++)
                {
                    var annot = annots.GetAsDict(j);
                    // GetAsString gives null when the entry is missing or is not a string, so
                    // annotations whose In-Reply-To already points at an object are skipped.
                    var irt = annot?.GetAsString(PdfName.Irt);

                    if (irt == null || !irt.IsString())
                    {
                        continue;
                    }
                    // Visits every other annotation on the page backwards from just before j,
                    // wrapping from index 0 to the last and stopping on return to j. With 4
                    // annotations and j = 1 it visits 0, 3, 2. With a single annotation the loop
                    // does not run.
                    for (var k = j == 0 ? annots.Size - 1 : j - 1; k != j; k = k == 0 ? annots.Size - 1 : k - 1)
                    {
                        var newIrt = annots.GetAsDict(k);
                        var nm = newIrt?.GetAsString(PdfName.Nm);

                        if (nm == null || !nm.ToString().Equals(irt.ToString()))
                        {
                            continue;
                        }

                        var nmAnnot = annots.GetAsIndirectObject(k);
                        // Replaces the string with an indirect reference to the matched
                        // annotation, and removes that annotation's name.
                        annot.Put(PdfName.Irt, nmAnnot);
                        newIrt.Remove(PdfName.Nm);
                    }
                    // Both further searches compare against the In-Reply-To string captured before
                    // the loop, not against the entry just replaced.
                    ResolveNm(j, annots, irt, annot);
                    ResolveReply(j, annots, irt, annot);
                }
            }

            // Closing the stamper writes the rewritten output, after which the temporary copy is
            // deleted.
            pdfStamper.Close();
            pdfReader.Close();
            if (File.Exists(tmpFileName))
                File.Delete(tmpFileName);
            Debug.WriteLine($"Resolving annotations containing IRT entries: succeeded");
        }

        private static void ResolveNm(int i, PdfArray annots, PdfString irt, PdfDictionary annot)
        {
            // Uses the same wrap-around walk as the main loop. Each match overwrites the
            // In-Reply-To entry, so the last match visited wins.
            for (var k = i == 0 ? annots.Size - 1 : i - 1; k != i; k = k == 0 ? annots.Size - 1 : k - 1)
            {
                var newIrt = annots.GetAsDict(k);
                var nm = newIrt?.GetAsString(PdfName.Nm);

                if (nm == null || !nm.ToString().Equals(irt.ToString()))
                {
                    continue;
                }

                var nmAnnot = annots.GetAsIndirectObject(k);
                annot.Put(PdfName.Irt, nmAnnot);
            }
        }

        private static void ResolveReply(int i, PdfArray annots, PdfString irt, PdfDictionary annot)
        {
            for (var k = i == 0 ? annots.Size - 1 : i - 1; k != i; k = k == 0 ? annots.Size - 1 : k - 1)
            {
                var newIrt = annots.GetAsDict(k);
                // Matches on the custom reply key instead of the annotation name.
                var nm = newIrt?.GetAsString(PdfCustomName.Reply);

                if (nm == null || !nm.ToString().Equals(irt.ToString()))
                {
                    continue;
                }

                var nmAnnot = annots.GetAsIndirectObject(k);
                annot.Put(PdfName.Irt, nmAnnot);
            }
        }
    }
}
