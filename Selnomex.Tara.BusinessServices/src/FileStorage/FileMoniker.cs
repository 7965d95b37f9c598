/*
 * Plain data that names one stored file: the owning document id, a file type, a file id and a
 * modification count, all held in public mutable fields.
 */
namespace Selnomex.Tara.BusinessServices.FileStorage
{
    public class FileMoniker
    {
        public int DocumentId;
        public string FileType;
        public string FileId;
        public int ModificationCount;

        public FileMoniker(int documentId, string fileType, string fileId)
        {
            DocumentId = documentId;
            FileType = fileType;
            FileId = fileId;
            ModificationCount = 0;
        }

        /// <summary>
        /// Chains to the three-argument constructor, then replaces the zero count that constructor
        /// set.
        /// </summary>
        public FileMoniker(int documentId, string fileType, string fileId, int modificationCount)
            : this(documentId, fileType, fileId)
        {
            ModificationCount = modificationCount;
        }
    }
}
