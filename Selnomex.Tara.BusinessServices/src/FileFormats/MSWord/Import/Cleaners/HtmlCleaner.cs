/*
 * Repairs and strips markup in the HTML produced during Word import, using HtmlAgilityPack.
 * FixCommentRangesOutsideParagraph moves stray commentstart and commentend markers into the
 * nearest tara:paraContent element, with help from FindNearestParaContent and IsInParaContent.
 * RevertSelfClosingTags rewrites serialized text line by line. The remaining methods remove the
 * HTML nodes recorded on ImportCommentDto objects for native comments and tracked changes,
 * changing the document in place.
 */
using HtmlAgilityPack;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils;
using Selnomex.Tara.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Cleaners
{
    public class HtmlCleaner
    {
        public void FixCommentRangesOutsideParagraph(HtmlDocument html1Document)
        {
            // ToArray takes a snapshot because markers are moved while the loop runs. A start
            // marker searches forward first and goes to the front of the first paraContent found.
            // If none is found, it is removed and not reinserted.
            foreach (var commentStartTag in html1Document.DocumentNode.Descendants("commentstart").ToArray())
            {
                if (!IsInParaContent(commentStartTag, out var prevParaContent))
                {
                    prevParaContent = FindNearestParaContent(
                        commentStartTag,
                        (n => n.NextSibling, node => node.Descendants("tara:paraContent").FirstOrDefault()),
                        (n => n.PreviousSibling, node => node.Descendants("tara:paraContent").LastOrDefault())
                        );
                    commentStartTag.Remove();
                    prevParaContent?.PrependChild(commentStartTag);
                }
            }
            // End markers search backward first and are appended at the end of the last
            // paraContent found, mirroring the start markers.
            foreach (var commentEndTag in html1Document.DocumentNode.Descendants("commentend").ToArray())
            {
                if (!IsInParaContent(commentEndTag, out var prevParaContent))
                {
                    prevParaContent = FindNearestParaContent(
                        commentEndTag,
                        (n => n.PreviousSibling, node => node.Descendants("tara:paraContent").LastOrDefault()),
                        (n => n.NextSibling, node => node.Descendants("tara:paraContent").FirstOrDefault())
                        );
                    commentEndTag.Remove();
                    prevParaContent?.AppendChild(commentEndTag);
                }
            }
        }
        private bool IsInParaContent(HtmlNode node, out HtmlNode paraContent)
        {
            // OriginalName keeps the casing written in the markup, unlike Name, which
            // HtmlAgilityPack lowercases by default, so this is an exact, case-sensitive match.
            paraContent = node.AncestorsAndSelf().FirstOrDefault(s => s.OriginalName == "tara:paraContent");
            return paraContent != null;
        }
        private HtmlNode FindNearestParaContent(
           HtmlNode originalNode,
           params (
                Func<HtmlNode, HtmlNode> navigate,
                Func<HtmlNode, HtmlNode> getContent
                )[] navigations
            )
        {
            // Each navigation pair is tried in order, and all siblings in one direction are walked
            // before the next pair is tried. For each sibling, getContent looks inside it first.
            // Then the sibling itself is checked, and as called here only the sibling can match,
            // since its ancestors are the original node's, which hold no paraContent. The search
            // never leaves the original node's level; null means no sibling held one.
            foreach (var (navigate, getContent) in navigations)
            {
                var otherNeighbour = originalNode;
                do
                {
                    otherNeighbour = navigate(otherNeighbour);
                    if (otherNeighbour != null)
                    {
                        var paraContent = getContent(otherNeighbour);
                        if (paraContent != null) { return paraContent; }
                        if (IsInParaContent(otherNeighbour, out paraContent))
                        {
                            return paraContent;
                        }
                    }
                }
                while (otherNeighbour != null);
            }
            return null;
        }
        public void RevertSelfClosingTags(Func<TextReader> createReader, Func<TextWriter> createWriter)
        {
            // All lines are read and the reader is disposed before the writer is created, so both
            // delegates may open the same file.
            var lines = new List<string>();
            using (TextReader reader = createReader())
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }

            using (TextWriter writer = createWriter())
            {
                foreach (var line in lines)
                {
                    // Turns an element into a self-closing one when its closing tag directly
                    // follows a '>': <tara:text id="5"></tara:text> becomes <tara:text id="5" />.
                    // Line endings are rewritten by the writer's WriteLine.
                    var replacedLine = line.Replace("></tara:header>", " />")
                        .Replace("></tara:sectionBreak>", " />")
                        .Replace("></tara:text>", " />");
                    writer.WriteLine(replacedLine);
                }
            }
        }
        public void CleanNativeComments(params ImportCommentDto[] comments)
        {
            foreach (var htmlNode in comments
                .SelectMany(cmt => cmt.SelfAndReplies)
                .SelectMany(cmt => cmt.CommentsHtmlNodes))
                {
                // HtmlAgilityPack's SelectNodes returns null, not an empty collection, when
                // nothing matches. Removing an enclosing reference span also takes the node with
                // it, and the node is then removed from whatever parent remains.
                var ancestorSpans = htmlNode.SelectNodes("ancestor::span[contains(@class,'CommentReference-H')]");
                if (ancestorSpans != null)
                {
                    ancestorSpans.ToArray().ForEach(n => n.Remove());
                }
                htmlNode.Remove();
            }
        }

        public void CleanPartialSelections(HtmlDocument html1Document)
        {
            WordExtractUtils.RemoveCommentRangeNodes(html1Document.DocumentNode);
        }

        public void CleanNativeTrackChanges(params ImportCommentDto[] comments)
        {
            foreach (var htmlNode in comments
                .SelectMany(cmt => cmt.TrackChangesHtmlNodes))
            {
                // Inserted elements are dropped with their content. Each del is removed with
                // keepGrandChildren set, so its content stays in place, leaving the text as it was
                // before the tracked changes.
                htmlNode.Descendants("ins").ToArray().ForEach(n => n.Remove());
                htmlNode.Descendants("del").ToArray().ForEach(n => n.ParentNode.RemoveChild(n, true));
            }
        }
    }
}
