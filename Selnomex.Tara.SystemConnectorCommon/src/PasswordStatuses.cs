using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Values a system connector returns from CheckPasswordStatus. The business services hand
    /// them on unchanged as the Authentication.AUTHENTICATION_PASSWORDSTATUS_* codes, so each one
    /// takes the value of its code.
    /// </summary>
    public static class PasswordStatuses
    {
        /// <summary>
        /// The user may log in (also the answer when the status is not relevant or not known).
        /// </summary>
        public const int PASSWORD_OK = Authentication.AUTHENTICATION_PASSWORDSTATUS_USERCANLOGIN;

        /// <summary>
        /// No usable password: the user does not exist, is locked out or failed for another reason.
        /// </summary>
        public const int PASSWORD_NOT_AVAILABLE = Authentication.AUTHENTICATION_PASSWORDSTATUS_USERDOESNOTEXIST_OR_OTHERREASONS;

        /// <summary>
        /// The password has run out and must be changed before the next login.
        /// </summary>
        public const int PASSWORD_WILL_EXPIRE = Authentication.AUTHENTICATION_PASSWORDSTATUS_PASSWORDHASEXPIRED;
    }
}
