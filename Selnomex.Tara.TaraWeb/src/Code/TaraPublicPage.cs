using System;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// Base of every page of the site, including those shown before login. On load it picks up
    /// the application's manager, the business services and the session's login, sets the cache
    /// headers and then runs the page's own PageLoadEvent.
    /// </summary>
    public abstract class TaraPublicPage : System.Web.UI.Page
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        protected AppManager _appMgr;
        protected BSInterface.BSInterface _bsMgr;
        protected UserLoginSession _uls;

        /// <summary>
        /// Cleared by pages that send a file, whose download the no-cache headers would disturb.
        /// </summary>
        protected bool _sendNoCacheHeaders = true;

        public AppManager AppManager
        {
            get { return _appMgr ?? (_appMgr = AppManager.GetInstance(Application)); }
        }

        public BSInterface.BSInterface BSInterface
        {
            get { return _bsMgr ?? (_bsMgr = AppManager.BSInterface); }
        }

        public UserLoginSession UserLoginSession
        {
            get { return _uls ?? (_uls = UserLoginSession.Get(SessionBase)); }
        }

        public HttpContextBase ContextBase
        {
            get { return new HttpContextWrapper(Context); }
        }

        public HttpSessionStateBase SessionBase
        {
            get { return new HttpSessionStateWrapper(Session); }
        }

        protected override void OnLoad(EventArgs e)
        {
            _appMgr = AppManager.GetInstance(Application);
            _bsMgr = _appMgr.BSInterface;
            // Pages without session state have no login of their own.
            _uls = Context.Session == null ? null : UserLoginSession.Get(SessionBase);
            if (!LoadLogin())
            {
                return;
            }
            PageLoadEvent(this, e);
            base.OnLoad(e);
        }

        /// <summary>
        /// The cache headers go out after the page's load, so the page can still turn them off.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (_sendNoCacheHeaders)
            {
                SetNoCacheHeaderIfAppropriate();
            }
            base.OnPreRender(e);
        }

        /// <summary>
        /// Runs before PageLoadEvent; a false result (e.g. after a redirect) skips the page's own
        /// load. Public pages need no login.
        /// </summary>
        protected virtual bool LoadLogin()
        {
            return true;
        }

        /// <summary>
        /// Pages show data that changes with every action, so browsers must not serve them from
        /// their cache; pages whose content may be cached override this.
        /// </summary>
        protected virtual void SetNoCacheHeaderIfAppropriate()
        {
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetNoStore();
            Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
        }

        protected abstract void PageLoadEvent(object sender, EventArgs e);
    }
}
