/*
 * Holds the PDF path the burner reads and the output path it creates or overwrites.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
  public class PdfMarkupBurnerSetting
  {
    public string PdfFilePath { get; set; }
    public string OutputFilePath { get; set; }
  }
}
