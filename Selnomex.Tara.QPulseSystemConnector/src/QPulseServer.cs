/*
 * Holds XML-serializable settings for a QPulse server and turns them into a WCF binding on demand.
 * QPulseServerList is the root for a set of servers, and each QPulseServer carries its endpoint
 * and an optional binding settings object. That object's TimeSpan timeouts travel through string
 * twins marked as XML durations. GetServiceBinding copies those settings, or their defaults when
 * none were given, into a fresh System.ServiceModel binding on each call.
 */
using Selnomex.Tara.SystemConnectorCommon;
using System.ServiceModel;
using System.Text;
using System.Xml.Serialization;

namespace Selnomex.Tara.QPulseSystemConnector
{
    /// <summary>
    /// Configuration for the QPulse mediation engine server
    /// </summary>
    public class QPulseServer : BaseServerConfiguration
    {
        public string Name;
        public string DisplayName;

        public string EndpointBaseAddress { get; set; }

        /// <summary>
        /// WCF binding for communicating with the QPulse SOAP web services
        /// </summary>
        public BasicHttpBinding ServiceBinding { get; set; }

        public HttpBindingBase GetServiceBinding()
        {
            // A missing ServiceBinding falls back to the defaults declared below, so a server
            // entry with no binding element still yields a usable binding.
            var binding = ServiceBinding ?? new BasicHttpBinding();
            // Fully qualified because the local BasicHttpBinding class shares the name. Security
            // uses a nested initializer that sets Mode on the binding's existing security object,
            // and an unknown TextEncoding name makes Encoding.GetEncoding throw.
            return new System.ServiceModel.BasicHttpBinding
            {
                AllowCookies = binding.AllowCookies,
                BypassProxyOnLocal = binding.BypassProxyOnLocal,
                CloseTimeout = binding.CloseTimeout,
                HostNameComparisonMode = binding.HostNameComparisonMode,
                MaxBufferPoolSize = binding.MaxBufferPoolSize,
                MaxBufferSize = binding.MaxBufferSize,
                MaxReceivedMessageSize = binding.MaxReceivedMessageSize,
                MessageEncoding = binding.MessageEncoding,
                OpenTimeout = binding.OpenTimeout,
                ReceiveTimeout = binding.ReceiveTimeout,
                Security = { Mode = binding.SecurityMode },
                SendTimeout = binding.SendTimeout,
                TextEncoding = Encoding.GetEncoding(binding.TextEncoding),
                TransferMode = binding.TransferMode,
                UseDefaultWebProxy = binding.UseDefaultWebProxy
            };
        }
    }

    /// <summary>
    /// A plain settings object that mirrors the WCF binding's options so it can be XML-serialized.
    /// Its defaults apply whenever an element is absent from the configuration.
    /// </summary>
    public class BasicHttpBinding
    {
        public bool AllowCookies { get; set; } = false;
        public HostNameComparisonMode HostNameComparisonMode { get; set; } = HostNameComparisonMode.StrongWildcard;
        /// <summary>
        /// The serializer ignores the TimeSpan timeouts; their values travel through the matching
        /// TimeoutString properties below.
        /// </summary>
        [XmlIgnore]
        public System.TimeSpan ReceiveTimeout { get; set; } = System.TimeSpan.FromMinutes(10);
        [XmlIgnore]
        public System.TimeSpan SendTimeout { get; set; } = System.TimeSpan.FromMinutes(10);
        [XmlIgnore]
        public System.TimeSpan OpenTimeout { get; set; } = System.TimeSpan.FromMinutes(10);
        [XmlIgnore]
        public System.TimeSpan CloseTimeout { get; set; } = System.TimeSpan.FromMinutes(10);
        /// <summary>
        /// The defaults keep MaxReceivedMessageSize and MaxBufferSize equal, which WCF requires
        /// while TransferMode is Buffered, so change them together.
        /// </summary>
        public int MaxReceivedMessageSize { get; set; } = 65536;
        public int MaxBufferSize { get; set; } = 65536;
        public int MaxBufferPoolSize { get; set; } = 524288;
        public TransferMode TransferMode { get; set; } = TransferMode.Buffered;
        public WSMessageEncoding MessageEncoding { get; set; } = WSMessageEncoding.Text;
        public string TextEncoding { get; set; } = "utf-8";
        public bool BypassProxyOnLocal { get; set; } = false;
        public bool UseDefaultWebProxy { get; set; } = false;
        public BasicHttpSecurityMode SecurityMode { get; set; } = BasicHttpSecurityMode.None;

        /// <summary>
        /// Accepts TimeSpan text or XML duration form; empty or unreadable text keeps the current
        /// timeout.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlElement(DataType = "duration", ElementName = "ReceiveTimeout")]
        public string ReceiveTimeoutString
        {
            get
            {
                // Written in TimeSpan's constant format, so ten minutes serializes as 00:10:00,
                // which ParseTimeout reads back through TimeSpan.TryParse.
                return ReceiveTimeout.ToString();
            }
            set
            {
                // The current value is the fallback, so a blank or unreadable element leaves the
                // 10-minute default in place.
                ReceiveTimeout = ParseTimeout(value, ReceiveTimeout);
            }
        }

        /// <summary>
        /// Same string round trip as ReceiveTimeoutString, applied to SendTimeout.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlElement(DataType = "duration", ElementName = "SendTimeout")]
        public string SendTimeoutString
        {
            get
            {
                return SendTimeout.ToString();
            }
            set
            {
                SendTimeout = ParseTimeout(value, SendTimeout);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [XmlElement(DataType = "duration", ElementName = "OpenTimeout")]
        public string OpenTimeoutString
        {
            get
            {
                return OpenTimeout.ToString();
            }
            set
            {
                OpenTimeout = ParseTimeout(value, OpenTimeout);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [XmlElement(DataType = "duration", ElementName = "CloseTimeout")]
        public string CloseTimeoutString
        {
            get
            {
                return CloseTimeout.ToString();
            }
            set
            {
                CloseTimeout = ParseTimeout(value, CloseTimeout);
            }
        }

        /// <summary>
        /// Tries the TimeSpan text form first, then the XML duration form. For example, "00:05:00"
        /// parses directly to five minutes. "PT5M" fails TryParse, and XmlConvert turns it into
        /// five minutes. "soon" fails both, so the FormatException is caught and the fallback is
        /// returned.
        /// </summary>
        private static System.TimeSpan ParseTimeout(string value, System.TimeSpan fallback)
        {
            if (string.IsNullOrWhiteSpace(value))
                return fallback;
            // TryParse uses the current culture and never throws, so only the XML path needs
            // exception handling.
            if (System.TimeSpan.TryParse(value, out var result))
                return result;
            try
            {
                return System.Xml.XmlConvert.ToTimeSpan(value.Trim());
            }
            catch (System.FormatException)
            {
                return fallback;
            }
            catch (System.OverflowException)
            {
                return fallback;
            }
        }
    }

    /// <summary>
    /// List of QPulse mediation engine server configurations
    /// </summary>
    public class QPulseServerList
    {
        /// <summary>
        /// The QPulse servers configured
        /// </summary>
        [XmlArrayItem("QPulseServer", typeof(QPulseServer))]
        public QPulseServer[] Servers { get; set; }
    }
}
