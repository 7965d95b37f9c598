// Stand-in for Aspose.Page.XPS.Presentation.Pdf.PdfSaveOptions and its compression enumerations
// (Aspose.Page): the options of an XPS to PDF conversion, as PdfContentNormalizer sets them.
namespace Aspose.Page.XPS.Presentation.Pdf
{
    public enum PdfTextCompression
    {
        None,
        Flate
    }

    public enum PdfImageCompression
    {
        Auto,
        Flate
    }

    public class PdfSaveOptions
    {
        public PdfTextCompression TextCompression { get; set; }
        public PdfImageCompression ImageCompression { get; set; }
    }
}
