using System;
using System.Net.Mail;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Checks on e-mail addresses entered for users (user import, user provisioning).
    /// </summary>
    public static class EmailUtils
    {
        /// <summary>
        /// True when the text is a single plain address (local part, @, domain), as MailAddress
        /// reads it, with no display name or surrounding text.
        /// </summary>
        public static bool ValidateEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;
            try
            {
                var address = new MailAddress(email);
                return address.Address == email.Trim() && address.Host.Contains(".");
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
