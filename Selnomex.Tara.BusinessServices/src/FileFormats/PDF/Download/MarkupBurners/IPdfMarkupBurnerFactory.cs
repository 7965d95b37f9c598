/*
 * Declares creation of a markup burner from burner settings and a file logger.
 */
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
    public interface IPdfMarkupBurnerFactory
    {
        IPdfMarkupBurner CreateBurner(PdfMarkupBurnerSetting settings, IFileLogger flog);
    }
}
