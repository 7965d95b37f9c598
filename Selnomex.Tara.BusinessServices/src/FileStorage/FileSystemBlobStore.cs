/*
 * Keeps document blobs as files under RootDir, each in a nested bucket folder derived from the
 * document id, so a path is root, then bucket, then blob name. Every operation goes through
 * GetRootDir, which creates the bucket folder, so reads, listings and deletes also create folders.
 * A blob name may carry a subfolder, which StoreBlob creates before writing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileStorage
{
    public class FileSystemBlobStore : IBlobStore
    {
        private readonly IIoHelper _ioHelper;

        public string RootDir { get; }

        public FileSystemBlobStore(string rootDir, IIoHelper ioHelper)
        {
            RootDir = rootDir;
            _ioHelper = ioHelper;
        }

        public void StoreBlob(int documentId, string name, Stream stream)
        {
            var filePath = GetFilePath(documentId, name);
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            _ioHelper.CopyStream(filePath, stream);
        }

        /// <summary>
        /// Copies a stored blob to stream. Blob names begin with the document id
        /// ("123.orig.1.docx"), which gives the folder the blob is in.
        /// </summary>
        public void GetBlob(string name, Stream stream)
        {
            string fileName = Path.GetFileName(name);
            int dot = fileName.IndexOf('.');
            // The text before the first dot, or the whole name when there is no dot, must be a
            // whole number in invariant format, or int.Parse throws. For example,
            // "sub/123.orig.1.docx" gives 123, and the full name including "sub/" is still used
            // for the path.
            int documentId = int.Parse(dot < 0 ? fileName : fileName.Substring(0, dot), System.Globalization.CultureInfo.InvariantCulture);
            using (var input = File.OpenRead(GetFilePath(documentId, name)))
            {
                Utils.CopyStream(input, stream);
            }
        }

        private string GetFilePath(int documentId, string name)
        {
            return GetRootDir(documentId) + "/" + name;
        }

        public IEnumerable<string> GetAllFileNames(int documentId, string subFolder)
        {
            string subFolderPath;
            string searchPattern;

            // A bucket holds the blobs of every id with the same id / 100, so document 123 shares
            // folder "1" with ids 100 to 199. The pattern "123.*" keeps only its own blobs. A
            // subfolder is listed in full.
            if (subFolder == null)
            {
                subFolderPath = "";
                searchPattern = documentId + ".*";
            }
            else
            {
                subFolderPath = "/" + subFolder;
                searchPattern = "*";
            }

            var dir = GetRootDir(documentId) + subFolderPath;
            // GetRootDir has just created the bucket folder, so only a missing subfolder reaches
            // the empty result.
            if (!Directory.Exists(dir))
            {
                return Enumerable.Empty<string>();
            }

            return Directory.GetFiles(dir, searchPattern).Select(Path.GetFileName);
        }

        public void DeleteFile(int documentId, string name)
        {
            // File.Delete does nothing when the file does not exist.
            File.Delete(GetFilePath(documentId, name));
        }

        public virtual string GetRootDir(int documentId)
        {
            var dirName = RootDir + "/" + FilePathFromId(documentId);

            Directory.CreateDirectory(dirName);
            return dirName;
        }

        public string FilePathFromId(int id)
        {
            // Drops the last two digits, then writes the rest as unpadded two-digit groups from
            // the right, outermost first. For example, 123456 gives part 1234 and then "12\34",
            // and 10005 gives "1\0". Ids below 100, zero and negative ids give an empty string,
            // which puts those documents straight under RootDir.
            var part = id / 100;
            var pathSb = new StringBuilder();
            while (part > 0)
            {
                if (pathSb.Length > 0)
                {
                    pathSb.Insert(0, "\\");
                }

                pathSb.Insert(0, part % 100);
                part /= 100;
            }

            return pathSb.ToString();
        }
    }
}
