using System.Collections.Generic;
using System.IO;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileStorage
{
    /// <summary>
    ///     A BLOB store is based on each Document having a binary file associated with it. The
    ///     id in the review Manager for the file is the filename of the file in the directory
    ///     that is associated with the document.
    ///     To work with the filestore the BLobstore always needs the Documentid in order to
    ///     be able to locate the file. No other file storage method need this information.
    /// </summary>
    public interface IBlobStore
    {
        /// <summary>
        /// Blobs are stored by document id and name, but GetBlob takes only the name.
        /// </summary>
        void StoreBlob(int documentId, string name, Stream stream);
        void GetBlob(string name, Stream stream);
        /// <summary>
        /// Lists names under one document, optionally inside a subfolder.
        /// </summary>
        IEnumerable<string> GetAllFileNames(int documentId, string subFolder);
        void DeleteFile(int documentId, string name);
    }
}
