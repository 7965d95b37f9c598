/*
 * Holds one subject's role on an edit (review zone role, contributor and check-out flags) as a
 * business object stored in the base property store under EditRoleDTO keys, with no behaviour
 * beyond the base class.
 */
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class EditRole : BusinessObject
    {
        public EditRole() : base()
        {
           

            _dtoType = typeof(EditRoleDTO);
            _recordType = EditRoleDTO.RECORD_TYPE;
        }

        public int EditId
        {
            set { setProperty(EditRoleDTO.EDIT_ID, value); }
            get { return getIntProperty(EditRoleDTO.EDIT_ID); }
        }

        public int SubjectId
        {
            set { setProperty(EditRoleDTO.SUBJECT_ID, value); }
            get { return getIntProperty(EditRoleDTO.SUBJECT_ID); }
        }

        public string ReviewZoneRole
        {
            set { setProperty(EditRoleDTO.REVIEW_ZONE_ROLE, value); }
            get { return getProperty(EditRoleDTO.REVIEW_ZONE_ROLE); }
        }

        /// <summary>
        /// Both flags are read through getBoolProperty.
        /// </summary>
        public bool IsContributor
        {
            set { setProperty(EditRoleDTO.IS_CONTRIBUTOR, value); }
            get { return getBoolProperty(EditRoleDTO.IS_CONTRIBUTOR); }
        }

        public bool CheckOut
        {
            set { setProperty(EditRoleDTO.CHECK_OUT, value); }
            get { return getBoolProperty(EditRoleDTO.CHECK_OUT); }
        }
    }
}
