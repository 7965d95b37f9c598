using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Sets the current thread's culture and UI culture from a culture name and the culture
    /// settings. Disposing the returned object puts back the cultures the thread had before, so
    /// callers that need the change only for a block wrap the call in a using statement.
    /// </summary>
    public sealed class CultureSwitch : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CultureInfo _previousCulture;
        private readonly CultureInfo _previousUICulture;

        private CultureSwitch()
        {
            _previousCulture = Thread.CurrentThread.CurrentCulture;
            _previousUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// The default culture of the settings is used instead of cultureName when the default is
        /// enforced, when cultureName is empty or "Auto", or when it is not one of the configured
        /// cultures. When no culture name results, or it is not known to the framework, the
        /// thread keeps its cultures.
        /// </summary>
        public static CultureSwitch SetThreadCulture(string cultureName, CultureConfigDTO cultureConfig)
        {
            var cultureSwitch = new CultureSwitch();
            var name = ResolveCultureName(cultureName, cultureConfig);
            if (string.IsNullOrEmpty(name))
            {
                return cultureSwitch;
            }

            try
            {
                var culture = CultureInfo.GetCultureInfo(name);
                // Formatting needs a specific culture, so a neutral one such as "de" formats as
                // its main region ("de-DE"); resource lookups use the name as given.
                Thread.CurrentThread.CurrentCulture = culture.IsNeutralCulture ? CultureInfo.CreateSpecificCulture(name) : culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            catch (CultureNotFoundException ex)
            {
                Log.Warn("Culture '" + name + "' is not known, the thread culture is not changed", ex);
            }

            return cultureSwitch;
        }

        private static string ResolveCultureName(string cultureName, CultureConfigDTO cultureConfig)
        {
            if (cultureConfig == null)
            {
                return cultureName;
            }

            if (cultureConfig.EnforceDefaultCulture
                || string.IsNullOrEmpty(cultureName)
                || cultureName == ServerInfo.CULTURE_AUTO
                || (cultureConfig.Cultures != null && !cultureConfig.Cultures.Any(c => string.Equals(c.CultureName, cultureName, StringComparison.OrdinalIgnoreCase))))
            {
                return cultureConfig.DefaultCultureName;
            }

            return cultureName;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _previousCulture;
            Thread.CurrentThread.CurrentUICulture = _previousUICulture;
        }
    }
}
