using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;


namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    /// <summary>
    /// Grid wrapper for one external login source of a subject.
    /// </summary>
    public class SubjectExtSourceDTOWrapper : WrapperDataSource.Wrapper
    {

        private SubjectExtSourceDTO _obj;

        private DTOWrapperContext Context { get; set; }
        public void init(object obj, object context)
        {
            _obj = (SubjectExtSourceDTO)obj;
            Context = (DTOWrapperContext)context;
        }
        public SubjectExtSourceDTO Dto
        {
            get
            {
                return _obj;
            }
        }

        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }
        public string SubjectRef
        {
            get
            {
                return _obj.SubjectRef;
            }
        }
        public string ExtSource
        {
            get
            {
                return _obj.ExtSource;
            }
        }
        public string ExtRef
        {
            get
            {
                return _obj.ExtRef;
            }
        }
        public bool Active
        {
            get
            {
                return _obj.Active;
            }
        }

        /// <summary>
        /// Fixed English "Yes"/"No" text, not taken from the resource files.
        /// </summary>
        public string Enabled
        {
            get
            {
                return _obj.Active ? "Yes" : "No";
            }
        }

        /// <summary>
        /// These two values are held only on the wrapper and are not copied from the DTO.
        /// </summary>
        public bool SendWelcomeEmail { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Sorting is done by SubjectDTOWrapper's comparer, not by a comparer of this class.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            return new SubjectDTOWrapper.MyComparer(sortExpr, descending);
        }

    }
}
