/*
 * Serializable workgroup record: name, description, ids, external source and reference, and
 * taskgroup, public and monitor flags.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class WorkgroupDTO
    {
        public string WorkgroupName;
        public string DescriptionNote; 
        public int ObjectId;
        public int LicenseId;
        public string ExtSource;
        public string ExtRef;
        public bool IsTaskgroup;
        public bool IsPublic;
        public bool IsAllMonitor;
        public int ParentWorkgroupId;
        /// <summary>
        /// True only when ExtSource and ExtRef are both non-null. For example, ExtSource set with
        /// ExtRef null returns false.
        /// </summary>
        public bool IsLocked()
        {
            if(ExtSource != null && ExtRef != null)
            {
                return true;
            }

            return false;
        }
    }
}
