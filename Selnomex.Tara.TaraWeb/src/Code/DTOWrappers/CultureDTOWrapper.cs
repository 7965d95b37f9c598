using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    /// <summary>
    /// Wrapper for one culture of the culture selector on the public pages.
    /// </summary>
    public class CultureDTOWrapper : WrapperDataSource.Wrapper
    {
        private CultureDTO _obj;

        public void init(object obj, object context)
        {
            _obj = (CultureDTO)obj;
        }

        public string CultureName
        {
            get { return _obj.CultureName; }
        }

        public string DisplayCultureName
        {
            get { return _obj.DisplayCultureName; }
        }

        public string LoginPageTitle
        {
            get { return _obj.LoginPageTitle; }
        }

        /// <summary>
        /// The culture selector is not sortable.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }
    }
}
