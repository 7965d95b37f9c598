/*
 * Runs an XSLT template over a Word XML document to produce HTML on a caller-supplied stream. The
 * source is loaded once, either from a file path or passed in directly, and the settings become
 * template parameters. Each transform call loads the template anew and logs start and end around
 * the transformation.
 */
using Selnomex.Tara.BSInterface;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Preparation.Transformation
{
  public class Docx2Html : IDocx2Html
  {
    private string TemplateFilePath { get; }
    private IXPathNavigable XmlDocSource { get; }
    private XsltArgumentList ArgumentList { get; } = new XsltArgumentList();
    private IFileLogger FileLogger { get; }

    /// <summary>
    /// Loads the whole source file before construction completes, so load errors surface here.
    /// </summary>
    public Docx2Html(string templateFilePath, string sourceFilePath, IFileLogger log, Docx2HtmlSettings settings)
      : this(templateFilePath, GetXmlDocument(sourceFilePath), log, settings)
    {
    }

    [ExcludeFromCodeCoverage]
    public Docx2Html(string templateFilePath, IXPathNavigable xmlDocSource, IFileLogger log, Docx2HtmlSettings settings)
    {
      TemplateFilePath = templateFilePath;
      XmlDocSource = xmlDocSource;
      FileLogger = log;
      SetupParameters(settings);
    }

    public void Transform(Stream outputStream)
    {
      XslTransform xslTrans = new XslTransform();
      xslTrans.Load(TemplateFilePath, new XmlUrlResolver());
      FileLogger.Log("ToHtml-PreRenderWordDocx-Begin (Using XslTransform)");
      xslTrans.Transform(XmlDocSource, ArgumentList, outputStream);
      FileLogger.Log("ToHtml-PreRenderWordDocx-End (Using XslTransform)");
    }

    public void CompiledTransform(Stream outputStream)
    {
      XslCompiledTransform xslTrans = new XslCompiledTransform();
      // XsltSettings(true, false) allows the template's document() function and disables embedded
      // script blocks.
      xslTrans.Load(TemplateFilePath, new XsltSettings(true, false), new XmlUrlResolver());
      FileLogger.Log("ToHtml-PreRenderWordDocx-Begin (Using XslCompiledTransform)");
      xslTrans.Transform(XmlDocSource, ArgumentList, outputStream);
      FileLogger.Log("ToHtml-PreRenderWordDocx-End (Using XslCompiledTransform)");
    }

    private void SetupParameters(Docx2HtmlSettings settings)
    {
      // Both parameters use an empty namespace URI, so the template refers to them by their plain
      // names.
      ArgumentList.AddParam("documentId", "", settings.DocumentId);
      ArgumentList.AddParam("modificationCount", "", settings.ModificationCount);
    }

    private static XmlDocument GetXmlDocument(string sourceFilePath)
    {
      XmlDocument xmlDocSource = new XmlDocument();
      xmlDocSource.Load(sourceFilePath);
      return xmlDocSource;
    }
  }
}
