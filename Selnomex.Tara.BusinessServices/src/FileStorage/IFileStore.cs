/*
 * Declares per-document file access: reading by type, ID and modification count, storing by file
 * name, and finding a document's root directory.
 */
using System.IO;

namespace Selnomex.Tara.BusinessServices.FileStorage
{
    public interface IFileStore
    {
        Stream GetFile(
            int    documentId,
            string fileType,
            string fileId,
            int    modificationCount);

        /// <summary>
        /// Returns a Stream, not a Task, despite the Async suffix.
        /// </summary>
        Stream GetFileAsync(
            int    documentId,
            string fileType,
            string fileId,
            int    modificationCount);

        void StoreFile(
            int documentId,
            string fileName,
            Stream inputStream);

        /// <summary>
        /// This overload takes no input and hands back a Stream, unlike the one above, which
        /// consumes a stream.
        /// </summary>
        Stream StoreFile(
            int documentId,
            string fileName);

        string GetRootDir(int documentId);
    }
}
