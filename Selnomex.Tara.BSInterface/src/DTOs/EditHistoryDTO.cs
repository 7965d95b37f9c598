/*
 * Serializable history row for an edit: review, document, edit and version ids, title, date,
 * counts and status, plus two subject records, one of them for the last updater.
 */
using System;
namespace Selnomex.Tara.BSInterface.DTOs
{    
    [Serializable]
    public class EditHistoryDTO
    {
        public int ReviewID;
        public int DocumentID;
        public int EditId;
        public int EditVersionId;
        public string Title;
        public int Version;
        public DateTime UpdateDate;
        public int ModificationCount;
        public string Status;
        public SubjectDTO SubjectDTO;
        public SubjectDTO LastUpdatedBySubjectDTO;
    }
}
