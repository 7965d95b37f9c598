/*
 * Treats two WorkgroupDTOs as equal when their ObjectIds match and ignores every other field.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs
{
    public class WorkgroupDTOComparer : IEqualityComparer<WorkgroupDTO>
    {
        #region IEqualityComparer<WorkgroupDTO> Members

        /// <summary>
        /// Hashes come from ObjectId too, so Distinct or a HashSet keeps one entry per id. A null
        /// argument throws, because ObjectId is read without a null check.
        /// </summary>
        public bool Equals(WorkgroupDTO x, WorkgroupDTO y)
        {
            return (x.ObjectId == y.ObjectId);
        }

        public int GetHashCode(WorkgroupDTO workgroupDTO)
        {
            return workgroupDTO.ObjectId.GetHashCode();
        }

        #endregion
    }
}
