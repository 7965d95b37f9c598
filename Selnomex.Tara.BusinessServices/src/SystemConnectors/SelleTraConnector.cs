/*
 * Implements the native user-store connector: password login against stored hashes, login tokens,
 * impersonation and password-status checks. init casts the manager to BSManager and reads the
 * token key from config, so the other members depend on init having run first. Password login goes
 * through LoginUser, which consults account lockout, compares hashes, clears lockout entries on a
 * match and finally requires CheckPasswordStatus to report OK. Token members build or parse a
 * SelleTraLoginToken with the configured key, resolve the subject's native external source, and
 * check the embedded password before reusing CheckPasswordStatus.
 */
using System;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.BusinessServices.SystemConnectors
{
    public class SelleTraConnector : AbstractSystemConnector, IRememberMe, IImpersonateLogin,
        IPasswordLogin,
        IAuthenticator
    {
        private static readonly log4net.ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Value of the single login source offered; SELLETRACONNECTOR, a colon and this value
        /// together match the "SelleTra:NativeUser" source used in subject lookups.
        /// </summary>
        public const string NATIVEUSER = "NativeUser";
        public const string SELLETRACONNECTOR = "SelleTra";

        private BSManager _bsMgrImpl;
        private NameValueDTO[] _loginSources;
        private string _loginTokenKey;

        public override void init(Selnomex.Tara.BSInterface.BSInterface bsMgr, string configDir, string tempDir, Connector config)
        {
            base.init(bsMgr, configDir, tempDir, config);
            // The cast throws InvalidCastException for any other BSInterface implementation; user
            // managers and config are reached only through this concrete type.
            _bsMgrImpl = (BSManager)bsMgr;
            // Key handed to every SelleTraLoginToken this class creates or parses.
            _loginTokenKey = _bsMgrImpl.GetConfig("Tara.Authentication.LoginTokenKey");
            var cultureConfigDTO = ((Selnomex.Tara.BSInterface.Cultures.Methods)_bsMgr).GetCulture();
            // The only login source is labelled with the culture's DefaultLogInTo text and carries
            // the NativeUser value.
            _loginSources = new NameValueDTO[]{new NameValueDTO { Name = cultureConfigDTO.DefaultLogInTo, Value = NATIVEUSER}};
        }

        public override SystemConnectorDTO DTO
        {
            get
            {
                // Marks this as the native connector that supports password changes and needs no
                // user arguments or NT impersonation.
                _sysconDTO.ConnectorName = SELLETRACONNECTOR;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.IsNativeConnector = true;
                _sysconDTO.CanChangeUserPassword = true;
                _sysconDTO.LoginSources = _loginSources;
                _sysconDTO.RequiresNTImpersonation = false;
                _sysconDTO.IconPath = "../images/logo_16.gif";
                _sysconDTO.ChangeOwnerNoUnlock = false;

                return _sysconDTO;
            }
        }

        public bool Login(SubjectExtSourceDTO subjectExtSourceDto, string password, string userArg1, string userArg2, out AbstractExternalSessionData externalSession)
        {
            // we don't want an external session associated with a by-password login
            externalSession = null;
            // The subject reference serves as the user name; userArg1 and userArg2 are ignored.
            return LoginUser(subjectExtSourceDto.SubjectRef, password);
        }

        public override void Logout(LoginContext loginContext)
        {

        }

        /// <summary>
        /// Returns one of three PasswordStatuses codes, checked in order: not available when no
        /// native subject exists or lockout is enabled and the account is locked out, will-expire
        /// when the expiration query returns any row, otherwise OK.
        /// </summary>
        public override int CheckPasswordStatus(string subjectRef)
        {
            Subject sub = _bsMgrImpl.UserManager.GetSubjectBySubjectRef((RdbTransaction)null,
                subjectRef, "SelleTra:NativeUser", false);
            if (sub == null)
            {
                return PasswordStatuses.PASSWORD_NOT_AVAILABLE;
            }
            if (_bsMgrImpl.UserManager.IsAccountLockoutEnabled(null) && _bsMgrImpl.UserManager.IsAccountLockedOut(null, sub.ObjectId))
            {
                return PasswordStatuses.PASSWORD_NOT_AVAILABLE;
            }
            // Builds the filter for GetUsersWithPasswordExpiration from this subject's user type,
            // home workgroup and id.
            var distinctUserTypeHomeWorkgroup = new Selnomex.Tara.BusinessServices.UserManagement.UserManager.DistinctUserTypeHomeWorkgroup();
            distinctUserTypeHomeWorkgroup.UserType = sub.UserType;
            distinctUserTypeHomeWorkgroup.HomeWorkgroupId = sub.HomeWorkgroupId;
            distinctUserTypeHomeWorkgroup.FirstSubjectId = sub.ObjectId;
            System.Collections.IList expiringPasswords = _bsMgrImpl.UserManager.GetUsersWithPasswordExpiration(null, distinctUserTypeHomeWorkgroup, true, false);
            bool doesPasswordNeedToExpire = expiringPasswords.Count > 0;
            if (doesPasswordNeedToExpire)
            {
                return PasswordStatuses.PASSWORD_WILL_EXPIRE;
            }
            return PasswordStatuses.PASSWORD_OK;
        }

        /// <summary>
        /// Embeds the subject id, the stored password hash and an expiry of now plus expiryInterval
        /// in local time, e.g. a 14-day interval issued at noon expires at noon 14 days later; a
        /// native user must exist for the subject reference.
        /// </summary>
        public string GetLoginToken(SubjectDTO subjectDto, SubjectExtSourceDTO subjectExtSourceDto, TimeSpan expiryInterval)
        {
            var nativeUser = _bsMgrImpl.NativeUserManager.GetNativeUser(subjectExtSourceDto.SubjectRef);
            var token = new SelleTraLoginToken(_loginTokenKey);
            token.SubjectId = subjectDto.ObjectId;
            token.PasswordHash = nativeUser.Password;
            token.ExpiryDate = DateTime.Now.Add(expiryInterval);
            return token.MakeTokenString();
        }

        /// <summary>
        /// Returns null for an invalid token or a subject without a native source; unlike
        /// GetPasswordStatusByToken it does not check the embedded password or the password status.
        /// </summary>
        public string GetUsernameFromToken(string tokenStr)
        {
            var token = new SelleTraLoginToken(_loginTokenKey);
            token.ParseToken(tokenStr);
            if (!token.IsValid)
            {
                return null;
            }
            var subject = _bsMgrImpl.UserManager.GetSubject((RdbTransaction)null, token.SubjectId, true);
            var extSource = subject.NativeExtSource;
            if (extSource == null)
            {
                return null;
            }
            return extSource.SubjectRef;
        }

        /// <summary>
        /// Accepts a token whose status is OK or will-expire, so tokens for passwords about to
        /// expire still pass here, while token Login accepts only OK.
        /// </summary>
        public bool VerifyPasswordResetToken(string tokenStr)
        {
            AbstractExternalSessionData externalSession;
            string username;
            var passwordStatus = GetPasswordStatusByToken(tokenStr, out externalSession, out username);
            if (passwordStatus == PasswordStatuses.PASSWORD_OK || passwordStatus == PasswordStatuses.PASSWORD_WILL_EXPIRE)
            {
                return true;
            }
            // Reached for every other status, including an invalid token, in which case username
            // is still null.
            log.Debug("password expired for username : " + username);;
            return false;
        }

        public bool Login(string tokenStr, out AbstractExternalSessionData externalSession, out string userName)
        {
            // externalSession always comes back null; userName is set once the subject's native
            // source is found.
            return GetPasswordStatusByToken(tokenStr, out externalSession, out userName) == PasswordStatuses.PASSWORD_OK;
        }

        /// <summary>
        /// Checks in order: token validity, subject existence, native source, embedded password,
        /// then CheckPasswordStatus; each earlier failure yields PASSWORD_NOT_AVAILABLE.
        /// </summary>
        private int GetPasswordStatusByToken(string tokenStr, out AbstractExternalSessionData externalSession, out string userName)
        {
            // Assigned first so every early return leaves both outputs null.
            userName = null;
            externalSession = null;

            var token = new SelleTraLoginToken(_loginTokenKey);
            token.ParseToken(tokenStr);
            if (!token.IsValid)
            {
                return PasswordStatuses.PASSWORD_NOT_AVAILABLE;
            }

            var subject = _bsMgrImpl.UserManager.GetSubject((RdbTransaction)null, token.SubjectId, true);
            if (subject == null)
            {
                return PasswordStatuses.PASSWORD_NOT_AVAILABLE;
            }

            var extSource = subject.NativeExtSource;
            if (extSource == null)
            {
                return PasswordStatuses.PASSWORD_NOT_AVAILABLE;
            }

            userName = extSource.SubjectRef;
            if (!_bsMgrImpl.NativeUserManager.TokenPasswordIsCorrect(userName, token))
            {
                log.Debug("password expired for username : " + userName);;
                return PasswordStatuses.PASSWORD_NOT_AVAILABLE;
            }

            int passwordStatus = CheckPasswordStatus(userName);
            return passwordStatus;
        }

        protected bool LoginUser(string username, string password)
        {
            // Rejected before any lookup, so an empty password never adds a lockout entry.
            if (password.Equals(""))
            {
                log.Warn(string.Format("Login failed for {0} on {1} due to {2}.", username, System.DateTime.Now, "empty password"));
                return false;
            }

            Selnomex.Tara.BusinessServices.BusinessObjects.NativeUser nativeUser = _bsMgrImpl.NativeUserManager.GetNativeUser(username);
            if (nativeUser == null)
            {
                log.Warn(string.Format("Login failed for {0} on {1} due to {2}.", username, System.DateTime.Now, "native user not found"));
                return false;
            }
            Subject subject = _bsMgrImpl.UserManager.GetSubjectBySubjectRef((RdbTransaction)null, nativeUser.Username, "SelleTra:NativeUser", false);
            int objectId = subject.ObjectId;
            String newPasswordHash;
            // With lockout enabled, an active lock rejects the login before the password is
            // compared; when the details report no lock but an expired one, old lockout entries
            // are cleared first.
            if (_bsMgrImpl.UserManager.IsAccountLockoutEnabled(null))
            {
                bool isLockedOut;
                bool isLockOutExpired;
                DateTime lockexpiryDateTime;
                _bsMgrImpl.UserManager.GetLockedOutDetails(null, objectId, out isLockedOut, out isLockOutExpired, out lockexpiryDateTime);

                if (isLockedOut && !isLockOutExpired)
                {
                    log.Warn(string.Format("Login failed for {0} on {1} due to {2}.", username, System.DateTime.Now, "account locked out"));
                    return false;
                }

                if (!isLockedOut && isLockOutExpired)
                {
                    _bsMgrImpl.UserManager.RemovePasswordLockoutEntries(null, objectId);
                }
            }

            // The key is the first 8 characters of the stored value, used only when that value is
            // longer than 9 characters, else empty; for a 40-character stored value, characters 0
            // to 7 become the key.
            string passwordHashKey = nativeUser.Password.Length > 9 ? nativeUser.Password.Substring(0, 8) : "";

            newPasswordHash = Utils.CreatePasswordHash(passwordHashKey, password);
            /* upgrade '_reviewPassword' */
            if (!nativeUser.Password.Equals(newPasswordHash))
            {
                // If the salted hash differs, an unsalted MD5 of the password is tried as a second
                // accepted form.
                newPasswordHash = Utils.MD5HashString(password);
                if (!nativeUser.Password.Equals(newPasswordHash))
                {
                    // Increment failed attempt counter.
                    if (_bsMgrImpl.UserManager.IsAccountLockoutEnabled(null))
                    {
                        // Each wrong password adds one lockout entry, but only when lockout is
                        // enabled.
                        _bsMgrImpl.UserManager.AddPasswordLockoutEntry(objectId);
                    }
                    log.Warn(string.Format("Login failed for {0} on {1} due to {2}.", username, System.DateTime.Now, "invalid password"));
                    return false;
                }

                // MD5 match: lockout entries are cleared and the password is saved again through
                // the Password property and UpdateInDb.
                _bsMgrImpl.UserManager.RemovePasswordLockoutEntries(null, objectId);
                nativeUser.Password = password;
                nativeUser.UpdateInDb();
            }
            else
            {
                // Salted match: only the lockout entries are cleared.
                _bsMgrImpl.UserManager.RemovePasswordLockoutEntries(null, objectId);
            }
            // Even with a correct password, login fails unless the status is exactly OK, so
            // PASSWORD_WILL_EXPIRE is also rejected here, after lockout entries were already
            // cleared.
            int statusCode = CheckPasswordStatus(nativeUser.Username);
            if (statusCode != PasswordStatuses.PASSWORD_OK)
            {
                String reason = String.Format("password status:{0}", statusCode);
                log.Warn(string.Format("Login failed for {0} on {1} due to {2}.", username, System.DateTime.Now, reason));
                return false;
            }
            log.Info(string.Format("Login success for {0} on {1}.", username, System.DateTime.Now));
            return true;
        }

        public AbstractExternalSessionData ImpersonateUser(string extSource, string userName, string userArg1, string userArg2, AbstractExternalSessionData incomingExternalSession)
        {
            // Session value is source, ":" and user name, with no password check; the user
            // arguments and the incoming session are ignored.
            return new StringExternalSession(extSource, extSource + ":" + userName);
        }
        
        public AbstractExternalSessionData LoginSysadmin(string extSource)
        {
            // The session value is the literal "Sysadmin" for every source.
            return new StringExternalSession(extSource, "Sysadmin");
        }

        public void LogoutSysadmin(string extSource, AbstractExternalSessionData externalSession)
        {
        }

        public void Init(Authenticator config, string configDir)
        {

        }

        public void RedirectAfterLogout(HttpContextBase context)
        {

        }
        void IAuthenticator.AddLoginMethod(SystemConnectorCommon.Config.LoginMethod lm)
        {
            // Explicit interface member that forwards IAuthenticator callers to the base
            // implementation.
            base.AddLoginMethod(lm);
        }
    }
}
