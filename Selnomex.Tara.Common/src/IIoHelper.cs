/*
 * Declares a file-system abstraction for creating and deleting directories, copying, reading and
 * writing files, opening and closing streams, checking existence and size, and listing files.
 * Callers can depend on this interface instead of calling System.IO statics directly.
 */
using System.IO;

namespace Selnomex.Tara.Common
{
    public interface IIoHelper
    {
        void CreateDirectory(string path);

        void DeleteDirectorySilent(string dirName);

        void CopyFile(string sourceFileName, string destFileName);

        void CopyFile(Stream input, string destFileName);

        void WriteToFile(string fileName, string content);

        Stream OpenFile(string path, FileMode fileMode);

        /// <summary>
        /// Each overload adds more FileStream open parameters: first access, then sharing and
        /// options.
        /// </summary>
        Stream OpenFile(string path, FileMode fileMode, FileAccess fileAccess);

        Stream OpenFile(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare,
                        FileOptions fileOptions);

        void CloseStreamSilent(Stream stream);

        void DeleteFileSilent(string fileName);

        bool FileExists(string filePath);

        bool DirectoryExists(string directory);

        long GetFileSize(string filePath);

        void WriteAllBytes(string filePath, Stream fileStream);

        void CopyStream(string fileName, Stream inputStream);

        void CopyFileToStream(string fileName, Stream inputStream);

        string ReadFileToString(string fileName);

        string[] GetFiles(string path, string searchPattern);
    }
}
