/*
 * Serializable record of one subject's part in a review: role, status, notes, review time and
 * watch flag. It also carries optional review and subject DTOs, delegation fields and a subteam
 * list that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs 
{
    [Serializable]
    public class ParticipantDTO
    {
        public int ObjectId;
        public int ReviewId;
        public int SubjectId;
        public string Role;
        public string Status;
        public string Description;  // free-text description
        public string Summary;
        public DateTime UpdateDate;
        public ReviewDTO ReviewDTO;
        public SubjectDTO SubjectDTO;
        public int ReviewTime;
        public bool Watch;
        public int StatusSequence;
        /// <summary>
        /// Computed from Role by an exact, case-sensitive comparison with "Delegated". It has no
        /// backing field, so it is never stored apart from Role.
        /// </summary>
        public bool IsDelegated
        {
            get
            {
                return this.Role == "Delegated";
            }
        }

        //04-Oct-2010: Task List: New fields added to ParticipantDTO
        public List<String> SubteamList = new List<string>();
        public string ReviewZoneRole;
        public int DelegatedBy;
        public bool ManagerDelegator;

        //Scope: FR-H21
        public string Capacity;
        public string Opinion;

    }
}
