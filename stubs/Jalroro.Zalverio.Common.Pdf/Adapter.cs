// Stand-in for Jalroro.Zalverio.Common.Pdf.Adapter (IPdfAdapter, AsposeAdapter): the PDF engine the
// converters of Jalroro.Zalverio.Common.Pdf.Converter work through. Pages are rendered by poppler's
// pdftoppm; the XPS round trip has no served engine and fails plainly.
using System;
using System.IO;
using System.Linq;
using Jalroro.Zalverio.Common.Pdf.Converter;

namespace Jalroro.Zalverio.Common.Pdf.Adapter
{
    public interface IPdfAdapter
    {
        void PdfToImage(string pdfPath, string imageBasePath, ImageFormat format, int dpi);
        void PdfToXps(string pdfPath, string xpsPath);
        void XpsToPdf(string xpsPath, string pdfPath);
    }

    public class AsposeAdapter : IPdfAdapter
    {
        public Aspose.Pdf.XpsSaveOptions XpsSaveOptions { get; set; }
        public Aspose.Page.XPS.Presentation.Pdf.PdfSaveOptions PdfSaveOptions { get; set; }

        /// <summary>
        /// One image per page at <paramref name="dpi"/>, named after <paramref name="imageBasePath"/>
        /// with the page number (zero-padded to the same width) before its extension:
        /// "work/page.png" gives "work/page-01.png", "work/page-02.png", ...
        /// </summary>
        public void PdfToImage(string pdfPath, string imageBasePath, ImageFormat format, int dpi)
        {
            string device;
            switch (format)
            {
                case ImageFormat.Png: device = "-png"; break;
                case ImageFormat.Jpg:
                case ImageFormat.Jpeg: device = "-jpeg"; break;
                case ImageFormat.Tiff: device = "-tiff"; break;
                default: throw new NotSupportedException("Image format " + format + " is not supported.");
            }
            var directory = Path.GetDirectoryName(Path.GetFullPath(imageBasePath));
            var name = Path.GetFileNameWithoutExtension(imageBasePath);
            var extension = Path.GetExtension(imageBasePath);
            var workDir = Path.Combine(directory, "pdftoppm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);
            try
            {
                Tool.Run("pdftoppm", $"{device} -r {dpi} \"{pdfPath}\" \"{Path.Combine(workDir, name)}\"");
                // pdftoppm names its files .png, .jpg or .tif; they take the extension asked for.
                foreach (var page in Directory.GetFiles(workDir).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var target = Path.Combine(directory, Path.GetFileNameWithoutExtension(page) + extension);
                    if (File.Exists(target))
                    {
                        File.Delete(target);
                    }
                    File.Move(page, target);
                }
            }
            finally
            {
                Directory.Delete(workDir, true);
            }
        }

        /// <summary>Plain stand-in: no served library or Debian tool writes XPS.</summary>
        public void PdfToXps(string pdfPath, string xpsPath)
        {
            throw new NotSupportedException("PDF to XPS conversion is not supported by the Aspose stand-in.");
        }

        /// <summary>Plain stand-in: no served library or Debian tool reads XPS into PDF.</summary>
        public void XpsToPdf(string xpsPath, string pdfPath)
        {
            throw new NotSupportedException("XPS to PDF conversion is not supported by the Aspose stand-in.");
        }
    }
}
