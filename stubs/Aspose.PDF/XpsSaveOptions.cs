// Stand-in for Aspose.Pdf.XpsSaveOptions (Aspose.PDF): the options of a PDF to XPS conversion. The
// callers only create it with its defaults and hand it to the Jalroro AsposeAdapter.
namespace Aspose.Pdf
{
    public class XpsSaveOptions
    {
    }
}
