/*
 * Adapts a UserTypeDTO for data binding and sorting. init stores the DTO, the properties pass its
 * fields through with ObjectId turned into a string, and GetComparer returns a MyComparer for
 * ordering wrappers by title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class UserTypeDTOWrapper : WrapperDataSource.Wrapper
    {

        private UserTypeDTO _obj;

        private DTOWrapperContext Context { get; set; }
        public void init(object obj, object context)
        {
            _obj = (UserTypeDTO)obj;
            Context = (DTOWrapperContext)context;
        }
        public UserTypeDTO Dto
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

        public string Title
        {
            get
            {
                return _obj.Title;
            }
        }

        public string DisabledFeatureFlags
        {
            get
            {
                return _obj.DisabledFeatureFlags;
            }
        }

        public string HelpURL
        {
            get
            {
                return _obj.HelpURL;
            }
        }

        public class MyComparer : IComparer
        {
            string _sortExpr;
            bool _descending;
            public MyComparer(string sortExpr, bool descending)
            {
                _sortExpr = sortExpr;
                _descending = descending;
            }
            /// <summary>
            /// Both arguments must be UserTypeDTOWrapper instances, or the casts throw
            /// InvalidCastException.
            /// </summary>
            int IComparer.Compare(object x, object y)
            {
                UserTypeDTOWrapper xp = (UserTypeDTOWrapper)x;
                UserTypeDTOWrapper yp = (UserTypeDTOWrapper)y;

                int ret;
                // Title is the only supported key. It is compared through Dto case-insensitively
                // with the invariant culture, so "admin" and "Admin" are equal and null titles
                // sort first; any other key throws with the quoted key appended to the resource
                // message.
                if (_sortExpr == "Title")
                {
                    ret = String.Compare(xp.Dto.Title, yp.Dto.Title, true, CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");
                }

                // Descending order negates the result, so a positive comparison becomes negative.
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
