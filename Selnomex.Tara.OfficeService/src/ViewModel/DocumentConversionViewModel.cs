/*
 * Backs a document-conversion form. The user picks input files, an adapter, a conversion type and
 * options, and an output directory, and the view model runs the conversion either in-process or
 * through a WCF service. Choosing an adapter refills the conversion-type and option lists from the
 * static adapter configuration, and the two mode flags are kept opposite each other. Validate
 * checks the inputs, and PerformConversion logs the request and dispatches to one of two private
 * paths. Both paths turn any exception into a failed ActionResult instead of throwing, and setters
 * raise change notifications through the base class.
 */
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeService.ViewModel;
using Selnomex.Tara.OfficeServiceCore;
using Selnomex.Tara.OfficeServiceCore.Configuration;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.OfficeServiceCore.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Linq;

namespace Selnomex.Tara.OfficeService.ViewModel
{
    public class DocumentConversionViewModel : ViewModelBase
    {
        //readonly
        readonly ReadOnlyDictionary<string, FileConversionAdapterConfig> AdapterConfigs = OfficeServiceConfigurations.AdapterConfigs;

        //public
        public BindingList<string> AdapterList;

        /// <summary>
        /// Joins the paths one per line for logging; it is an empty string when no files are set.
        /// </summary>
        public string InputFilePathsMerged
        {
            get { return string.Join(Environment.NewLine, InputFilePaths); }
        }

        public string[] InputFilePaths
        {
            // Never returns null: an unset value reads as an empty array, so Validate and the
            // conversion loops need no null check.
            get { return _inputFilePaths ?? new string[0]; }
            set
            {
                _inputFilePaths = value;
                NotifyPropertyChanges(nameof(InputFilePaths));
            }
        }

        public string Adapter
        {
            get { return _adapter; }
            set
            {
                // The lists are cleared and refilled only when the adapter actually changes. A
                // name missing from the configuration leaves both lists empty, though the name is
                // still stored and announced.
                if (_adapter != value)
                {
                    ConversionTypeList.Clear();
                    ConversionOptionList.Clear();

                    if (AdapterConfigs.ContainsKey(value))
                    {
                        FileConversionAdapterConfig config = AdapterConfigs[value];
                        ConversionTypeList.AddRange(config.ConversionTypes);
                        ConversionOptionList.AddRange(config.ConversionOptions);
                    }
                }
                _adapter = value;
                NotifyPropertyChanges(nameof(Adapter));
            }
        }

        public BindingList<string> ConversionTypeList = new BindingList<string>();

        public string ConversionType
        {
            get { return _conversionType; }
            set
            {
                _conversionType = value;
                NotifyPropertyChanges(nameof(ConversionType));
            }
        }

        public BindingList<string> ConversionOptionList = new BindingList<string>();

        public string ConversionOptions
        {
            get { return _conversionOptions; }
            set
            {
                _conversionOptions = value;
                NotifyPropertyChanges(nameof(ConversionOptions));
            }
        }

        public string OutputDirectory
        {
            get { return _outputDirectory; }
            set
            {
                _outputDirectory = value;
                NotifyPropertyChanges(nameof(OutputDirectory));
            }
        }

        public bool UseDirectConversion
        {
            get { return _useDirectConversion; }
            set
            {
                // The inequality check stops the two setters from recursing forever. Setting this
                // true sets UseWcfConversion false, whose setter sets this back to true, finds no
                // change and returns.
                if (_useDirectConversion != value)
                {
                    _useDirectConversion = value;
                    UseWcfConversion = !value;
                    NotifyPropertyChanges(nameof(UseDirectConversion));
                }
            }
        }

        public bool UseWcfConversion
        {
            get { return _useWcfConversion; }
            set
            {
                if (_useWcfConversion != value)
                {
                    _useWcfConversion = value;
                    UseDirectConversion = !value;
                    NotifyPropertyChanges(nameof(UseWcfConversion));
                }
            }
        }

        public bool IsIdle
        {
            get { return _isIdle; }
            set
            {
                _isIdle = value;
                NotifyPropertyChanges(nameof(IsIdle));
                // Every assignment, even of the same value, also rewrites Status: true clears it
                // and false shows the converting text.
                if (_isIdle)
                {
                    Status = string.Empty;
                }
                else
                {
                    Status = "Converting...";
                }
            }
        }

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyPropertyChanges(nameof(Status));
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public DocumentConversionViewModel()
        {
            // Adapter names come straight from the configuration keys; starting idle also leaves
            // Status empty.
            AdapterList = new BindingList<string>(AdapterConfigs.Keys.ToArray());
            IsIdle = true;
        }

