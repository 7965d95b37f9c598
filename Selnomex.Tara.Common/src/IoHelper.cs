using System.IO;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// The file system implementation of IIoHelper. Streams written to files are read from their
    /// current position, so the caller decides where copying starts.
    /// </summary>
    public class IoHelper : IIoHelper
    {
        public void CreateDirectory(string path)
        {
            // Does nothing when the directory already exists.
            Directory.CreateDirectory(path);
        }

        public void DeleteDirectorySilent(string dirName)
        {
            Utils.DeleteDirectorySilent(dirName);
        }

        /// <summary>
        /// An existing destination file is overwritten.
        /// </summary>
        public void CopyFile(string sourceFileName, string destFileName)
        {
            File.Copy(sourceFileName, destFileName, true);
        }

        public void CopyFile(Stream input, string destFileName)
        {
            WriteStreamToFile(input, destFileName);
        }

        public void WriteToFile(string fileName, string content)
        {
            File.WriteAllText(fileName, content);
        }

        public Stream OpenFile(string path, FileMode fileMode)
        {
            return File.Open(path, fileMode);
        }

        public Stream OpenFile(string path, FileMode fileMode, FileAccess fileAccess)
        {
            return File.Open(path, fileMode, fileAccess);
        }

        public Stream OpenFile(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare,
                               FileOptions fileOptions)
        {
            // 4096 is the buffer size in bytes, the same as FileStream's default.
            return new FileStream(path, fileMode, fileAccess, fileShare, 4096, fileOptions);
        }

        public void CloseStreamSilent(Stream stream)
        {
            Utils.CloseStreamSilent(stream);
        }

        public void DeleteFileSilent(string fileName)
        {
            Utils.DeleteFileSilent(fileName);
        }

        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public bool DirectoryExists(string directory)
        {
            return Directory.Exists(directory);
        }

        public long GetFileSize(string filePath)
        {
            // Throws FileNotFoundException when the file does not exist.
            return new FileInfo(filePath).Length;
        }

        public void WriteAllBytes(string filePath, Stream fileStream)
        {
            WriteStreamToFile(fileStream, filePath);
        }

        /// <summary>
        /// Here inputStream is the source that gets written, unlike in CopyFileToStream.
        /// </summary>
        public void CopyStream(string fileName, Stream inputStream)
        {
            WriteStreamToFile(inputStream, fileName);
        }

        /// <summary>
        /// Appends the whole file to the given stream, which stays open.
        /// </summary>
        public void CopyFileToStream(string fileName, Stream inputStream)
        {
            // The file is closed even when the copy throws.
            using (var fileStream = File.OpenRead(fileName))
            {
                Utils.CopyStream(fileStream, inputStream);
            }
        }

        public string ReadFileToString(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        public string[] GetFiles(string path, string searchPattern)
        {
            return Directory.GetFiles(path, searchPattern);
        }

        /// <summary>
        /// File.Create truncates an existing file. Only the output is closed; the input stays open
        /// for the caller.
        /// </summary>
        private static void WriteStreamToFile(Stream input, string fileName)
        {
            using (var output = File.Create(fileName))
            {
                Utils.CopyStream(input, output);
            }
        }
    }
}
