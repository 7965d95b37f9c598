/*
 * Runs the base cleanup on one paragraph placed in its own XDocument with
 * WordExtractFilter.NoFilter, and then removes hyperlinks.
 */
using System.Xml.Linq;
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Cleaners
{
    public class WordParagraphMarkupCleaner : WordMarkupCleaner
    {
        public WordParagraphMarkupCleaner(XElement paragraphElement) : base(
            Extractors.WordExtractFilter.NoFilter,
            new XDocument(paragraphElement)
            )
        { }
        public override void RemoveAll()
        {
            base.RemoveAll();
            RemoveHyperlinks();
        }
        /// <summary>
        /// Strips comment markers by name alone, without ids or the filter, and leaves w:comment
        /// elements untouched.
        /// </summary>
        protected override void RemoveComments()
        {
            RemoveDescendants(
                W.commentReference,
                W.commentRangeStart,
                W.commentRangeEnd,
                W15.commentEx,
                W16cid.commentId
                );
        }

        /// <summary>
        /// Removing w:hyperlink drops its runs and text too.
        /// </summary>
        protected void RemoveHyperlinks()
        {
            RemoveDescendants(
                W.hyperlink
                );
        }
    }
}
