/*
 * Signs users in and out by picking an authenticator for an external source and handing the
 * credentials to a handler object for each login kind (password, token, offline client, trusted),
 * each of which returns a LoginContext. It also builds contexts without credentials: impersonation
 * of another subject by a system administrator, and a context for the subject with id 1. Login
 * tokens are issued through an authenticator cast to IRememberMe, and a context can be duplicated
 * by running a trusted login again. Every lookup goes through the BSManager given to the
 * constructor, which supplies system connectors, the SysconManager login-method lists and the user
 * and authorization managers.
 */
using System;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Collections.Generic;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.BusinessServices
{
    public class AuthenticationManager
    {
        private static readonly log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private BSManager _bsMgr;
        /// <summary>
        /// Key that GetEncryptedPassword passes to Utils.SymEncrypt.
        /// </summary>
        public const string PasswordEncryptionKey = "<password-encryption-key>";

        public AuthenticationManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// A null context does nothing; otherwise logout goes to the system connector that
        /// authenticated the session.
        /// </summary>
        public void Logout(LoginContext? loginContext)
        {
            if (loginContext != null)
            {
                _bsMgr.GetSystemConnector(loginContext.AuthenticatingSystemConnector).Logout(loginContext);
            }
        }

        /// <summary>
        /// Only a system administrator may impersonate, and the target must have external sources
        /// and be active. The new context is built with false as its last argument, where
        /// GetSysadminLoginContext passes true.
        /// </summary>
        public LoginContext LoginAs(LoginContext loginContext, int subjectId)
        {
            if (!_bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.OperationNotPermitted, BSResource.BSResource56, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource57);
            }

            Subject subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, subjectId, true);

            if (!subject.HasAnyExtSources)
            {
                throw new TaraUserException(TaraUserExceptionCode.CannotImpersonateUserAsNoExtSources, "User found but cannot login as they have no login sources", subjectId.ToString());
            }
            if (!subject.Active)
            {
                throw new TaraUserException(TaraUserExceptionCode.CannotImpersonateUserAsUserTemporarilyDisabled, "User found but cannot login as they are inactive", subjectId.ToString());
            }
            // The first external source in the list becomes the login source of the impersonated
            // context.
            SubjectExtSource subjectExtSource = subject.SubjectExtSources[0];
            LoginContextImpl loginContextImpl = new LoginContextImpl(_bsMgr, subject, subjectExtSource, null, null, null, false);

            loginContextImpl.SetDefaultWorkgroup();
            return loginContextImpl;
        }

        public virtual LoginContext GetSysadminLoginContext()
        {
            // Loads subject id 1 outside any transaction and logs in through its native external
            // source.
            Subject subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, 1, true);
            SubjectExtSource subjectExtSource = subject.NativeExtSource;
            LoginContextImpl loginContextImpl = new LoginContextImpl(_bsMgr, subject, subjectExtSource, null, null, null, true);

            loginContextImpl.SetDefaultWorkgroup();
            return loginContextImpl;
        }

        public bool VerifyPasswordResetToken(string token)
        {
            // The connector registered as "SelleTra:NativeUser" must implement IRememberMe, or the
            // cast throws InvalidCastException.
            ISystemConnector systemConnector = _bsMgr.GetSystemConnector("SelleTra:NativeUser");
            return ((IRememberMe)systemConnector).VerifyPasswordResetToken(token);
        }

        /// <summary>
        /// With no authenticator given, exactly one password-capable login method must match
        /// extSource. A given authenticator is instead checked against every login method, not only
        /// the password-capable ones.
        /// </summary>
        public LoginContext Login(string extSource, string username, string password, string userArg1, string userArg2, string? authenticator)
        {
            if (authenticator == null)
            {
                authenticator = LocateSuitableAuthenticator(extSource);
            }
            else
            {
                VerifyLoginSourceExists(extSource, authenticator);
            }
            return new ExplicitPasswordLoginHander(_bsMgr, extSource, username, password, userArg1, userArg2, authenticator).Login();
        }

        private string? LocateSuitableAuthenticator(string extSource)
        {
            // For example, two password methods for the same extSource give cnt 2 and the
            // exception text "2 password authenticators were found for ExtSource ...". Zero
            // matches also throw.
            IEnumerable<LoginMethod> loginMethods = _bsMgr.SysconManager.ListLoginMethodsWhichSupportPassword().Where(o => o.ExtSource == extSource);
            var cnt = loginMethods.Count();
            if (cnt != 1)
            {
                throw new TaraUserException(TaraUserExceptionCode.NoLoginSourceMatchesUser, cnt + " password authenticators were found for ExtSource " + extSource, null);
            }
            return loginMethods.First().Authenticator;
        }

        /// <summary>
        /// Unlike Login, the pair is verified even after the authenticator has been located.
        /// </summary>
        public LoginContext LoginWithToken(string extSource, string? authenticator, string token)
        {
            if (authenticator == null)
            {
                authenticator = LocateSuitableAuthenticator(extSource);
            }
            VerifyLoginSourceExists(extSource, authenticator);
            return new TokenLoginHandler(_bsMgr, extSource, authenticator, token).Login();
        }

        private void VerifyLoginSourceExists(string extSource, string authenticator)
        {
            // Both ExtSource and Authenticator must match on the same login method.
            if (!_bsMgr.SysconManager.ListLoginMethods().Exists(o => (o.ExtSource == extSource && o.Authenticator == authenticator)))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoLoginSourceMatchesUser, "Authenticator " + authenticator + " not compatible with ExtSource " + extSource, null);
            }
        }

        public LoginContext LoginOfflineClient()
        {
            return new OlcLoginHandler(_bsMgr).Login();
        }

        public LoginContext TrustedLogin(string extSource, string username, string? emailAddress, string? userArg1, string? userArg2, AbstractExternalSessionData externalSession)
        {
            return new TrustedLoginHandler(_bsMgr, extSource, username, emailAddress, userArg1, userArg2, externalSession).Login();
        }

        /// <summary>
        /// The authenticator is cast before the login-method check, so one that is not IRememberMe
        /// fails first. The expiry is built as a TimeSpan of minutes, so 90 gives 1 hour 30
        /// minutes.
        /// </summary>
        public string GetLoginToken(LoginContext loginContext, string authenticatorName, int expiryMinutes)
        {
            IRememberMe remembeMe = (IRememberMe)_bsMgr.SysconManager.GetAuthenticator(authenticatorName);
            LoginMethod loginMethod = new LoginMethod(loginContext.SubjectExtSourceDTO!.ExtSource, authenticatorName);
            if (!_bsMgr.SysconManager.ListLoginMethods().Contains(loginMethod))
            {
                throw new TaraException("GetLoginToken: No such login method " + loginMethod + " for subjectId " + loginContext.SubjectId);
            }
            return remembeMe.GetLoginToken(loginContext.SubjectDTO!, loginContext.SubjectExtSourceDTO!, new TimeSpan(0, expiryMinutes, 0));
        }

        /// <summary>
        /// Logs the same subject in again through the trusted path, with the same external source,
        /// subject reference and external session, then moves the new context to the original
        /// workgroup. BSManager.ChangeWorkgroup treats id 0 as the default workgroup.
        /// </summary>
        public LoginContext DuplicateLoginContext(LoginContext loginContext)
        {
            LoginContext returnVal = TrustedLogin(loginContext.SubjectExtSourceDTO!.ExtSource!, loginContext.SubjectExtSourceDTO!.SubjectRef!, null, null, null, loginContext.ExternalSession);
            _bsMgr.ChangeWorkgroup(returnVal, loginContext.WorkgroupId);
            return returnVal;
        }

        /// <summary>
        /// Only a system administrator may encrypt, and an empty password is rejected with
        /// UnmatchedPasswords before encryption.
        /// </summary>
        public string GetEncryptedPassword(LoginContext loginContext, string password)
        {
            if (!_bsMgr.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, BSResource.BSResource94, string.Empty);
            }

            if (password.Length.Equals(0))
            {
                throw new TaraUserException(TaraUserExceptionCode.UnmatchedPasswords, BSResource.PleaseSpecifyAPassword, string.Empty);
            }

            return Utils.SymEncrypt(password, PasswordEncryptionKey);
        }
    }
}
