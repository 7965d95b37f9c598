/*
 * Turns Word's native comments, as exported into the HTML document, into ImportCommentDto objects
 * grouped by paragraph id. Extract first indexes the commentstart elements and the msocomanchor
 * anchors by their data-nativecommentid, then has ExtractNativeComments build one DTO per
 * msocomtxt div, taking the author/date prefix and the ids from the div's msocomoff anchor. For
 * each comment whose anchor is present, it makes sure a commentstart node exists, inserting one
 * into the shared document if needed. It then reads the paragraph id from the enclosing
 * tara:paraContent and hands the comment to AddExtractedComment, which applies the filter and
 * nests replies under their parents. Replies can only be nested if NativeComments was filled
 * beforehand, which ExtractNativeComments does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using HtmlAgilityPack;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils;
using Selnomex.Tara.BSInterface;
using static System.String;
using static Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Utils.WordExtractUtils;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors
{
    public class WordCommentExtractor
    {
        private WordExtractFilter Filter { get; }
        private HtmlDocument Html1Document { get; }
        private ServerInfo.Methods ServerInfo { get; }
        private LoginContext LoginContext { get; }
        private string CultureName { get; }
        /// <summary>
        /// Maps a paragraph id to its top-level comments. Replies are not listed here; they hang
        /// off their parent's Replies.
        /// </summary>
        internal Dictionary<string, List<ImportCommentDto>> ExtractedComments { get; } = new Dictionary<string, List<ImportCommentDto>>();
        /// <summary>
        /// Maps each Word comment id to every DTO parsed by ExtractNativeComments, whether or not
        /// it is later placed, and serves as the parent lookup for replies.
        /// </summary>
        internal Dictionary<string, ImportCommentDto> NativeComments { get; } = new Dictionary<string, ImportCommentDto>();

        public WordCommentExtractor(WordExtractFilter filter, HtmlDocument html1Document, ServerInfo.Methods serverInfo, LoginContext loginContext, string cultureName)
        {
            Filter = filter;
            Html1Document = html1Document;
            ServerInfo = serverInfo;
            LoginContext = loginContext;
            CultureName = cultureName;
        }

        public Dictionary<string, List<ImportCommentDto>> Extract()
        {
            // The start and anchor maps are built with ToDictionary, so two elements with the same
            // data-nativecommentid make it throw ArgumentException.
            var commentStarts = GetCommentStarts(Html1Document);

            var commentReferences = GetCommentReferences(Html1Document);

            var nativeComments = ExtractNativeComments(Html1Document);

            foreach (var kvp in nativeComments)
            {
                var nativeCommentId = kvp.Key;
                var nativeComment = kvp.Value;

                // A comment with no msocomanchor anchor in the document is never placed in
                // ExtractedComments.
                if (commentReferences.TryGetValue(nativeCommentId, out var reference))
                {
                    if (!commentStarts.ContainsKey(nativeCommentId))
                    {
                        // The new start node reuses the anchor's id attribute and sits directly
                        // before the anchor, so it has the same ancestors and resolves to the same
                        // paragraph.
                        var newStartNode = CreateCommentStartNode(reference.Id, nativeCommentId);
                        reference.ParentNode.InsertBefore(newStartNode, reference);

                        // Registering the created node keeps the map consistent with the document
                        // that has just been changed.
                        commentStarts.Add(nativeCommentId, newStartNode);
                    }

                    var commentStart = commentStarts[nativeCommentId];
                    var para = GetTaraParaContent(commentStart);

                    nativeComment.ParagraphId = GetParagraphId(para);

                    // The DTO now holds both the comment body div, added at creation, and its
                    // anchor in the text.
                    nativeComment.CommentsHtmlNodes.Add(reference);

                    // NativeComments is complete before this loop starts, so a reply finds its
                    // parent no matter which of the two comes first.
                    AddExtractedComment(nativeComment.ParagraphId, nativeComment);
                }
            }

            return ExtractedComments;
        }

        public void AddExtractedComment(string paragraphId, ImportCommentDto comment)
        {
            // Comments in paragraphs the filter rejects are dropped without error.
            if (Filter.IsParagraphIdInRange(paragraphId))
            {
                // The paragraph key is created even when the comment ends up as a reply, so a
                // paragraph can map to an empty list.
                if (!ExtractedComments.ContainsKey(paragraphId))
                    ExtractedComments.Add(paragraphId, new List<ImportCommentDto>());

                // If the parent id names a parsed comment, this comment becomes a reply. Otherwise
                // it goes to the front of the list, so comments processed as A, B, C end up listed
                // C, B, A.
                if (NativeComments.TryGetValue(comment.WordParentCommentId, out var parent))
                    parent.Replies.Add(comment);
                else
                    ExtractedComments[paragraphId].Insert(0, comment);
            }
        }

        public ImportCommentDto CreateComment(string paragraphId, string commentText, string originalText, (string, string) commentIds)
        {
            // Type "C" marks a Word comment; the track-change extractor uses "P". The tuple is
            // (own id, parent id).
            var comment = new ImportCommentDto
            {
                CommentType = "C",
                ParagraphId = paragraphId,
                CommentText = commentText,
                OriginalText = originalText,
                WordCommentId = commentIds.Item1,
                WordParentCommentId = commentIds.Item2,
            };

            return comment;
        }

        private HtmlNode CreateCommentStartNode(string id, string nativeCommentId)
        {
            return HtmlNode.CreateNode($"<commentstart id=\"{id}\" data-nativeCommentId=\"{nativeCommentId}\">");
        }

        public Dictionary<string, HtmlNode> GetCommentStarts(HtmlDocument htmlDocument)
        {
            // Distinct removes repeated node references, not repeated ids.
            var commentStartSpans = htmlDocument.DocumentNode.Descendants("commentstart").Distinct().ToArray();

            return commentStartSpans.ToDictionary(GetNativeCommentId);
        }

        public Dictionary<string, HtmlNode> GetCommentReferences(HtmlDocument htmlDocument)
        {
            // The class must equal "msocomanchor" exactly; an anchor with extra classes is not
            // matched.
            var commentReferences = htmlDocument.DocumentNode.Descendants("a")
                .Where(s => s.Attributes["class"]?.Value == "msocomanchor")
                .ToArray();

            return commentReferences.ToDictionary(GetNativeCommentId);
        }

        public Dictionary<string, ImportCommentDto> ExtractNativeComments(HtmlDocument htmlDocument)
        {
            var divComments = htmlDocument.DocumentNode.Descendants("div")
                .Where(a => a.GetAttributeValue("class", string.Empty) == "msocomtxt").ToArray();

            var nativeComments = new Dictionary<string, ImportCommentDto>();
            // The format string is resolved once per extraction rather than once per comment.
            var messageFormat = GetMessageFormat();
            foreach (var comment in divComments)
            {
                var paras = comment.Descendants("p").ToArray();
                var commentText = GetInnerTexts(paras);
                var commentIds = GetNativeCommentIds(comment);
                var originalText = string.Empty;
                // The text is the author/date prefix followed by the joined paragraph text.
                // ParagraphId stays null until Extract assigns it, and OriginalText is left empty,
                // to be filled later, for example by PopulateOriginalText.
                var commentDto = CreateComment(null, GetAuthorAndDateTime(comment, messageFormat) + commentText, originalText, commentIds);
                commentDto.CommentsHtmlNodes.Add(comment);
                // Add throws on a repeated comment id, and NativeComments persists on the
                // instance, so running this twice on one extractor throws for the same comments.
                nativeComments.Add(commentDto.WordCommentId, commentDto);
                NativeComments.Add(commentDto.WordCommentId, commentDto);
            }

            return nativeComments;
        }

        internal string GetAuthorAndDateTime(HtmlNode divComment, string messageFormat)
        {
            // Unlike the body and anchor lookups, this matches any anchor whose class contains
            // msocomoff, and takes the first one. SelectNodes returns null when nothing matches,
            // hence the ?.
            var annotationAnchor = divComment.SelectNodes(".//a[contains(@class, 'msocomoff')]")?.FirstOrDefault();

            if (annotationAnchor != null)
            {
                var author = annotationAnchor.GetAttributeValue("data-author", string.Empty);
                var datetime = annotationAnchor.GetAttributeValue("data-datetime", string.Empty);

                // A prefix is produced when either value is present, and the missing one formats
                // as empty.
                if (!string.IsNullOrWhiteSpace(author) || !string.IsNullOrWhiteSpace(datetime))
                {
                    var provider = CultureInfo.InvariantCulture;
                    var styles = DateTimeStyles.AdjustToUniversal;

                    // The value is parsed with the invariant culture and adjusted to UTC, so
                    // "2020-01-01T10:00:00+02:00" becomes 08:00 UTC before display formatting. An
                    // unparseable value gives an empty date.
                    var dateTimeValueInUtc = DateTime.TryParse(datetime, provider, styles, out var dt)
                        ? ServerInfo.FormatDateForDisplay(LoginContext, dt, true)
                        : string.Empty;

                    // The author attribute is HTML-decoded so entities such as &amp; show as
                    // characters. The trailing space separates the prefix from the comment text.
                    return Format(messageFormat, HttpUtility.HtmlDecode(author), dateTimeValueInUtc) + " ";
                }
            }

            return "";
        }

        public string GetMessageFormat()
        {
            // An unknown or null culture name makes the CultureInfo constructor throw, and the
            // catch also covers lookup failures. In either case the resource for the default
            // culture is used.
            try
            {
                var ci = new CultureInfo(CultureName);

                return BSResource.ResourceManager.GetString(nameof(BSResource.ImportNativeComment), ci);
            }
            catch
            {
                return BSResource.ImportNativeComment;
            }
        }

        public (string, string) GetNativeCommentIds(HtmlNode htmlNode)
        {
            var annotationAnchor = htmlNode.SelectNodes(".//a[contains(@class, 'msocomoff')]")?.FirstOrDefault();

            if (annotationAnchor != null)
            {
                // Missing attributes yield empty strings rather than null.
                var commentId = annotationAnchor.GetAttributeValue("data-nativecommentid", string.Empty);
                var parentCommentId = annotationAnchor.GetAttributeValue("data-parentnativecommentid", string.Empty);

                return (commentId, parentCommentId);
            }

            return (string.Empty, string.Empty);
        }

        public HtmlNode GetTaraParaContent(HtmlNode htmlNode)
        {
            // Returns the nearest ancestor whose case-preserved OriginalName is exactly
            // tara:paraContent, or null when the node is not inside one.
            return htmlNode.Ancestors().FirstOrDefault(s => s.OriginalName == "tara:paraContent");
        }

        private string GetNativeCommentId(HtmlNode htmlNode)
        {
            return htmlNode.GetAttributeValue("data-nativecommentid", string.Empty);
        }
    }
}
