/*
 * Runs an XSLT template over a source XML document and writes the output to a stream, passing the
 * markup file path and the download settings to the stylesheet as parameters. All parameters are
 * set in the constructor, so an instance is configured once. Transform compiles the template again
 * on every call before running it. One constructor loads the source from a file path, and the
 * other takes an already loaded navigable document.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using log4net;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Transformation
{
    public class DocxAddMarkupRichText : IDocxAddMarkupRichText
    {
        /// <summary>
        /// Filled once by SetupParameters and reused by every Transform call on this instance.
        /// </summary>
        private readonly XsltArgumentList _argumentList = new XsltArgumentList();

        private readonly string _templateFilePath;
        private readonly string _markupFilePath;
        private readonly IXPathNavigable _xmlDocSource;
        private readonly ILog _log;


        public DocxAddMarkupRichText(string templateFilePath, string markupFilePath,
            string sourceFilePath, ILog log, DocxAddMarkupRichTextSettings settings)
            : this(templateFilePath, markupFilePath, GetXmlDocument(sourceFilePath), log, settings)
        {
        }

        [ExcludeFromCodeCoverage]
        public DocxAddMarkupRichText(string templateFilePath, string markupFilePath,
            IXPathNavigable xmlDocSource, ILog log, DocxAddMarkupRichTextSettings settings)
        {
            _templateFilePath = templateFilePath;
            _markupFilePath = markupFilePath;
            _xmlDocSource = xmlDocSource;

            _log = log;
            SetupParameters(settings);
        }
        public void Transform(Stream outputStream)
        {
            // we need to use xsl settings to be able to use <xsl:document />
            var xslDataModel = new XslCompiledTransform();
            // The settings turn on the document() function and keep embedded script off, and
            // XmlUrlResolver lets the template resolve external files such as the markup file.
            xslDataModel.Load(_templateFilePath, new XsltSettings(true, false), new XmlUrlResolver());

            _log.Debug("starting transform " + _templateFilePath);
            xslDataModel.Transform(_xmlDocSource, _argumentList, outputStream);
            _log.Debug("transform " + _templateFilePath + " completed");
        }
        private void SetupParameters(DocxAddMarkupRichTextSettings settings)
        {
            // Template functions under the "ext:HttpUtility" namespace are served by this object.
            _argumentList.AddExtensionObject("ext:HttpUtility", new ToWord.ExtensionObject());
            // IsFeedbackDocument and AcceptedAsTracked are passed as lowercase "true"/"false"
            // strings, while IncludeParagraphIds and ShowCommentNumber are passed as boolean
            // values, so the template must compare each kind differently.
            _argumentList.AddParam("isFeedbackDocument", "", settings.IsFeedbackDocument.ToString().ToLower(CultureInfo.InvariantCulture));
            _argumentList.AddParam("markUpFilename", "", _markupFilePath);
            _argumentList.AddParam("includeParagraphIds", "", settings.IncludeParagraphIds);
            _argumentList.AddParam("documentTitle", "", settings.DocumentTitle);
            _argumentList.AddParam("reviewTitle", "", settings.ReviewTitle);
            // Taken when the object is constructed, not when Transform runs.
            _argumentList.AddParam("downloadDateISO8601", "", Utils.FormatDateISO8601(DateTime.Now));
            _argumentList.AddParam("showCommentNumber", "", settings.ShowCommentNumber);
            _argumentList.AddParam("acceptedAsTracked", "", settings.AcceptedAsTracked.ToString().ToLower(CultureInfo.InvariantCulture));

            var wordMarkupProcessor = new WordMarkupProcessor();
            var blankParagraphsXml = wordMarkupProcessor.ExtractBlankOrCommentsOnlyParagraphsFromMarkup(_markupFilePath);

            // Added only when the markup yields such paragraphs; otherwise the template falls back
            // to its own default for this parameter.
            if (blankParagraphsXml != null)
            {
                _argumentList.AddParam("blankOrCommentsOnlyParagraphs", "", blankParagraphsXml);
            }
        }
        private static XmlDocument GetXmlDocument(string sourceFilePath)
        {
            var document = new XmlDocument();
            document.Load(sourceFilePath);
            return document;
        }
    }
    /// <summary>
    /// Plain values the constructor turns into stylesheet parameters.
    /// </summary>
    public class DocxAddMarkupRichTextSettings
    {
        public bool IsFeedbackDocument { get; set; }
        public bool IncludeParagraphIds { get; set; }
        public string DocumentTitle { get; set; }
        public string ReviewTitle { get; set; }
        public bool ShowCommentNumber { get; set; }
        public bool AcceptedAsTracked { get; set; }
    }
}
