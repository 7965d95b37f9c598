using System.Collections.Generic;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Contract for edit zones: the edit history of a document, processing and reverting edit
    /// versions, and saving the WordML of an edit.
    /// </summary>
    public interface IEditManager : IBusinessManager
    {
        EditHistoryDTO[] ListEditHistory(LoginContext loginContext, int reviewId, int documentId);
        IList<EditHistoryDTO> ListEditHistory(RdbTransaction trans, int reviewId, int documentId);
        EditVersionDTO ProcessEditVersion(LoginContext loginContext, int editId, int editVersionId, string action, XmlDocument xdoc, string fileName);
        string SaveWordML(LoginContext loginContext, XmlDocument xdoc, string status);
        string SaveWordML(LoginContext loginContext, string documentId, string editId, FileContentDTO fc, string status, bool returnAsErrorCode = false);
        string SaveWordML(LoginContext loginContext, string documentId, string editId, string fileName, string tempFolder, string status);
        string RevertEditVersion(LoginContext loginContext, int editVersionId, out XmlDocument returnXml);
    }
}
