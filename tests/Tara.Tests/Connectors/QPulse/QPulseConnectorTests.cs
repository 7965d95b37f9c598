/*
 * Tests the connector's password sign-in against a fake core service, together with config
 * validation and the argument checks on check-in. The connector takes its web-service clients from
 * an injected factory. Here that factory returns the transparent proxy of a RealProxy, which
 * answers only the three calls sign-in makes, so the endpoint in the config is never reached. Each
 * test builds its connector through Init on a one-server config, so the ext source of that server
 * resolves.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using Polly;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.QPulseSystemConnector;
using Selnomex.Tara.QPulseSystemConnector.QPulseWS;
using Selnomex.Tara.SystemConnectorCommon;
using Xunit;

namespace Tara.Tests.Connectors.QPulse
{
    public class QPulseConnectorTests
    {
        /// <summary>
        /// A single server; its endpoint is never contacted because the client factory below
        /// replaces the real clients.
        /// </summary>
        private const string Config = @"<QPulseServerList><Servers>
  <QPulseServer><Name>QP1</Name><EndpointBaseAddress>http://127.0.0.1:1/</EndpointBaseAddress></QPulseServer>
</Servers></QPulseServerList>";

        /// <summary>The core service as far as the sign-in calls it.</summary>
        private class CoreStub : RealProxy
        {
            /// <summary>
            /// Returned as they are for AvailableConnections.
            /// </summary>
            private readonly string[] _databases;
            /// <summary>
            /// Receives the second argument of Authenticate, treated here as the password, and
            /// either returns a session token or throws a fault.
            /// </summary>
            private readonly Func<string, string> _authenticate;

            /// <summary>
            /// Passing the interface type to the base constructor is what makes the transparent
            /// proxy castable to IQPulseCore.
            /// </summary>
            public CoreStub(string[] databases, Func<string, string> authenticate) : base(typeof(IQPulseCore))
            {
                _databases = databases;
                _authenticate = authenticate;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Dispatches on the method name alone. Any other call throws
                // NotSupportedException, so an unexpected call shows up. A fault thrown by the
                // delegate leaves Invoke, and that is how the connector sees the server's verdict.
                object ret = call.MethodName == "AvailableConnections" ? _databases
                    : call.MethodName == "Authenticate" ? _authenticate((string)call.Args[1])
                    : call.MethodName == "Dispose" ? null
                    : throw new NotSupportedException(call.MethodName);
                // The ReturnMessage has no out arguments and carries only the return value back
                // through the proxy.
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        private class Factory : IQPulseClientFactory
        {
            /// <summary>
            /// Every core client the connector asks for is this one stub's proxy.
            /// </summary>
            public CoreStub Core;
            public IQPulseCore CreateCoreClient(string endpointBaseAddress, HttpBindingBase binding, ISyncPolicy policy) => (IQPulseCore)Core.GetTransparentProxy();
            /// <summary>
            /// Document calls are not exercised here, so asking for a document client throws.
            /// </summary>
            public IQPulseDocument CreateDocumentClient(string endpointBaseAddress, HttpBindingBase binding, ISyncPolicy policy) => throw new NotSupportedException();
        }

        /// <summary>
        /// Builds the typed fault the service sends, using the code as its message too.
        /// </summary>
        private static Exception Fault(ServiceFaultCode code) =>
            new FaultException<ServiceFault>(new ServiceFault { FaultCode = code, Message = code.ToString() });

        private static QPulseSystemConnector Connector(string[] databases, Func<string, string> authenticate)
        {
            // Real helpers are used everywhere except the client factory.
            var connector = new QPulseSystemConnector(new IoHelper(), new Factory { Core = new CoreStub(databases, authenticate) }, new EncryptionHelper(), new HttpClientFactory());
            connector.Init(Config);
            return connector;
        }

        /// <summary>
        /// Signs in jdoe on the configured server with no further arguments.
        /// </summary>
        private static bool Login(QPulseSystemConnector connector, string password, out AbstractExternalSessionData session) =>
            connector.Login(new SubjectExtSourceDTO { ExtSource = "QPulse:QP1", SubjectRef = "jdoe" }, password, null, null, out session);

        [Fact]
        public void PasswordLoginAnswersByTheServersVerdict()
        {
            // Each password picks one server outcome: a token, a lockout, an invalid database, or
            // failed authentication.
            Func<string, string> server = password =>
                password == "right" ? "token-1" :
                password == "locked" ? throw Fault(ServiceFaultCode.UserLockedOut) :
                password == "baddb" ? throw Fault(ServiceFaultCode.InvalidDatabase) :
                throw Fault(ServiceFaultCode.AuthenticationFailed);
            QPulseSystemConnector connector = Connector(new[] { "QPulse5" }, server);

            Assert.True(Login(connector, "right", out AbstractExternalSessionData session));
            Assert.Equal("token-1", StringExternalSession.GetString(session));
            // A wrong password gives false and a null session. A lockout also just returns false,
            // while an invalid database is thrown as a user error carrying the
            // authentication-failed code.
            Assert.False(Login(connector, "wrong", out session));
            Assert.Null(session);
            Assert.False(Login(connector, "locked", out _));
            Assert.Equal(TaraUserExceptionCode.QPulseConnector_AuthenticationFailed_0042,
                Assert.Throws<TaraUserException>(() => Login(connector, "baddb", out _)).ExceptionCode);
        }

        [Fact]
        public void LoginWithoutADatabaseConnectionFails()
        {
            // An empty connection list makes sign-in throw even though Authenticate would succeed.
            QPulseSystemConnector connector = Connector(new string[0], _ => "token-1");
            Assert.Throws<TaraUserException>(() => Login(connector, "right", out _));
        }

        [Fact]
        public void ConfigRulesOutDuplicateServersAndUnknownSources()
        {
            var connector = new QPulseSystemConnector();
            // A second server with the same name makes Init throw.
            Assert.Throws<TaraUserException>(() => connector.Init(Config.Replace("</Servers>", "<QPulseServer><Name>QP1</Name></QPulseServer></Servers>")));

            // Text that is not XML does not throw at Init but leaves no servers, so the later
            // lookup by ext source throws instead.
            connector.Init("not xml");
            Assert.Throws<TaraUserException>(() => connector.GetCheckinActions(null, "QPulse:QP1"));
        }

        [Fact]
        public void CheckInNeedsModeTwoAndAnAttachmentExtRef()
        {
            QPulseSystemConnector connector = Connector(new[] { "QPulse5" }, _ => "token-1");
            var contents = new FileContentDTO { FileName = "a.txt", Data = new byte[1] };

            // Mode 1 is refused even with a well-formed ext ref made of two numbers joined by a
            // colon.
            Assert.Throws<TaraUserException>(() => connector.CheckinDocument(null, "QPulse:QP1", "101:1001", 1, contents, null, 1, 1));
            // With mode 2, a missing second part, a non-numeric first part and an empty string
            // each give the invalid ext ref code.
            foreach (string extRef in new[] { "101", "x:1001", "" })
                Assert.Equal(TaraUserExceptionCode.QPulseConnector_InvalidExtRef_0127,
                    Assert.Throws<TaraUserException>(() => connector.CheckinDocument(null, "QPulse:QP1", extRef, 2, contents, null, 1, 1)).ExceptionCode);
        }
    }
}
