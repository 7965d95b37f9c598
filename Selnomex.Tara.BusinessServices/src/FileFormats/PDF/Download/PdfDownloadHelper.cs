using log4net;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    /// <summary>
    /// The helpers of the PDF download in production: the PDF adapter's helper, scratch folders
    /// from the business services manager and the file system.
    /// </summary>
    public class PdfDownloadHelper : IPdfDownloadHelper
    {
        public PdfDownloadHelper(BSManager bsMgr, IPdfAdapterHelper pdfAdapter, ILog log)
        {
            PdfAdapter = pdfAdapter;
            Adapter = new AdapterHelper(bsMgr);
            Io = new IoHelper();
            Log = log;
        }

        public IPdfAdapterHelper PdfAdapter { get; private set; }
        public IAdapterHelper Adapter { get; private set; }
        public IIoHelper Io { get; private set; }
        public ILog Log { get; private set; }
    }
}
