/*
 * Serializable record of one edit version: its number, update date, modification count, status, a
 * replacement document id and the subject ids tied to its upload and last update.
 */
using System;
namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class EditVersionDTO
    {
        public int ObjectId;
        public int EditId;
        public int Version;
        public DateTime UpdateDate;
        public int ModificationCount;
        public string Status;
        public int ReplaceDocumentId;
        public int UploadedBySubjectId;
        public int LastUpdatedBySubjectId;
        public int UploadedByDelegateeSubjectId;  
    }
}
