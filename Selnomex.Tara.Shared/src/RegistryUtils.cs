/*
 * Ensures that the current user's Internet Explorer browser-emulation feature key holds a DWORD
 * value named for the offline client executable, creating the key when it is missing. Any failure
 * is logged rather than rethrown.
 */
using System;
using System.Reflection;
using log4net;
using Microsoft.Win32;

namespace Selnomex.Tara.Shared
{
    public class RegistryUtils
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void CreateOlcRegistryKey()
        {
            try
            {
                RegistryKey registryKey = Registry.CurrentUser;

                var key = registryKey.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", true)
                    ?? registryKey.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");

                // An existing value is left untouched, so a setting already present is never
                // overwritten.
                if (key?.GetValue("offlineclient.exe") == null)
                {
                    key?.SetValue("offlineclient.exe", 11001, RegistryValueKind.DWord);
                }
            }
            catch (Exception e)
            {
                log.Error(e);
            }
        }
    }
}
