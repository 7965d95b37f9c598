/*
 * Builds the iText-based burner and gives it the settings, the logger and the redaction categories
 * loaded from the configured path.
 */
using System.Diagnostics.CodeAnalysis;
using Jalroro.Zalverio.Common.Pdf.Redaction;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
  [ExcludeFromCodeCoverage] //excluded as it includes dependency to IoHelper
  public class PdfMarkupBurnerFactory : IPdfMarkupBurnerFactory
  {
    private readonly string _redactionCategoryConfigPath;

    public PdfMarkupBurnerFactory(string redactionCategoryConfigPath)
    {
      _redactionCategoryConfigPath = redactionCategoryConfigPath;
    }

    /// <summary>
    /// Each call creates a new IoHelper and loads the category config again. The same helper serves
    /// both that load and the burner's file access.
    /// </summary>
    public IPdfMarkupBurner CreateBurner(PdfMarkupBurnerSetting settings, IFileLogger flog)
    {
      var ioHelper = new IoHelper();
      return new PdfItextMarkupBurner(new ItextPdfRedactionTool(), RedactionCategory.Load(_redactionCategoryConfigPath, ioHelper, flog), settings, ioHelper, flog);
    }
  }
}
