/*
 * Script-callable web methods that report a review's remaining time, mark a participant as in
 * progress and fetch a login context. Each method first resolves the caller's login context from
 * an id, which also switches the thread culture. It then calls the back-end interface chosen by
 * GetBsInterface. GetLoginContext adds a forms-cookie check and turns any failure into a 403
 * response.
 */
using System;
using System.Web.Configuration;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Reflection;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Services
{
    /// <summary>
    /// ScriptService lets client script call these methods using JSON.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class MiscWebService : WebService
    {
        /// <summary>
        /// Application-wide manager, fetched in the constructor; every call reaches the back-end
        /// and login data through it.
        /// </summary>
        protected AppManager _appMgr;

        protected BSInterface.BSInterface GetBsInterface()
        {
            // In loopback mode the local interface is used instead of the remote one.
            return _appMgr.LoopbackMode ? _appMgr.LocalBSInterface : _appMgr.BSInterface;
        }
        public MiscWebService ()
        {
            _appMgr = AppManager.GetInstance(Application);
        }

        /// <summary>
        /// Sets the current thread's culture from the subject's culture name, so later formatting
        /// in the same request follows that culture.
        /// </summary>
        protected LoginContext FindLoginContext(String loginContextId)
        {
            LoginContext ret = _appMgr.FindLoginContext(Context, loginContextId, true);
            log.Debug("Found context id " + loginContextId);

            // it would be better to do this in some common place. Here is what the original plugin modification did:
            Common.CultureSwitch.SetThreadCulture(ret.SubjectDTO.CultureName, _appMgr.CultureConfig);

            return ret;
        }

        protected String GetServiceRef()
        {
            String appPath = Context.Request.ApplicationPath;
            if (appPath == "/")
                appPath = "";
            // Returns the request path relative to the application. With ApplicationPath "/app"
            // and FilePath "/app/Services/MiscWebService.asmx" it yields
            // "Services/MiscWebService.asmx"; at the root the application path is blanked, so only
            // the leading slash is cut.
            return Context.Request.FilePath.Substring(appPath.Length + 1);
        }

        [WebMethod]
        public object GetReviewDueDateInString(string loginContextId, int reviewId )
        {
            LoginContext logincontext = FindLoginContext(loginContextId);

            ReviewDTO reviewDTO = GetBsInterface().Reviews.GetReview(logincontext, reviewId);

            // Seconds from now until the review's end date, measured against local time; the value
            // goes negative once the end date has passed.
            double timeInSec = (reviewDTO.EndDate - DateTime.Now).TotalSeconds;

            // An anonymous object, so the serialized result carries only Status and
            // RemainingTimeInSec.
            return new {Status = reviewDTO.Status, RemainingTimeInSec = timeInSec};
        }

        [WebMethod(EnableSession = true)]
        public void SaveParticipantStatusToInProgress(string loginContextId, int participantId)
        {
            LoginContext logincontext = FindLoginContext(loginContextId);
            ParticipantDTO participantDTO = GetBsInterface().Participants.GetParticipant(logincontext, participantId, false);
            // A status of "O" is kept; any other status is overwritten with "P" before saving.
            if (participantDTO.Status != "O")
            {
                participantDTO.Status = "P";
            }
            GetBsInterface().Participants.SaveParticipant(logincontext, participantDTO);

            // The watch setting is updated only when emails may be sent for the calling user. Its
            // first value is copied from the review's DefaultWatch configuration and its second is
            // set to 1.
            if (GetBsInterface().Configs.CanSendEmailsForUser(logincontext, logincontext.SubjectId))
            {
                SettingsDTO set = GetBsInterface().SystemSettings.GetSettings(logincontext, "Participant", participantDTO.ObjectId, "Watch", true);
                set.IntParam1 = GetBsInterface().Configs.GetConfiguration(logincontext, Configs.ObjectType.REVIEW, participantDTO.ReviewId, "DefaultWatch").IntParam1;
                set.IntParam2 = 1;
                GetBsInterface().SystemSettings.SaveSettings(logincontext, set);
            }
        }

        [WebMethod]
        public LoginContextDTO GetLoginContext(string loginContextId)
        {
            try
            {
                var section = (System.Web.Configuration.AuthenticationSection)System.Configuration.ConfigurationManager.GetSection("system.web/authentication");

                // Only forms authentication requires the auth cookie; other modes go straight to
                // the lookup.
                if (section.Mode == System.Web.Configuration.AuthenticationMode.Forms)
                {
                    string cookieName = section.Forms.Name;
                    if (HttpContext.Current?.Request.Cookies != null)
                    {
                        var cookieCollection = HttpContext.Current.Request.Cookies[cookieName];
                        if (cookieCollection == null)
                        {
                            log.Debug("No forms auth cookie present when getting login context " + loginContextId);
                            Context.Response.Status = "403 Forbidden";
                            Context.Response.StatusCode = 403;
                            // CompleteRequest skips the remaining pipeline steps, so the caller
                            // receives the 403 status.
                            Context.ApplicationInstance.CompleteRequest();
                            return null;
                        }
                    }
                }
                return GetBsInterface().Authentication.GetLoginContext(FindLoginContext(loginContextId));
            }
            catch (Exception ex)
            {
                // Any exception, from the configuration read or from the context lookup, ends the
                // same way as a missing cookie: a 403 status and a null result.
                log.Debug("Login context " + loginContextId + " no longer present.", ex);
                Context.Response.Status = "403 Forbidden";
                Context.Response.StatusCode = 403;
                Context.ApplicationInstance.CompleteRequest();
                return null;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
