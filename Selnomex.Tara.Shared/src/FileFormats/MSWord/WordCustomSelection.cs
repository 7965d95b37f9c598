/*
 * Holds the Word download options and moves them to and from an XML element. The XmlElement
 * constructor reads each option from an attribute through CustomSelectionXml, and ToXml writes
 * them back under the same attribute names. GetExcludeParagraphIds turns the typed text into
 * separate ids. SelectedCommentIdsForTrackChangeRendering is neither read nor written by either
 * method.
 */
using System;
using System.Xml;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// Word download options chosen in the comment selector. ExcludeParagraphIds is the list the
    /// user typed, separated by commas, semicolons or spaces. SelectedCommentIdsForTrackChangeRendering
    /// is set by the renderer and is not written to XML.
    /// </summary>
    public class WordCustomSelection
    {
        /// <summary>
        /// Each character splits the typed text on its own, so "12;15 20" is broken at the
        /// semicolon and at the space.
        /// </summary>
        private static readonly char[] ParagraphIdSeparators = { ',', ';', ' ' };

        public bool CommentsOnly { get; set; }
        public bool AcceptedAsTracked { get; set; }
        public bool AlwaysIncludeComments { get; set; }
        public bool CleanComments { get; set; }
        public string CommentAuthor { get; set; }
        public string CommentInitials { get; set; }
        /// <summary>
        /// The parameterless constructor keeps MinValue; the XML constructor replaces it with
        /// whatever CustomSelectionXml.GetDate returns.
        /// </summary>
        public DateTime CommentDate { get; set; } = DateTime.MinValue;
        public bool CleanDocument { get; set; }
        public bool IncludeParagraphIds { get; set; }
        public bool DownloadXMLOnly { get; set; }
        public string ExcludeParagraphIds { get; set; }
        /// <summary>
        /// No constructor sets this and ToXml skips it, so it stays null until assigned.
        /// </summary>
        public int[] SelectedCommentIdsForTrackChangeRendering { get; set; }

        public WordCustomSelection()
        {
        }

        /// <summary>
        /// Each bool passes its current value, false on a new instance, as the fallback for
        /// GetBool. The strings and the date pass no fallback and take what GetString and GetDate
        /// return.
        /// </summary>
        public WordCustomSelection(XmlElement el)
        {
            CommentsOnly = CustomSelectionXml.GetBool(el, "commentsOnly", CommentsOnly);
            AcceptedAsTracked = CustomSelectionXml.GetBool(el, "acceptedAsTracked", AcceptedAsTracked);
            AlwaysIncludeComments = CustomSelectionXml.GetBool(el, "alwaysIncludeComments", AlwaysIncludeComments);
            CleanComments = CustomSelectionXml.GetBool(el, "cleanComments", CleanComments);
            CommentAuthor = CustomSelectionXml.GetString(el, "commentAuthor");
            CommentInitials = CustomSelectionXml.GetString(el, "commentInitials");
            CommentDate = CustomSelectionXml.GetDate(el, "commentDate");
            CleanDocument = CustomSelectionXml.GetBool(el, "cleanDocument", CleanDocument);
            IncludeParagraphIds = CustomSelectionXml.GetBool(el, "includeParagraphIds", IncludeParagraphIds);
            DownloadXMLOnly = CustomSelectionXml.GetBool(el, "downloadXMLOnly", DownloadXMLOnly);
            ExcludeParagraphIds = CustomSelectionXml.GetString(el, "excludeParagraphIds");
        }

        /// <summary>
        /// Splits on every call with no caching, so a change to ExcludeParagraphIds shows up on the
        /// next call.
        /// </summary>
        public string[] GetExcludeParagraphIds()
        {
            return Utils.SplitString(ExcludeParagraphIds, ParagraphIdSeparators);
        }

        /// <summary>
        /// The attribute names match the XML constructor one for one, so the two must be changed
        /// together.
        /// </summary>
        public void ToXml(XmlElement el)
        {
            CustomSelectionXml.Set(el, "commentsOnly", CommentsOnly);
            CustomSelectionXml.Set(el, "acceptedAsTracked", AcceptedAsTracked);
            CustomSelectionXml.Set(el, "alwaysIncludeComments", AlwaysIncludeComments);
            CustomSelectionXml.Set(el, "cleanComments", CleanComments);
            CustomSelectionXml.Set(el, "commentAuthor", CommentAuthor);
            CustomSelectionXml.Set(el, "commentInitials", CommentInitials);
            CustomSelectionXml.Set(el, "commentDate", CommentDate);
            CustomSelectionXml.Set(el, "cleanDocument", CleanDocument);
            CustomSelectionXml.Set(el, "includeParagraphIds", IncludeParagraphIds);
            CustomSelectionXml.Set(el, "downloadXMLOnly", DownloadXMLOnly);
            CustomSelectionXml.Set(el, "excludeParagraphIds", ExcludeParagraphIds);
        }
    }
}
