/*
 * Carries the login context and AppManager that wrappers use to format values for the current
 * user. Both are set once in the constructor and exposed read-only, and the fields are protected
 * so subclasses such as CommentDTOWrapperContext can reach them.
 */
using System.Web;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class DTOWrapperContext
    {
        protected LoginContext _loginContext;
        protected AppManager _appMgr;
        public DTOWrapperContext(LoginContext loginContext, AppManager appMgr)
        {
            _loginContext = loginContext;
            _appMgr = appMgr;
        }
        public LoginContext LoginContext
        {
            get
            {
                return _loginContext;
            }
        }
        public AppManager AppManager
        {
            get
            {
                return _appMgr;
            }
        }


    }
}
