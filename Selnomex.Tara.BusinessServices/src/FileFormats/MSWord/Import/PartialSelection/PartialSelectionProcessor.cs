/*
 * Converts comment anchors embedded in a paragraph's markup into character offsets within its
 * plain text. Comments are grouped by paragraph, and the first comment's marked-up text is
 * normalised: numeric entities shrink to one placeholder character and line breaks vanish. A regex
 * replace over every tag then runs only for its callback. The callback records where each
 * commentstart and commentend tag falls once earlier tags are discounted, using IndexOffset and
 * two dictionaries that Reset clears per paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.PartialSelection
{
    public class PartialSelectionProcessor : IPartialSelectionProcessor
    {
        private static readonly Regex SpecialCharRegex = HtmlUtils.GenerateRegex("&\\#[^;]+;", true, false, true);
        private static readonly Regex NewLineRegex = HtmlUtils.GenerateRegex(@"\r\n?|\n", true, false, true);

        /// <summary>
        /// Matches opening, closing and self-closing tags alike, and every match adds to
        /// IndexOffset, not only comment markers.
        /// </summary>
        private static readonly Regex ProcessTagRegex = HtmlUtils.GenerateRegex("<[/\\s]*(?<tag>[^\\s>]+)[^>]*[/\\s]*>", true, false, true);
        private static readonly Regex ExtractIdRegex = HtmlUtils.GenerateMatchAttributeRegex("data-nativeCommentId");
        public void ExtractPartialSelection(params ImportCommentDto[] comments)
        {
            var paragraphs = comments.GroupBy(c => c.ParagraphId).ToArray();
            foreach (var paragraph in paragraphs)
            {
                var paragraphText = paragraph.First().OriginalTextWithCommentRanges;
                if (paragraphText == null)
                {
                    continue;
                }
                // Offsets and anchor maps are instance state cleared per paragraph, so calls on
                // one instance must not overlap.
                Reset();
                // replace special chars with placeholder
                paragraphText = ReplaceSpecialCharWithPlaceholder(paragraphText);
                // replace new line with empty string
                paragraphText = ReplaceNewLineChar(paragraphText);
                // calculating position
                ProcessTagRegex.Replace(paragraphText, ProcessAnyTag);

                foreach (var comment in paragraph)
                {
                    int start;
                    if (!CommentStarts.TryGetValue(comment.WordCommentId, out start))
                    {
                        continue;
                    }
                    CommentEnds.TryGetValue(comment.WordCommentId, out var end);

                    // A comment whose start is 0 and whose end is missing or 0 gets no location,
                    // because TryGetValue leaves end at 0 when no end tag was seen.
                    if (start <= 0 && end <= 0)
                    {
                        continue;
                    }
                    
                    if (end <= 0)
                    {
                        // Length minus IndexOffset is the length of the tag-free text, so an
                        // unterminated range runs to the paragraph's end. For example, 10 text
                        // characters plus 30 of tags gives end 10.
                        end = paragraphText.Length - IndexOffset;
                    }
                    
                    var length = end - start;
                    comment.Location = Selnomex.Tara.Common.Utils.CreateLocationFromPartialSelection(true, start, length);
                }
            }
        }

        private string ReplaceSpecialCharWithPlaceholder(string text)
        {
            // " " encode 1 char to any chars
            return SpecialCharRegex.Replace(text, "_");
        }

        // \r\n or \n or \r - LineBreaker in asposePdf
        // we need to handle when selection go through them
        private string ReplaceNewLineChar(string text)
        {
            return NewLineRegex.Replace(text, string.Empty);
        }

        private int IndexOffset { get; set; }

        private IDictionary<string, int> CommentStarts { get; } = new Dictionary<string, int>();
        private IDictionary<string, int> CommentEnds { get; } = new Dictionary<string, int>();

        private void Reset()
        {
            IndexOffset = 0;
            CommentStarts.Clear();
            CommentEnds.Clear();
        }

        private string ProcessAnyTag(Match match)
        {
            var tag = match.Groups["tag"].Value;
            if (string.Equals(tag, "commentstart", StringComparison.InvariantCultureIgnoreCase))
            {
                var commentId = GetId(match.Value);
                // For example, in ab<commentStart …/>cd<commentEnd …/>e the start tag at index 2,
                // with no earlier tags, maps to 2. IndexOffset then grows by that tag's length L,
                // so the end tag at 4+L maps to 4, covering cd.
                var index = match.Index - IndexOffset;
                AddIfNotExist(CommentStarts, commentId, index);
            }
            else if (string.Equals(tag, "commentend", StringComparison.InvariantCultureIgnoreCase))
            {
                var commentId = GetId(match.Value);
                var index = match.Index - IndexOffset;
                AddIfNotExist(CommentEnds, commentId, index);
            }

            IndexOffset += match.Length;
            return string.Empty;
        }

        private string GetId(string text)
        {
            var attrValue = ExtractIdRegex.Match(text);
            if (attrValue.Success)
            {
                return attrValue.Groups["attrValue"].Value;
            }

            return string.Empty;
        }

        private void AddIfNotExist(IDictionary<string, int> dictionary, string id, int index)
        {
            // The first tag seen for an ID wins. Markers without a readable data-nativeCommentId
            // are ignored, because GetId returns an empty string for them.
            if (!string.IsNullOrWhiteSpace(id) && !dictionary.ContainsKey(id))
            {
                dictionary.Add(id, index);
            }
        }
    }
}
