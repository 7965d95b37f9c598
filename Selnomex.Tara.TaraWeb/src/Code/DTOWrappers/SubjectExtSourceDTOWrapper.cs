/*
 * Adapts a SubjectExtSourceDTO for data binding. Read-only properties pass the DTO's fields
 * through, Enabled turns Active into "Yes" or "No", and SendWelcomeEmail and Password are settable
 * values held on the wrapper, not on the DTO. The comparer sorts by any public property of the
 * wrapper, found by name through reflection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;


namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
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

        public string Enabled
        {
            get
            {
                return _obj.Active ? "Yes" : "No";
            }
        }

        public bool SendWelcomeEmail { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Sorting is done by the comparer of this class, by the property named in the sort expression.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            return new MyComparer(sortExpr, descending);
        }

        private class MyComparer : IComparer
        {
            private readonly string _sortExpr;
            private readonly bool _descending;

            public MyComparer(string sortExpr, bool descending)
            {
                _sortExpr = sortExpr;
                _descending = descending;
            }

            public int Compare(object x, object y)
            {
                // The lookup is by exact, case-sensitive property name; an unknown name makes
                // every pair compare equal, which leaves the order up to the sort algorithm.
                PropertyInfo prop = typeof(SubjectExtSourceDTOWrapper).GetProperty(_sortExpr);
                if (prop == null)
                    return 0;
                // Comparer.Default compares strings with the current culture and puts null before
                // non-null, so sorting on Active puts false before true; values that are not
                // IComparable make it throw ArgumentException.
                int result = Comparer.Default.Compare(prop.GetValue(x, null), prop.GetValue(y, null));
                return _descending ? -result : result;
            }
        }

    }
}
