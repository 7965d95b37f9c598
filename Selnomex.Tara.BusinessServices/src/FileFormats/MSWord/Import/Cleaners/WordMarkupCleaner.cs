/*
 * Removes comments and tracked-change markup from a WordprocessingML XDocument, using the W, W15,
 * W16cid and M names from OpenXmlPowerTools. RemoveAll runs the steps in a fixed order: comments,
 * insertions, deletions, moves, custom XML range markers, and then pruning of math elements left
 * without text. Most per-element work is limited to paragraphs whose id, read by
 * WordExtractUtils.GetParagraphIdFromCustomXml, passes the WordExtractFilter, while move and
 * custom XML range markers are removed everywhere. Deleted and moved-from runs are kept, while
 * inserted and moved-to content shrinks to its footnote and endnote reference runs, except
 * insertions inside math, which are unwrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Cleaners
{
    public class WordMarkupCleaner
    {

        /// <summary>
        /// Decides, by paragraph id, which comments and tracked changes the steps below touch.
        /// </summary>
        protected Extractors.WordExtractFilter Filter { get; }
        protected XDocument WordMarkupDocument { get; }

        public WordMarkupCleaner(Extractors.WordExtractFilter filter, XDocument wordMarkupDocument)
        {
            Filter = filter;
            WordMarkupDocument = wordMarkupDocument;
        }
        public virtual void RemoveAll()
        {
            RemoveComments();
            HandleInsertTags();
            HandleDeleteTags();
            HandleMoveFromTags();
            HandleMoveToTags();
            HandleCustomXmlTags();
            // The two math passes must run in this order: removing an m:oMath with no m:t can
            // leave its m:oMathPara without any m:oMath, which the second pass then removes.
            RemoveParentIfNoChildTags(M.oMath, M.t);
            RemoveParentIfNoChildTags(M.oMathPara, M.oMath);
        }
        private string GetAttributeValue(XAttribute attribute) => attribute?.Value;

        private Dictionary<string, XElement[]> GetDictionaryOfNodes(XName nodeName, XName idAttribute)
        {
            // Maps each id value to all elements carrying it, leaving out elements whose id
            // attribute is missing or blank. Duplicates share a key: two w:commentRangeStart
            // elements with w:id="3" give "3" → [first, second].
            return WordMarkupDocument.Descendants(nodeName)
                .Select(w => (id: GetAttributeValue(w.Attribute(idAttribute)), node: w))
                .Where(p => !string.IsNullOrWhiteSpace(p.id))
                .GroupBy(p => p.id, p => p.node)
                .ToDictionary(g => g.Key, g => g.ToArray());
        }
        protected virtual void RemoveComments()
        {
            // The lookups are built once before the loop, so each comment's markers are found by
            // id without rescanning the document.
            var wrNodeDictionary = GetDictionaryOfNodes(W.commentRangeEnd, W.id);
            var wssrNodeDictionary = GetDictionaryOfNodes(W.commentRangeStart, W.id);
            var crNodeDictionary = GetDictionaryOfNodes(W.commentReference, W.id);
            var commentEx = GetDictionaryOfNodes(
                W15.commentEx,
                W15.paraId
                );
            var commentId = GetDictionaryOfNodes(
                W16cid.commentId,
                W16cid.paraId
                );

            // ToArray snapshots the comments because matching ones are removed during the loop.
            foreach (var commentNode in WordMarkupDocument.Descendants(W.comment).ToArray())
            {
                var commentRangeId = commentNode.Attribute(W.id)?.Value;
                var (paraId, durableId) = Utils.WordExtractUtils.GetParagraphIdFromCustomXml(commentNode);
                // Only comments whose paragraph id passes the filter are removed. Each is removed
                // together with the range start, range end and reference carrying the same w:id,
                // and markers are looked up only when the comment has a w:id.
                if (Filter.IsParagraphIdInRange(paraId))
                {
                    commentNode.Remove();

                    if (commentRangeId != null)
                    {
                        if (wrNodeDictionary.TryGetValue(commentRangeId, out var wrNodes))
                        {
                            wrNodes.Remove();
                        }
                        if (wssrNodeDictionary.TryGetValue(commentRangeId, out var wssrNodes))
                        {
                            wssrNodes.Remove();
                        }
                        if (crNodeDictionary.TryGetValue(commentRangeId, out var crNodes))
                        {
                            crNodes.Remove();
                        }
                        // The commentEx and commentId lookups are keyed by their paraId attribute
                        // and matched against the durable id returned for the comment, not against
                        // w:id.
                        if (commentEx.TryGetValue(durableId, out var commentExNodes))
                        {
                            commentExNodes.Remove();
                        }
                        if (commentId.TryGetValue(durableId, out var commentIdNodes))
                        {
                            commentIdNodes.Remove();
                        }
                    }
                }
            }
        }

        protected virtual void HandleDeleteTags()
        {
            foreach (var deleteNode in WordMarkupDocument.Descendants(W.del).ToArray())
            {
                // Only deletions inside a w:p are considered, and the filter is applied to that
                // paragraph's id. Deletions outside any paragraph stay.
                var ancestorPara = deleteNode.Ancestors(W.p).FirstOrDefault();
                if (ancestorPara != null)
                {
                    var (paraId, durableId) = Utils.WordExtractUtils.GetParagraphIdFromCustomXml(ancestorPara);
                    if (Filter.IsParagraphIdInRange(paraId))
                    {
                        RemoveDeleteTags(deleteNode);
                    }
                }
            }
        }

        public void RemoveDeleteTags(XElement deleteNode)
        {
            // Descendants collects w:r elements at any depth, and only these runs replace the del,
            // so its other children are dropped. Renaming w:delText to w:t and w:delInstrText to
            // w:instrText makes the kept text read as ordinary text and field code.
            var runNodes = deleteNode.Descendants(W.r).ToArray();
            if (runNodes.Any())
            {
                foreach (var wDelTextNode in runNodes.SelectMany(runNode => runNode.Descendants(W.delText)))
                {
                    wDelTextNode.Name = W.t;
                }
                foreach (var wDelTextNode in runNodes.SelectMany(runNode => runNode.Descendants(W.delInstrText)))
                {
                    wDelTextNode.Name = W.instrText;
                }
                deleteNode.ReplaceWith(runNodes.Select(n => n));
            }
            else
            {
                // With no w:r, a deletion inside m:oMath is removed whole, while a run-less
                // deletion elsewhere is left in place.
                if (deleteNode.Ancestors(M.oMath).FirstOrDefault() != null)
                {
                    deleteNode.Remove();
                }
            }
        }

        public void RemoveInsertTags(XElement insertNode)
        {
            // Inside m:oMath the insertion is unwrapped and its direct child elements stay.
            // Elsewhere it is replaced only by the runs holding footnote or endnote references,
            // and the rest of the inserted content goes.
            if (insertNode.Ancestors(M.oMath).FirstOrDefault() != null)
            {
                var childNodes = insertNode.Elements().ToArray();
                insertNode.ReplaceWith(childNodes.Select(n => n));
            }
            else
            {
                insertNode.ReplaceWith(
                    GetSpecialElementsToKeep(insertNode)
                        .Select(n => n)
                    );
            }
        }

        public void RemoveParentIfNoChildTags(XName parent, XName child)
        {
            // Each parent with no child-named element anywhere below it is removed. For (M.oMath,
            // M.t), an m:oMath containing no m:t is removed.
            var omaths = WordMarkupDocument.Descendants(parent).ToArray();
            foreach (var omath in omaths)
            {
                var ts = omath.Descendants(child).ToArray();
                if (!ts.Any())
                {
                    omath.Remove();
                }
            }
        }

        public void RemoveMoveFromTags(XElement moveFromNode)
        {
            // Moved-from text stays, because the moveFrom wrapper is replaced by every w:r under
            // it.
            var runNodes = moveFromNode.Descendants(W.r).ToArray();
            moveFromNode.ReplaceWith(runNodes.Select(n => n));
        }

        public void RemoveMoveToTags(XElement moveToNode)
        {
            // Moved-to content is dropped except for its footnote and endnote reference runs.
            moveToNode.ReplaceWith(
                GetSpecialElementsToKeep(moveToNode)
                    .Select(n => n)
                );
        }

        protected virtual void HandleInsertTags()
        {
            foreach (var insertNode in WordMarkupDocument.Descendants(W.ins).ToArray())
            {
                var ancestorPara = insertNode.Ancestors(W.p).FirstOrDefault();
                if (ancestorPara != null)
                {
                    var (paraId, durableId) = Utils.WordExtractUtils.GetParagraphIdFromCustomXml(ancestorPara);
                    if (Filter.IsParagraphIdInRange(paraId))
                    {
                        RemoveInsertTags(insertNode);
                    }
                }
            }
        }
        protected virtual void HandleMoveFromTags()
        {
            // Move range markers are removed from the whole document regardless of the filter.
            // Only the moveFrom wrappers themselves are filtered by paragraph.
            WordMarkupDocument.Descendants(W.moveFromRangeStart).ToArray().Remove();
            WordMarkupDocument.Descendants(W.moveFromRangeEnd).ToArray().Remove();
            foreach (var moveFromNode in WordMarkupDocument.Descendants(W.moveFrom).ToArray())
            {
                var ancestorPara = moveFromNode.Ancestors(W.p).FirstOrDefault();
                if (ancestorPara != null)
                {
                    var (paraId, durableId) = Utils.WordExtractUtils.GetParagraphIdFromCustomXml(ancestorPara);
                    if (Filter.IsParagraphIdInRange(paraId))
                    {
                        RemoveMoveFromTags(moveFromNode);
                    }
                }
            }
        }

        protected virtual void HandleMoveToTags()
        {
            // As with moveFrom, range markers go everywhere, while wrappers are handled only in
            // paragraphs that pass the filter.
            WordMarkupDocument.Descendants(W.moveToRangeStart).ToArray().Remove();
            WordMarkupDocument.Descendants(W.moveToRangeEnd).ToArray().Remove();
            foreach (var moveToNode in WordMarkupDocument.Descendants(W.moveTo).ToArray())
            {
                var ancestorPara = moveToNode.Ancestors(W.p).FirstOrDefault();
                if (ancestorPara != null)
                {
                    var (paraId, durableId) = Utils.WordExtractUtils.GetParagraphIdFromCustomXml(ancestorPara);
                    if (Filter.IsParagraphIdInRange(paraId))
                    {
                        RemoveMoveToTags(moveToNode);
                    }
                }
            }
        }


        protected void HandleCustomXmlTags()
        {
            // These custom XML range markers are removed everywhere, without consulting the
            // filter.
            RemoveDescendants(
                W.customXmlDelRangeStart,
                W.customXmlDelRangeEnd,
                W.customXmlInsRangeStart,
                W.customXmlInsRangeEnd
                );
        }

        private IEnumerable<XElement> GetSpecialElementsToKeep(XElement paraNode)
        {
            var specialRunNodes = new List<XElement>();
            // For each reference, the nearest enclosing w:r is kept, and a reference with no
            // enclosing run contributes null, which XContainer content ignores. Distinct keeps a
            // run with several references only once. Runs come out grouped by reference kind, not
            // in document order.
            specialRunNodes.AddRange(paraNode.Descendants(W.endnoteReference).Select(n => n.Ancestors(W.r).FirstOrDefault()));
            specialRunNodes.AddRange(paraNode.Descendants(W.endnoteRef).Select(n => n.Ancestors(W.r).FirstOrDefault()));
            specialRunNodes.AddRange(paraNode.Descendants(W.footnoteReference).Select(n => n.Ancestors(W.r).FirstOrDefault()));
            specialRunNodes.AddRange(paraNode.Descendants(W.footnoteRef).Select(n => n.Ancestors(W.r).FirstOrDefault()));
            return specialRunNodes.Distinct();
        }

        protected void RemoveDescendants(params XName[] xNames)
        {
            // Each matching element is removed with its whole subtree, and ToArray gathers the
            // matches before any removal.
            WordMarkupDocument.Descendants()
                .Where(element => xNames.Contains(element.Name))
            .ToArray()
            .Remove();
        }
    }


}
