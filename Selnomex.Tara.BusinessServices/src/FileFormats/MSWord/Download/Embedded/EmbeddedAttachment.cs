/*
 * Represents one stored attachment document. The constructor asks the file store for the name of
 * its original file. CopyAttachmentToTemporaryDirectory copies that file to a temporary path built
 * from the document id and the file's extension.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Selnomex.Tara.BusinessServices.FileStorage;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    [ExcludeFromCodeCoverage]
    public class EmbeddedAttachment : IEmbeddedAttachment
    {
        public string FileName { get; }
        public string FileExtension => Path.GetExtension(FileName);

        private readonly FileStore _fileStore;
        private readonly string _tempDirectory;
        private readonly int _attachDocumentId;

        public EmbeddedAttachment(FileStore fileStore, string tempDirectory, int attachDocumentId)
        {
            _fileStore = fileStore;
            _tempDirectory = tempDirectory;
            _attachDocumentId = attachDocumentId;

            FileName = _fileStore.GetFileName(_attachDocumentId, "orig", "1", 0);
        }

        public string CopyAttachmentToTemporaryDirectory()
        {
            // Example: temp directory "/tmp", id 42 and file name "spec.pdf" give
            // "/tmp/42-Attachment.pdf"; a name with no extension gives "/tmp/42-Attachment".
            var filePath = string.Format("{0}/{1}-Attachment{2}", _tempDirectory, _attachDocumentId, FileExtension);
            _fileStore.CopyFileOut(_attachDocumentId, FileName, filePath);

            return filePath;
        }
    }
}
