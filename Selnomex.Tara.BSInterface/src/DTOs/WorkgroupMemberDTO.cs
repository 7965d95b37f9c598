/*
 * Serializable membership of a subject in a workgroup, with its workgroup and compose roles.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class WorkgroupMemberDTO
    {
        public int ObjectId;
        public int WorkgroupId;
        public string WorkgroupRole;
        public string ComposeRole;
        public int SubjectId;
        public SubjectDTO SubjectDTO;
    }
}
