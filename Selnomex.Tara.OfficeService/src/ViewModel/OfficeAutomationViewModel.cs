/*
 * Shows the state of an Office automation service host to a status window through bindable
 * properties. A caller polls UpdateStatuses, which stamps the current time and compares the host's
 * status and request start time with cached copies. A change forces a history refresh; otherwise
 * the conversion figures refresh at most once every 30 seconds. A refresh labels the status with
 * the active converter type and copies the Word, Excel and PowerPoint history figures into string
 * properties. Each setter raises PropertyChanged under its own name.
 */
using System;
using System.Linq;

using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.Configuration;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.OfficeServiceCore.Service.Host;

namespace Selnomex.Tara.OfficeService.ViewModel
{
    public class OfficeAutomationViewModel : ViewModelBase
    {
        /// <summary>
        /// Host status and request start time as last copied by UpdateStatuses; comparing against
        /// them detects a change on the host, which forces a history refresh.
        /// </summary>
        private string _serviceHostStatus;
        private DateTime? _serviceHostCurrentRequestStartTime;
        private string _currentStatus;
        private DateTime _startTime;
        private DateTime _currentTime;
        private string _uptime;
        private string _currentRequestTime;
        private string _wordConversions;
        private string _wordFailures;
        private string _wordLastRequest;
        private string _wordLastFailure;
        private string _excelConversions;
        private string _excelFailures;
        private string _excelLastRequest;
        private string _excelLastFailure;
        private string _powerPointConversions;
        private string _powerPointFailures;
        private string _powerPointLastRequest;
        private string _powerPointLastFailure;
        /// <summary>
        /// When the conversion histories were last copied; it is null until the first refresh, so
        /// the first call always refreshes.
        /// </summary>
        private DateTime? LastUpdatedDateTime;
        
        /// <summary>
        /// The host that every status and history value is read from; the constructor rejects null,
        /// so it is never null afterwards.
        /// </summary>
        public OfficeAutomationServiceHost OfficeAutomationServiceHost { get; }
        public OfficeAutomationViewModel(OfficeAutomationServiceHost serviceHost)
        {
            if (serviceHost == null)
            {
                throw new ArgumentNullException("OfficeAutomationService parameter cannot be null.");
            }

            OfficeAutomationServiceHost = serviceHost;
        }
        /// <summary>
        /// Rebuilt on each read from Version and the host's instance name.
        /// </summary>
        public string Title
        {
            get { return "SelnoMex OfficeService - [" + Version + "] - " + OfficeAutomationServiceHost.InstanceName; }
        }
        public string Version
        {
            get
            {
                // The version comes from the assembly that defines OfficeAutomationServiceHost,
                // which need not be this UI assembly.
                var version = typeof(OfficeAutomationServiceHost).Assembly.GetName().Version.ToString();
                return String.Format("v{0}", version, OfficeAutomationServiceHost.InstanceName);
            }
        }

