/*
 * Starts and stops a WCF host for the office service and keeps the shared state that the office
 * service and the main window read. StartService builds the conversion manager and one history per
 * converter, then opens the host, whose single service instance calls back into PerformConversion
 * and DeleteWorkingDir. PerformConversion records the running thread, converter and start time
 * under _stateLock, and updates that converter's counters when the run ends. StopService reads
 * that state under the same lock to refuse a stop or to abort the running request, and the
 * _stopping flag it sets makes later requests fail until StartService resets it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Xml;
using log4net;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.Configuration;
using Selnomex.Tara.OfficeServiceCore.FileConversion;

namespace Selnomex.Tara.OfficeServiceCore.Service.Host
{
    /// <summary>
    /// Hosts the office service on the configured net.tcp address (metadata on the HTTP address)
    /// and keeps the live state the main window shows: status, the running request and the
    /// counters of each converter.
    /// </summary>
    public class OfficeAutomationServiceHost
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string StatusStopped = "Stopped";
        public const string StatusIdle = "Idle";
        public const string StatusConverting = "Converting";
        public const string StatusStopping = "Stopping";

        /// <summary>
        /// Guards _currentRequestThread, _stopping and the current status and request properties,
        /// which are changed both by request threads and by the thread that stops the service.
        /// </summary>
        private readonly object _stateLock = new object();
        private ServiceHost _serviceHost;
        private OfficeServiceConversionManager _conversionManager;
        private Thread _currentRequestThread;
        private bool _stopping;

        public string InstanceName
        {
            get { return OfficeServiceConfigurations.WcfHostConfig.NetTcpServiceHostUrl.Authority; }
        }

        /// <summary>
        /// Goes Stopped, then Idle, then Converting and back to Idle for each request, then
        /// Stopping and Stopped.
        /// </summary>
        public string CurrentStatus { get; private set; } = StatusStopped;

        public DateTime? CurrentRequestStartTime { get; private set; }

        public IFileConversionAdapter CurrentRequestConverter { get; private set; }

        /// <summary>
        /// One history per configured converter, filled when the service starts.
        /// </summary>
        public IReadOnlyDictionary<IFileConversionAdapter, ConversionHistory> ConversionHistories { get; private set; }
            = new ReadOnlyDictionary<IFileConversionAdapter, ConversionHistory>(new Dictionary<IFileConversionAdapter, ConversionHistory>());

        public void StartService()
        {
            _conversionManager = new OfficeServiceConversionManager();
            // Keyed by the converter objects themselves, so PerformConversion finds a history by
            // the converter GetConverter returns.
            ConversionHistories = new ReadOnlyDictionary<IFileConversionAdapter, ConversionHistory>(
                _conversionManager.GetConverters().ToDictionary(c => c, c => new ConversionHistory()));

            var config = OfficeServiceConfigurations.WcfHostConfig;
            // Whole documents travel inside one message, so every size limit is lifted; security
            // is off to match the clients.
            var binding = new NetTcpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                ReceiveTimeout = BindingConfig.StandardLongTimeout,
                SendTimeout = BindingConfig.StandardLongTimeout
            };
            // Raising the message size alone is not enough: the reader quotas separately limit the
            // byte arrays and strings that carry file contents.
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            binding.ReaderQuotas.MaxDepth = int.MaxValue;

            // The one service instance gets this host, so every call reaches the host's
            // PerformConversion; the HTTP address is also passed as a base address.
            _serviceHost = new ServiceHost(new OfficeAutomationService(this), config.HttpServiceHostUrl, config.NetTcpServiceHostUrl);
            _serviceHost.AddServiceEndpoint(typeof(IOfficeAutomationService), binding, config.NetTcpServiceHostUrl);
            _serviceHost.Description.Behaviors.Add(new ServiceMetadataBehavior { HttpGetEnabled = true, HttpGetUrl = config.HttpServiceHostUrl });
            // If Open throws, the status below is never set to Idle.
            _serviceHost.Open();

            lock (_stateLock)
            {
                // Resets the flag left set by an earlier StopService, so the restarted service
                // accepts requests again.
                _stopping = false;
                CurrentStatus = StatusIdle;
            }
            Log.Info("Office service listening on " + config.NetTcpServiceHostUrl);
        }

        /// <summary>
        /// Without abort, returns false and keeps running while a request is in progress. With
        /// abort, the running request is aborted first; its converter then ends a hung Office
        /// process, so waiting for it returns.
        /// </summary>
        public bool StopService(bool abort)
        {
            Thread requestThread;
            lock (_stateLock)
            {
                requestThread = _currentRequestThread;
                // The thread is read under the lock, so a request that starts just after this
                // check is refused by _stopping.
                if (requestThread != null && !abort)
                {
                    return false;
                }
                _stopping = true;
                CurrentStatus = StatusStopping;
            }

            if (requestThread != null)
            {
                Log.Warn("aborting the running conversion");
                requestThread.Abort();
                // Joining makes sure the request's finally block has run before the converters are
                // disposed.
                requestThread.Join();
            }

            if (abort)
            {
                _serviceHost?.Abort();
            }
            else
            {
                _serviceHost?.Close();
            }
            _conversionManager?.Dispose();

            // Set after the host and converters are shut down, so Stopped means nothing is left
            // running.
            CurrentStatus = StatusStopped;
            Log.Info("Office service stopped, abort=" + abort);
            return true;
        }

        /// <summary>
        /// Runs one conversion and counts it in the converter's history; an unknown conversion type
        /// throws before anything is counted.
        /// </summary>
        internal OfficeServiceFileParameter[] PerformConversion(string conversionType, string workingDir,
            OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions)
        {
            var converter = _conversionManager.GetConverter(conversionType);
            // A converter missing from the histories throws here, before any state changes.
            var history = ConversionHistories[converter];
            lock (_stateLock)
            {
                if (_stopping)
                {
                    // Refused before anything is counted.
                    throw new TaraException("The office service is stopping.");
                }
                _currentRequestThread = Thread.CurrentThread;
                CurrentRequestConverter = converter;
                CurrentRequestStartTime = DateTime.Now;
                CurrentStatus = StatusConverting;
                history.LastRequest = CurrentRequestStartTime;
            }

            try
            {
                var outputFiles = _conversionManager.PerformConversion(s => Log.Debug(s), conversionType, workingDir, inputFiles, conversionOptions);
                history.NumOfConversions++;
                return outputFiles;
            }
            catch
            {
                // A request aborted by StopService also comes here, because the abort exception is
                // caught, and it counts as a failure before being rethrown.
                history.NumOfFailures++;
                history.LastFailure = DateTime.Now;
                throw;
            }
            finally
            {
                lock (_stateLock)
                {
                    _currentRequestThread = null;
                    CurrentRequestConverter = null;
                    CurrentRequestStartTime = null;
                    // Keeps Stopping visible when StopService is waiting on this request.
                    if (!_stopping)
                    {
                        CurrentStatus = StatusIdle;
                    }
                }
            }
        }

        internal void DeleteWorkingDir(string workingDir)
        {
            // The service calls this in its finally block, so a folder is removed even after a
            // failed conversion.
            _conversionManager.DeleteWorkingDir(workingDir);
        }
    }
}
