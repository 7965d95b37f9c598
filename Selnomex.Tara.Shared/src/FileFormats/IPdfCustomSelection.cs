/*
 * PDF output settings with comment, redaction and style flags, a comment author and date, and
 * ToXml, which receives an XmlElement.
 */
using System;

namespace Selnomex.Tara.Shared.FileFormats
{
    public interface IPdfCustomSelection
    {
        bool CleanComments { get; set; }
        string CommentAuthor { get; set; }
        DateTime CommentDate { get; set; }
        bool BurnAllRedaction { get; set; }
        bool IsAcceptedRedactionOnly { get; set; }
        bool TaraStyle { get; set; }
        void ToXml(System.Xml.XmlElement el);
    }
}
