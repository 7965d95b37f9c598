/*
 * Holds the PDF download options and moves them to and from an XML element. The XmlElement
 * constructor reads each option from an attribute through CustomSelectionXml, and ToXml writes
 * them back under the same names. IsAcceptedRedactionOnly uses the attribute
 * "acceptedRedactionOnly".
 */
using System;
using System.Xml;

namespace Selnomex.Tara.Shared.FileFormats
{
    /// <summary>
    /// PDF download options chosen in the comment selector. CommentDate stays DateTime.MinValue
    /// when no date was chosen.
    /// </summary>
    public class PdfCustomSelection : IPdfCustomSelection
    {
        public bool CleanComments { get; set; }
        public string CommentAuthor { get; set; }
        public DateTime CommentDate { get; set; } = DateTime.MinValue;
        public bool BurnAllRedaction { get; set; }
        public bool IsAcceptedRedactionOnly { get; set; }
        public bool TaraStyle { get; set; }

        public PdfCustomSelection()
        {
        }

        /// <summary>
        /// Each bool passes its current value, false here, as the GetBool fallback. The author and
        /// date take what GetString and GetDate return.
        /// </summary>
        public PdfCustomSelection(XmlElement el)
        {
            CleanComments = CustomSelectionXml.GetBool(el, "cleanComments", CleanComments);
            CommentAuthor = CustomSelectionXml.GetString(el, "commentAuthor");
            CommentDate = CustomSelectionXml.GetDate(el, "commentDate");
            BurnAllRedaction = CustomSelectionXml.GetBool(el, "burnAllRedaction", BurnAllRedaction);
            IsAcceptedRedactionOnly = CustomSelectionXml.GetBool(el, "acceptedRedactionOnly", IsAcceptedRedactionOnly);
            TaraStyle = CustomSelectionXml.GetBool(el, "taraStyle", TaraStyle);
        }

        /// <summary>
        /// The attribute names must stay in step with the XML constructor, including
        /// "acceptedRedactionOnly", which does not match the property name.
        /// </summary>
        public void ToXml(XmlElement el)
        {
            CustomSelectionXml.Set(el, "cleanComments", CleanComments);
            CustomSelectionXml.Set(el, "commentAuthor", CommentAuthor);
            CustomSelectionXml.Set(el, "commentDate", CommentDate);
            CustomSelectionXml.Set(el, "burnAllRedaction", BurnAllRedaction);
            CustomSelectionXml.Set(el, "acceptedRedactionOnly", IsAcceptedRedactionOnly);
            CustomSelectionXml.Set(el, "taraStyle", TaraStyle);
        }
    }
}
