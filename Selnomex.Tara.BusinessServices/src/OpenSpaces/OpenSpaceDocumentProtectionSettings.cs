/*
 * Holds the protection options of an open-space document, built either from a settings record or
 * from explicit values.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    public class OpenSpaceDocumentProtectionSettings
    {
        public OpenSpaceDocumentProtectionSettings(SettingsDTO settings)
        {
            // A null record leaves both flags false and the password null, so IsSet is false.
            if (settings == null) return;
            // Only the value 1 turns a flag on; 0, 2 or any other value leaves it off.
            IsRestrictedToTrackChangesOnly = settings.IntParam1 == 1;
            IsFormattingRestricted = settings.IntParam2 == 1;
            EncryptedPassword = settings.StringParam1;
        }

        public OpenSpaceDocumentProtectionSettings(bool restrictTrackChanges, bool restrictFormatting, string encryptedPassword)
        {
            IsRestrictedToTrackChangesOnly = restrictTrackChanges;
            IsFormattingRestricted = restrictFormatting;
            EncryptedPassword = encryptedPassword;
        }

        /// <summary>
        /// Needs a non-empty stored password and at least one restriction; for example, a password
        /// with both flags false is not set.
        /// </summary>
        public bool IsSet => !string.IsNullOrEmpty(EncryptedPassword) && (IsRestrictedToTrackChangesOnly || IsFormattingRestricted);

        public bool IsRestrictedToTrackChangesOnly { get; }
        public bool IsFormattingRestricted { get; }
        public string EncryptedPassword { get; }
    }
}
