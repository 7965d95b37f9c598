using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Helpers for taking users found in an external system into Tara.
    /// </summary>
    public static class SyncSupport
    {
        /// <summary>
        /// Makes a new (unsaved, ObjectId 0) subject from an external user, with the user's
        /// identity at the external source as its only login source. Null gives null.
        /// </summary>
        public static SubjectDTO ConvertExternalUserToSubjectDto(ExternalUserDTO externalUser)
        {
            if (externalUser == null)
            {
                return null;
            }

            return new SubjectDTO
            {
                FullName = externalUser.FullName,
                MailAddress = externalUser.MailAddress,
                Active = externalUser.Active,
                LoginSources = new[]
                {
                    new SubjectExtSourceDTO
                    {
                        SubjectRef = externalUser.SubjectRef,
                        ExtRef = externalUser.ExtRef,
                        ExtSource = externalUser.ExtSource,
                        Active = externalUser.Active
                    }
                }
            };
        }
    }
}
