using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Subs
{
    /// <summary>
    /// Grid wrapper for a licence file in the list of all licence files.
    /// </summary>
    public class LicenseFileDTOWrapper : WrapperDataSource.Wrapper
    {
        private LicenseFileDTO _obj;

        private DTOWrapperContext Context { get; set; }

        public void init(object obj, object context)
        {
            _obj = (LicenseFileDTO)obj;
            Context = (DTOWrapperContext)context;
        }

        public LicenseFileDTO Dto
        {
            get { return _obj; }
        }

        public string CustomerName
        {
            get { return _obj.CustomerName; }
        }

        /// <summary>
        /// The end date for display; empty when the licence has no end date.
        /// </summary>
        public string EndDate
        {
            get
            {
                DateTime endDate = SharedUtils.ParseDateInternal(_obj.EndDate);
                return endDate == DateTime.MinValue ? string.Empty : Context.AppManager.FormatDateForDisplay(Context.LoginContext, endDate, false);
            }
        }

        /// <summary>
        /// Sorts by one of the text columns (CustomerName), ignoring case; any other
        /// expression throws.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            Func<LicenseFileDTOWrapper, string> key;
            switch (sortExpr)
            {
                case "CustomerName": key = w => w.CustomerName; break;
                default: throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + sortExpr + "\"");
            }
            int sign = descending ? -1 : 1;
            return Comparer<object>.Create((x, y) => sign * string.Compare(key((LicenseFileDTOWrapper)x), key((LicenseFileDTOWrapper)y), true, CultureInfo.InvariantCulture));
        }
    }
}
