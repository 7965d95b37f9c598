using System.Xml;

namespace Selnomex.Tara.Shared.FileFormats.MSExcel
{
    /// <summary>
    /// Excel download options. They are read from the same attributes as the Word options (see
    /// WordCustomSelection); ExcludeParagraphIds is a comma separated list of cell ids.
    /// </summary>
    public class ExcelCustomSelection
    {
        public bool CommentsOnly { get; set; }
        public bool AcceptedAsTracked { get; set; }
        public bool AlwaysIncludeComments { get; set; }
        public string ExcludeParagraphIds { get; set; }

        public ExcelCustomSelection()
        {
        }

        public ExcelCustomSelection(XmlElement el)
        {
            CommentsOnly = CustomSelectionXml.GetBool(el, "commentsOnly", CommentsOnly);
            AcceptedAsTracked = CustomSelectionXml.GetBool(el, "acceptedAsTracked", AcceptedAsTracked);
            AlwaysIncludeComments = CustomSelectionXml.GetBool(el, "alwaysIncludeComments", AlwaysIncludeComments);
            ExcludeParagraphIds = CustomSelectionXml.GetString(el, "excludeParagraphIds");
        }
    }
}
