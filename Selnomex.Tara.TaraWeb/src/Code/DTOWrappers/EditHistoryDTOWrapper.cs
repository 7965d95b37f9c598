using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    /// <summary>
    /// Wrapper for one entry of a document's edit history, as shown by the edit history grid.
    /// </summary>
    public class EditHistoryDTOWrapper : WrapperDataSource.Wrapper
    {
        private EditHistoryDTO _obj;

        private DTOWrapperContext _context;

        public void init(object obj, object context)
        {
            _obj = (EditHistoryDTO)obj;
            _context = (DTOWrapperContext)context;
        }

        public int ReviewId
        {
            get { return _obj.ReviewID; }
        }

        public int DocumentId
        {
            get { return _obj.DocumentID; }
        }

        public int EditId
        {
            get { return _obj.EditId; }
        }

        public int EditVersionId
        {
            get { return _obj.EditVersionId; }
        }

        public string Title
        {
            get { return _obj.Title; }
        }

        public int Version
        {
            get { return _obj.Version; }
        }

        public string UpdateDate
        {
            get { return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.UpdateDate, true); }
        }

        public int ModificationCount
        {
            get { return _obj.ModificationCount; }
        }

        public string Status
        {
            get { return _obj.Status; }
        }

        /// <summary>
        /// The description comes from the "H" group of status codes, as for edit versions.
        /// </summary>
        public string StatusDescription
        {
            get { return _context.AppManager.StatusCodes.GetStatusCodeDesc("H", _obj.Status); }
        }

        /// <summary>
        /// The subject the entry belongs to, as its id text (empty when the entry has none).
        /// </summary>
        public string SubjectID
        {
            get { return _obj.SubjectDTO == null ? "" : _obj.SubjectDTO.ObjectId.ToString(); }
        }

        public string SubjectName
        {
            get { return _obj.SubjectDTO == null ? "" : _obj.SubjectDTO.FullName; }
        }

        public string LastUpdatedByName
        {
            get { return _obj.LastUpdatedBySubjectDTO == null ? "" : _obj.LastUpdatedBySubjectDTO.FullName; }
        }

        /// <summary>
        /// The edit history grid is not sortable.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }
    }
}
