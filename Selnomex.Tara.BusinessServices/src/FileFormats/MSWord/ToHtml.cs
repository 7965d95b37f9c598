/*
 * Holds the collaborators a Word-to-HTML conversion works with: the Word adapter, the business
 * services manager, the file store and business object manager taken from that manager, and two
 * HTML template strings. It also defines names for HTML data attributes, an XML namespace, and two
 * regular expressions for a script function declaration and its return statement.
 * ReturnXMLAsString joins everything an XmlReader yields into one markup string.
 */
using System.Xml.Linq;
using System.Xml;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;

using Selnomex.Tara.Shared;
using Selnomex.Tara.BSInterface;

using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileStorage;

using HtmlAgilityPack;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToHtml
    {
        private BSManager _bsMgr;
        private FileStore _fileStore;
        private MSWordAdapter _msWordAdapter;
        private string _wordToHtmlTemplate;
        private string _docxToHtmlTemplate;

        /// <summary>
        /// bsMgr is dereferenced here to get the business object manager and file store, so a null
        /// manager throws at construction.
        /// </summary>
        public ToHtml(MSWordAdapter msWordAdapter, BSManager bsMgr, string wordToHtmlTemplate, string docxToHtmlTemplate)
        {
            _msWordAdapter = msWordAdapter;
            _bsMgr = bsMgr;
            _businessObjectMgr = bsMgr.BusinessObjectManager;
            _fileStore = _bsMgr.FileStore;
            _wordToHtmlTemplate = wordToHtmlTemplate;
            _docxToHtmlTemplate = docxToHtmlTemplate;
        }

        private const string RETURN_TYPE_STRING = "1";
        private const string RETURN_TYPE_BOOL = "2";

        private BusinessObjectManager _businessObjectMgr;
        XNamespace ns = "solratia:tara";
        const string dataCanEditAttribute = "data-canedit";
        const string dataCanDeleteAttribute = "data-candelete";
        const string dataPRNonDeletableAttribute = "data-prNonDeletable";
        const string dataHasDuplicateDataSourceAttribute = "data-hasDuplicateDataSource";
        const string dataTypeAttribute = "data-type";
        private Regex CommentTooltipBugFunctionRegex = HtmlUtils.GenerateRegex(@"\s*function\s+msoBrowserCheck()\s*", true, true, true);
        private Regex CommentTooltipBugReturnRegex = HtmlUtils.GenerateRegex(@"\s*return\s+ie4\s*;", true, true, true);

        /// <summary>
        /// Returns an empty string for a null reader; otherwise it appends the outer XML of each
        /// node in turn until end of input, so a fragment of several sibling elements comes back as
        /// one string.
        /// </summary>
        private string ReturnXMLAsString(XmlReader reader)
        {
            string readerText = "";
            if (reader != null)
            {
                while (!reader.EOF)
                {
                    // ReadOuterXml moves past the node it reads, and past any node that is not an
                    // element; only a reader that has not started yet stays where it is, so Read is
                    // needed only then to keep the loop advancing.
                    if (reader.ReadState == ReadState.Initial)
                        reader.Read();
                    readerText += reader.ReadOuterXml();
                }
            }
            return readerText;
        }
    }
}
