using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Xml;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.OfficeAutomationService;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.Configuration;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.TaraService
{
    /// <summary>
    /// The conversion adapters named in the fileConversions section of the file-formats
    /// configuration, made without a BSManager, so the service converts files whether or not the
    /// business services start. Adapters are created and called as FileConversionManager does it
    /// in process; working folders that cannot be deleted yet stay listed and are tried again.
    /// </summary>
    public class ServiceConversionManager : OfficeServiceConversionManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Dictionary<string, IFileConversionAdapter> _convertersByType = new Dictionary<string, IFileConversionAdapter>();
        private readonly HashSet<string> _workingDirsToDelete = new HashSet<string>();
        private readonly string _officeServiceUrl;

        /// <summary>
        /// A missing section or adapter class throws, so a service with a broken configuration
        /// does not start.
        /// </summary>
        public ServiceConversionManager(string fileFormatsConfigFile, string officeServiceUrl)
            : base(false)
        {
            _officeServiceUrl = officeServiceUrl;
            XmlDocument doc = new XmlDocument();
            doc.Load(fileFormatsConfigFile);
            IConfigurationSectionHandler handler = new FileConversionSectionHandler();
            var configs = (FileConversionAdapterConfig[])handler.Create(null, null, doc.SelectSingleNode("fileFormats/fileConversions"));
            foreach (FileConversionAdapterConfig cfg in configs)
            {
                // Adapters in TaraBusinessServices are named without their assembly.
                Type type = Type.GetType(cfg.AdapterName) ?? typeof(BSManager).Assembly.GetType(cfg.AdapterName, true);
                IFileConversionAdapter adapter = (IFileConversionAdapter)Activator.CreateInstance(type);
                adapter.Init(this, cfg.CustomProperties);
                // A later adapter that names the same type takes it over.
                foreach (string conversionType in cfg.ConversionTypes)
                {
                    _convertersByType[conversionType] = adapter;
                }
                Log.Info("Conversion adapter " + cfg.AdapterName + ": " + string.Join(", ", cfg.ConversionTypes));
            }
        }

        /// <summary>
        /// Input files lie in workingDir; the results are written there and named relative to it.
        /// An unconfigured conversion type throws KeyNotFoundException.
        /// </summary>
        public FileParameter[] PerformFileConversion(IFileLogger flog, string conversionType, string workingDir, FileParameter[] inputFiles, XmlElement conversionOptions)
        {
            IFileConversionAdapter adapter = _convertersByType[conversionType];
            // OLE-based office converters go to the office WCF service when a URL is set.
            if (adapter is AbstractOfficeOLEConverter && !string.IsNullOrWhiteSpace(_officeServiceUrl))
            {
                return OfficeAutomationServiceHelper.PerformWcfServiceCall(flog, _officeServiceUrl, workingDir, conversionType, inputFiles, conversionOptions);
            }
            OfficeServiceFileParameter[] input = inputFiles.Select(f => new OfficeServiceFileParameter(f.FileId, f.FileName)).ToArray();
            OfficeServiceFileParameter[] output;
            // One conversion at a time per adapter.
            lock (adapter)
            {
                output = adapter.ExecFileConversion(s => flog.Log(s), conversionType, workingDir, input, conversionOptions);
            }
            return output.Select(f => new FileParameter(f.FileId, f.FileName, f.FileData)).ToArray();
        }

        public override void DeleteWorkingDir(string workingDir)
        {
            lock (_workingDirsToDelete)
            {
                _workingDirsToDelete.Add(workingDir);
                ClearWorkingDirs();
            }
        }

        /// <summary>
        /// Only folders that are really gone leave the list.
        /// </summary>
        public override void ClearWorkingDirs()
        {
            lock (_workingDirsToDelete)
            {
                foreach (string dir in _workingDirsToDelete.ToList())
                {
                    Utils.DeleteDirectorySilent(dir);
                    bool stillExists = System.IO.Directory.Exists(dir);
                    Log.Info("ClearWorkingDirs: deleting dir " + dir + " exists=" + stillExists);
                    if (!stillExists)
                    {
                        _workingDirsToDelete.Remove(dir);
                    }
                }
            }
        }

        public override void Dispose()
        {
            foreach (IFileConversionAdapter adapter in _convertersByType.Values.Distinct())
            {
                adapter.Dispose();
            }
            _convertersByType.Clear();
            ClearWorkingDirs();
        }
    }
}
