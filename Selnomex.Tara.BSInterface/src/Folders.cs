/*
 * Declares the folder contract: a -1 sentinel that stands for no folder, and a Methods interface
 * to list, fetch, save and delete folders and to return a folder's path as an array.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    public class Folders
    {
        public const int NO_FOLDER = -1;

        public interface Methods
        {
            FolderDTO[] ListFolders(LoginContext loginContext, int workgroupId, int folderId);
            FolderDTO GetFolder(LoginContext loginContext, int folderId);
            FolderDTO[] GetFolderPath(LoginContext loginContext, int folderId);
            int SaveFolder(LoginContext loginContext, FolderDTO dto);
            void DeleteFolder(LoginContext loginContext, int folderId);
        }
    }
}
