/*
 * Rewrites a PDF by converting it to XPS and back to PDF through one Aspose-backed adapter,
 * logging each step to the given file logger.
 */
using Aspose.Page.XPS.Presentation.Pdf;
using Aspose.Pdf;
using Jalroro.Zalverio.Common.Pdf.Adapter;
using Jalroro.Zalverio.Common.Pdf.Converter;
using Selnomex.Tara.BSInterface;
using System;
using System.IO;
using System.Linq;
using System.Text;
using PdfSaveOptions = Aspose.Page.XPS.Presentation.Pdf.PdfSaveOptions;
using XpsSaveOptions = Aspose.Pdf.XpsSaveOptions;

namespace Selnomex.Tara.BusinessServices.FileConversion
{
    public class PdfContentNormalizer
    {
        public static void Convert(IFileLogger flog, string tempFilePath, string outputFilePath)
        {
            string workingDirPath = Path.GetDirectoryName(tempFilePath);

            // The intermediate XPS is fixed as original.xps beside the temporary input, so it
            // replaces any earlier file of that name and is left in place afterwards.
            string xpsFilePath = workingDirPath + "/original.xps";

            // The rebuilt PDF uses Flate compression for both text and images.
            IPdfAdapter adapter = new AsposeAdapter
            {
                XpsSaveOptions = new XpsSaveOptions(),
                PdfSaveOptions = new PdfSaveOptions
                {
                    TextCompression = PdfTextCompression.Flate,
                    ImageCompression = PdfImageCompression.Flate
                }
            };

            flog.Log("Convert source PDF to '" + xpsFilePath + "' as working copy in Xps format.");
            PdfToXps pdfToXps = new PdfToXps(adapter);
            pdfToXps.Convert(tempFilePath, xpsFilePath);


            flog.Log("Convert working copy in Xps format from '" + xpsFilePath + "' to output file '" + outputFilePath + "'.");
            XpsToPdf xpsToPdf = new XpsToPdf(adapter);
            // Order matters: the XPS must exist before XpsToPdf reads it.
            xpsToPdf.Convert(xpsFilePath, outputFilePath);
        }
    }
}
