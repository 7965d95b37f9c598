/*
 * Routes named file conversions either to adapters loaded from an XML config and run in this
 * process, or to a remote service reached over .NET Remoting, and tracks working directories for
 * deletion. The constructor reads config keys, then LoadConfig builds the adapters and the
 * conversion-type map that ExecFileConversion uses. PerformFileConversion picks its path from
 * PerformFileConversionsInProcess, and when the remote server is not local, file bytes are copied
 * into and out of the parameters. DeleteWorkingDir and ClearWorkingDirs share a set of pending
 * directories under a lock, and Dispose runs a final cleanup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.OfficeAutomationService;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.FileConversion
{
    public class FileConversionManager : OfficeServiceConversionManager, IFileConversionManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string _remotingUrl;
        private readonly bool _isLocalServer;
        private bool _inProcess;
        /// <summary>
        /// Directories whose deletion was requested; an entry stays until a delete attempt leaves
        /// it gone, and the set also serves as the lock object.
        /// </summary>
        private readonly HashSet<string> _workingDirsToDelete;
        private List<IFileConversionAdapter> _converters;
        /// <summary>
        /// Maps each conversion type from the config to its adapter; one adapter can serve several
        /// types.
        /// </summary>
        private Dictionary<string, IFileConversionAdapter> _convertersByType;
        public string OfficeServiceUrl { get; private set; }

        public FileConversionManager(BSManager bsMgr)
            : base(false)
        {
            _remotingUrl = bsMgr.GetConfig("Tara.Service.RemotingUrl");
            _isLocalServer = _remotingUrl.ToLower(CultureInfo.InvariantCulture).StartsWith("http://localhost", StringComparison.Ordinal);
            _inProcess = false;

            // The file-formats config is read from the Resources folder under the config
            // directory; LoadConfig throws if the file or any adapter class cannot be loaded.
            string fileConversionsConfigFile = bsMgr.ConfigDir + "/Resources/" + bsMgr.GetConfig("Tara.FileFormats.Config");
            LoadConfig(fileConversionsConfigFile);
            _workingDirsToDelete = new HashSet<string>();

            OfficeServiceUrl = bsMgr.GetConfig("Tara.OfficeService.OfficeServiceUrl");
        }

        private void LoadConfig(string filename)
        {
            // Expected layout: fileFormats > fileConversions > adapter(class) with
            // conversion(type) and customProperties children; other nodes are skipped.
            _convertersByType = new Dictionary<string, IFileConversionAdapter>();
            _converters = new List<IFileConversionAdapter>();
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            foreach (XmlNode childNode in doc.ChildNodes)
            {
                if ((childNode.NodeType != XmlNodeType.Element) || !(childNode.Name.Equals("fileFormats")))
                {
                    continue;
                }
                foreach (XmlNode node2 in childNode.ChildNodes)
                {
                    if ((node2.NodeType != XmlNodeType.Element) || !(node2.Name.Equals("fileConversions")))
                    {
                        continue;
                    }
                    foreach (XmlNode node3 in node2.ChildNodes)
                    {
                        if ((node3.NodeType != XmlNodeType.Element) || !(node3.Name.Equals("adapter")))
                        {
                            continue;
                        }
                        string str = node3.Attributes?["class"].Value;
                        XmlElement customProperties = null;
                        // The class attribute is a type name resolved with throwOnError true, so a
                        // missing type fails the whole load; the type needs a public parameterless
                        // constructor.
                        IFileConversionAdapter adapter = (IFileConversionAdapter)Activator.CreateInstance(Type.GetType(str, true));
                        // Every adapter must implement IDisposable, since Dispose casts each
                        // entry.
                        _converters.Add(adapter);
                        foreach (XmlNode node4 in node3.ChildNodes)
                        {
                            if (node4.NodeType != XmlNodeType.Element)
                            {
                                continue;
                            }
                            if (node4.Name.Equals("conversion"))
                            {
                                string key = node4.Attributes?["type"].Value;
                                // A type listed under more than one adapter maps to the one loaded
                                // last.
                                _convertersByType[key ?? ""] = adapter;
                            }
                            else if (node4.Name.Equals("customProperties"))
                            {
                                customProperties = (XmlElement)node4;
                            }
                        }
                        // Init runs after all children are read, so it gets the customProperties
                        // element, or null when the adapter has none.
                        adapter.Init(this, customProperties);
                    }
                }
            }
        }

        public bool PerformFileConversionsInProcess { get {return _inProcess; } set { _inProcess = value; } }
       
        private FileParameter[] ExecFileConversion(IFileLogger flog, string conversionType, string workingDir, FileParameter[] inputFiles, XmlElement conversionOptions)
        {
            // Throws KeyNotFoundException for a conversion type not in the config.
            IFileConversionAdapter adapter = _convertersByType[conversionType];
            // Office OLE adapters are bypassed in favour of the WCF office service whenever its
            // URL is set to non-blank text.
            if (adapter is AbstractOfficeOLEConverter && !string.IsNullOrWhiteSpace(this.OfficeServiceUrl))
            {
                return OfficeAutomationServiceHelper.PerformWcfServiceCall(flog, this.OfficeServiceUrl, workingDir, conversionType, inputFiles, conversionOptions);
            }
            else
            {
                OfficeServiceFileParameter[] officeServiceinputParameters = FileParameterConverter.ConvertToOfficeServiceFileParameter(inputFiles);
                // The adapter works on OfficeServiceFileParameter and takes a plain string
                // callback, so parameters are converted both ways and flog.Log is wrapped.
                OfficeServiceFileParameter[] outputParameters = adapter.ExecFileConversion(s => flog.Log(s), conversionType, workingDir, officeServiceinputParameters, conversionOptions);
                return FileParameterConverter.ConvertToFileParameter(outputParameters);
            }

        }
        
        
        
        public virtual FileParameter[] PerformFileConversion(IFileLogger flog, string conversionType, string workingDir, FileParameter[] inputFiles, XmlElement conversionOptions)
        {
            FileParameter[] result;
            if (_inProcess)
            {
                result = ExecFileConversion(flog, conversionType, workingDir, inputFiles, conversionOptions);
            }
            else
            {
                // Returns a Remoting proxy for the service at the configured URL; nothing is sent
                // until a method is invoked on it.
                TaraService taraService = (TaraService)Activator.GetObject(typeof(TaraService), _remotingUrl);
                if (!_isLocalServer)
                {
                    // For a non-local server, each input's bytes are loaded from workingDir into
                    // FileData so they travel with the call.
                    foreach (FileParameter inputFile in inputFiles)
                    {
                        inputFile.FileData = FileUtils.FileToByteArray(workingDir + "/" + inputFile.FileName);
                    }
                }

                // The options element travels as its markup string, or as null when absent.
                string conversionOptsXml = conversionOptions == null ? null : conversionOptions.OuterXml;

                result = taraService.PerformFileConversion(flog, conversionType, _isLocalServer, workingDir, inputFiles, conversionOptsXml);
                if (!_isLocalServer)
                {
                    // Outputs from a non-local server arrive as bytes and are written into the
                    // local workingDir under their returned names.
                    foreach (FileParameter outputFile in result)
                    {
                        FileUtils.ByteArrayToFile(outputFile.FileData, workingDir + "/" + outputFile.FileName);
                    }
                }
            }
            return result;
        }
        
        public void DeleteWorkingDir(string conversionType, string workingDir)
        {
            if (_inProcess)
            {
                // In process, the directory is deleted, then queued, and every queued directory is
                // retried. The nested lock in ClearWorkingDirs is taken again by the same thread,
                // which Monitor allows.
                lock (_workingDirsToDelete)
                {
                    base.DeleteWorkingDir(workingDir);
                    _workingDirsToDelete.Add(workingDir);
                    ClearWorkingDirs();
                }
            }
            else
            {
                TaraService taraService = (TaraService)Activator.GetObject(typeof(TaraService), _remotingUrl);
                taraService.DeleteWorkingDir(conversionType, workingDir);
            }
        }

        public override void ClearWorkingDirs()
        {
            lock (_workingDirsToDelete)
            {
                base.ClearWorkingDirs();
                List<string> removingFiles = new List<string>();
                foreach (string filename in _workingDirsToDelete)
                {
                    Utils.DeleteDirectorySilent(filename);
                    bool stillExists = System.IO.Directory.Exists(filename);
                    Log.Info("ClearWorkingDirs: deleting dir " + filename + " exists=" + stillExists);
                    if (!stillExists)
                    {
                        removingFiles.Add(filename);
                    }
                }
                foreach (string f in removingFiles)
                {
                    _workingDirsToDelete.Remove(f);
                }
            }
        }
        
        public override void Dispose()
        {
            // Adapters are disposed before the final sweep of queued directories.
            base.Dispose();
            foreach (IFileConversionAdapter converter in _converters)
            {
                ((IDisposable)converter).Dispose();
            }
            ClearWorkingDirs();
        }
        /// <summary>
        /// Both explicit interface members forward to the inherited GetConverters and GetConverter.
        /// </summary>
        IFileConversionAdapter[] IFileConversionManager.GetConverters()
        {
            return GetConverters();
        }

        IFileConversionAdapter IFileConversionManager.GetConverter(string conversionType)
        {
            return GetConverter(conversionType);
        }
    }
}
