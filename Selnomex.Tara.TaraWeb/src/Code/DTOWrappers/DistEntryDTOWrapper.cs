/*
 * Adapts a DistEntryDTO for binding and sorting. init stores the DTO and a DTOWrapperContext, and
 * properties read either the entry or its SubjectDTO. UserName looks up the subject's login under
 * the same external source as the logged-in user, which is why the context is kept. GetComparer
 * returns a MyComparer that orders wrappers by full name, then by mail address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    internal class DistEntryDTOWrapper : WrapperDataSource.Wrapper
    {
        private DistEntryDTO _obj;

        public void init(object obj, object context)
        {
            _obj = (DistEntryDTO)obj;
            _context = (DTOWrapperContext)context;
        }

        public DistEntryDTO Dto
        {
            get
            {
                return _obj;
            }
        }
        public string SubjectId
        {
            get
            {
                return _obj.SubjectId.ToString();
            }
        }
        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }
        public string Role
        {
            get
            {
                return _obj.Role;
            }
        }
        public string FullName
        {
            get
            {
                return _obj.SubjectDTO.FullName;
            }
        }
        public string UserName 
        {
            get
            {

                // Subjects without a login source list have no user name, and an empty string is
                // returned rather than null.
                if (_obj.SubjectDTO.LoginSources == null)
                {
                    return string.Empty;
                }
                // Matches on the external source of whoever is logged in, so the same entry can
                // show different user names to users of different sources; if no source matches,
                // the result is empty.
                var loginId = _context.LoginContext.SubjectExtSourceDTO.ExtSource;
                var l = _obj.SubjectDTO.LoginSources.FirstOrDefault(s => StringUtils.EqualsForInvariantCulture(s.ExtSource, loginId, true, true, false));
                if (l == null)
                {
                    return string.Empty;
                }
                return l.SubjectRef;
            }
        }


        public string MailAddress
        {
            get
            {
                return _obj.SubjectDTO.MailAddress;
            }
        }

        public bool ManagerDelegator
        {
            get
            {
                return _obj.ManagerDelegator;
            }
        }

        /// <summary>
        /// Set only by init; UserName dereferences it, so init must run first.
        /// </summary>
        private DTOWrapperContext _context;

        public class MyComparer : IComparer
        {
            string _sortExpr;
            bool _descending;
            public MyComparer(string sortExpr, bool descending)
            {
                _sortExpr = sortExpr;
                _descending = descending;
            }
            int IComparer.Compare(object x, object y)
            {
                DistEntryDTOWrapper xp = (DistEntryDTOWrapper)x;
                DistEntryDTOWrapper yp = (DistEntryDTOWrapper)y;

                int ret;
                // FullName is the only supported key. Ties fall back to MailAddress, and both are
                // compared case-insensitively with the invariant culture, so "ann" and "Ann" with
                // the same address compare as 0.
                if (_sortExpr == "FullName")
                {
                    ret = String.Compare(xp.FullName, yp.FullName, true, System.Globalization.CultureInfo.InvariantCulture);
                    if (ret == 0)
                    {
                        ret = String.Compare(xp.MailAddress, yp.MailAddress, true, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Any other sort expression throws, with the resource message followed by the
                    // quoted expression.
                    throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");
                }

                // Descending order negates the result, so -1 becomes 1.
                if (_descending)
                {
                    ret = -ret;
                }

                return ret;
            }
        }

        public IComparer GetComparer(string sortExpr, bool descending)
        {
            return new MyComparer(sortExpr, descending);
        }
    }
}
