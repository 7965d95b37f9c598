/*
 * Loads, once at construction, an XML description of system connectors, authenticators and login
 * methods, then keeps the loaded objects for lookup by name. The constructor parses the
 * configuration from a file or from the built-in default. It then copies the login methods,
 * creates the connectors in parallel and finally creates the authenticators. After construction,
 * lookups read the two dictionaries and the list without locking. Whether a load failure stops
 * startup or is only logged is decided by Required.Startonfail.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Serialization;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.Common;
using System.Threading.Tasks;
using Selnomex.Tara.BSInterface.DTOs;
using App_GlobalResources = Selnomex.Tara.BusinessServices.App_GlobalResources;
using LoginMethod = Selnomex.Tara.SystemConnectorCommon.LoginMethod;

namespace Selnomex.Tara.BusinessServices.SystemConnectors
{
    internal class SysconManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Keyed by each connector's DTO.ConnectorName rather than a configured name; writes are
        /// locked because LoadSyscons fills it from several threads.
        /// </summary>
        private readonly Dictionary<string, ISystemConnector> _systemConnectorCache;
        /// <summary>
        /// Keyed by the configured Authenticator Name and filled by LoadAuthenticators on one
        /// thread only.
        /// </summary>
        private readonly Dictionary<string, IAuthenticator> _authenticatorCache;
        private readonly List<LoginMethod> _loginMethods;

        /// <summary>
        /// The call order matters: LoadAuthenticators must run after LoadSyscons, because an
        /// authenticator whose Type matches a loaded connector reuses that instance through
        /// GetSysconByType. Exceptions from the loaders leave the constructor unhandled.
        /// </summary>
        public SysconManager(BSManager bsMgr, string configFileName, bool minimal, bool isRunningWithImpersonation)
        {
            Log.Info("Loading system connector cache");
            _systemConnectorCache = new Dictionary<string, ISystemConnector>();
            _authenticatorCache = new Dictionary<string, IAuthenticator>();
            _loginMethods = new List<LoginMethod>();

            Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors connectorConfig = ReadConnectorConfig(configFileName, minimal);
            LoadLoginMethods(connectorConfig);
            LoadSyscons(bsMgr, isRunningWithImpersonation, connectorConfig);
            LoadAuthenticators(bsMgr.ConfigDir, isRunningWithImpersonation, connectorConfig);
        }

        private void LoadSyscons(BSManager bsMgr, bool isRunningWithImpersonation, Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors connectorConfig)
        {
            Log.Info("Loading system connectors");
            // Connectors are created and initialised concurrently, and only the cache insert is
            // serialised. An exception thrown inside the loop body reaches the caller wrapped in
            // an AggregateException, as Parallel.ForEach does.
            Parallel.ForEach(connectorConfig.Connector, connector =>
                {
                    AbstractSystemConnector newSyscon;
                    try
                    {
                        // CreateInstance(assembly, type) returns an ObjectHandle that Unwrap turns
                        // into the object. If the type is not an AbstractSystemConnector, the cast
                        // throws, and the catch below handles it like any other load failure.
                        newSyscon = (AbstractSystemConnector)Activator.CreateInstance(connector.DLL, connector.Type).Unwrap();
                        var injectedSyscon = newSyscon as IInjectedConfig;
                        // Connectors implementing IInjectedConfig receive only the full text of
                        // their own file from ConfigDir and never get the manager; a missing file
                        // throws into the catch.
                        if (injectedSyscon != null)
                        {
                            injectedSyscon.Init(System.IO.File.ReadAllText(Path.Combine(bsMgr.ConfigDir, injectedSyscon.ConfigFileName)));
                        }
                        else
                        {
                            newSyscon.init(bsMgr, bsMgr.ConfigDir, bsMgr.TempDir, connector);
                        }
                        string connectorName = newSyscon.DTO.ConnectorName;

                        // add appropriate login methods
                        foreach (var lm in connectorConfig.LoginMethods)
                        {
                            // Login methods are attached when ExtSourceObj.GetSyscon of their
                            // ExtSource equals this connector's name, so matching is by connector
                            // name, not by configured type.
                            if (ExtSourceObj.GetSyscon(lm.ExtSource) == connectorName)
                            {
                                newSyscon.AddLoginMethod(lm);
                            }
                        }

                        lock (_systemConnectorCache)
                        {
                            // Dictionary.Add throws on a repeated ConnectorName, so a second
                            // connector with the same name fails like any other and either stops
                            // startup or is dropped.
                            _systemConnectorCache.Add(connectorName, newSyscon);
                        }
                        var loginSources = "no sources";
                        if (newSyscon.DTO.LoginSources != null && newSyscon.DTO.LoginSources.Length > 0)
                        {
                            loginSources = string.Join(",", newSyscon.DTO.LoginSources.Select(t => t.Value).ToArray());
                        }
                        Log.Info("Loaded system connector " + newSyscon.DTO.ConnectorName + " with sources " + loginSources + " found");
                    }
                    catch (Exception e)
                    {
                        Log.Error("Unable to load connector " + connector.Type, e);
                        // With Startonfail false, the failure is rethrown as a TaraException. With
                        // Startonfail true, it is only logged, and the connector is absent from
                        // the cache.
                        if (!connectorConfig.Required.Startonfail)
                        {
                            throw new TaraException(App_GlobalResources.BSResource.BSResource82 + connector.Type + App_GlobalResources.BSResource.BSResource83, e);
                        }
                        newSyscon = null;
                    }

                    // This check sits outside the try, so it throws whatever Startonfail says. A
                    // connector that failed to load never triggers it.
                    if (newSyscon != null && connectorConfig.Required.Impersonation && !isRunningWithImpersonation)
                    {
                        throw new TaraException(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource82 + newSyscon.DTO.ConnectorName + Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource84);
                    }
                }
            );
            Log.Info("Completed load of system connectors");
        }

        private ISystemConnector GetSysconByType(string type)
        {
            // Compares the runtime full type name against the Type string from the configuration.
            // It returns the first match in dictionary enumeration order, or null when nothing
            // matches.
            return _systemConnectorCache.Values.FirstOrDefault(o => o.GetType().FullName == type);
        }

        private void LoadAuthenticators(string configDir, bool isRunningWithImpersonation, Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors connectorConfig)
        {
            Log.Info("Loading authenticators");
            foreach (Authenticator connector in connectorConfig.Authenticators)
            {
                IAuthenticator newAuth;
                try
                {
                    // When a loaded connector already has this type, the same object is reused.
                    // The cast throws into the catch if that connector does not implement
                    // IAuthenticator, and Init is still called on it with the authenticator entry.
                    var syscon = GetSysconByType(connector.Type);
                    if (syscon == null)
                    {
                        newAuth = (IAuthenticator)Activator.CreateInstance(connector.DLL, connector.Type).Unwrap();
                    }
                    else
                    {
                        Log.Debug(connector.Name + " was already loaded as a syscon");
                        newAuth = (IAuthenticator)syscon;
                    }
                    newAuth.Init(connector, configDir);

                    // add appropriate login methods
                    foreach (var lm in connectorConfig.LoginMethods)
                    {
                        // Unlike connectors, authenticators pick up login methods by exact
                        // Authenticator name, not by ExtSource.
                        if (lm.Authenticator == connector.Name)
                        {
                            newAuth.AddLoginMethod(lm);
                        }
                    }
                    // A repeated Name throws here, so the entry is skipped or stops startup, as
                    // Startonfail decides.
                    _authenticatorCache.Add(connector.Name, newAuth);
                    Log.Info("Loaded authenticator " + connector.Name);
                }
                catch (Exception e)
                {
                    Log.Error("Unable to load connector " + connector.Type, e);
                    if (!connectorConfig.Required.Startonfail)
                    {
                        throw new TaraException(App_GlobalResources.BSResource.BSResource82 + connector.Type + App_GlobalResources.BSResource.BSResource83, e);
                    }
                    newAuth = null;
                }

                // This is the same impersonation rule as for connectors, but the loop here is
                // sequential, so the TaraException reaches the constructor unwrapped.
                if (newAuth != null && connectorConfig.Required.Impersonation && !isRunningWithImpersonation)
                {
                    throw new TaraException(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource82 + connector.Type + Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource84);
                }
            }
            Log.Info("Completed load of authenticators");
        }

        private void LoadLoginMethods(Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors connectorConfig)
        {
            // Every configured login method is kept, including those whose authenticator failed to
            // load under Startonfail.
            _loginMethods.AddRange(connectorConfig.LoginMethods.Select(o => new LoginMethod(o)));
        }

        /// <summary>
        /// Fallback configuration; Startonfail false means a failure to load SelleTra stops
        /// startup.
        /// </summary>
        private const string DefaultConfig = @"
<SystemConnectors>
  <Connector>
    <Connector>
      <DLL>TaraBusinessServices</DLL>
      <Type>Selnomex.Tara.BusinessServices.SystemConnectors.SelleTraConnector</Type>
    </Connector>
  </Connector>
  <Authenticators>
    <Authenticator>
      <DLL>TaraBusinessServices</DLL>
      <Type>Selnomex.Tara.BusinessServices.SystemConnectors.SelleTraConnector</Type>
      <Name>SelleTra</Name>
    </Authenticator>
  </Authenticators>
  <LoginMethods>
    <LoginMethod>
      <ExtSource>SelleTra:NativeUser</ExtSource>
      <Authenticator>SelleTra</Authenticator>
      <FriendlyName>SelleTra</FriendlyName>
    </LoginMethod>
  </LoginMethods>
  <Required>
    <Impersonation>false</Impersonation>
    <Startonfail>false</Startonfail>
  </Required>
</SystemConnectors>";
        /// <summary>
        /// A malformed file or default makes XmlSerializer throw, and the exception propagates out
        /// of the constructor. The using block disposes whichever reader was chosen, including the
        /// file stream.
        /// </summary>
        private Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors ReadConnectorConfig(string configFileName, bool minimal)
        {
            TextReader reader;
            // Minimal mode ignores the file even when it exists; either way the built-in XML below
            // is used, so at least the SelleTra connector and authenticator always load.
            if (minimal || !System.IO.File.Exists(configFileName))
            {
                if (minimal)
                {
                    Log.Info("Minimal configuration requested - system connectors not loaded");
                }
                else
                {
                    Log.Info(configFileName + " does not exist - default configuration loaded");
                }
                reader = new StringReader(DefaultConfig);
            }
            else
            {
                // FileShare.Read lets other readers open the file while it is being parsed, but it
                // blocks writers.
                reader = new StreamReader(new System.IO.FileStream(configFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read));
            }
            using (reader)
            {
                XmlSerializer x = new XmlSerializer(typeof(Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors));
                return (Selnomex.Tara.SystemConnectorCommon.Config.SystemConnectors)x.Deserialize(reader);
            }
        }

        public ISystemConnector GetSystemConnector(string name)
        {
            // Takes the part before the first colon, so "SelleTra:NativeUser" finds the
            // "SelleTra" connector; a name with no colon is used whole. A null name throws.
            var connName = name.Split(':')[0];
            // An unknown connector returns null instead of throwing, unlike GetAuthenticator.
            if (!_systemConnectorCache.ContainsKey(connName))
            {
                return null;
            }
            return _systemConnectorCache[connName];
        }

        public SystemConnectorDTO[] ListSystemConnectors()
        {
            // SelleTra is always listed first; if it failed to load under Startonfail, the
            // indexer throws KeyNotFoundException.
            List<SystemConnectorDTO> retval = new List<SystemConnectorDTO>()
            {
                _systemConnectorCache["SelleTra"].DTO
            };
            // Native connectors are left out here, so SelleTra appears once only as long as
            // its DTO marks it native.
            retval.AddRange(_systemConnectorCache.Values.Where(con => !con.DTO.IsNativeConnector).Select(con => con.DTO));
            return retval.ToArray();
        }

        public IDictionary<string, IAuthenticator> ListAuthenticators()
        {
            // This returns the live cache itself, so a caller that changes the dictionary changes
            // the manager's state.
            return _authenticatorCache;
        }

        public IAuthenticator GetAuthenticator(string name)
        {
            // The indexer throws KeyNotFoundException for a name that was never loaded, and
            // ArgumentNullException for null.
            return _authenticatorCache[name];
        }

        public List<LoginMethod> ListLoginMethods()
        {
            // This returns the internal list itself, not a copy.
            return _loginMethods;
        }

        public IEnumerable<LoginMethod> ListLoginMethodsWhichSupportPassword()
        {
            // The query is lazy and runs on each enumeration. Any login method whose authenticator
            // is not in the cache makes GetAuthenticator throw KeyNotFoundException part way
            // through that enumeration.
            return _loginMethods.Where(o => GetAuthenticator(o.Authenticator) is IPasswordLogin);
        }
    }
}
