/*
 * EditVersion is a business record for one numbered version of an edit, linked back to it by
 * EditId. It holds the version's status, modification count, a replacement document id and the
 * subjects who uploaded and last updated it. Every field is read and written by name through the
 * inherited property accessors. The constructor fixes the DTO type and the record type
 * "EditVersion" used by the base.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class EditVersion : BusinessObject
    {
        public EditVersion()
        {
            _dtoType = typeof(EditVersionDTO);
            _recordType = "EditVersion";
        }

        public int EditId
        {
            get { return getIntProperty("EditId"); }
            set { setProperty("EditId", value); }
        }

        public int Version
        {
            get { return getIntProperty("Version"); }
            set { setProperty("Version", value); }
        }

        public DateTime UpdateDate
        {
            get { return getDateTimeProperty("UpdateDate"); }
            set { setProperty("UpdateDate", value); }
        }

        public int ModificationCount
        {
            get { return getIntProperty("ModificationCount"); }
            set { setProperty("ModificationCount", value); }
        }

        public string Status
        {
            get { return getProperty("Status"); }
            set { setProperty("Status", value); }
        }

        public int ReplaceDocumentId
        {
            get { return getIntProperty("ReplaceDocumentId"); }
            set { setProperty("ReplaceDocumentId", value); }
        }

        public int UploadedBySubjectId
        {
            get { return getIntProperty("UploadedBySubjectId"); }
            set { setProperty("UploadedBySubjectId", value); }
        }

        public int LastUpdatedBySubjectId
        {
            get { return getIntProperty("LastUpdatedBySubjectId"); }
            set { setProperty("LastUpdatedBySubjectId", value); }
        }
    }
}
