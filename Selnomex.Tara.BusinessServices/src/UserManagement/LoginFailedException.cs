using System;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.UserManagement
{
    /// <summary>
    /// Thrown inside a login handler when the credentials or the user are refused. The message is
    /// for the log only; AbstractLoginHandler.Login turns it into INVALID_USERNAME_PASSWORD.
    /// </summary>
    [Serializable]
    internal class LoginFailedException : TaraException
    {
        public LoginFailedException(string message)
            : base(message)
        {
        }
    }
}
