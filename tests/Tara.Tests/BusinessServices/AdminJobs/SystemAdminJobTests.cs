/*
 * Runs the system administrator's jobs against the runtime database: database details from the
 * connect string, log files listed and read from a throwaway folder, trusted clients saved with
 * address and role checks, a system alert setting, and the usage report's HTML. Subject 1 is the
 * caller throughout, and records carry GUID-made names so that runs sharing one database don't
 * collide.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.FileSystem;
using Selnomex.Tara.BusinessServices.LogFileManagement;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Tara.Tests.BusinessServices.Database;
using Xunit;
using ReviewerContext = Tara.Tests.BusinessServices.ReviewJobs.ReconcileReportTests.ReviewerContext;

namespace Tara.Tests.BusinessServices.AdminJobs
{
    /// <summary>
    /// The system administrator's pages (system info, log files, trusted clients; usage
    /// report), through the managers the facade hands them to. Subject 1 is the seeded system
    /// administrator.
    /// </summary>
    public class SystemAdminJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own manager, though all
        /// of them write to the same database.
        /// </summary>
        private readonly AdminBSManager _bsMgr = new AdminBSManager();
        private readonly ReviewerContext _sysAdmin = new ReviewerContext(1);

        [Fact]
        public void DatabaseDetailsNameTheConfiguredServerAndDatabase()
        {
            // ToDictionary throws on a repeated Name, so two details with the same name would fail
            // this test.
            var details = _bsMgr.RdbManager.GetDatabaseDetails().ToDictionary(d => d.Name, d => d.Value);

            // From Config.xml's connect string ("Data Source=host:port/database").
            Assert.Contains("127.0.0.1", details["Database Hostname"]);
            Assert.Equal("TARA", details["Database Name"], ignoreCase: true);
        }

        [Fact]
        public void LogFilesAreListedByTheTypeTheirNameGives()
        {
            // The GUID in the folder name means each run lists only the four files written below.
            string appDir = Path.Combine(RuntimeBSManager.DataTempDir, "logs" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(appDir, "data/log"));
            // One name per kind, including a rotated service log with a numeric suffix and a
            // non-log name; each file holds its own name as text so that the read-back can be
            // checked.
            foreach (string name in new[] { "taraweb.log", "taraservice.log.1", "prepare_12.log", "other.txt" })
            {
                File.WriteAllText(Path.Combine(appDir, "data/log", name), name);
            }
            var manager = new LogFileManager(appDir, new SelleTraDotNetDirectory(), new SelleTraDotNetFile());

            // The rotated name still counts as a service log, other.txt falls to Others, and
            // prepare_12.log appears in none of these three lists.
            Assert.Equal(new[] { "taraweb.log" }, manager.ListLogFiles(LogFileType.WebUiLog).Select(f => f.FileName));
            Assert.Equal(new[] { "taraservice.log.1" }, manager.ListLogFiles(LogFileType.ServiceLog).Select(f => f.FileName));
            Assert.Equal(new[] { "other.txt" }, manager.ListLogFiles(LogFileType.Others).Select(f => f.FileName));
            Assert.Equal("prepare_12.log", Encoding.UTF8.GetString(manager.GetLogFileContent("prepare_12.log")));
            // A name that climbs out of data/log with .. is refused with ArgumentException instead
            // of being read.
            Assert.Throws<ArgumentException>(() => manager.GetLogFileContent("../../Config/Config.xml"));
        }

        [Fact]
        public void TrustedClientIsSavedBySysAdminWithValidAddressesOnly()
        {
            var manager = new TrustedClientManager(_bsMgr);
            // The GUID access key is the lookup key below, which keeps this client apart from
            // clients saved by earlier runs.
            var dto = new TrustedClientDTO { Title = "Build server", AccessKey = Guid.NewGuid().ToString("N"), ServiceRef = "TaraWS",
                IPAddress = "10.0.0.5", Netmask = "255.255.255.0" };

            int id = manager.SaveTrustedClient(_sysAdmin, dto);

            // The cast picks the overload that takes an RdbTransaction.
            Assert.Equal("10.0.0.5", manager.GetTrustedClient((RdbTransaction)null, dto.AccessKey).IPAddress);
            Assert.Equal(id, manager.GetTrustedClient((RdbTransaction)null, dto.AccessKey).ObjectId);
            // Resetting ObjectId to 0 makes the next save a new client, and its last octet of 500
            // is above 255, so the save fails with ParameterMissingOrInvalid.
            dto.ObjectId = 0;
            dto.IPAddress = "10.0.0.500";
            Assert.Equal(TaraUserExceptionCode.ParameterMissingOrInvalid,
                Assert.Throws<TaraUserException>(() => manager.SaveTrustedClient(_sysAdmin, dto)).ExceptionCode);
            // The dto still holds the bad address, yet a plain user gets OperationNotPermitted, so
            // for a non-admin the role check wins over the address check.
            int userId = _bsMgr.Save("Subject", "FullName", "Plain User", "HomeWorkgroupId", 1).ObjectId;
            Assert.Equal(TaraUserExceptionCode.OperationNotPermitted,
                Assert.Throws<TaraUserException>(() => manager.SaveTrustedClient(new ReviewerContext(userId), dto)).ExceptionCode);
        }

        [Fact]
        public void NewSystemAlertIsHandedBackTheIdItIsStoredUnder()
        {
            var alert = new SettingsDTO { RefObjectType = "System", RefObjectId = 9999, EntryName = "AlertMessage",
                TextParam1 = "Maintenance " + Guid.NewGuid().ToString("N") };

            var manager = new SettingsManager(_bsMgr);
            manager.SaveSettings(_sysAdmin, alert);

            // SaveSettings writes the new id back into the DTO it was given.
            Assert.NotEqual(0, alert.ObjectId);
            // Single fails the test if the saved id is missing from the filtered list or appears
            // in it twice.
            SettingsDTO stored = manager.ListSettings(_sysAdmin, new SettingsDTO { RefObjectType = "System", RefObjectId = 9999, EntryName = "AlertMessage" }, 0, -1)
                .Single(s => s.ObjectId == alert.ObjectId);
            Assert.Equal(alert.TextParam1, stored.TextParam1);
        }

        [Fact]
        public void UsageReportOfAWorkgroupListsItsActiveMembersWithTheirRoleThroughTheXsl()
        {
            // A workgroup of its own without reviews (review rows name their status through BSManager's status code cache).
            string workgroupName = "Usage " + Guid.NewGuid().ToString("N").Substring(0, 6);
            int workgroupId = _bsMgr.Save("Workgroup", "WorkgroupName", workgroupName, "LicenseId", 0, "IsTaskgroup", false, "ParentWorkgroupId", 1).ObjectId;
            // Both members are Author members of the new workgroup, and only the Active flag sets
            // them apart.
            int memberId = _bsMgr.Save("Subject", "FullName", "Ursula Usage", "HomeWorkgroupId", workgroupId, "UserType", "Standard", "Active", true).ObjectId;
            _bsMgr.Save("WorkgroupMember", "SubjectId", memberId, "WorkgroupId", workgroupId, "WorkgroupName", workgroupName, "WorkgroupRole", "Author");
            int inactiveId = _bsMgr.Save("Subject", "FullName", "Ingo Inactive", "HomeWorkgroupId", workgroupId, "UserType", "Standard", "Active", false).ObjectId;
            _bsMgr.Save("WorkgroupMember", "SubjectId", inactiveId, "WorkgroupId", workgroupId, "WorkgroupName", workgroupName, "WorkgroupRole", "Author");
            // Param5 carries the workgroups to report on, as DTOs read through the admin context.
            var reportParams = new ReportParamsDTO { Param5 = new ArrayList { _bsMgr.WorkgroupManager.GetWorkgroup(_sysAdmin, workgroupId) } };
            reportParams.Param1.Value = "3";
            reportParams.Param2.Value = "Title";
            reportParams.Param3.Value = "0";

            string html = new ReportManager(_bsMgr).GenerateReport(_sysAdmin, "UsageReport", reportParams);

            Assert.Contains(workgroupName, html);
            Assert.Contains("Ursula Usage", html);
            Assert.Contains("Author", html);
            // Because the inactive subject is a member just like the active one, its absence shows
            // that the report filters on Active.
            Assert.DoesNotContain("Ingo Inactive", html);
        }

    }
}