        public override ActionResult Validate()
        {
            // Every missing field is reported, not just the first, with messages joined one per
            // line; a passing check carries a null message.
            List<string> messageList = new List<string>();
            if (!InputFilePaths.Any())
            {
                messageList.Add("[Input File Path] is required.");
            }
            if (string.IsNullOrWhiteSpace(Adapter))
            {
                messageList.Add("[Adapter] is required.");
            }
            if (string.IsNullOrWhiteSpace(ConversionType))
            {
                messageList.Add("[Conversion Type] is required.");
            }
            if (string.IsNullOrWhiteSpace(ConversionOptions))
            {
                messageList.Add("[Conversion Options] is required.");
            }
            if (string.IsNullOrWhiteSpace(OutputDirectory))
            {
                messageList.Add("[Output Directory] is required.");
            }
            if (messageList.Any())
            {
                return new ActionResult(false, string.Join(Environment.NewLine, messageList));
            }
            return new ActionResult(true, null);
        }

        public ActionResult PerformConversion()
        {
            log.Debug("Starting document conversion. Input Files:-");
            log.Debug(InputFilePathsMerged);
            log.Debug($"Conversion Type: {ConversionType}");
            log.Debug($"Conversion Options: {ConversionOptions}");

            // The constructor sets neither flag, so both start false and the WCF path is taken
            // until one is chosen.
            if (UseDirectConversion)
            {
                return PerformDirectConversion();
            }
            else
            {
                return PerformWcfConversion();
            }
        }

