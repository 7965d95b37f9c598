/*
 * Two serializable filter objects: one for listing edit zones in a review document, the other for
 * listing the versions of one edit by status and sort direction.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ListEditDTO
    {
        public int ObjectId;
        public int ExcludeObjectId;
        public int ReviewId;
        public int DocumentId;
        public int SubjectId;
        public bool IncludeSubjectDto;
        public string StartParagraphId;
        public string EndParagraphId;
        public string EditInWordStatus;
        /// <summary>
        /// False on a new instance, so a new filter doesn't ask for completed edits to be left out.
        /// </summary>
        public bool NotIncludeCompletedEdit;
        public string OriginalEndParagraphId;
        public DateTime UpdateDate;
        public bool IsEditInWordEnabled;
    }

    [Serializable]
    public class ListEditVersionDTO
    {
        public int ObjectId;
        public int EditId;
        public int Version;
        public string Status;
        public bool Descending;
    }
}
