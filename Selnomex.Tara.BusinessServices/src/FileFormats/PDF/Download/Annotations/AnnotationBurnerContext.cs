/*
 * Holds the per-download state that the annotation writers share. This covers the reader and
 * stamper for one PDF, the display and redaction options, a running counter for general comments
 * and a per-page cache of page sizes. Redaction settings are found by a comment's category text in
 * the loaded category config. When no config is set, the lookup gives null.
 */
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    public class AnnotationBurnerContext: IAnnotationBurnerContext
    {
        /// <summary>
        /// Starts at 0 and only moves forward, so indexes are unique within one context.
        /// </summary>
        private int _generalCommentIndex;
        private readonly Dictionary<int, Rectangle> _mediaBoxes = new Dictionary<int, Rectangle>();

        public AnnotationBurnerContext(PdfReader reader, PdfStamper stamper)
        {
            Reader = reader;
            Stamper = stamper;
        }

        public PdfReader Reader { get; }

        public PdfStamper Stamper { get; }

        public bool UseAcrobatDefaultColours { get; set; }

        public bool IsProposedRedactionsEnabled { get; set; }

        public RedactionCategory RedactionCategory { get; set; }

        public int GetNextGeneralCommentIndex()
        {
            // Post-increment returns the current value first, so the first call gives 0, the next
            // gives 1, and so on.
            return _generalCommentIndex++;
        }

        public int GetPageRotation(int index)
        {
            return Reader.GetPageRotation(index);
        }

        public Rectangle GetPageSize(int page)
        {
            // Each page's size is read from the reader once and then served from the cache on
            // later calls.
            if (!_mediaBoxes.ContainsKey(page))
            {
                _mediaBoxes[page] = Reader.GetPageSize(page);
            }

            return _mediaBoxes[page];
        }

        public Redaction GetRedactionConfig(CommentDTO comment)
        {
            // Null when no category config was loaded, or when no entry matches the category.
            return RedactionCategory?.GetRedaction(comment.CategoryText);
        }
    }
}
