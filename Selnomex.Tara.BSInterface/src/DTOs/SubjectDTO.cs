/*
 * Serializable user record: workgroup and home workgroup ids, name, mail, system role, culture,
 * last login, user type, active and licence flags, and login sources. LoginSources starts null.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class SubjectDTO
    {
        public int ObjectId;
        public int WorkgroupId;
        public string FullName;
        public string MailAddress;
        public string SystemRole;
        public string DescriptionNote;
        public bool LicenseAgreed;
        public string CultureName;
        public DateTime LastLoginDate;
        public string UserType;
        public SubjectExtSourceDTO[] LoginSources;
        public bool Active;
        public int HomeWorkgroupId; // homeworkgroupid
    }
}
