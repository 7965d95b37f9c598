/*
 * Builds a list of text lines describing the machine's .NET Framework, Word, PowerPoint and Excel
 * versions, Open XML SDK availability and Office bitness, and writes each line to the log4net log
 * as it goes. LogOfficeEnvironmentConfig drives the checks. Each Office application's executable
 * path comes from the App Paths registry keys through GetComponentPath, its major file version
 * from GetMajorVersion, and a readable name from GetFriendlyOfficeVersion. Every result passes
 * through AddDetectedItem, which appends the line to the caller's list and logs it as Info or
 * Error. A .NET Framework below the required release stops the checks by throwing TaraException.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.IO;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Helper class to determine what versions of Microsoft Office are installed on the machine
    /// </summary>

    public class OfficeEnvironment
    {
        /// <summary>
        /// Every AddDetectedItem call in this class uses this logger, so all detected lines are
        /// logged under this type's name.
        /// </summary>
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // Lowest supoprted Office version
        static int minSupportedOfficeVersion = 14;  //office2010

        /// <summary>
        /// enum's to detect used for the Office Components
        /// </summary>
        public enum OfficeComponent
        {
            Word,
            Excel,
            PowerPoint,
            Outlook
        }

        #region private methods
        /// <summary>
        /// Get's the application path from the registry
        /// </summary>
        /// <param name="_component">See 'OfficeComponent'</param>
        /// <returns>If path is found, it returns the file path, else empty</returns>
        private static string GetComponentPath(OfficeComponent _component)
        {
            // Stays empty unless a registry lookup yields a value; GetMajorVersion then turns the
            // empty path into 0.
            string _applicationPath = string.Empty;
            string _path = string.Empty;

            // Maps the component to its executable name, which is the subkey under App Paths, e.g.
            // Word gives winword.exe.
            switch (_component)
            {
                case OfficeComponent.Word:
                    _path = "winword.exe";
                    break;
                case OfficeComponent.Excel:
                    _path = "excel.exe";
                    break;
                case OfficeComponent.PowerPoint:
                    _path = "powerpnt.exe";
                    break;
                case OfficeComponent.Outlook:
                    _path = "outlook.exe";
                    break;
            }

            // Path to file not found, lets open the registry            
            RegistryKey regKey = Registry.CurrentUser;
            // The per-user key is tried first; any exception here is swallowed, leaving the path
            // empty so the machine-wide key is tried next.
            try
            {
                // Where is the App?
                regKey = regKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\" + _path, false);
                if (regKey != null)
                {
                    // The unnamed default value of the App Paths subkey holds the executable's
                    // path.
                    _applicationPath = regKey.GetValue(string.Empty).ToString();
                }
            }
            catch { }

            regKey = Registry.LocalMachine;

            // HKLM is consulted only when HKCU gave nothing, so a per-user entry takes precedence
            // over the machine-wide one.
            if (string.IsNullOrEmpty(_applicationPath))
            {
                try
                {
                    regKey = regKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\" + _path, false);
                    if (regKey != null)
                    {
                        _applicationPath = regKey.GetValue(string.Empty).ToString();
                    }
                }
                catch { }
            }

            if (regKey != null)
                regKey.Close();

            return _applicationPath;
        }

        /// <summary>
        /// returns the major version of an image
        /// </summary>
        /// <param name="_path">Path to the executivable file that you want to retrieve the version number from</param>
        /// <returns>Version number or 0 if the image is not found</returns>
        private static int GetMajorVersion(string _path)
        {
            int _majorVersion = 0;
            // A missing or empty path skips the version read and returns 0, which
            // GetFriendlyOfficeVersion reports as not installed and which fails the minimum
            // version test.
            if (File.Exists(_path))
            {
                try
                {
                    FileVersionInfo _info = FileVersionInfo.GetVersionInfo(_path);
                    // Only the major part is kept, e.g. a file version 16.0.x.y gives 16, which
                    // the caller compares against minSupportedOfficeVersion.
                    _majorVersion = _info.FileMajorPart;
                }
                catch { }
            }
            return _majorVersion;
        }

        #endregion

        /// <summary>
        /// Check's the installed apps on the workstation (Office)
        /// </summary>
        /// <returns>The lines describing the detected items</returns>
        public static string[] LogOfficeEnvironmentConfig()
        {
            List<string> log = new List<string>();

            try
            {                
                RegistryKey regKey;

                // Find the available .NET Framework versions on the system
                regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP");
                // Comma-joined names of the NDP subkeys that start with v, e.g. v3.5,v4, appended
                // to the .NET result text.
                var availableVersion = string.Join(",", regKey.GetSubKeyNames().Where(t => t.StartsWith("v")).ToArray());


                // Reads the 32-bit registry view of HKLM; if the v4 Full key is absent, the result
                // is logged as an Error but no exception is thrown.
                using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    if (ndpKey == null)
                    {
                        AddDetectedItem(Log, 5, ".NET version", @"Version 4.5 or later NOT found. Instead found " + availableVersion, log);
                    }
                    else
                    {
                        // The Release value is the number that CheckFor45PlusVersion maps to a
                        // version label.
                        int releaseKey = (int)ndpKey.GetValue("Release");
                        var Version = CheckFor45PlusVersion(releaseKey);
                        AddDetectedItem(Log, Version.imgIndex, ".NET version", Version.imgIndex == 0 ?
                          @"Version " + Version.versionString + " found. Also found " + availableVersion :
                          @"Minimum version 4.7.2 NOT found. Instead found " + Version.versionString + ", " + availableVersion,
                          log);
                        // Any release below the 4.7.2 threshold throws here; the TaraException
                        // handler below logs and rethrows it, so no lines are returned and the
                        // Office checks never run.
                        if (Version.imgIndex != 0)
                        {
                            throw new TaraException("Minimum version 4.7.2 NOT found");
                        }
                    }
                }               

                // Find path for office applications
                #region Need to set minimum version for office 2010
                var wordversion = GetMajorVersion(GetComponentPath(OfficeComponent.Word));
                // Index 0 when the major version is at least 14, else 5; e.g. a Word major version
                // of 12 is logged as an Error reading Actual version is Microsoft Word 2007.
                AddDetectedItem(Log, wordversion >= minSupportedOfficeVersion ? 0 : 5, "Microsoft Word 2010 or later", 
                    @"Actual version is Microsoft Word " + GetFriendlyOfficeVersion(wordversion), log);
                var powerpointversion = GetMajorVersion(GetComponentPath(OfficeComponent.PowerPoint));
                AddDetectedItem(Log, powerpointversion >= minSupportedOfficeVersion ? 0 : 5, "Microsoft PowerPoint 2010 or later",
                    @"Actual version is Microsoft Powerpoint " + GetFriendlyOfficeVersion(powerpointversion), log);
                var excelversion = GetMajorVersion(GetComponentPath(OfficeComponent.Excel));
                AddDetectedItem(Log, excelversion >= minSupportedOfficeVersion ? 0 : 5, "Microsoft Excel 2010 or later",
                    @"Actual version is Microsoft Excel " + GetFriendlyOfficeVersion(excelversion), log);
                #endregion

                // Find out if the Open XML SDK is installed
                var OpenXMLSDK25Detected = IsAssemblyLoaded("DocumentFormat.OpenXML, Version=2.5.5631.0,Culture=neutral,PublicKeyToken=31bf3856ad364e35 ");
                var OpenXMLSDK20Detected = IsAssemblyLoaded("DocumentFormat.OpenXML, Version=2.0.5022.0,Culture=neutral,PublicKeyToken=31bf3856ad364e35 ");
                // Only version 2.5.5631.0 decides success; finding 2.0.5022.0 only adds text to
                // the line.
                if (OpenXMLSDK25Detected)
                {
                    if (OpenXMLSDK20Detected)
                    {
                        AddDetectedItem(Log, 0, "Open XML SDK", @"Version 2.5.5631.0 found. Also found version 2.0.5022.0", log);
                    }
                    else
                    {
                        AddDetectedItem(Log, 0, "Open XML SDK", @"Version 2.5.5631.0 found", log);
                    }
                }
                else
                {
                    if (OpenXMLSDK20Detected)
                    {
                        AddDetectedItem(Log, 5, "Open XML SDK", @"Required version 2.5.5631.0 NOT found. Instead found version 2.0.5022.0", log);
                    }
                    else
                    {
                        AddDetectedItem(Log, 5, "Open XML SDK", @"Required version 2.5.5631.0 NOT found", log);
                    }
                }

                // Find Office bitness
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\" + wordversion + ".0" + @"\Outlook");
                // The key path is built from Word's major version, e.g. 16 gives
                // Office\16.0\Outlook; when the native path is missing, the Wow6432Node path is
                // tried.
                regKey = regKey ?? Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Office\" + wordversion + ".0" + @"\Outlook");

                // Both outcomes use index 0, so the bitness line is never logged as an Error.
                if (regKey == null)
                    AddDetectedItem(Log, 0, "Office bitness", "Could not detect if Office is 32 or 64 bit ", log);
                else
                    AddDetectedItem(Log, 0, "Office bitness", "Office installation is " + regKey.GetValue("Bitness"), log);
            }
            catch (TaraException ex)
            {
                // The .NET failure is rethrown, so the caller gets the exception instead of a
                // partial list.
                Log.Info("Error trying to determine .NET environment", ex);
                throw;
            }
            catch (Exception ex)
            {                
                // Any other exception is logged and swallowed; the lines added before it are still
                // returned.
                Log.Info("Error trying to determine office environment", ex);
            }
            return log.ToArray();
        }

        /// <summary>
        /// Thresholds are tested from highest to lowest and the first match wins, so their order
        /// must stay descending; only a release of 461808 or more gives index 0. E.g. 394802
        /// returns 4.6.2 with index 5, which makes the caller throw.
        /// </summary>
        private static (string versionString, int imgIndex) CheckFor45PlusVersion(int releaseKey)
        {
            if (releaseKey >= 461808)
                return ("4.7.2 or later", 0);

            // Every result below the 4.7.2 threshold shares index 5, which AddDetectedItem logs as
            // an Error.
            var imgIndex = 5;
            
            if (releaseKey >= 461308)
                return ("4.7.1", imgIndex);

            if (releaseKey >= 460798)
                return ("4.7", imgIndex);
            
            if (releaseKey >= 394802)
                return("4.6.2", imgIndex);
            
            if (releaseKey >= 394254)
                return("4.6.1", imgIndex);

            if (releaseKey >= 393295)
                return ("4.6", imgIndex);

            if (releaseKey >= 379893)
                return ("4.5.2", imgIndex);
            
            if (releaseKey >= 378675)
                return ("4.5.1", imgIndex);
            
            if (releaseKey >= 378389)
                return ("4.5", imgIndex);            
            // This code should never execute. A non-null release key should mean
            // that 4.5 or later is installed.
            return("No 4.5 or later version detected", imgIndex);
        }

        /// <summary>
        /// Returns the name of the verion for a given OfficeMajor version
        /// </summary>
        /// <param name="version"></param>
        /// <returns>See return list</returns>
        protected static string GetFriendlyOfficeVersion(int version)
        {
            // Major version numbers not listed, such as 13 or 17, fall to unknown version; 0 comes
            // from GetMajorVersion when no executable was read.
            switch (version)
            {
                case 0:
                    return "not installed";
                case 11:
                    return "2003";
                case 12:
                    return "2007";
                case 14:
                    return "2010";
                case 15:
                    return "2013";
                case 16:
                    return "2016";
                default:
                    return "unknown version";
            }
        }

        /// <summary>
        /// also output to the log file
        /// </summary>
        /// <param name="log"></param>
        /// <param name="imageIndex">0 - succesfull, 5 - failed</param>
        /// <param name="comment"></param>
        /// <param name="result"></param>
        /// <param name="lstLog"></param>
        protected static void AddDetectedItem(log4net.ILog log, int imageIndex, string comment, string result, List<string> lstLog)
        {            
            // The line has the form comment => result, e.g. Open XML SDK => Version 2.5.5631.0
            // found; the list receives it whatever the index.
            string _line = comment + " => " + result;
            lstLog.Add(_line);
            // Index 0 logs as Info; any other index, such as 5, logs as Error.
            switch (imageIndex)
            {
                case 0: log.Info(_line); break;
                default: log.Error(_line); break;
            }
        }

        /// <summary>
        /// Returns true or false if a given assemblystring is loaded or not
        /// </summary>
        /// <param name="assemblyString">for example: "Microsoft.Office.Interop.Word, Version=12.0.0.0, Culture=neutral,PublicKeyToken=71e9bce111e9429c"</param>
        /// <returns></returns>
        protected static bool IsAssemblyLoaded(string assemblyString)
        {
            try
            {
                // Assembly.Load resolves the full display name and, on success, loads the assembly
                // into the current application domain; any failure to resolve it is caught and
                // gives false.
                System.Reflection.Assembly _lib = System.Reflection.Assembly.Load(assemblyString);
                return true;
            }
            catch
            {
            }
            return false;
        }
    }

}
