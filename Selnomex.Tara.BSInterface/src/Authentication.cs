/*
 * Declares the authentication contract as a nested Methods interface plus shared constants. The
 * Login overloads, LoginOfflineClient and TrustedLogin take no LoginContext and return one.
 * LoginAs and DuplicateLoginContext derive a new context from an existing one. Most other members
 * take a LoginContext as their first argument. The password-reset members and CheckPasswordStatus
 * work from a token, name or email address instead of a context.
 */
using System;

namespace Selnomex.Tara.BSInterface
{
    #region Authentication Service

    public class Authentication
    {
        public interface Methods 
        {
            /// <summary>
            /// The six Strings run extSource, username, password, userArg1, userArg2,
            /// authenticator; because all are String, a swapped pair still compiles.
            /// </summary>
            LoginContext Login(String extSource, String username, String password, String userArg1, String userArg2, String authenticator);

            LoginContext Login(String extSource, String authenticator, String token);

            LoginContext LoginOfflineClient();

            bool VerifyPasswordResetToken(String token);

            String GetPasswordRules(String token);

            LoginContext LoginAs(LoginContext loginContext, Int32 subjectid);

            void Logout(LoginContext loginContext);

            DTOs.LoginContextDTO GetLoginContext(LoginContext loginContext);

            string GetLoginToken(LoginContext loginContext, string authenticator, int expiryMinutes);

            int CheckPasswordStatus(String extSource, String username);

            void ChangeWorkgroup(LoginContext loginContext, Int32 workgroupId);

            void ChangeHomeWorkgroup(LoginContext loginContext, Int32 homeWorkgroupId);

            void SendPasswordEmail(string emailAddress);

            void ChangePassword(string token, string newPassword);

            string EncryptPassword(LoginContext loginContext, string password);

            /// <summary>
            /// Unlike the password Login, this overload takes an email address and an
            /// AbstractExternalSessionData in place of a password and an authenticator.
            /// </summary>
            LoginContext TrustedLogin(String extSource, String username, String emailAddress, String userArg1, String userArg2, AbstractExternalSessionData externalSession);

            LoginContext DuplicateLoginContext(LoginContext loginContext);

            void ValidatePassword(LoginContext loginContext, DTOs.SubjectExtSourceDTO dto, int workgroupId, string password);

            bool IsMasterReviewSubject(LoginContext loginContext, int subjectId); 

            bool IsAccountLockoutEnabled(LoginContext loginContext);

            bool IsAccountLockedOut(LoginContext loginContext, int subjectId);

            DateTime GetAccountLockoutDeadLine(LoginContext loginContext, int subjectId);

            void ClearAccountLockout(LoginContext loginContext, int subjectId);

            object GetAuthenticators();
            string GetEncryptedPassword(LoginContext loginContext, string password);
        }

        /// <summary>
        /// These are plain string values with no enum behind them, so a misspelled string still
        /// compiles wherever a String is expected.
        /// </summary>
        public const String AUTHENTICATION_NORMAL    = "Normal";
        public const String AUTHENTICATION_REMEMBERME = "RememberMe";
        public const String AUTHENTICATION_TRUSTED    = "Trusted";
        public const String AUTHENTICATION_OFFLINECLIENT = "OfflineClient";

        /// <summary>
        /// Together with ImportedCommentSubjectId below, the three reserved subject ids are -1, 0
        /// and -2: all distinct and none positive.
        /// </summary>
        public const Int32 MASTER_REVIEW_SUBJECT_ID = -1;
        public const Int32 ERASED_SUBJECT_ID = 0;

        public const int AUTHENTICATION_PASSWORDSTATUS_USERCANLOGIN = 0;
        public const int AUTHENTICATION_PASSWORDSTATUS_USERDOESNOTEXIST_OR_OTHERREASONS = 1;
        public const int AUTHENTICATION_PASSWORDSTATUS_PASSWORDHASEXPIRED = 2;
        public const int ImportedCommentSubjectId = -2;

    }
    #endregion    
}
