/*
 * Helpers that turn Word paragraph content into text, working on two forms. The first is HTML-like
 * paragraph strings parsed with HtmlAgilityPack, carrying ins/del revision tags and
 * commentstart/commentend markers. The string helpers parse a fresh document, resolve revisions
 * one way or the other, strip or keep markers, and re-serialise via OuterHtml. The second is
 * WordprocessingML XElements, where customXml attrs carry paragraph IDs and flags. For those, the
 * helpers read the first matching attr below a node and fall back to empty or false.
 */
using HtmlAgilityPack;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils
{
    public static class WordExtractUtils
    {
        /// <summary>
        /// HtmlNode.ElementsFlags is a process-wide static table, so this changes how every later
        /// HtmlAgilityPack parse treats a elements.
        /// </summary>
        static WordExtractUtils()
        {
            // can't wrap other elements
            HtmlNode.ElementsFlags["a"] = HtmlElementFlag.Closed;
        }

        public static HtmlDocument CreateHtmlDocument()
        {
            return new HtmlDocument
            {
                OptionWriteEmptyNodes = true,
                OptionOutputOriginalCase = true
            };
        }

        public static string GetParagraphId(HtmlNode paragraphNode)
        {
            return paragraphNode.GetAttributeValue("paragraphId", string.Empty);
        }

        /// <summary>
        /// Get paragraph text including Original Text
        /// </summary>
        /// <param name="paragraph"></param>
        /// <returns></returns>
        public static (string, string) GetOriginalTexts(string paragraph)
        {
            // Yields the pre-revision text: inserted content is dropped and deleted content is
            // unwrapped. For example, a<ins>b</ins><del>c</del> gives ac in both tuple items. The
            // first item has no comment markers and the second keeps them.
            var doc = CreateHtmlDocument();
            doc.LoadHtml(paragraph);

            var insertTags = doc.DocumentNode.Descendants("ins").ToArray();
            Array.ForEach(insertTags, node =>
            {
                MoveCommentRangeNodes(node);
                node.Remove();
            });
            var deleteTags = doc.DocumentNode.Descendants("del").ToArray();
            foreach (var tag in deleteTags)
            {
                tag.ParentNode.RemoveChild(tag, true);
            }
            // This is captured before markers are stripped, so only the second item keeps
            // commentstart/commentend tags.
            var originalText = doc.DocumentNode.OuterHtml;
            RemoveCommentRangeNodes(doc.DocumentNode);
            var text = doc.DocumentNode.OuterHtml;
            return (text, originalText);
        }

        /// <summary>
        /// Starts go just before the insertion and ends just after it, so a range that began or
        /// ended inside removed inserted text still brackets the surrounding original text.
        /// </summary>
        private static void MoveCommentRangeNodes(HtmlNode node)
        {
            node.Descendants("commentstart").ToArray().ForEach(s =>
            {
                s.Remove();
                node.ParentNode.InsertBefore(s, node);
            });
            node.Descendants("commentend").ToArray().ForEach(s =>
            {
                s.Remove();
                node.ParentNode.InsertAfter(s, node);
            });
        }

        /// <summary>
        /// The converse of GetOriginalTexts: deletions are removed, insertions are unwrapped and
        /// all markers are dropped, giving post-revision text.
        /// </summary>
        public static string GetParagraphText(string paragraph)
        {
            var doc = CreateHtmlDocument();
            doc.LoadHtml(paragraph);
            var deleteTags = doc.DocumentNode.Descendants("del").ToArray();
            Array.ForEach(deleteTags, f => f.Remove());
            var insertTags = doc.DocumentNode.Descendants("ins").ToArray();
            foreach (var tag in insertTags)
            {
                tag.ParentNode.RemoveChild(tag, true);
            }
            RemoveCommentRangeNodes(doc.DocumentNode);
            return doc.DocumentNode.OuterHtml;
        }

        public static void RemoveCommentRangeNodes(HtmlNode node)
        {
            var commentStarts = node.Descendants("commentstart").ToArray();
            Array.ForEach(commentStarts, c => c.Remove());
            var commentEnds = node.Descendants("commentend").ToArray();
            Array.ForEach(commentEnds, f => f.Remove());
        }

        public static string GetInnerTexts(params HtmlNode[] paragraphNodes)
        {
            var strBuilder = new StringBuilder();
            foreach (var paragraphNode in paragraphNodes)
            {
                // A separator is added only once output exists. Paragraphs a, empty, b give a, two
                // newlines, b, while empty, b gives just b.
                if (strBuilder.Length > 0)
                {
                    strBuilder.AppendLine();
                }
                var textNodes = paragraphNode.Descendants("tara:text").ToArray();
                foreach (var node in textNodes)
                {
                    var innerText = System.Web.HttpUtility.HtmlDecode(node.InnerText);
                    strBuilder.Append(innerText);
                }

            }
            return strBuilder.ToString();
        }

        public static (string, string) GetParagraphIdFromCustomXml(XElement node)
        {
            // Item two is the w14:paraId of the first w:p below the node, and item one is the
            // paragraphId customXml attr. Each becomes empty when absent.
            string nodeId = node.Descendants(W.p).FirstOrDefault()?.Attribute(W14.paraId)?.Value;
            var paragraphId = node.Descendants(W.customXml)
                .Elements(W.customXmlPr)
                .Elements(W.attr)
                .FirstOrDefault(x => x.Attribute(W.name)?.Value == "paragraphId")?.Attribute(W.val)?.Value;
            return (paragraphId ?? string.Empty, nodeId ?? string.Empty);
        }

        public static bool CheckIsNewParagraphFromCustomXml(XElement node)
        {
            var nodeId = node.Descendants(W.customXml)
              .Elements(W.customXmlPr)
              .Elements(W.attr)
              .FirstOrDefault(x => x.Attribute(W.name)?.Value == "isNewParagraph")?.Attribute(W.val)?.Value.Equals("true", StringComparison.OrdinalIgnoreCase);
            return nodeId == true; // because nodeId can be the null value.
        }

        public static string GetParagraphIdFromMap3Xml(XElement node)
        {
            // Name matching is ordinal, so this looks for paragraphID while
            // GetParagraphIdFromCustomXml looks for paragraphId. Only descendants are searched,
            // never the node itself.
            var paragraphId = node.Descendants(W.customXml)
                .Elements(W.customXmlPr)
                .Elements(W.attr)
                .FirstOrDefault(x => x.Attribute(W.name)?.Value == "paragraphID")?.Attribute(W.val)?.Value;
            return paragraphId ?? string.Empty;
        }
    }
}
