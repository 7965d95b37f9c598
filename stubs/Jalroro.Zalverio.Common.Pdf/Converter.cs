// Stand-in for Jalroro.Zalverio.Common.Pdf.Converter (ImageFormat, PdfToImage, PdfToXps, XpsToPdf):
// one conversion each, done by the IPdfAdapter given.
using Jalroro.Zalverio.Common.Pdf.Adapter;

namespace Jalroro.Zalverio.Common.Pdf.Converter
{
    /// <summary>Page image formats; the names are the file extensions they are written with.</summary>
    public enum ImageFormat
    {
        Png,
        Jpg,
        Jpeg,
        Tiff
    }

    public class PdfToImage
    {
        private readonly IPdfAdapter _adapter;

        public PdfToImage(IPdfAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Convert(string pdfPath, string imageBasePath, ImageFormat format, int dpi)
        {
            _adapter.PdfToImage(pdfPath, imageBasePath, format, dpi);
        }
    }

    public class PdfToXps
    {
        private readonly IPdfAdapter _adapter;

        public PdfToXps(IPdfAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Convert(string pdfPath, string xpsPath)
        {
            _adapter.PdfToXps(pdfPath, xpsPath);
        }
    }

    public class XpsToPdf
    {
        private readonly IPdfAdapter _adapter;

        public XpsToPdf(IPdfAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Convert(string xpsPath, string pdfPath)
        {
            _adapter.XpsToPdf(xpsPath, pdfPath);
        }
    }
}
