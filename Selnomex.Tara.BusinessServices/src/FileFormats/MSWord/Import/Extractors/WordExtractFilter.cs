/*
 * Decides which paragraph ids an import keeps. An id passes if it was listed explicitly, or if it
 * lies between StartParagraphId and EndParagraphId, inclusive, as ordered by
 * HtmlUtils.CompareParagraphId. Ids that pass the range test are added to the explicit set, so the
 * filter's state grows as it is used. NoFilter accepts everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.Shared;
using static System.String;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors
{
    public class WordExtractFilter
    {
        /// <summary>
        /// Each access builds a new instance. Its override never touches the base members, which
        /// the protected constructor leaves unset.
        /// </summary>
        public static WordExtractFilter NoFilter => new EmptyExtractFilter();

        public string StartParagraphId { get; }
        public string EndParagraphId { get; }
        private HashSet<string> FilterByParagraphIds { get; }

        public WordExtractFilter(string startParagraphId, string endParagraphId, params string[] filterByParagraphIds)
        {
            StartParagraphId = startParagraphId;
            EndParagraphId = endParagraphId;
            FilterByParagraphIds = new HashSet<string>(filterByParagraphIds);
        }

        protected WordExtractFilter() { }

        public virtual bool IsParagraphIdInRange(string paragraphId)
        {
            if (FilterByParagraphIds.Contains(paragraphId))
                return true;

            // The range test runs only when the id and both bounds are non-blank; otherwise only
            // explicitly listed ids pass.
            if (!IsNullOrWhiteSpace(paragraphId) && !IsNullOrWhiteSpace(StartParagraphId) && !IsNullOrWhiteSpace(EndParagraphId))
            {
                if (HtmlUtils.CompareParagraphId(paragraphId, StartParagraphId) >= 0 &&
                    HtmlUtils.CompareParagraphId(paragraphId, EndParagraphId) <= 0)
                {
                    // Remembering the id lets later checks for it succeed on the set lookup
                    // without comparing again.
                    FilterByParagraphIds.Add(paragraphId);

                    return true;
                }
            }

            return false;
        }

        private class EmptyExtractFilter : WordExtractFilter
        {
            public override bool IsParagraphIdInRange(string paragraphId)
            {
                return true;
            }
        }
    }
}
