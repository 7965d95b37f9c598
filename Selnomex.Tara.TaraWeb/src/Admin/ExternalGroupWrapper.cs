using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Admin
{
    /// <summary>
    /// Grid wrapper for a group found in an external system, as listed when a locked workgroup
    /// is made from it.
    /// </summary>
    public class ExternalGroupWrapper : WrapperDataSource.Wrapper
    {
        /// <summary>
        /// The wrapper context plus the system the groups were found in, which the display name
        /// is formatted for.
        /// </summary>
        public class ExternalGroupWrapperContext : DTOWrapperContext
        {
            public ExternalGroupWrapperContext(LoginContext loginContext, AppManager appMgr, string extSource)
                : base(loginContext, appMgr)
            {
                ExtSource = extSource;
            }

            public string ExtSource { get; private set; }
        }

        private ExternalGroupDTO _obj;

        private ExternalGroupWrapperContext Context { get; set; }

        public void init(object obj, object context)
        {
            _obj = (ExternalGroupDTO)obj;
            Context = (ExternalGroupWrapperContext)context;
        }

        public ExternalGroupDTO Dto
        {
            get { return _obj; }
        }

        /// <summary>
        /// The group name as the external system's connector shows it.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return Context.AppManager.BSInterface.FormatExternalGroupNameForDisplay(Context.LoginContext, _obj.Name, Context.ExtSource);
            }
        }

        public string WorkgroupExtRef
        {
            get { return _obj.WorkgroupExtRef; }
        }

        /// <summary>
        /// Sorts by one of the text columns (DisplayName), ignoring case; any other
        /// expression throws.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            Func<ExternalGroupWrapper, string> key;
            switch (sortExpr)
            {
                case "DisplayName": key = w => w.DisplayName; break;
                default: throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + sortExpr + "\"");
            }
            int sign = descending ? -1 : 1;
            return Comparer<object>.Create((x, y) => sign * string.Compare(key((ExternalGroupWrapper)x), key((ExternalGroupWrapper)y), true, CultureInfo.InvariantCulture));
        }
    }
}
