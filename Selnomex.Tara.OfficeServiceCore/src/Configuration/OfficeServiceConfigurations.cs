using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using log4net.Config;
using log4net.Util;
using Selnomex.Tara.OfficeServiceCore.Security;

namespace Selnomex.Tara.OfficeServiceCore.Configuration
{
    public static class OfficeServiceConfigurations
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string OfficeServiceStartupPath
        {
            get
            {
                return Path.GetDirectoryName(typeof(OfficeServiceConfigurations).Assembly.Location);
            }
        }

        /// <summary>
        /// log4net is started before any other member of this class is used, so the loggers below
        /// are configured.
        /// </summary>
        static OfficeServiceConfigurations()
        {
            Startlog4net();
        }

        private static CommonConfig _commonConfig;

        public static CommonConfig CommonConfig
        {
            get
            {
                // Values are loaded once and cached; when the section is missing, null is returned
                // and the lookup runs again on the next call.
                if (_commonConfig != null)
                    return _commonConfig;

                var config = ConfigurationManager.GetSection("OfficeServiceCoreCommonConfig") as System.Collections.Specialized.NameValueCollection;
                var assemblyLocation = typeof(OfficeServiceConfigurations).Assembly.Location;
                var appPath = Path.GetDirectoryName(assemblyLocation);

                if (config != null)
                {
                    var workingDir = config["WorkingDirectory"];
                    // A relative working folder is combined with the assembly folder; a missing
                    // key leaves a null path, which throws here.
                    if (!Path.IsPathRooted(workingDir))
                        workingDir = Path.Combine(appPath ?? "", workingDir);
                    var testInputDir = config["TestInputDirectory"];
                    if (!Path.IsPathRooted(testInputDir))
                        testInputDir = Path.Combine(appPath ?? "", testInputDir);
                    var testOutputDir = config["TestOutputDirectory"];
                    if (!Path.IsPathRooted(testOutputDir))
                        testOutputDir = Path.Combine(appPath ?? "", testOutputDir);

                    _commonConfig = new CommonConfig(workingDir, testInputDir, testOutputDir);
                }

                Log.Debug("Loaded Common Config.");

                return _commonConfig;
            }
        }

        public const string ContractNamespace = "http://www.selnomex.com/SelleTraOfficeService";

        private static WcfHostConfig _wcfHostConfig;

        public static WcfHostConfig WcfHostConfig
        {
            get
            {
                if (_wcfHostConfig != null)
                    return _wcfHostConfig;

                var config = ConfigurationManager.GetSection("OfficeServiceCoreWcfHostConfig") as System.Collections.Specialized.NameValueCollection;
                if (config != null)
                {
                    // Both URLs must be present and absolute or the Uri constructor throws.
                    var httpUrl = new Uri(config["HttpServiceHostUrl"]);
                    var netTcpUrl = new Uri(config["NetTcpServiceHostUrl"]);

                    _wcfHostConfig = new WcfHostConfig(httpUrl, netTcpUrl);
                }

                Log.Debug("Loaded WCF Config.");

                return _wcfHostConfig;
            }
        }

        private static ReadOnlyDictionary<string, FileConversionAdapterConfig> _adapterConfigs;

        public static ReadOnlyDictionary<string, FileConversionAdapterConfig> AdapterConfigs
        {
            get
            {
                if (_adapterConfigs != null)
                    return _adapterConfigs;

                var configs = ConfigurationManager.GetSection("OfficeServiceCoreFileConversionConfig") as FileConversionAdapterConfig[];
                // Two adapters with the same class name make ToDictionary throw; a missing section
                // gives a null source, which the dictionary constructor rejects.
                _adapterConfigs = new ReadOnlyDictionary<string, FileConversionAdapterConfig>(
                    configs?.ToDictionary(c => c.AdapterName));

                Log.Debug("Loaded Adapter Config.");

                return _adapterConfigs;
            }
        }

        private static ReadOnlyCollection<IPFilter> _ipWhitelist;

        public static ReadOnlyCollection<IPFilter> IpWhitelist
        {
            get
            {
                if (_ipWhitelist != null)
                    return _ipWhitelist;

                var filters = ConfigurationManager.GetSection("OfficeServiceCoreIPFilterConfig") as IPFilter[];
                // Without the section this stays null rather than empty, so callers must handle
                // null.
                if (filters != null)
                    _ipWhitelist = new ReadOnlyCollection<IPFilter>(filters);

                Log.Debug("Loaded IP Filter Config.");

                return _ipWhitelist;
            }
        }

        public static void Startlog4net()
        {
            // Set before configuring so the log4net configuration can refer to AppDir in its
            // paths.
            GlobalContext.Properties["AppDir"] = OfficeServiceStartupPath;
            var logConfigFileInfo = new FileInfo(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // Logging settings are read from the application configuration file and reloaded when
            // it changes.
            XmlConfigurator.ConfigureAndWatch(logConfigFileInfo);
            Log.Info("\r\n\r\n-----------------------------------------------------------------------" +
                         "\r\nlog4Net logging Initialized");

        }
    }
}