        private ActionResult PerformDirectConversion()
        {
            try
            {
                //prepare input files
                List<OfficeServiceFileParameter> inputFileParamList = new List<OfficeServiceFileParameter>();
                // Files get sequential string IDs in input order, so three inputs become "1", "2"
                // and "3".
                int seq = 1;
                foreach (string inputFilePath in InputFilePaths)
                {
                    //input file param
                    string inputFileName = Path.GetFileName(inputFilePath);
                    // The parameter carries only the bare file name, and the conversion is handed
                    // OutputDirectory, so each input is copied there first. Two inputs sharing a
                    // name in different folders collide, and the later copy overwrites the
                    // earlier.
                    OfficeServiceFileParameter inputFileParam = new OfficeServiceFileParameter(seq.ToString(), inputFileName, null);
                    inputFileParamList.Add(inputFileParam);

                    //copy input file to output directory
                    File.Copy(inputFilePath, Path.Combine(OutputDirectory, inputFileName), true);

                    seq++;
                }

                //perform conversion
                using (OfficeServiceConversionManager mgr = new OfficeServiceConversionManager())
                {
                    // The single options string is wrapped in an array to build the options XML.
                    // The returned file names become the success message.
                    XmlElement optionElement = OfficeServiceConversionManager.GenerateConversionOptions(new string[] { ConversionOptions });
                    OfficeServiceFileParameter[] outputFiles = mgr.PerformConversion(null, ConversionType, OutputDirectory, inputFileParamList.ToArray(), optionElement);
                    string outputFilesMerged = string.Join(Environment.NewLine, outputFiles.Select(r => r.FileName));
                    log.Debug("Output Files:-");
                    log.Debug(outputFilesMerged);
                    return new ActionResult(true, outputFilesMerged);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed copy, is logged and returned as a false result
                // holding the full exception text.
                log.Fatal(ex.Message, ex);
                return new ActionResult(false, ex.ToString());
            }
        }

        private ActionResult PerformWcfConversion()
        {
            try
            {
                //prepare input files
                int seq = 1;
                List<FileDataContract> inputFileList = new List<FileDataContract>();
                foreach (string inputFilePath in InputFilePaths)
                {
                    FileDataContract inputFile = new FileDataContract();
                    inputFileList.Add(inputFile);
                    inputFile.FileID = seq.ToString();
                    // Unlike the direct path, the full local path is sent as the name, and the
                    // file bytes travel inside the message itself.
                    inputFile.FileName = inputFilePath;
                    inputFile.FileContent = FileUtils.FileToByteArray(inputFilePath);
                    seq++;
                }

                //prepare proxy
                Selnomex.Tara.OfficeService.SelfTestServiceReference.OfficeAutomationServiceClient proxy = new Selnomex.Tara.OfficeService.SelfTestServiceReference.OfficeAutomationServiceClient();
                NetTcpBinding netTcpBinding = proxy.Endpoint.Binding as NetTcpBinding;
                // Every size and reader quota is raised to int.MaxValue so whole documents fit in
                // one message in both directions; WCF defaults such as the 65536-byte message
                // limit would reject typical files. These changes are made before the first call
                // opens the channel.
                netTcpBinding.MaxReceivedMessageSize = int.MaxValue;
                netTcpBinding.MaxBufferSize = int.MaxValue;
                netTcpBinding.MaxBufferPoolSize = int.MaxValue;
                netTcpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                netTcpBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                netTcpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                netTcpBinding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                netTcpBinding.ReaderQuotas.MaxDepth = int.MaxValue; 
                netTcpBinding.Security.Mode = SecurityMode.None;
                netTcpBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
                netTcpBinding.Security.Message.ClientCredentialType = MessageCredentialType.None;
                netTcpBinding.SendTimeout = BindingConfig.StandardLongTimeout;
                // The limit on serialized objects per message is raised per operation for the same
                // reason.
                foreach (OperationDescription op in proxy.Endpoint.Contract.Operations)
                {
                    DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                    // Mono's WCF client gives the operations no serializer behaviour, so there is
                    // none to raise there.
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                    }
                }

                //call service
                XElement optionElement = XmlUtils.ConvertToXElement(OfficeServiceConversionManager.GenerateConversionOptions(new string[] { ConversionOptions }));
                string outputFilesMerged;
                FileDataContract[] outputFileList;
                FileDataContract[] reservedFileList;
                // Success, a message and two file lists all come back from the one call, the
                // latter three through out parameters.
                bool success = proxy.PerformConversion(ConversionType, optionElement, inputFileList.ToArray(), out outputFilesMerged, out outputFileList, out reservedFileList);
                try
                {
                    // Close can throw on a faulted channel; Abort then tears the channel down, and
                    // the results already received are kept.
                    proxy.Close();
                }
                catch
                {
                    proxy.Abort();
                }

                //save output files
                if (success)
                {
                    // Files are written only on success, and output and reserved files are saved
                    // the same way under the output directory.
                    foreach (FileDataContract fileItem in outputFileList.Union(reservedFileList))
                    {
                        // A returned name that resolves outside OutputDirectory throws here and
                        // ends in the catch below with a false result; any files written before it
                        // remain.
                        string fileName = ResolveOutputFilePath(OutputDirectory, fileItem.FileName);
                        //just in case the directory has not been created
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                        FileUtils.ByteArrayToFile(fileItem.FileContent, fileName);
                    }
                }
                log.Debug("Output Files:-");
                log.Debug(outputFilesMerged);
                // On failure the service's message is still logged and returned.
                return new ActionResult(success, outputFilesMerged);
            }
            catch (Exception ex)
            {
                log.Fatal(ex.Message, ex);
                return new ActionResult(false, ex.ToString());
            }
        }

        /// <summary>
        /// Resolves a service-supplied relative name under the base directory and throws if the
        /// result leaves it. For example, base C:\out with sub\a.pdf gives C:\out\sub\a.pdf, while
        /// ..\a.pdf gives C:\a.pdf, which lacks the prefix C:\out\ and throws. An empty base means
        /// the current directory.
        /// </summary>
        private static string ResolveOutputFilePath(string baseDirectory, string relativePath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            // The trailing separator keeps a sibling such as C:\out2 from passing as inside
            // C:\out; the prefix comparison ignores case.
            string basePrefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            // A rooted relativePath makes Path.Combine return it unchanged, so absolute names are
            // checked by the same prefix test.
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException($"Output file '{relativePath}' is outside the output directory.");
            }
            return fullPath;
        }

        /// <summary>
        /// logger
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only IsIdle is set by the constructor, so the strings start null and both mode flags
        /// start false.
        /// </summary>
        private string[] _inputFilePaths;
        private string _adapter;
        private string _conversionType;
        private string _conversionOptions;
        private string _outputDirectory;
        private bool _useDirectConversion;
        private bool _useWcfConversion;
        private bool _isIdle;
        private string _status;
    }
}
