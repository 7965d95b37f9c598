/*
 * Checks the data layer and the native login on the runtime database: records round-trip through
 * DataStore, the configuration lookup climbs from a subject to its workgroup, and the connector
 * takes the seeded admin password. The helper writes an active standard subject in workgroup 1,
 * and the first two tests build on that subject.
 */
using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.SystemConnectors;
using Selnomex.Tara.BusinessServices.UserManagement;
using Xunit;
using ObjectType = Selnomex.Tara.BSInterface.Configs.ObjectType;

namespace Tara.Tests.BusinessServices.Database
{
    /// <summary>
    /// The business services on the database create.sh makes, behind the licence check.
    /// </summary>
    public class RuntimeDatabaseTests
    {
        /// <summary>
        /// A new manager for each test; the first one made in a run also writes the missing default
        /// configuration, guarded by a lock.
        /// </summary>
        private readonly RuntimeBSManager _bsMgr = new RuntimeBSManager();

        /// <summary>
        /// WorkgroupId and HomeWorkgroupId are both 1, so the config lookup reaches workgroup 1's
        /// entry through this subject.
        /// </summary>
        private DataRecord SaveSubjectInWorkgroupOne(string fullName)
        {
            DataRecord subject = _bsMgr.DataStore.CreateRecord("Subject");
            subject.SetProperty("WorkgroupId", 1);
            subject.SetProperty("HomeWorkgroupId", 1);
            subject.SetProperty("FullName", fullName);
            subject.SetProperty("UserType", "Standard");
            subject.SetProperty("Active", true);
            _bsMgr.DataStore.UpdateInDb(null, subject);
            return subject;
        }

        [Fact]
        public void RecordsTakeSequencerIdsFrom100AndReadBackAsWrittenAndUpdated()
        {
            DataRecord subject = SaveSubjectInWorkgroupOne("Round Trip");
            // This record is created after the subject's save and never written; its id is taken
            // at creation.
            DataRecord unsaved = _bsMgr.DataStore.CreateRecord("Subject");
            subject.SetProperty("FullName", "Round Trip Renamed");
            // The value is compared exactly below, so the stored value must keep its seconds.
            subject.SetProperty("LastLoginDate", new DateTime(2024, 5, 6, 7, 8, 9));
            _bsMgr.DataStore.UpdateInDb(null, subject);

            DataRecord read = _bsMgr.DataStore.GetRecord(null, "Subject", subject.ObjectId);
            // Ids start at 100, and the record created later holds the higher id.
            Assert.InRange(subject.ObjectId, 100, int.MaxValue);
            Assert.True(unsaved.ObjectId > subject.ObjectId);
            Assert.Equal("Round Trip Renamed", read.GetProperty("FullName"));
            Assert.Equal(1, read.GetIntProperty("HomeWorkgroupId"));
            Assert.True(read.GetBoolProperty("Active"));
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), read.GetDateTimeProperty("LastLoginDate"));
            // An id is used up by CreateRecord even when the record is never saved.
            Assert.Null(_bsMgr.DataStore.GetRecord(null, "Subject", unsaved.ObjectId));
        }

        [Fact]
        public void SpGetConfigFindsTheWorkgroupOneEntryForASubjectInThatWorkgroup()
        {
            string entryName = "TestEntry" + Guid.NewGuid().ToString("N");
            DataRecord subject = SaveSubjectInWorkgroupOne("Config Lookup");
            DataRecord config = _bsMgr.DataStore.CreateRecord("Config");
            // The row is stored against workgroup 1, not the subject, so the lookup has to climb
            // from the subject to find it.
            config.SetProperty("RefObjectType", "WORKGROUP");
            config.SetProperty("RefObjectId", 1);
            config.SetProperty("EntryName", entryName);
            config.SetProperty("StringParam1", "root value");
            config.SetProperty("IntParam1", 7);
            config.SetProperty("AllowOverride", true);
            _bsMgr.DataStore.UpdateInDb(null, config);

            // Asked for the subject, the lookup returns the workgroup row: RefObjectType and
            // RefObjectId name where the entry was found.
            ConfigDTO found = _bsMgr.ConfigManager.GetConfiguration(null, ObjectType.SUBJECT, subject.ObjectId, entryName);

            Assert.Equal("root value", found.StringParam1);
            Assert.Equal(7, found.IntParam1);
            Assert.Equal("WORKGROUP", found.RefObjectType);
            Assert.Equal(1, found.RefObjectId);
            // For example, subject 150 gives a Lineage that starts "SUBJECT:150,", and the comma
            // shows that further links follow.
            Assert.StartsWith("SUBJECT:" + subject.ObjectId + ",", found.Lineage);
            // An entry name with no row anywhere in the chain yields null rather than an
            // exception.
            Assert.Null(_bsMgr.ConfigManager.GetConfiguration(null, ObjectType.SUBJECT, subject.ObjectId, entryName + "Missing"));
        }

        [Fact]
        public void SelleTraConnectorTakesTheSeededAdminPasswordAndRefusesAWrongOne()
        {
            // The login needs a native user manager, which the default constructor leaves null.
            RuntimeBSManager bsMgr = RuntimeBSManager.WithNativeUsers();
            var connector = new SelleTraConnector();
            connector.init(bsMgr, bsMgr.ConfigDir, RuntimeBSManager.DataTempDir, null);
            var admin = new SubjectExtSourceDTO
            {
                SubjectRef = Environment.GetEnvironmentVariable("TARA_ADMIN_USER") ?? "admin",
                ExtSource = NativeUserManager.NATIVE_EXT_SOURCE
            };
            string password = Environment.GetEnvironmentVariable("TARA_ADMIN_PASSWORD") ?? "admin";
            AbstractExternalSessionData session;

            // A password with x appended and an empty password both return false; only the exact
            // password returns true.
            Assert.False(connector.Login(admin, password + "x", null, null, out session));
            Assert.False(connector.Login(admin, "", null, null, out session));
            Assert.True(connector.Login(admin, password, null, null, out session));
            // A native login hands back no external session data.
            Assert.Null(session);
        }
    }
}
