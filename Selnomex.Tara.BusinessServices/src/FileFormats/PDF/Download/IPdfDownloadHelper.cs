/*
 * Bundles the PDF adapter helper, general adapter helper, IO helper and log4net logger behind one
 * interface.
 */
using log4net;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public interface IPdfDownloadHelper
    {
        IPdfAdapterHelper PdfAdapter { get; }
        IAdapterHelper Adapter { get; }
        IIoHelper Io { get; }
        ILog Log { get; }
    }
}
