/*
 * Serializable culture settings: a default culture name, two flags about applying it, and an array
 * of CultureDTO entries, each holding one culture's date and time formats and login texts.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class CultureConfigDTO
    {
        public string DefaultCultureName;
        public bool UseDefaultForNewUsers;
        public bool EnforceDefaultCulture;
        public CultureDTO[] Cultures;
    }

    [Serializable]
    public class CultureDTO
    {
        public string CultureName;
        public string LoginPageTitle;
        public string DisplayDateFormat;
        public string DisplayTimeFormat;
        public string DisplayCultureName;
        public string DefaultLogInTo;
    }
}
