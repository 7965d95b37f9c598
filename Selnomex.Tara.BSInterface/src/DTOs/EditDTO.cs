/*
 * Serializable data carrier for one edit zone: its ids, start and end paragraphs, titles,
 * Edit-in-Word state, zone status, and the lists of its versions and roles.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class EditDTO
    {
        public int ObjectId;
        public int ReviewId;
        public int DocumentId;
        public int SubjectId;
        public SubjectDTO SubjectDTO;
        public string StartParagraphId;
        public string EndParagraphId;
        public string Title;
        public string Description;
        public string subSectionStartParagraphId;
        public string subSectionEndParagraphId;
        public string DefaultRoleForZone;
        public bool IsEditInWordEnabled;
        public string EditInWordStatus; // compose role that have edited in word
        public StatusCodes.ZoneStatus ZoneStatus;
        /// <summary>
        /// Not initialised, so this is null on a new instance until filled in. The same holds for
        /// EditRoleDTOs and ParagraphIds.
        /// </summary>
        public List<EditVersionDTO> EditVersionDTOs;
        public string DisplayEditInWordStatus;
        public List<EditRoleDTO> EditRoleDTOs;
        public EditRoleDTO EditInWordDownloadedBy;
        public DateTime CreateDate;
        public DateTime UpdateDate;
        public List<string> ParagraphIds;
        public string DisplayStartParagraphId;
        public string DisplayEndParagraphId;
        public string DisplayContributors;
        public string ZoneRangeType;
        /// <summary>
        /// Kept apart from Title, Description and EndParagraphId; nothing in this class copies or
        /// compares the two sets of values.
        /// </summary>
        public string OriginalTitle;
        public string OriginalDescription;
        public string OriginalEndParagraphId;
    }
}
