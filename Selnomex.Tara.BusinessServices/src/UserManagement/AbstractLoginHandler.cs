using System;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.Events;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.BusinessServices.UserManagement
{
    /// <summary>
    /// One sign-in attempt. Login runs the subclass's authenticator check, looks the user name up
    /// as a subject reference of the requested external source and builds the login context.
    /// Any failure raises the LoginFailure event and ends as INVALID_USERNAME_PASSWORD, so the
    /// caller cannot tell which part was wrong.
    /// </summary>
    internal abstract class AbstractLoginHandler
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        protected readonly BSManager _bsMgr;
        protected readonly string RequestedExtSource;
        /// <summary>
        /// Null when no authenticator was named (trusted and offline logins).
        /// </summary>
        protected readonly IAuthenticator AuthenticatorImpl;

        // Fields rather than properties: authenticators fill them through out arguments.
        protected string Username;
        protected string UserArg1;
        protected string UserArg2;
        protected AbstractExternalSessionData ExternalSession;

        protected AbstractLoginHandler(BSManager bsMgr, string extSource, string authenticator)
        {
            _bsMgr = bsMgr;
            RequestedExtSource = extSource;
            if (authenticator != null)
            {
                AuthenticatorImpl = bsMgr.SysconManager.GetAuthenticator(authenticator);
            }
        }

        /// <summary>
        /// Throws LoginFailedException when the credentials are refused.
        /// </summary>
        protected abstract void InvokeAuthenticator();

        protected abstract string GetUsername();

        protected abstract string LoginFailureAdditionalInfo { get; }

        protected abstract string AuthenticationType { get; }

        public LoginContext Login()
        {
            try
            {
                InvokeAuthenticator();
                string username = GetUsername();
                Subject subject = Utils.StringIsEmpty(username) ? null :
                    _bsMgr.UserManager.GetSubjectBySubjectRef((RdbTransaction)null, username, RequestedExtSource, true);
                if (subject == null)
                {
                    throw new LoginFailedException("no subject " + username + " for external source " + RequestedExtSource);
                }
                if (!subject.Active)
                {
                    throw new LoginFailedException("subject " + subject.ObjectId + " is inactive");
                }

                LoginContextImpl loginContext = new LoginContextImpl(_bsMgr, subject, subject.GetFirstSubjectExtSource(RequestedExtSource),
                    ExternalSession, UserArg1, UserArg2, false);
                loginContext.AuthenticationType = AuthenticationType;
                loginContext.SetDefaultWorkgroup();

                subject.LastLoginDate = DateTime.Now;
                subject.UpdateInDb();

                Log.Info(AuthenticationType + " login of subject " + subject.ObjectId + " from " + RequestedExtSource);
                _bsMgr.RaiseEvent(new TaraEventArgs(Event.EVT_OnUserLogin) { LoginContext = loginContext });
                return loginContext;
            }
            catch (LoginFailedException ex)
            {
                Log.Warn(AuthenticationType + " login failed for " + RequestedExtSource + ": " + ex.Message);
                _bsMgr.RaiseEvent(new LoginFailureEventArgs { AuthenticationType = AuthenticationType, AdditionalInfo = LoginFailureAdditionalInfo });
                throw new TaraUserException(TaraUserExceptionCode.INVALID_USERNAME_PASSWORD, "Invalid user name or password", LoginFailureAdditionalInfo, ex);
            }
        }
    }
}
