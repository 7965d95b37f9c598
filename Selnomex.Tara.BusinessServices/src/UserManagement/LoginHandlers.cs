/*
 * Four login handlers each fill in the steps of AbstractLoginHandler: a check or authenticator
 * call that throws LoginFailedException on refusal, the username to sign in, extra text for
 * failure reports, and a fixed authentication type label. The offline-client handler reads its
 * external source and user name from configuration and only checks that the manager is in offline
 * mode. The token handler hands its token to an IRememberMe authenticator, which fills
 * ExternalSession and Username. The trusted handler calls no authenticator and, when no username
 * is given, finds one from an email address. The password handler passes a stored or newly built
 * external-source record to an IPasswordLogin authenticator.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.BusinessObjects;

namespace Selnomex.Tara.BusinessServices.UserManagement
{
    internal class OlcLoginHandler : AbstractLoginHandler
    {
        /// <summary>
        /// Read once in the constructor, so every login through one instance uses the same
        /// configured name.
        /// </summary>
        private string _username;

        public OlcLoginHandler(BSManager bsMgr)
            : base(bsMgr, bsMgr.ConfigManager.GetConfig("Tara.Offline.Client.ExtSource"), null)
        {
            _username = _bsMgr.ConfigManager.GetConfig("Tara.Offline.Client.UserName");
        }

        protected override void InvokeAuthenticator()
        {
            // The only check for this handler; outside offline mode the login is refused.
            if (! _bsMgr.IsInOfflineMode() )
            {
                throw new LoginFailedException("OLC login requested when not in OLC");
            }
        }

        protected override string GetUsername()
        {
            return _username;
        }
        protected override string LoginFailureAdditionalInfo
        {
            get
            {
                return "";
            }
        }
        protected override string AuthenticationType
        {
            get
            {
                return "OfflineClient";
            }
        }
    }

    internal class TokenLoginHandler : AbstractLoginHandler
    {
        /// <summary>
        /// The remember-me token, used for login, for username lookup and as failure info.
        /// </summary>
        string Token;
        public TokenLoginHandler(BSManager bsMgr, string extSource, string authenticator, string token)
            : base(bsMgr, extSource, authenticator)
        {
            this.Token = token;
        }

        protected override void InvokeAuthenticator()
        {
            // The direct cast throws InvalidCastException rather than LoginFailedException when
            // the authenticator lacks IRememberMe; on success, Login sets ExternalSession and
            // Username through its out parameters.
            bool success = ((SystemConnectorCommon.Interfaces.IRememberMe)AuthenticatorImpl).Login(Token, out ExternalSession, out Username);
            if (!success)
            {
                throw new LoginFailedException("Syscon Login Failed");
            }
        }
        protected override string GetUsername()
        {
            // The authenticator derives the name from the token itself, apart from the Username
            // that Login sets.
            return ((SystemConnectorCommon.Interfaces.IRememberMe)AuthenticatorImpl).GetUsernameFromToken(Token);
        }
        protected override string LoginFailureAdditionalInfo
        {
            get
            {
                return Token;
            }
        }
        protected override string AuthenticationType
        {
            get
            {
                return "RememberMe";
            }
        }
    }

    internal class TrustedLoginHandler : AbstractLoginHandler
    {
        protected string EmailAddress;
        public TrustedLoginHandler(BSManager bsMgr, string extSource, string username, string emailAddress, 
                            string userArg1, string userArg2, AbstractExternalSessionData externalSession)
            : base(bsMgr, extSource, null)
        {
            this.Username = username;
            this.EmailAddress = emailAddress;

            this.UserArg1 = userArg1;
            this.UserArg2 = userArg2;
            this.ExternalSession = externalSession;
        }

        protected override string GetUsername()
        {
            // With username "" and an email address, the subject is looked up by email; if none is
            // found, the login fails; otherwise the name is the SubjectRef of the subject's first
            // external source matching RequestedExtSource.
            if (!string.IsNullOrEmpty( Username ))
            {
                return Username;
            }
            else
            {
                Subject gotSubject = _bsMgr.UserManager.GetSubjectByEmail(null, EmailAddress, true);
                if (gotSubject == null)
                {
                    throw new LoginFailedException("user with email address " + EmailAddress + " not found");
                }
                return gotSubject.GetFirstSubjectExtSource(RequestedExtSource).SubjectRef;
            }
        }
        protected override void InvokeAuthenticator()
        {
            // not necessary
        }
        protected override string LoginFailureAdditionalInfo
        {
            get
            {
                // This is the username as given, so it may be empty when the login went by email.
                return Username;
            }
        }
        protected override string AuthenticationType
        {
            get
            {
                return "Trusted";
            }
        }
    }

    /// <summary>
    /// Sign-in with a user name and password, checked by an IPasswordLogin authenticator.
    /// </summary>
    internal class ExplicitPasswordLoginHander : AbstractLoginHandler
    {
        /// <summary>
        /// Readonly and used only when the authenticator is called.
        /// </summary>
        private readonly string _password;

        public ExplicitPasswordLoginHander(BSManager bsMgr, string extSource, string username, string password,
                            string userArg1, string userArg2, string authenticator)
            : base(bsMgr, extSource, authenticator)
        {
            this.Username = username;
            this._password = password;
            this.UserArg1 = userArg1;
            this.UserArg2 = userArg2;
        }

        protected override void InvokeAuthenticator()
        {
            // The "as" cast turns an authenticator without password support into an ordinary login
            // failure instead of a cast exception.
            IPasswordLogin passwordLogin = AuthenticatorImpl as IPasswordLogin;
            if (passwordLogin == null)
            {
                throw new LoginFailedException("authenticator does not support password login");
            }
            // The user's external source as stored (its ExtRef is what e.g. LDAP binds as); as typed when there is none.
            SubjectExtSource stored = string.IsNullOrEmpty(Username) ? null : _bsMgr.UserManager.GetSubjectExtSourceBySubjectRef(null, Username, RequestedExtSource);
            // An empty Username skips the lookup, so the authenticator then gets a new DTO with
            // the requested source and that empty SubjectRef.
            var subjectExtSourceDto = stored != null ? (SubjectExtSourceDTO)stored.GetDto() : new SubjectExtSourceDTO { ExtSource = RequestedExtSource, SubjectRef = Username };
            // UserArg1 and UserArg2 are passed through unchanged; a false result refuses the
            // login, and true leaves ExternalSession set by the authenticator.
            if (!passwordLogin.Login(subjectExtSourceDto, _password, UserArg1, UserArg2, out ExternalSession))
            {
                throw new LoginFailedException("password refused");
            }
        }

        protected override string GetUsername()
        {
            return Username;
        }

        protected override string LoginFailureAdditionalInfo
        {
            get
            {
                return Username;
            }
        }

        protected override string AuthenticationType
        {
            get
            {
                return "Password";
            }
        }
    }
}
