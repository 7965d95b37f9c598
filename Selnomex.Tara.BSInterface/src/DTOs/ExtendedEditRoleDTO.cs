/*
 * Flattens an edit zone and one subject's role in it into a single record. ToEditRoleDto and
 * ToEditDto split that record back into its two underlying DTOs, and each takes only its own
 * fields. Both methods return new objects, so changing a result leaves this record untouched.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ExtendedEditRoleDTO
    {
        public int EditRoleId;
        public int EditId;
        public int ReviewId;
        public int DocumentId;
        public int SubjectId;
        public SubjectDTO SubjectDTO;
        public string StartParagraphId;
        public string EndParagraphId;
        public string Title;
        public string Description;
        public string ReviewZoneRole;
        public DateTime UpdateDate;
        public string DefaultRoleForZone;
        public bool IsEditInWordEnabled;
        public string EditInWordStatus;
        public bool IsContributor;
        public bool CheckOut;

        /// <summary>
        /// EditRoleId becomes the role's ObjectId. The review, document, paragraph range, title and
        /// SubjectDTO are not copied onto the role.
        /// </summary>
        public EditRoleDTO ToEditRoleDto()
        {
            return new EditRoleDTO
            {
                ObjectId = this.EditRoleId,
                EditId = this.EditId,
                SubjectId = this.SubjectId,
                ReviewZoneRole = this.ReviewZoneRole,
                IsContributor = this.IsContributor,
                CheckOut = this.CheckOut,
            };
        }

        /// <summary>
        /// EditId becomes the edit's ObjectId. SubjectId, the zone role and the contributor and
        /// checkout flags stay with the role and are left out here.
        /// </summary>
        public EditDTO ToEditDto()
        {
            return new EditDTO
            {
                ObjectId = this.EditId,
                ReviewId = this.ReviewId,
                DocumentId = this.DocumentId,
                StartParagraphId = this.StartParagraphId,
                EndParagraphId = this.EndParagraphId,
                Title = this.Title,
                Description = this.Description,
                UpdateDate = this.UpdateDate,
                DefaultRoleForZone = this.DefaultRoleForZone,
                IsEditInWordEnabled = this.IsEditInWordEnabled,
                EditInWordStatus = this.EditInWordStatus,                
            };
        }
    }
}
