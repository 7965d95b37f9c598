using System;
using System.Diagnostics;
using System.IO;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Tara.Tests.BusinessServices.Database;
using Tara.Tests.Connectors.LdapDirectory;
using Xunit;

namespace Tara.Tests.BusinessServices.UserManagement
{
    /// <summary>
    /// Password sign-in of a directory user through the business services, with the connectors SysconManager loads
    /// from runtime/Config/systemconnectors.xml at start, against the seeded slapd of runtime/ldap/start.sh on the
    /// port LDAPLogin.xml names (a folder of its own).
    /// </summary>
    public class DirectoryPasswordLoginTests : IDisposable
    {
        private const string ExtSource = "LDAP:TARA";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tara-slapd-login-" + Guid.NewGuid().ToString("N"));
        private readonly RuntimeBSManager _bsMgr = new RuntimeBSManager();

        public DirectoryPasswordLoginTests()
        {
            Slapd("3389");
            // The system connector manager as BSManager makes it at start.
            Type sysconManager = typeof(BSManager).Assembly.GetType("Selnomex.Tara.BusinessServices.SystemConnectors.SysconManager");
            typeof(BSManager).GetField("_sysconMgr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(_bsMgr, Activator.CreateInstance(sysconManager, _bsMgr, _bsMgr.ConfigDir + "/systemconnectors.xml", false, false));
        }

        public void Dispose()
        {
            Slapd("stop");
            Directory.Delete(_folder, true);
        }

        private void Slapd(string argument)
        {
            DirectoryConnectorOnSlapdTests.Slapd(_folder, argument);
        }

        [Fact]
        public void ImportedDirectoryUserIsTakenWithTheDirectorysPasswordAndRefusedWithAnother()
        {
            // Imported as the admin pages import a directory user: the records take the connector's user as found.
            ExternalUserDTO alice = Assert.Single(((IExternalUsers)_bsMgr.GetSystemConnector(ExtSource)).FindExternalUsers(null, ExtSource, "alice", null, null, false));
            if (_bsMgr.UserManager.GetSubjectExtSourceBySubjectRef(null, alice.SubjectRef, ExtSource) == null)
            {
                int id = _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", alice.FullName, "UserType", "Standard", "Active", true).ObjectId;
                _bsMgr.Save("SubjectExtSource", "SubjectId", id, "ExtSource", ExtSource, "SubjectRef", alice.SubjectRef, "SubjectRefL", alice.SubjectRef,
                    "ExtRef", alice.ExtRef, "Active", true);
            }
            // The password taken, the sign-in goes on to make alice's login context, which needs what only a started
            // server has (its workgroup manager, the licence): this manager behind the check ends there.
            Exception past = Assert.ThrowsAny<Exception>(() => _bsMgr.AuthenticationManager.Login(ExtSource, "alice", "alice-pw", null, null, "LDAP"));
            Assert.IsNotType<TaraUserException>(past);
            Assert.Contains(new StackTrace(past).GetFrames(), frame => frame.GetMethod()?.DeclaringType?.Name == "LoginContextImpl");
            var refused = Assert.Throws<TaraUserException>(() => _bsMgr.AuthenticationManager.Login(ExtSource, "alice", "bob-pw", null, null, "LDAP"));
            Assert.Equal(TaraUserExceptionCode.INVALID_USERNAME_PASSWORD, refused.ExceptionCode);
        }
    }
}
