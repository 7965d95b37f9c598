/*
 * Builds a commentTextWordML element holding a comment's text for non-HTML reports, with the text
 * in a span and a br element between its lines. ReconcileMarkup keeps the XmlDocument and settings
 * given to its constructor, and every node it creates comes from that document, so the caller's
 * element must belong to that same document.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Report;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.Report
{
    public class ReconcileMarkupSettings
    {
        public bool IsHtmlReport { get; set; }        
    }

    public class ReconcileMarkup
    {
        readonly ReconcileMarkupSettings _settings;
        readonly XmlDocument _xmlDocument;

        public ReconcileMarkup(XmlDocument xmlDocument, ReconcileMarkupSettings settings)
        {
            _xmlDocument = xmlDocument;
            _settings = settings;
        }

        /// <summary>
        /// Type commentTextWordML
        /// </summary>
        public void GenerateCommentTextWordMLElement(Comment comment, XmlElement el)
        {
            // HTML reports get no WordML element, and the passed element is left unchanged.
            if (_settings.IsHtmlReport) return;

            if (string.IsNullOrEmpty(comment.CommentText)) return;

            XmlElement commentWordMLEl = _xmlDocument.CreateElement("commentTextWordML");

            XmlElement spanEl = _xmlDocument.CreateElement("span");
            // Only CRLF splits lines, and a lone LF is then stripped instead of becoming a break.
            // Example: "a\r\n\r\nb" splits into "a", "", "b", and the span holds a, br, br, b.
            string[] lines = comment.CommentText.Split(new[] { "\r\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    spanEl.AppendChild(_xmlDocument.CreateElement("br"));
                }

                string line = lines[i].Replace("\n", string.Empty);
                // An empty line adds no text node but still gets its preceding br, so blank lines
                // survive as extra breaks.
                if (line.Length > 0)
                {
                    spanEl.AppendChild(_xmlDocument.CreateTextNode(line));
                }
            }

            commentWordMLEl.AppendChild(spanEl);

            el.AppendChild(commentWordMLEl);
        }
    }
}
