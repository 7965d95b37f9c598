using System;
using System.Linq;
using System.Xml.Xsl;

namespace Selnomex.Tara.BusinessServices.Rendering
{
    /// <summary>
    /// Provides callable functions from within an XSL Transform
    /// </summary>
    public class XsltFunctions
    {
        // Link to our document file store implementation
        readonly FileStorage.FileStore _fileStore;

        readonly int _documentId;


        /// <summary>
        /// Constructor.
        /// </summary>
        public XsltFunctions(FileStorage.FileStore fileStore, int documentId)
        {
            _fileStore = fileStore;
            _documentId = documentId;
        }

        /// <summary>
        /// Reads a file of the current document from the file store and returns its content as Base64.
        /// </summary>
        public string GetFileFromFileStoreAsBase64(string fileName)
        {
            // The buffer is disposed when the call returns, so the whole file is held in memory
            // once as bytes and once as Base64 text.
            using (var strm = new System.IO.MemoryStream())
            {
                // The stream is filled by the file store first, so the Base64 covers the whole
                // file; an empty file yields an empty string.
                _fileStore.GetFile(_documentId, fileName, strm);
                return Convert.ToBase64String(strm.ToArray());
            }
        }
    }
}
