/*
 * Declares the edit-version operations: save, get, list, delete, process and revert. Three
 * SaveWordML overloads take the WordML as an XmlDocument, a FileContentDTO, or a file name with a
 * temp folder, each with a status string.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml;

namespace Selnomex.Tara.BSInterface {
  public class EditVersions {
    public interface Methods {
      void SaveEditVersion(LoginContext loginContext, EditVersionDTO editVersionDto);
      void DeleteEditVersion(LoginContext loginContext, int editVersionId);
      EditVersionDTO GetEditVersion(LoginContext loginContext, int editVersionId);
      EditVersionDTO ProcessEditVersion(LoginContext loginContext, int editId, int editVersionId, string status, XmlDocument xdoc, string fileName);
      string SaveWordML(LoginContext loginContext, XmlDocument xdoc, string status);
      string SaveWordML(LoginContext loginContext, string documentId, string editId, FileContentDTO fc, string status);
      string SaveWordML(LoginContext loginContext, string documentId, string editId, string fileName, string tempFolder, string status);

      EditVersionDTO[] ListEditVersions(LoginContext loginContext, ListEditVersionDTO listEditDto);
      /// <summary>
      /// Returns a string and hands back the reverted XML through the out parameter.
      /// </summary>
      string RevertEditVersion(LoginContext loginContext, int editVersionId, out XmlDocument returnXml);
    }
  }
}
