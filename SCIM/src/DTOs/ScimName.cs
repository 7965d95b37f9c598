using System;
using System.Linq;

namespace SCIM.DTOs
{
    /// <summary>
    /// The name parts of a SCIM user. Formatted is made from the given and family names, so a
    /// change to either part reaches the full name stored on the subject.
    /// </summary>
    public class ScimName
    {
        /// <summary>
        /// The first word of the full name becomes the given name and the rest the family name; for
        /// example, "Jan van Dijk" gives "Jan" and "van Dijk".
        /// </summary>
        public ScimName(string formatted)
        {
            Formatted = formatted;
        }

        public string FamilyName { get; set; }

        public string GivenName { get; set; }

        public string Formatted
        {
            get
            {
                return string.Join(" ", new[] {GivenName, FamilyName}.Where(part => !string.IsNullOrWhiteSpace(part)));
            }
            set
            {
                var parts = (value ?? string.Empty).Split(new[] {' '}, 2, StringSplitOptions.RemoveEmptyEntries);

                GivenName = parts.Length > 0 ? parts[0] : null;
                FamilyName = parts.Length > 1 ? parts[1].Trim() : null;
            }
        }
    }
}
