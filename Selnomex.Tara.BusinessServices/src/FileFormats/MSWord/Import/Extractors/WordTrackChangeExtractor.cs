/*
 * Builds "P"-type DTOs for paragraphs that contain Word track changes (del or ins) and computes
 * the cleaned original text shown alongside comments. The constructor takes a snapshot of the
 * tara:style markup and numbers the bulleted paragraphs. Extract widens each changed paragraph
 * within the filter's range to its non-editable wrapper and takes its original and current texts.
 * It runs each text through the FixText pipeline and stores the result in ExtractedTrackChanges.
 * PopulateOriginalText reuses those results for comments on the same paragraphs and computes and
 * caches text for the rest, so Extract must run first for that reuse to happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using HtmlAgilityPack;
using log4net;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils;
using Selnomex.Tara.ServerJsRunner;
using Selnomex.Tara.Shared;
using static System.Reflection.MethodBase;
using static System.String;
using static Selnomex.Tara.Shared.HtmlUtils;
using static Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils.WordExtractUtils;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors
{
    public class WordTrackChangeExtractor
    {
        private static readonly ILog Log = LogManager.GetLogger(GetCurrentMethod().DeclaringType);
        private WordExtractFilter Filter { get; }
        private HtmlDocument Html1Document { get; }
        private ITinyMceRoundtripRunner TinyMceRoundtripRunner { get; }
        private ToHtml ToHtml { get; }
        private string NbspReplacementEntity { get; }
        /// <summary>
        /// Keyed by paragraph id. Add throws on a repeated id, so calling Extract twice on one
        /// instance throws once any paragraph is in range.
        /// </summary>
        internal Dictionary<string, ImportCommentDto> ExtractedTrackChanges { get; } = new Dictionary<string, ImportCommentDto>();
        /// <summary>
        /// Maps a bulleted paragraph's id to its zero-based position among bulleted paragraphs, as
        /// a string.
        /// </summary>
        private Dictionary<string, string> TaraBulletNumbering { get; }
        private string TaraStylesHtml { get; }

        public WordTrackChangeExtractor(WordExtractFilter filter, HtmlDocument html1Document, ITinyMceRoundtripRunner tinyMceRoundtripRunner, ToHtml toHtml, string nbspReplacementEntity)
        {
            Filter = filter;
            Html1Document = html1Document;
            TinyMceRoundtripRunner = tinyMceRoundtripRunner;
            ToHtml = toHtml;
            NbspReplacementEntity = nbspReplacementEntity;
            // SelectMany flattens each style element's markup into characters and Concat joins
            // them back, giving all tara:style outer HTML in document order. ConvertToXHtml2 later
            // puts this in the head.
            TaraStylesHtml = Concat(Html1Document.DocumentNode.Descendants("tara:style").SelectMany(s => s.OuterHtml));
            TaraBulletNumbering = GetTaraBulletNumbering(Html1Document);
        }

        public IEnumerable<ImportCommentDto> Extract()
        {
            var wordTrackChanges = GetWordTrackChanges(Html1Document);

            foreach (var kvp in wordTrackChanges)
            {
                var id = kvp.Key;
                var htmlNode = kvp.Value;

                htmlNode = IncludeParentTaraNonEditable(htmlNode);

                // Paragraphs without bullets leave the value null, so ConvertToXHtml2 adds no
                // numbering id.
                TaraBulletNumbering.TryGetValue(id, out var bulletedNumbering);

                if (Filter.IsParagraphIdInRange(id))
                {
                    var (originalText, originalTextWithCommentRanges) = GetOriginalTexts(htmlNode.OuterHtml);
                    var paragraphText = GetParagraphText(htmlNode.OuterHtml);

                    // Each of the three texts goes through the whole pipeline, including its own
                    // TinyMCE roundtrip.
                    var convertedOriginalText = FixText(originalText, bulletedNumbering);
                    var convertedOriginalTextWithCommentRanges = FixText(originalTextWithCommentRanges, bulletedNumbering);
                    paragraphText = FixText(paragraphText, bulletedNumbering);

                    var trackChangeComment = CreateComment(id, convertedOriginalText, convertedOriginalTextWithCommentRanges, paragraphText);
                    trackChangeComment.TrackChangesHtmlNodes.Add(htmlNode);

                    ExtractedTrackChanges.Add(kvp.Key, trackChangeComment);
                }
            }

            return ExtractedTrackChanges.Values;
        }

        private static HtmlNode IncludeParentTaraNonEditable(HtmlNode paragraphNode)
        {
            // The nearest taraNonEditable ancestor is searched at any depth, ignoring case.
            var parentNode = paragraphNode.Ancestors()
                .FirstOrDefault(n => n.Name.Equals("taraNonEditable", StringComparison.OrdinalIgnoreCase));

            if (parentNode == null)
            {
                return paragraphNode;
            }

            // When the wrapper is the direct parent and holds exactly one tara:para, the live
            // wrapper node is returned as it is.
            if (paragraphNode.ParentNode.Name
                    .Equals("taraNonEditable", StringComparison.OrdinalIgnoreCase)
                && paragraphNode.ParentNode.ChildNodes
                    .Count(node => node.Name.Equals("tara:para", StringComparison.OrdinalIgnoreCase)) == 1)
            {
                return paragraphNode.ParentNode;
            }

            // Otherwise a detached copy is built: the wrapper is reparsed, emptied, and given only
            // a copy of this paragraph, so sibling paragraphs are left out and Html1Document is
            // not changed.
            var htmlDocument = CreateHtmlDocument();
            htmlDocument.LoadHtml(paragraphNode.OuterHtml);

            var newParent = CreateHtmlDocument();
            newParent.LoadHtml(parentNode.OuterHtml);
            var firstChild = newParent.DocumentNode.FirstChild;
            firstChild.RemoveAllChildren();
            firstChild.AppendChild(htmlDocument.DocumentNode);

            return firstChild;
        }

        private string FixText(string paragraphText, string numberingElement)
        {
            // Step order matters: XElement parsing needs the fragment first, and the later steps
            // work on the roundtripped markup. If the roundtrip fails it returns an empty string,
            // which the remaining steps carry through.
            paragraphText = ConvertToXHtml2(paragraphText, numberingElement);
            paragraphText = TinyMCENbspConversion(paragraphText, NbspReplacementEntity, false);
            paragraphText = NormalizeWhiteSpace(paragraphText);
            paragraphText = GetTinyMceRoundTripText(paragraphText);
            paragraphText = FixParagraphsStructure(paragraphText, NbspReplacementEntity);
            paragraphText = FixSelectOption(paragraphText);

            return paragraphText;
        }

        private string FixSelectOption(string text)
        {
            if (IsNullOrWhiteSpace(text))
                return text;

            // Blank input is returned unchanged.
            return SelectOptionRegex.Replace(text, Empty);
        }

        private static readonly XNamespace TaraNamespace = "solratia:tara";
        /// <summary>
        /// Removes only whitespace lying between two select or option tags, opening or closing. The
        /// lookarounds keep the tags themselves, so "&lt;select&gt; &lt;option&gt;" becomes
        /// "&lt;select&gt;&lt;option&gt;".
        /// </summary>
        static readonly Regex SelectOptionRegex = GenerateRegex(@"(?<=</?(select|option)[^>]*>)\s+(?=</?(select|option)[^>]*>)", true, false, true);

        public void PopulateOriginalText(IEnumerable<ImportCommentDto> comments)
        {
            // The cache lives for one call and is keyed by paragraph id, so several comments on
            // one untracked paragraph run FixText once.
            var cache = new Dictionary<string, (string, string)>();

            foreach (var comment in comments)
            {
                // Paragraphs already handled by Extract reuse its texts without recomputing.
                if (ExtractedTrackChanges.TryGetValue(comment.ParagraphId, out var value))
                {
                    comment.OriginalText = value.OriginalText;
                    comment.OriginalTextWithCommentRanges = value.OriginalTextWithCommentRanges;
                }
                else
                {
                    if (cache.TryGetValue(comment.ParagraphId, out var cachedValue))
                    {
                        comment.OriginalText = cachedValue.Item1;
                        comment.OriginalTextWithCommentRanges = cachedValue.Item2;
                    }
                    else
                    {
                        var (originalText, originalTextWithCommentRanges) = ExtractOriginalTexts(comment);

                        comment.OriginalText = originalText;
                        comment.OriginalTextWithCommentRanges = originalTextWithCommentRanges;

                        cache.Add(comment.ParagraphId, (originalText, originalTextWithCommentRanges));
                    }
                }
            }
        }

        public virtual (string, string) ExtractOriginalTexts(ImportCommentDto comment)
        {
            // If no tara:para has this id, both texts come back empty.
            var htmlNode = GetParagraphByParagraphId(Html1Document, comment.ParagraphId);

            if (htmlNode != null)
            {
                htmlNode = IncludeParentTaraNonEditable(htmlNode);

                TaraBulletNumbering.TryGetValue(comment.ParagraphId, out var bulletedNumbering);
                var (originalText, originalTextWithCommentRanges) = GetOriginalTexts(htmlNode.OuterHtml);

                var convertedOriginalText = FixText(originalText, bulletedNumbering);
                var convertedOriginalTextWithCommentRanges = FixText(originalTextWithCommentRanges, bulletedNumbering);

                return (convertedOriginalText, convertedOriginalTextWithCommentRanges);
            }

            return (string.Empty, string.Empty);
        }

        public virtual string GetTinyMceRoundTripText(string paragraphText)
        {
            var text = "";

            // An exception from the runner is logged together with its input and yields an empty
            // string rather than propagating.
            try
            {
                text = TinyMceRoundtripRunner.Roundtrip(paragraphText);
            }
            catch (Exception ex)
            {
                Log.Error("Input: " + paragraphText + " Error:" + ex);
            }

            return text;
        }

        public HtmlNode GetParagraphByParagraphId(HtmlDocument htmlDocument, string paragraphId)
        {
            return htmlDocument.DocumentNode.Descendants("tara:para")
                .FirstOrDefault(t => t.Attributes["paragraphId"].Value == paragraphId);
        }

        public ImportCommentDto CreateComment(string paragraphId, string originalText, string originalTextWithCommentRanges, string paragraphText)
        {
            var comment = new ImportCommentDto();
            // Type "P" distinguishes track-change entries from "C" comments.
            comment.CommentType = "P";
            comment.ParagraphId = paragraphId;
            comment.OriginalText = originalText;
            comment.OriginalTextWithCommentRanges = originalTextWithCommentRanges;
            comment.ParagraphText = paragraphText;

            return comment;
        }

        public Dictionary<string, HtmlNode> GetWordTrackChanges(HtmlDocument htmlDocument)
        {
            // Matches paragraphs with any del or ins descendant at any depth. ToDictionary throws
            // if two of them share a paragraph id.
            var paras = htmlDocument.DocumentNode.Descendants("tara:Para")
                .Where(s => s.Descendants("del").Any() || s.Descendants("ins").Any());

            return paras.ToDictionary(GetParagraphId);
        }

        public virtual string ConvertToXHtml2(string html, string numberElement)
        {
            // Wraps the fragment in a full document with the tara prefix declared so prefixed
            // elements parse, with the styles in the head and whitespace preserved. Malformed
            // markup makes XElement.Parse throw, and this method does not catch it.
            var para = XElement.Parse("<html xmlns:tara=\"solratia:tara\"><head>" + TaraStylesHtml + "</head><body>" + html + "</body></html>", LoadOptions.PreserveWhitespace);
            var nonEditableParagraphs = new List<XElement>();
            // Elements the conversion leaves in nonEditableParagraphs are tagged with the bullet
            // number, for example "nonEditNumId_2". A result that is not an XElement yields an
            // empty string.
            if (ToHtml.ConvertToXHtml2(para, para, Empty, Empty, Empty, nonEditableParagraphs, false) is XElement xElement)
            {

                if (numberElement != null)
                {
                    foreach (var n in nonEditableParagraphs)
                    {
                        n.Add(new XAttribute("id", "nonEditNumId_" + numberElement));
                    }
                }
                // Returns the child nodes of every tara:paraContent, concatenated without
                // formatting, so the paraContent wrapper itself is dropped.
                return Concat(xElement.Descendants(TaraNamespace + "paraContent").Nodes().Select(n => n.ToString(SaveOptions
                    .DisableFormatting)));
            }
            return string.Empty;
        }

        public Dictionary<string, string> GetTaraBulletNumbering(HtmlDocument htmlDocument)
        {
            var paras = htmlDocument.DocumentNode.Descendants("tara:Para")
                .Where(s => s.Descendants("taraBullet").Any()).ToArray();

            var bulletNumbers = new Dictionary<string, string>();

            // Numbers follow document order starting at zero, so the third bulleted paragraph gets
            // "2". A repeated paragraph id makes Add throw.
            int number = 0;
            foreach (var para in paras)
            {
                var paragraphId = GetParagraphId(para);
                bulletNumbers.Add(paragraphId, number.ToString());
                number++;
            }
            return bulletNumbers;
        }
    }
}
