/*
 * Stores, reads and deletes WordML XML files for edit zones. Each file is named from document id,
 * edit id, version and extension. Writing goes through IFileStore.StoreFile, while reading and
 * deleting build a full path from GetRootDir and use FileStream or File directly.
 */
using System;
using System.IO;
using System.Xml;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.Zones
{
    public class ZoneFileStoreAccess
    {
        private readonly IFileStore _fileStore;

        public ZoneFileStoreAccess()
        {

        }

        public ZoneFileStoreAccess(IFileStore fileStore)
        {
            _fileStore = fileStore;
        }

        public bool StoreWordMl(int documentId, int version, int editId, XmlDocument xdoc)
        {
            try
            {
                // Example: documentId 12, editId 3 and version 2 give "12.edit_3.2.xml".
                // GetWordMlFileName builds the same name, so the two patterns must stay identical.
                var filename = documentId + ".edit_" + editId + "." + version + ".xml";
                //preserve the xml UI when opened in notepad
                xdoc.PreserveWhitespace = true;
                using (Stream fileStream = _fileStore.StoreFile(documentId, filename))
                {
                    xdoc.Save(fileStream);
                }
            }
            catch (TaraException)
            {
                // Only TaraException turns into false; other exceptions propagate.
                return false;
            }
            return true;
        }

        public String GetWordMlFileName(int documentId, int version, int editId, String fileExtension)
        {
            try
            {
                // Returns null only when TaraException is thrown.
                return _fileStore.GetRootDir(documentId) + "/" + documentId + ".edit_" + editId + "." + version + fileExtension;
            }
            catch (TaraException)
            {
                return null;
            }
        }

        public void GetWordMlFile(int documentId, int version, int editId, Stream outputStream)
        {
            // A null name from GetWordMlFileName makes the FileStream constructor throw.
            var stream = new FileStream(GetWordMlFileName(documentId, version, editId, ".xml"), FileMode.Open, FileAccess.Read);
            try
            {
                Utils.CopyStream(stream, outputStream);
            }
            finally
            {
                stream.Close();
            }
        }
        public Stream GetWordMlFile(int documentId, int version, int editId)
        {
            // The caller owns the returned stream and must dispose it.
            return new FileStream(GetWordMlFileName(documentId, version, editId, ".xml"), FileMode.Open, FileAccess.Read);
        }

        public virtual void DeleteSavedEditZoneFile(int documentId, int version, int editId, string fileExtension)
        {
            File.Delete(GetWordMlFileName(documentId, version, editId, fileExtension));
        }
    }
}
