/*
 * Wraps a WorkgroupMemberDTO for WrapperDataSource so that bound views can read its fields as
 * strings and sort rows. init must be called first with the DTO and a DTOWrapperContext. Every
 * property reads straight from the wrapped DTO. GetComparer returns a comparer that orders
 * wrappers by full name, workgroup role or compose role.
 */
using System;
using System.Collections;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class WorkgroupMemberDTOWrapper : WrapperDataSource.Wrapper
    {
        // instance data
        private WorkgroupMemberDTO _obj;

        private DTOWrapperContext Context { get; set; }

        /// <summary>
        /// Both arguments are cast, so a wrong type throws InvalidCastException; until this runs,
        /// every property except Dto throws on the null _obj.
        /// </summary>
        public void init(object obj, object context)
        {
            _obj = (WorkgroupMemberDTO)obj;
            Context = (DTOWrapperContext)context;
        }

        public WorkgroupMemberDTO Dto
        {
            get { return _obj; }
        }

        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }

        public string SubjectId
        {
            get
            {
                return _obj.SubjectId.ToString();
            }
        }

        public string WorkgroupRole
        {
            get
            {
                return _obj.WorkgroupRole;
            }
        }

        public string ComposeRole
        {
            get
            {
                return _obj.ComposeRole;
            }
        }

        public string FullName
        {
            get
            {
                // Relies on SubjectDTO being set; a member without one throws here and also while
                // sorting by name.
                return _obj.SubjectDTO.FullName;
            }
        }

        public string MailAddress
        {
            get
            {
                return _obj.SubjectDTO.MailAddress;
            }
        }

        public IComparer GetComparer(string sortExpr, bool descending)
        {
            return new MyComparer(sortExpr, descending);
        }

        public class MyComparer : IComparer
        {
            private string _sortExpr;
            private bool _descending;

            public MyComparer(string sortExpr, bool descending)
            {
                _sortExpr = sortExpr;
                _descending = descending;
            }

            /// <summary>
            /// Keys are compared case-insensitively with the invariant culture, and each key has a
            /// tie-breaker: FullName falls back to MailAddress, and both roles fall back to
            /// FullName. E.g. roles "editor" and "Editor" tie, so "Ann" sorts before "Bob".
            /// </summary>
            int IComparer.Compare(object x, object y)
            {
                int result;
                WorkgroupMemberDTOWrapper wx = (WorkgroupMemberDTOWrapper)x;
                WorkgroupMemberDTOWrapper wy = (WorkgroupMemberDTOWrapper)y;
                if (_sortExpr == "FullName")
                {
                    result = string.Compare(wx.FullName, wy.FullName, true, CultureInfo.InvariantCulture);

                    if (result == 0)
                    {
                        result = string.Compare(wx.MailAddress, wy.MailAddress, true, CultureInfo.InvariantCulture);
                    }
                }
                else
                    if (_sortExpr == "WorkgroupRole")
                    {
                        result = string.Compare(wx.WorkgroupRole, wy.WorkgroupRole, true, CultureInfo.InvariantCulture);

                        if (result == 0)
                        {
                            result = string.Compare(wx.FullName, wy.FullName, true, CultureInfo.InvariantCulture);
                        }
                    }
                    else
                        if (_sortExpr == "ComposeRole")
                        {
                            result = string.Compare(wx.ComposeRole, wy.ComposeRole, true, CultureInfo.InvariantCulture);

                            if (result == 0)
                            {
                                result = string.Compare(wx.FullName, wy.FullName, true, CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            // Any other sort expression throws NotImplementedException, with the
                            // expression in quotes after a resource message.
                            throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");
                        }

                // Negating the final result also reverses the tie-breaker, so descending order
                // applies to the secondary key too.
                if (_descending)
                {
                    result = -result;
                }
                return result;
            }
        }
    }

}
