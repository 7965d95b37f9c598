/*
 * Checks the rules that system connectors share. It covers XML deserialization of the connector
 * list, authenticators, login methods and required flags, and the syscon:loginSource ext-source
 * format. It also covers whole-value wildcard search, checkout and locked-workgroup tests, login
 * sources and default roles taken from a server table, DTO flags derived from the interfaces a
 * connector implements, and NTLM sign-on read from the LOGON_USER server variable. Small nested
 * fakes stand in for a server entry, a connector and the HTTP request and context, and each
 * supplies only the members the code under test reads.
 */
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Xunit;
using LoginMethod = Selnomex.Tara.SystemConnectorCommon.LoginMethod;

namespace Tara.Tests.SystemConnectorCommon
{
    public class SystemConnectorCommonTests
    {
        /// <summary>
        /// Connector is nested two deep: the outer element is the list and the inner one is its
        /// single entry, which is why exactly one connector is expected.
        /// </summary>
        private const string ConnectorsXml = @"
<SystemConnectors>
  <Connector>
    <Connector>
      <DLL>TaraBusinessServices</DLL>
      <Type>Selnomex.Tara.BusinessServices.SystemConnectors.ExternalConnector</Type>
      <CustomData><AdditionalLoginSources><LoginSource><Title>Partner</Title><Value>P1</Value></LoginSource></AdditionalLoginSources></CustomData>
    </Connector>
  </Connector>
  <Authenticators>
    <Authenticator><DLL>TaraBusinessServices</DLL><Type>T</Type><Name>SelleTra</Name></Authenticator>
  </Authenticators>
  <LoginMethods>
    <LoginMethod><ExtSource>SelleTra:NativeUser</ExtSource><Authenticator>SelleTra</Authenticator><FriendlyName>Local</FriendlyName></LoginMethod>
  </LoginMethods>
  <Required><Impersonation>false</Impersonation><Startonfail>true</Startonfail></Required>
</SystemConnectors>";

        [Fact]
        public void SystemConnectorsXmlReadsNestedConnectorListAuthenticatorsLoginMethodsAndFlags()
        {
            // The plain XmlSerializer is used, so the element names and the lowercase boolean
            // literals must match what SystemConnectors maps.
            var config = (SystemConnectors)new XmlSerializer(typeof(SystemConnectors)).Deserialize(new StringReader(ConnectorsXml));

            Assert.Single(config.Connector);
            Assert.Equal("TaraBusinessServices", config.Connector[0].DLL);
            // The plug-in is handed the element inside <CustomData>, not <CustomData> itself.
            Assert.Equal("AdditionalLoginSources", config.Connector[0].CustomData.Name);
            Assert.Equal("SelleTra", config.Authenticators[0].Name);
            // GetSyscon takes the part before the colon, which here matches the authenticator's
            // name.
            Assert.Equal("SelleTra", ExtSourceObj.GetSyscon(config.LoginMethods[0].ExtSource));
            Assert.False(config.Required.Impersonation);
            Assert.True(config.Required.Startonfail);

            var lm = new LoginMethod(config.LoginMethods[0]);
            // ToString joins the ext source and the authenticator name with another colon.
            Assert.Equal("SelleTra:NativeUser:SelleTra", lm.ToString());
            Assert.Equal("Local", lm.FriendlyName);
            // Equality ignores the display name, so a method built from the bare pair is found.
            Assert.Equal(new LoginMethod("SelleTra:NativeUser", "SelleTra"), lm);
            // Changing only the authenticator breaks equality.
            Assert.NotEqual(new LoginMethod("SelleTra:NativeUser", "Other"), lm);
        }

        [Fact]
        public void ExtSourceIsExactlySysconColonLoginSource()
        {
            Assert.Equal("DCTM", ExtSourceObj.GetSyscon("DCTM:LaO"));
            Assert.Equal("LaO", ExtSourceObj.GetLoginSource("DCTM:LaO"));
            Assert.Equal("DCTM:LaO", ExtSourceObj.MakeString("DCTM", "LaO"));
            // An empty login source after the colon is accepted, but a missing colon or a second
            // colon throws TaraException.
            Assert.Equal("", ExtSourceObj.GetLoginSource("DCTM:"));
            Assert.Throws<TaraException>(() => ExtSourceObj.GetSyscon("DCTM"));
            Assert.Throws<TaraException>(() => ExtSourceObj.GetLoginSource("a:b:c"));
        }

        [Fact]
        public void SearchTermMatchesWholeValueIgnoringCaseWithStarAsOnlyWildcard()
        {
            // Worked case: JOHAN.s matches, with the star taking HA and case ignored even though
            // RegexOptions.None is passed. The dot is literal and the whole value must match.
            Regex rx = SysconUtils.RegexFromSearchTerm("Jo*n.S", RegexOptions.None);
            Assert.True(SysconUtils.SearchValueMatchesRegex(rx, "JOHAN.s"));
            // JohnXS fails because the dot in the term matches only a dot.
            Assert.False(SysconUtils.SearchValueMatchesRegex(rx, "JohnXS"));
            // A leading x fails because the match covers the whole value, not a substring.
            Assert.False(SysconUtils.SearchValueMatchesRegex(rx, "xJohn.S"));
            // A null value is a plain non-match rather than an error.
            Assert.False(SysconUtils.SearchValueMatchesRegex(rx, null));
        }

