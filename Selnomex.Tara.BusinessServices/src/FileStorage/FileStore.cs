using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileStorage
{
    /// <summary>
    /// 	Manages the storage of document related data files.
    /// </summary>
    public class FileStore : IFileStore
    {
        /// <summary>
        /// 	Hardcoded value to denote a default file id.
        /// </summary>
        public const string FILE_ID_DEFAULT = "1";

        /// <summary>
        /// 	Hardcoded value to denote an html file id.
        /// </summary>
        public const string FILE_ID_HTML2 = "2";

        /// <summary>
        /// Hardcoded value to denote the File Id for Document Map that uses Version 2 PDF Library
        /// </summary>
        public const string FILE_ID_DOCUMENTMAP2 = "2";

        /// <summary>
        /// Hardcoded value to denote the File Id for Document Map that uses Version 3 PDF Library
        /// </summary>
        public const string FILE_ID_DOCUMENTMAP3 = "3";

        /// <summary>
        /// Hardcoded value to denote the file Id for version
        /// </summary>
        public const string FILE_ID_VERSION = "0";

        /// <summary>
        /// 	Hardcoded value to denote a zero modification count.
        /// </summary>
        public const int FILE_MODIFICATION_COUNT_DEFAULT = 0;

        private readonly IBlobStore _blobStore;

        /// <summary>
        /// Constructor accepting a block store.
        /// </summary>
        /// <param name="blobStore">The underlying blob store.</param>
        public FileStore(IBlobStore blobStore)
        {
            _blobStore = blobStore;
        }

        public FileStore()
        {
        }

        /// <summary>
        /// 	Gets the physical path to a document data file.
        /// </summary>
        /// <param name="documentId">The internal unique identifier of a document.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <returns>Returns the physical location of the matching file.</returns>
        /// <exception cref="TaraException">Throws <see cref="TaraException">TaraException</see> if the data file is not found.</exception>
        public virtual string GetFilePath(int documentId, string fileType, string fileId , int modificationCount)
        {
            string fileNamePattern;

            if (modificationCount > 0 && !fileType.Equals("orig") && fileType != "images")
            {
                // Versioned names put the suffix after the file id, so document 42, type "html",
                // id "2", count 3 gives the pattern "42.html.2_V3.*"; "orig" files are never
                // versioned here.
                fileNamePattern = documentId + "." + fileType + "." + fileId + "_V" + Convert.ToString(modificationCount) + ".*";
            }
            else
            {
				if (fileType == "images")
				{
					if (modificationCount > 0)
					{
						// Image files live in a per-version folder, so document 42 at count 3
						// looks under "42.images_V3/" for names starting with the file id.
						fileNamePattern = documentId + "." + fileType + "_V" + Convert.ToString(modificationCount) + "/" + fileId + "*";
					}
					else
					{
						fileNamePattern = documentId + "." + fileType + "/" + fileId + "*";
					}
				}
				else
					fileNamePattern = documentId + "." + fileType + "." + fileId + ".*";
            }
            // The pattern must match exactly one file; zero or several matches both fall through
            // to the error and fallback branch below.
            string[] fileNames = Directory.GetFiles(GetRootDir(documentId), fileNamePattern);
            if (fileNames.Length != 1)
            {
                // fallback to non-versioned files
                if (modificationCount > 0 && !fileType.Equals("orig") && fileType != "images")
                {
                    fileNamePattern = documentId + "." + fileType + "." + fileId + ".*";
                    fileNames = Directory.GetFiles(GetRootDir(documentId), fileNamePattern); 
                    // Only an empty fallback fails; if the unversioned pattern matches several
                    // files, the first one returned is used without error.
                    if (fileNames.Length == 0)
                    {
                        throw new TaraException(
                            BSResource.BSResource149 + fileNamePattern +
                            BSResource.BSResource150 + GetRootDir(documentId) + 
                            BSResource.BSResource151 + fileNames.Length + BSResource.BSResource152);
                    }
                }
                else
                {
                    // Images and "orig" files have no fallback, so a missing or ambiguous match
                    // throws straight away.
                    throw new TaraException(
                        BSResource.BSResource149 + fileNamePattern +
                        BSResource.BSResource150 + GetRootDir(documentId) + 
                        BSResource.BSResource151 + fileNames.Length + BSResource.BSResource152);                    
                }
            }
            // Reached with at least one name, either from an exact single match or from a
            // non-empty fallback.
            return fileNames[0];
        }

		/// <summary>
		/// Gets all file names in the supplied subfolder.
		/// </summary>
		public IEnumerable<string> GetAllFileNames(int documentId, string subFolder) =>
			_blobStore.GetAllFileNames(documentId, subFolder);

        /// <summary>
        ///	Gets the name of a document data file.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <returns>Returns the unique identifying filename.</returns>
        public virtual string GetFileName(int documentId, string fileType, string fileId, int modificationCount)
        {
            string completePath = GetFilePath(documentId, fileType, fileId, modificationCount);
            return Path.GetFileName(completePath);
        }
        /// <summary>
        /// Check if the file exist or not
        /// </summary>
        /// <param name="documentId">The internal unique identifier of a document.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <returns>Return true if file exist otherwise return false</returns>
        public bool FileExists(int documentId, string fileType, string fileId, int modificationCount)
        {
            // Existence is judged by whether the path lookup throws, so an ambiguous match on an
            // image or "orig" file counts as missing.
            try
            {
                this.GetFilePath(documentId, fileType, fileId, modificationCount);
                return true;
            }
            catch (TaraException)
            {
                // Only the lookup's own exception is treated as "not found"; other exceptions,
                // such as a missing root folder, still propagate.
                return false; ;
            }
        }
        /// <summary>
        /// 	Stores an input stream to the data store.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="fileExtension">The extension of the file to be stored.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <param name="inputStream">The source data.</param>
        /// <exception cref="TaraException">Throws <see cref="TaraException">TaraException</see> if the input stream is null.</exception>
        public virtual void StoreFile(int documentId, string fileType, string fileId, string fileExtension, int modificationCount, Stream inputStream)
        {
            string fileName;
            // The versioned name must match the pattern GetFilePath builds; fileExtension is
            // appended as given, so it needs its own leading dot.
            if (modificationCount > 0)
            {
                fileName = documentId + "." + fileType + "." + fileId + "_V" + Convert.ToString(modificationCount) + fileExtension;
            }
            else
            {
                fileName = documentId + "." + fileType + "." + fileId + fileExtension;
            }
            this.StoreFile(documentId, fileName, inputStream);			
        }

        public virtual void StoreFile(int documentId, string fileName, Stream inputStream)
        {
            _blobStore.StoreBlob(documentId, fileName, inputStream);
        }

        public virtual Stream StoreFile(int documentId, string fileName)
        {
            // The returned stream writes to the blob store under fileName; the caller owns it and
            // must dispose it.
            return new FileStoreWriteStream(documentId, fileName, _blobStore);
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public virtual void StoreAllFiles(int documentId, string tempDir)
        {
            // Only top-level files are stored, each under its bare file name; subfolders of
            // tempDir are ignored.
            foreach (string file in Directory.GetFiles(tempDir))
                StoreFile(documentId, Path.GetFileName(file), file);
        }

        /// <summary>
        /// 	Retrieves a data file from the datastore and copies it on an output stream.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileName">The unique identifying filename.</param>
        /// <param name="outputStream">The destination data.</param>
        public virtual void GetFile(int documentId, string fileName, Stream outputStream)
        {
            using (Stream inputStream = GetFile(documentId, fileName))
            {
                Utils.CopyStream(inputStream, outputStream);
            }
        }

        /// <summary>
        /// 	Retrieves a data file stream from the datastore.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileName">The unique identifying filename.</param>
        /// <returns>Returns an input stream of the data.</returns>
        public virtual Stream GetFile(int documentId, string fileName)
        {
            // The name is joined to the root folder as is, with no pattern matching or version
            // fallback.
            return new FileStream(GetRootDir(documentId) + "/" + fileName, FileMode.Open, FileAccess.Read);  
        }

        /// <summary>
        /// 	Retrieves a data file from the datastore and copies it on an output stream.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <param name="outputStream">The destination data.</param>
        public virtual void GetFile(int documentId, string fileType, string fileId , int modificationCount, Stream outputStream)
        {
            using (Stream inputStream = GetFile(documentId, fileType, fileId, modificationCount))
            {
                Utils.CopyStream(inputStream, outputStream);
            }
        }

        /// <summary>
        /// 	Retrieves a data file stream from the datastore.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <returns>Returns an input stream of the data.</returns>
        public virtual Stream GetFile(int documentId, string fileType, string fileId, int modificationCount)
        {
            string filePath = GetFilePath(documentId, fileType, fileId, modificationCount);
            return new FileStream(filePath, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Retrieve a data file stream from the datastore asynchronously.
        /// This stream is suitable for use by code that can take advantage of async processing.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <returns></returns>
        public Stream GetFileAsync(int documentId, string fileType, string fileId, int modificationCount)
        {
            string filePath = GetFilePath(documentId, fileType, fileId, modificationCount);

            // FileShare.Read lets other readers open the file at the same time;
            // FileOptions.Asynchronous enables overlapped I/O for async reads.
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.Asynchronous);
        }

        /// <summary>
        /// Retrieve a data file stream from the datastore asynchronously.
        /// This stream is suitable for use by code that can take advantage of async processing.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileName">File name</param>
        /// <returns></returns>
        public Stream GetFileAsync(int documentId, string fileName)
        {
            return new FileStream(GetRootDir(documentId) + "/" + fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.Asynchronous);
        }

        /// <summary>
        /// 	Copies a data file to a local destination path.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileName">The unique identifying filename.</param>
        /// <param name="outputFilePath">The destination path.</param>
        public void CopyFileOut(int documentId, string fileName, string outputFilePath)
        {
	        // open the file stream.
	        using (Stream stream = new FileStream(outputFilePath, FileMode.CreateNew))
            {
		        // call the method that reads the stream.
		        GetFile(documentId, fileName, stream);
            }           
        }

        /// <summary>
        /// 	Gets a write stream to a data file on the datastore.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <returns>Returns an open write stream to the desired datafile.</returns>
        public Stream WriteFile(int documentId, string fileType, string fileId, int modificationCount)
        {
            // Opens the file that already exists and truncates it, so the new content replaces
            // the old content entirely.
            return new FileStream(GetFilePath(documentId, fileType, fileId, modificationCount), FileMode.Truncate, FileAccess.Write);
        }

        /// <summary>
        /// 	Deletes a document data file from the data file repository.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        public void DeleteFile(int documentId, string fileType, string fileId, int modificationCount)
        {
            // Removes only the one file the lookup resolves; if a versioned lookup fell back, the
            // unversioned base file is deleted instead.
            System.IO.File.Delete(GetFilePath(documentId, fileType, fileId, modificationCount));
        }

	    /// <summary>
	    /// Deletes all files for a document.
	    /// </summary>
	    /// <param name="documentId">ID of the document whose files to delete.</param>
	    public virtual void DeleteAllFiles(int documentId)
	    {
            // A null subfolder lists the document's files from the blob store; image folders are
            // removed separately below.
            foreach (string fileName in GetAllFileNames(documentId, null))
            {
                _blobStore.DeleteFile(documentId, fileName);
            }

            DeleteImageFolder(documentId);
	    }

        private void DeleteImageFolder(int documentId)
        {
            string filePattern = documentId + ".images*";
            // The wildcard matches the base "42.images" folder and every "42.images_V*" version
            // folder.
            var imageFolder = Directory.GetDirectories(GetRootDir(documentId), filePattern)
                .Where(folder => new DirectoryInfo(folder).Exists);
            foreach(string folder in imageFolder)
            {
                // Recursive delete removes each folder together with all its image files.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// 	This is a method for exporting doc files into a particular folder
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileType">The type of data file depending on the conversion process.</param>
        /// <param name="fileId">The intended id value of the data file.</param>
        /// <param name="modificationCount">The modification number of a working document.</param>
        /// <param name="rootDir">The folder to export the files</param>
        public void ExportFile(int documentId, string fileType, string fileId, int modificationCount, string rootDir)
        {
            string fromPath = GetFilePath(documentId, fileType, fileId, modificationCount);
            string fileName = Path.GetFileName(fromPath);

            // The export keeps the repository's folder layout under rootDir, so files from
            // different documents do not collide.
            string toDir = rootDir + "/" + FilePathFromId(documentId);
            if (fileType == "images")
            {
                // Image files are copied into a folder named like the source one, with the "_V"
                // suffix only when the count is above zero.
                toDir = modificationCount > 0
                            ? $"{toDir}/{documentId}.{fileType}_V{modificationCount}"
                            : $"{toDir}/{documentId}.{fileType}";
            }
            // CreateDirectory does nothing if the folder exists, so exporting several files into
            // one folder is fine.
            Directory.CreateDirectory(toDir);
            string toPath = toDir + "/" + fileName;
            // File.Copy without overwrite throws if the target file already exists.
            File.Copy(fromPath, toPath);
        }

        public virtual string GetRootDir(int documentId)
        {
            // Folder paths require the blob store to be a FileSystemBlobStore; any other store, or
            // the parameterless constructor, makes this cast or call fail.
            return ((FileSystemBlobStore)_blobStore).GetRootDir(documentId);
        }

        /// <summary>
        /// 	Copies a local source file to a data file on the datastore.
        /// </summary>
        /// <param name="documentId">The unique identifier of a document in the repository.</param>
        /// <param name="fileName">The destination filename.</param>
        /// <param name="sourceFile">The source file path.</param>
        public virtual void StoreFile(int documentId, string fileName, string sourceFile)
        {
            using (Stream inputStream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read))
            {
                StoreFile(documentId, fileName, inputStream);
            }
        }

        private string FilePathFromId(int id)
        {
            return ((FileSystemBlobStore)_blobStore).FilePathFromId(id);
        }
    }
}
