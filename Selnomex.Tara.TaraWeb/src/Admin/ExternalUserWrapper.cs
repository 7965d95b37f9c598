using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Admin
{
    /// <summary>
    /// Grid wrapper for a user found in an external system, as listed when an authentication
    /// source is added to a user.
    /// </summary>
    public class ExternalUserWrapper : WrapperDataSource.Wrapper
    {
        private ExternalUserDTO _obj;

        private DTOWrapperContext Context { get; set; }

        public void init(object obj, object context)
        {
            _obj = (ExternalUserDTO)obj;
            Context = (DTOWrapperContext)context;
        }

        public ExternalUserDTO Dto
        {
            get { return _obj; }
        }

        public string FullName
        {
            get { return _obj.FullName; }
        }

        public string MailAddress
        {
            get { return _obj.MailAddress; }
        }

        public string SubjectRef
        {
            get { return _obj.SubjectRef; }
        }

        public string ExtRef
        {
            get { return _obj.ExtRef; }
        }

        public bool Active
        {
            get { return _obj.Active; }
        }

        /// <summary>
        /// Sorts by one of the text columns (FullName, MailAddress), ignoring case; any other
        /// expression throws.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            Func<ExternalUserWrapper, string> key;
            switch (sortExpr)
            {
                case "FullName": key = w => w.FullName; break;
                case "MailAddress": key = w => w.MailAddress; break;
                default: throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + sortExpr + "\"");
            }
            int sign = descending ? -1 : 1;
            return Comparer<object>.Create((x, y) => sign * string.Compare(key((ExternalUserWrapper)x), key((ExternalUserWrapper)y), true, CultureInfo.InvariantCulture));
        }
    }
}
