/*
 * Session helpers shared by the web pages, holding the session key names, a login context check
 * and a culture cookie writer. VerifyCorrectLoginContext compares a login context id sent with the
 * request against the context held in the session. Depending on the result, it logs the session
 * out, switches it to a copy of the requested context, or keeps the current one.
 */
namespace Selnomex.Tara.TaraWeb.Code
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using Selnomex.Tara.Common;
    using Selnomex.Tara.BSInterface;
    using System.Web.SessionState;
    using System.Reflection;
    using log4net;

    public class SessionUtils
    {
        // it is actually used, the warning is wrong
#pragma warning disable 0414
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
#pragma warning restore 0414

        public const string CULTURE_COOKIE = "TARA.CULTURE";
        public const string SESS_BRANDING = "NewWizardBranding";
        public const string SESS_EXTERNAL_UI = "ExternalUI";
        // Session key for selected subject IDs
        public const string SESS_RECONCILE_SELECTION = "ReconcileReport";
        // Session key for selected documents
        public const string SESS_REVIEW_SELECTION = "ReviewController";
        // Session key for reconcile report saved as Word
        public const string SESS_RECONCILE_REPORT_AS_WORD = "ReconcileReportAsWord";
	    // Session key for downloading
        public const string SESS_DOWNLOAD_SELECTION = "Download";
	    
        public static LoginContext GetLoginContext(HttpSessionState session)
        {
            // Returns null when the session holds no UserLoginSession, or when that session has no
            // login context.
            return UserLoginSession.Get(new HttpSessionStateWrapper(session))?.LoginContext;
        }

        public static LoginContext VerifyCorrectLoginContext(HttpContext context)
        {
            HttpContextBase contextWrapper = new HttpContextWrapper(context);
            string paramContextId = context.Request["logincontextid"];
            LoginContext sessionContext = GetLoginContext(context.Session);
            AppManager appMgr = AppManager.GetInstance(context.Application);
            Selnomex.Tara.BSInterface.BSInterface bsInterface = appMgr.BSInterface;
            // With no logincontextid in the request, the session's context is returned as-is, and
            // that may be null.
            if (Utils.StringIsEmpty(paramContextId))
            {
                return sessionContext;
            }
            else
            {
                log.Debug("VerifyCorrectLoginContext: loginContextId supplied");
                // We don't want the TaraCommon.Session.AppManager to redirect automatically to the login page in here because we want to destroy
                // the session. So requireValid is false and we do it ourselves.
                LoginContext loginContext = appMgr.FindLoginContext(context, paramContextId, false);
                if (loginContext == null)
                {
                    log.Error("VerifyCorrectLoginContext: loginContext not found");
                    // LoginContext is invalid so destroy session immediately
                    UserLoginSession session = UserLoginSession.Get(contextWrapper.Session);
                    // An unknown context id logs the session out and redirects. Callers receive
                    // null and should stop processing the request.
                    session.Logout(contextWrapper.Session, true, true);
                    session.RedirectAfterLogout(contextWrapper);
                    return null;
                }
                // When the session holds no context, the session is switched to the found context.
                if (sessionContext == null || loginContext.SubjectId != sessionContext.SubjectId)
                {
                    log.Info("VerifyCorrectLoginContext: was logged in as subject id " + sessionContext?.SubjectId +
                        "; switching to " + loginContext.SubjectId);
                    LoginContext newContext = ((Selnomex.Tara.BSInterface.Authentication.Methods)bsInterface).DuplicateLoginContext(loginContext);
                    UserLoginSession.Get(contextWrapper.Session).SwitchLoginContext(new HttpContextWrapper(context), newContext, null);
                    return newContext;
                }
                else
                {
                    log.Info("VerifyCorrectLoginContext: user was already logged in as subject id " + loginContext.SubjectId);
                    return sessionContext;
                }
            }
        }

        public static void UpdateCultureCookie(HttpContext context, String cultureName)
        {
            AppManager appMgr = AppManager.GetInstance(context.Application);
            HttpCookie cultureCookie = new HttpCookie(CULTURE_COOKIE, cultureName);
            // The setting is parsed as whole minutes for the cookie lifetime, so a value of 30
            // makes the cookie expire 30 minutes from now. A value that is not a number makes
            // int.Parse throw a FormatException.
            cultureCookie.Expires = DateTime.Now.Add(new TimeSpan(0, int.Parse(appMgr.GetWebConfig("Tara.Web.RememberMeTimeout")), 0));
            // The cookie uses the forms authentication cookie path, so it is sent on the same
            // paths as the login cookie.
            cultureCookie.Path = System.Web.Security.FormsAuthentication.FormsCookiePath;
            context.Response.Cookies.Add(cultureCookie);
        }
    }
}
