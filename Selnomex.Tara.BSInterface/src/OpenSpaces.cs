/*
 * Declares the open-space operations. The two configuration queries need no LoginContext, while
 * the delete, download, folder-URL and password calls take one plus a location tag, a review id or
 * both.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface {
  public class OpenSpaces {
    public interface Methods {
      bool AreOpenSpaceLocationsConfigured();
      IReadOnlyList<string> ListLocationTags();
      void DeleteOpenSpace(LoginContext loginContext, string locationTag, int reviewId);
      byte[] DownloadDocument(LoginContext loginContext, string locationTag, int reviewId, int documentId);
      string GetSharepointFolderUrl(LoginContext loginContext, string locationTag);
      string GetDecryptedWordProtectionPassword(LoginContext loginContext, int reviewId);
    }  
  }
}
