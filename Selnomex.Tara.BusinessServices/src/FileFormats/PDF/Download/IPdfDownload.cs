/*
 * Declares writing a marked-up PDF to the caller's output stream for the given caller subject IDs
 * and markup parameters.
 */
using System.IO;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public interface IPdfDownload
    {
        void GetPdfDocumentContents(LoginContext loginContext, int[] callerSubjectIds, DocMarkUpParamsDTO docMarkUpParamsDto, Stream outputStream);
    }
}
