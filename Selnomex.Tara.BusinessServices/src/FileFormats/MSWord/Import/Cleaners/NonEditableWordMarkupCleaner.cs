/*
 * Strips Word revision and comment markup from a WordprocessingML XDocument, acting only where the
 * paragraph ID passes the filter. That ID comes from the first customXml attr named paragraphID
 * found below the element. Insertions and move-to wrappers are unwrapped so their runs stay in
 * place. Deletions and move-from content go to RemoveDeleteTags and RemoveMoveFromTags. Comment
 * markers are removed across the whole document when the first such ID below the root is in range.
 */
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils;
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Cleaners
{
    public class NonEditableWordMarkupCleaner : WordMarkupCleaner
    {
        public NonEditableWordMarkupCleaner(WordExtractFilter filter, XDocument wordMarkupDocument) : base(filter, wordMarkupDocument)
        {
        }

        protected override void RemoveComments()
        {
            // The search starts at the root, so the first paragraphID attr in document order
            // decides for every comment marker. When no attr exists, the ID is an empty string.
            var paragraphId = WordExtractUtils.GetParagraphIdFromMap3Xml(WordMarkupDocument.Root);
            if (Filter.IsParagraphIdInRange(paragraphId))
            {
                RemoveDescendants(W.commentReference, W.commentRangeStart, W.commentRangeEnd, W15.commentEx, W16cid.commentId);
            }
        }

        protected override void HandleInsertTags()
        {
            // ToArray takes a snapshot because each ReplaceWith changes the tree that a lazy
            // Descendants query would still be walking.
            var insertTags = WordMarkupDocument.Descendants(W.ins).ToArray();
            foreach (var tag in insertTags)
            {
                // The ID is looked up only among this w:ins element's own descendants, so an
                // insertion with no customXml inside it yields an empty ID.
                var paragraphId = WordExtractUtils.GetParagraphIdFromMap3Xml(tag);
                if (Filter.IsParagraphIdInRange(paragraphId))
                {
                    var runElements = tag.Elements().ToArray();
                    // restore original text
                    tag.ReplaceWith(runElements.Select(n => n));
                }
            }
        }

        protected override void HandleDeleteTags()
        {
            var deleteTags = WordMarkupDocument.Descendants(W.del).ToArray();
            foreach (var tag in deleteTags)
            {
                var paragraphId = WordExtractUtils.GetParagraphIdFromMap3Xml(tag);
                if (Filter.IsParagraphIdInRange(paragraphId))
                {
                RemoveDeleteTags(tag);
            }
        }
        }

        protected override void HandleMoveFromTags()
        {
            // Move range markers are dropped across the whole document before any filter check,
            // unlike the w:moveFrom content handled below.
            WordMarkupDocument.Descendants(W.moveFromRangeStart).ToArray().Remove();
            WordMarkupDocument.Descendants(W.moveFromRangeEnd).ToArray().Remove();

            var moveFromNodes = WordMarkupDocument.Descendants(W.moveFrom).ToArray();

            foreach (var node in moveFromNodes)
            {
                var paragraphId = WordExtractUtils.GetParagraphIdFromMap3Xml(node);
                if (Filter.IsParagraphIdInRange(paragraphId))
                {
                RemoveMoveFromTags(node);
            }
        }
        }

        protected override void HandleMoveToTags()
        {
            WordMarkupDocument.Descendants(W.moveToRangeStart).ToArray().Remove();
            WordMarkupDocument.Descendants(W.moveToRangeEnd).ToArray().Remove();

            var moveToNodes = WordMarkupDocument.Descendants(W.moveTo).ToArray();
            foreach (var node in moveToNodes)
            {
                var paragraphId = WordExtractUtils.GetParagraphIdFromMap3Xml(node);
                if (Filter.IsParagraphIdInRange(paragraphId))
                {
                    var runNodes = node.Elements().ToArray();
                    // restore original text
                    node.ReplaceWith(runNodes.Select(n => n));
                }
            }
        }
    }
}
