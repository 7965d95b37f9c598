/*
 * Links a subject to a distribution list with a role and a manager-delegator flag, stored in the
 * base property store under DistEntryDTO keys. An optional loaded Subject object is kept in a
 * field, and GetDto embeds its DTO only when it has been set.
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
    public class DistEntry : BusinessObject
    {
        private Subject _subject;

        public DistEntry() : base()
        {

            _dtoType = typeof(DistEntryDTO);
            _recordType = DistEntryDTO.RECORD_TYPE;
        }

        public override object GetDto()
        {
            DistEntryDTO dto = (DistEntryDTO) base.GetDto();
            // Subject is not loaded with the entry; callers must assign it for the DTO to carry
            // SubjectDTO.
            if (_subject != null)
            {
                dto.SubjectDTO = (SubjectDTO)_subject.GetDto();
            }

            return dto;
        }

        public int DistListId
        {
            set { setProperty(DistEntryDTO.DIST_LIST_ID, value); }
            get { return getIntProperty(DistEntryDTO.DIST_LIST_ID); }
        }

        public int SubjectId
        {
            set { setProperty(DistEntryDTO.SUBJECT_ID, value); }
            get { return getIntProperty(DistEntryDTO.SUBJECT_ID); }
        }

        public string Role
        {
            set { setProperty(DistEntryDTO.ROLE, value); }
            get { return getProperty(DistEntryDTO.ROLE); }
        }

        public bool ManagerDelegator
        {
            set { setProperty(DistEntryDTO.MANAGER_DELEGATOR, value); }
            get { return getBoolProperty(DistEntryDTO.MANAGER_DELEGATOR); }
        }

        public Subject Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
    }
}