        public bool IsMainMenuVisible { get { return true; } }
        public bool IsExiting { get; set; }
        public string MainDirectory { get { return System.Windows.Forms.Application.StartupPath; } }
        /// <summary>
        /// Both URLs are read from the WCF host configuration on every get rather than cached.
        /// </summary>
        public string HttpServiceHostUrl { get { return OfficeServiceConfigurations.WcfHostConfig.HttpServiceHostUrl.AbsoluteUri; } }
        public string NetTcpServiceHostUrl { get { return OfficeServiceConfigurations.WcfHostConfig.NetTcpServiceHostUrl.AbsoluteUri; } }
        public string CurrentStatus
        {
            get { return _currentStatus; }
            set
            {
                _currentStatus = value;
                NotifyPropertyChanges();
            }
        }
        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                // The start field must be assigned before CurrentTime, because the CurrentTime
                // setter derives Uptime from StartTime; setting a start therefore resets Uptime to
                // a zero span.
                _startTime = value;
                CurrentTime = value;
                NotifyPropertyChanges();
            }
        }
        public DateTime CurrentTime
        {
            get { return _currentTime; }
            set
            {
                _currentTime = value;
                // Each new current time recomputes both derived durations.
                Uptime = (CurrentTime - StartTime).ToFormattedString();
                // The start time is nullable, so the difference is null while no request start has
                // been copied from the host. For example, a start of 10:00:00 and a current time
                // of 10:00:45 give 45 seconds.
                CurrentRequestTime = (CurrentTime - _serviceHostCurrentRequestStartTime)
                    .ToFormattedString();
                NotifyPropertyChanges();
            }
        }
        public string Uptime
        {
            get { return _uptime; }
            private set
            {
                _uptime = value;
                NotifyPropertyChanges();
            }
        }
        public string CurrentRequestTime
        {
            get { return _currentRequestTime; }
            private set
            {
                _currentRequestTime = value;
                NotifyPropertyChanges();
            }
        }
        /// <summary>
        /// These twelve per-converter figures are set only by UpdateConversionHistories; each
        /// becomes null when the host has no history for that converter.
        /// </summary>
        public string WordConversions
        {
            get { return _wordConversions; }
            set
            {
                _wordConversions = value;
                NotifyPropertyChanges();
            }
        }
        public string WordFailures
        {
            get { return _wordFailures; }
            set
            {
                _wordFailures = value;
                NotifyPropertyChanges();
            }
        }
        public string WordLastRequest
        {
            get { return _wordLastRequest; }
            set
            {
                _wordLastRequest = value;
                NotifyPropertyChanges();
            }
        }
        public string WordLastFailure
        {
            get { return _wordLastFailure; }
            set
            {
                _wordLastFailure = value;
                NotifyPropertyChanges();
            }
        }
        public string ExcelConversions
        {
            get { return _excelConversions; }
            set
            {
                _excelConversions = value;
                NotifyPropertyChanges();
            }
        }
        public string ExcelFailures
        {
            get { return _excelFailures; }
            set
            {
                _excelFailures = value;
                NotifyPropertyChanges();
            }
        }
        public string ExcelLastRequest
        {
            get { return _excelLastRequest; }
            set
            {
                _excelLastRequest = value;
                NotifyPropertyChanges();
            }
        }
        public string ExcelLastFailure
        {
            get { return _excelLastFailure; }
            set
            {
                _excelLastFailure = value;
                NotifyPropertyChanges();
            }
        }
        public string PowerPointConversions
        {
            get { return _powerPointConversions; }
            set
            {
                _powerPointConversions = value;
                NotifyPropertyChanges();
            }
        }
        public string PowerPointFailures
        {
            get { return _powerPointFailures; }
            set
            {
                _powerPointFailures = value;
                NotifyPropertyChanges();
            }
        }
        public string PowerPointLastRequest
        {
            get { return _powerPointLastRequest; }
            set
            {
                _powerPointLastRequest = value;
                NotifyPropertyChanges();
            }
        }
        public string PowerPointLastFailure
        {
            get { return _powerPointLastFailure; }
            set
            {
                _powerPointLastFailure = value;
                NotifyPropertyChanges();
            }
        }
        /// <summary>
        /// Each call advances CurrentTime. If the host's status or request start time changed since
        /// the last call, it refreshes the histories at once; otherwise the 30 second throttle
        /// decides. For example, with calls every second and no change, the figures refresh only
        /// after more than 30 seconds have passed.
        /// </summary>
        public void UpdateStatuses()
        {
            // Stamping first keeps Uptime and CurrentRequestTime moving on calls the throttle
            // skips. CurrentRequestTime still uses the start cached by the previous call, so a new
            // start is picked up on the next call.
            CurrentTime = DateTime.Now;
            
            if (_serviceHostStatus != OfficeAutomationServiceHost.CurrentStatus
                || _serviceHostCurrentRequestStartTime != OfficeAutomationServiceHost.CurrentRequestStartTime)
            {
                // The values are cached before the refresh because UpdateConversionHistories
                // builds CurrentStatus from the cached status, not from the host.
                _serviceHostStatus = OfficeAutomationServiceHost.CurrentStatus;
                _serviceHostCurrentRequestStartTime = OfficeAutomationServiceHost.CurrentRequestStartTime;
                UpdateConversionHistories(true);
            }
            else
            {
                UpdateConversionHistories();
            }
        }

        /// <summary>
        /// Refreshes when forced, on the first call, or when more than 30 seconds have passed since
        /// the last refresh; exactly 30.0 seconds does not yet qualify.
        /// </summary>
        private void UpdateConversionHistories(bool forceUpdate = false)
        {
            if (forceUpdate
                || LastUpdatedDateTime == null
                || (DateTime.Now - LastUpdatedDateTime.Value).TotalSeconds > 30.0)
            {
                // Stamped at the start, so the next 30 second window runs from this refresh.
                LastUpdatedDateTime = DateTime.Now;

                var currentStatus = _serviceHostStatus;
                var statusFormat = " ({0})";
                // The active converter's type is appended in parentheses, so a cached status S
                // becomes "S (Word)". With no current converter, or one of another type, the
                // status is shown unchanged.
                if (OfficeAutomationServiceHost.CurrentRequestConverter != null)
                {
                    if (OfficeAutomationServiceHost.CurrentRequestConverter is MSWordConverter)
                    {
                        currentStatus += String.Format(statusFormat, "Word");
                    }
                    else if (OfficeAutomationServiceHost.CurrentRequestConverter is MSExcelConverter)
                    {
                        currentStatus += String.Format(statusFormat, "Excel");
                    }
                    else if (OfficeAutomationServiceHost.CurrentRequestConverter is PowerPointConverter)
                    {
                        currentStatus += String.Format(statusFormat, "Power Point");
                    }
                }
                CurrentStatus = currentStatus;

                var conversionHistories = OfficeAutomationServiceHost.ConversionHistories;

                // Each history is the value of the first entry whose key has that converter type;
                // with no such entry, FirstOrDefault yields null.
                var wordHistory
                    = conversionHistories
                    .Where(h => h.Key is MSWordConverter)
                    .Select(h => h.Value)
                    .FirstOrDefault();

                var excelHistory
                    = conversionHistories
                    .Where(h => h.Key is MSExcelConverter)
                    .Select(h => h.Value)
                    .FirstOrDefault();

                var powerPointHistory
                    = conversionHistories
                    .Where(h => h.Key is PowerPointConverter)
                    .Select(h => h.Value)
                    .FirstOrDefault();

                // The null-conditional chain makes each string null, rather than throwing, when no
                // history exists.
                WordConversions = wordHistory?.NumOfConversions.ToString();
                WordFailures = wordHistory?.NumOfFailures.ToString();
                WordLastRequest = wordHistory?.LastRequest.ToString();
                WordLastFailure = wordHistory?.LastFailure.ToString();

                ExcelConversions = excelHistory?.NumOfConversions.ToString();
                ExcelFailures = excelHistory?.NumOfFailures.ToString();
                ExcelLastRequest = excelHistory?.LastRequest.ToString();
                ExcelLastFailure = excelHistory?.LastFailure.ToString();

                PowerPointConversions = powerPointHistory?.NumOfConversions.ToString();
                PowerPointFailures = powerPointHistory?.NumOfFailures.ToString();
                PowerPointLastRequest = powerPointHistory?.LastRequest.ToString();
                PowerPointLastFailure = powerPointHistory?.LastFailure.ToString();
            }
        }
    }
}
