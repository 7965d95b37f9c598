/*
 * Buffers everything written to it in memory; when the stream is closed it rewinds and hands the
 * whole content to the blob store under the given document id and name.
 */
using System.IO;

namespace Selnomex.Tara.BusinessServices.FileStorage
{
    public class FileStoreWriteStream : MemoryStream
    {
        private readonly string _name;
        private readonly IBlobStore _blobStore;
        private readonly int _documentId;

        public FileStoreWriteStream(int documentId, string name, IBlobStore blobStore)
        {
            _name = name;
            _documentId = documentId;
            _blobStore = blobStore;
        }

        public override void Close()
        {
            // A closed MemoryStream reports CanRead false, so a second Close or Dispose returns
            // here and does not store the content twice.
            if (!CanRead) return;

            Flush();  // Belt and braces
            Position = 0;
            _blobStore.StoreBlob(_documentId, _name, this);
            base.Close();
        }
    }
}
