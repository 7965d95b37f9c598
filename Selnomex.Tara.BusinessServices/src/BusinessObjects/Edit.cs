/*
 * Edit is a business record whose fields are all stored by name through the inherited property
 * accessors and saved under the record type "Edit". These fields cover the document, review,
 * paragraph range, subject, title, flags, dates and Edit-in-Word settings. The loaded Subject
 * object is held apart from those stored fields. GetDto folds it into the transfer object as a
 * nested SubjectDTO only when one has been attached.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class Edit : BusinessObject
    {
        /// <summary>
        /// Set only through the Subject property and not kept in the named property store, so it
        /// stays null unless a caller assigns it.
        /// </summary>
        private Subject _subject;

        public Edit()
        {
            _dtoType = typeof(EditDTO);
            _recordType = "Edit";
        }

        public override object GetDto()
        {
            // The cast assumes the base builds an instance of the type put in _dtoType by the
            // constructor. With a null Subject, the DTO's SubjectDTO is left as the base produced
            // it.
            EditDTO dto = (EditDTO)base.GetDto();

            if (_subject != null)
            {
                dto.SubjectDTO = (SubjectDTO)_subject.GetDto();
            }
            return dto;
        }

        public int DocumentId
        {
            get { return getIntProperty("DocumentId"); }
            set { setProperty("DocumentId", value); }
        }

        public int ReviewId
        {
            get { return getIntProperty("ReviewId"); }
            set { setProperty("ReviewId", value); }
        }

        public string StartParagraphId
        {
            get { return getProperty("StartParagraphId"); }
            set { setProperty("StartParagraphId", value); }
        }

        public string EndParagraphId
        {
            get { return getProperty("EndParagraphId"); }
            set { setProperty("EndParagraphId", value); }
        }

        /// <summary>
        /// Stored id only: assigning Subject does not update it, and changing it does not reload
        /// Subject, so callers keep the two in step.
        /// </summary>
        public int SubjectId
        {
            get { return getIntProperty("SubjectId"); }
            set { setProperty("SubjectId", value); }
        }

        public Subject Subject
        {
            get {return _subject;}
            set {_subject = value;}
        }

        public string Title
        {
            get { return getProperty("Title"); }
            set { setProperty("Title", value); }
        }

        public string Description
        {
            get { return getProperty("Description"); }
            set { setProperty("Description", value); }
        }

        public string PermissionFlags
        {
            get { return getProperty("PermissionFlags"); }
            set { setProperty("PermissionFlags", value); }
        }

        public DateTime UpdateDate
        {
            get { return getDateTimeProperty("UpdateDate"); }
            set { setProperty("UpdateDate", value); }
        }

        public string DefaultRoleForZone
        {
            get { return getProperty("DefaultRoleForZone"); }
            set { setProperty("DefaultRoleForZone", value); }
        }

        public bool IsEditInWordEnabled
        {
            get { return getBoolProperty("IsEditInWordEnabled"); }
            set { setProperty("IsEditInWordEnabled", value); }
        }

        public string EditInWordStatus
        {
            get { return getProperty("EditInWordStatus"); }
            set { setProperty("EditInWordStatus", value); }
        }

        public DateTime CreateDate
        {
            get { return getDateTimeProperty("CreateDate"); }
            set { setProperty("CreateDate", value); }
        }
    }
}
