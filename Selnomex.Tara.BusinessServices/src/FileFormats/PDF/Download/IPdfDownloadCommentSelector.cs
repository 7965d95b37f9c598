/*
 * Declares choosing which paragraph comments go into a PDF download, from the login, caller
 * subject IDs and markup parameters.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public interface IPdfDownloadCommentSelector
    {
        ParagraphCommentDetailsDTO[] GetDownloadComments(LoginContext loginContext, int[] callerSubjectIds, DocMarkUpParamsDTO docMarkUpParamsDto);
    }
}