        [Fact]
        public void CheckoutActionAndLockedWorkgroupRules()
        {
            // Only the checkout spelling given here is recognized; CHECKIN and null are not
            // checkout actions.
            Assert.True(SysconUtils.IsActionCheckout("checkout"));
            Assert.False(SysconUtils.IsActionCheckout("CHECKIN"));
            Assert.False(SysconUtils.IsActionCheckout(null));

            // An ActiveDirectory source with a reference counts as locked here; a whitespace-only
            // reference or a SelleTra source does not.
            Assert.True(SysconUtils.IsLockedWorkgroup("ActiveDirectory:CORP", "cn=g"));
            Assert.False(SysconUtils.IsLockedWorkgroup("ActiveDirectory:CORP", " "));
            Assert.False(SysconUtils.IsLockedWorkgroup("SelleTra:NativeUser", "ref"));
        }

        /// <summary>
        /// Stands in for a directory server entry, with the three public fields whose values the
        /// assertions expect back.
        /// </summary>
        public class Server
        {
            public string Name;
            public string DisplayName;
            public string DefaultRole;
        }

        [Fact]
        public void LoginSourcesAndDefaultRoleComeFromTheServerList()
        {
            // The table is keyed by the same name that follows the colon in ActiveDirectory:CORP.
            var servers = new Hashtable { { "CORP", new Server { Name = "CORP", DisplayName = "Corporate", DefaultRole = "Reviewer" } } };

            // The single server becomes one pair, with Value set to the server name and Name set
            // to its display name.
            NameValueDTO source = Assert.Single(SysconUtils.CreateLoginSource(servers));
            Assert.Equal("CORP", source.Value);
            Assert.Equal("Corporate", source.Name);
            // The default role is found through the login-source part of the ext source, so CORP
            // selects the Reviewer entry.
            Assert.Equal("Reviewer", SysconUtils.GetDefaultRole(servers, "ActiveDirectory:CORP"));
        }

        /// <summary>
        /// Implements ISysadminSessionControl and no other connector interface, so the flag
        /// assertions show what that one interface switches on.
        /// </summary>
        private class SessionConnector : AbstractSystemConnector, ISysadminSessionControl
        {
            /// <summary>
            /// Exposes the base class's DTO field, and the test reads it only after init has run.
            /// </summary>
            public override SystemConnectorDTO DTO { get { return _sysconDTO; } }
            public override void Logout(LoginContext loginContext) { }
            public AbstractExternalSessionData LoginSysadmin(string extSource) { return new StringExternalSession(extSource, "Sysadmin"); }
            public void LogoutSysadmin(string extSource, AbstractExternalSessionData externalSession) { }
        }

        [Fact]
        public void ConnectorDtoFlagsFollowTheInterfacesTheConnectorImplements()
        {
            var connector = new SessionConnector();
            // init runs before DTO is read, with an empty Connector entry as its configuration.
            connector.init(null, "cfg", "tmp", new Connector());

            Assert.True(connector.DTO.UsesExternalSessions);
            Assert.False(connector.DTO.HasExternalContent);
            Assert.False(connector.DTO.UsesExternalUsers);
            Assert.False(connector.DTO.HasExitPoints);
            Assert.False(connector.DTO.SupportsImpersonation);
            // For an arbitrary user name, the default password status is that the user can log in.
            Assert.Equal(Authentication.AUTHENTICATION_PASSWORDSTATUS_USERCANLOGIN, connector.CheckPasswordStatus("anyone"));
        }

        /// <summary>
        /// Supplies only ServerVariables, with LOGON_USER set to the given account.
        /// </summary>
        private class Request : HttpRequestBase
        {
            private readonly NameValueCollection _vars = new NameValueCollection();
            public Request(string logonUser) { _vars["LOGON_USER"] = logonUser; }
            public override NameValueCollection ServerVariables { get { return _vars; } }
        }

        /// <summary>
        /// Wraps that request so the authenticator reaches LOGON_USER through HttpContextBase.
        /// </summary>
        private class Context : HttpContextBase
        {
            private readonly HttpRequestBase _request;
            public Context(string logonUser) { _request = new Request(logonUser); }
            public override HttpRequestBase Request { get { return _request; } }
        }

        [Fact]
        public void NtlmSignOnTakesTheAccountOnlyFromTheLoginMethodsDomain()
        {
            var lm = new LoginMethod("ActiveDirectory:CORP", "AD");

            // The domain matches ignoring case (corp against CORP), and only the account after the
            // backslash becomes the subject reference.
            Assert.Equal("jdoe", NTLMAuthenticator.PerformAuthentication(new Context("corp\\jdoe"), lm).SubjectRef);
            // A logon user from another domain gets null rather than an error, and so does an
            // empty logon user.
            Assert.Null(NTLMAuthenticator.PerformAuthentication(new Context("OTHER\\jdoe"), lm));
            Assert.Null(NTLMAuthenticator.PerformAuthentication(new Context(""), lm));
        }
    }
}
