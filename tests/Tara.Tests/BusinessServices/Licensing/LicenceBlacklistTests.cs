using System;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.Common;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.BusinessServices.Licensing
{
    /// <summary>
    /// The licence count check every validated call makes (CheckLicenseBlacklist): a master licence row
    /// whose XML is not signed by the product's key is blacklisted, and so is a sublicence under it.
    /// The rows are removed again, so no other test sees them.
    /// </summary>
    public class LicenceBlacklistTests : IDisposable
    {
        /// <summary>Unsigned licence XML allocating the given count of named users at each level.</summary>
        private static string UnsignedXml(int limit)
        {
            string limits = "";
            foreach (string level in new[] { "Standard", "Enhanced", "Power", "Compose" })
            {
                limits += $"<UserLimit LicenseType=\"Named\" Level=\"{level}\" LimitValue=\"{limit}\" />";
            }
            return $"<LicenseDetails LicenseVersion=\"1\"><UserLimits>{limits}</UserLimits><Features /></LicenseDetails>";
        }
        private readonly RuntimeBSManager _bsMgr = new RuntimeBSManager();
        private readonly DataRecord _master;
        private readonly DataRecord _sublicence;

        public LicenceBlacklistTests()
        {
            _master = SaveLicenceRow(0, 10);
            _sublicence = SaveLicenceRow(_master.ObjectId, 2);
        }

        public void Dispose()
        {
            _bsMgr.DataStore.DeleteFromDb(null, _sublicence);
            _bsMgr.DataStore.DeleteFromDb(null, _master);
        }

        private DataRecord SaveLicenceRow(int parentLicenseFileId, int limit)
        {
            DataRecord licenceFile = _bsMgr.DataStore.CreateRecord("LicenseFile");
            licenceFile.SetProperty("ParentLicenseFileId", parentLicenseFileId);
            licenceFile.SetProperty("UpdateDate", DateTime.Now);
            licenceFile.SetProperty("LicenseDetailsXml", UnsignedXml(limit));
            _bsMgr.DataStore.UpdateInDb(null, licenceFile);
            return licenceFile;
        }

        [Fact]
        public void UnsignedMasterLicenceAndItsSublicenceAreRefused()
        {
            var manager = new LicenseFileManager(_bsMgr);

            var master = Assert.Throws<TaraUserException>(() => manager.CheckLicenseBlacklist(null, _master.ObjectId, false, false, true));
            var sublicence = Assert.Throws<TaraUserException>(() => manager.CheckLicenseBlacklist(null, _sublicence.ObjectId, false, false, false));

            Assert.Equal(TaraUserExceptionCode.InvalidLicenseKey, master.ExceptionCode);
            Assert.Equal(TaraUserExceptionCode.InvalidParentLicense, sublicence.ExceptionCode);
        }
    }
}
