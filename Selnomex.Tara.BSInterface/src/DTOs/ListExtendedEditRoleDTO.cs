/*
 * Filter for listing extended edit roles. It narrows the list by edit, review, document, subject,
 * paragraph range, edit-in-Word status and several flags, and it says whether subject details are
 * included.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ListExtendedEditRoleDTO
    {
        public int EditId;
        public int ReviewId;
        public int DocumentId;
        public int SubjectId;
        public bool IncludeSubjectDto;
        public string StartParagraphId;
        public string EndParagraphId;      
        public string EditInWordStatus;
		public bool NotIncludeCompletedEdit;
		public DateTime UpdateDate;
        public bool IsEditInWordEnabled;
        public bool IsContributor;
        public bool CheckOut;
    }
}
