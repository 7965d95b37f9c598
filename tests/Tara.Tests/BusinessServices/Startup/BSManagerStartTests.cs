using System.Diagnostics;
using System.IO;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Licensing;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.BusinessServices.Startup
{
    public class BSManagerStartTests
    {
        /// <summary>
        /// An online start on runtime/ gets through the config files, the database and the managers
        /// and ends where LicenseFileManager takes in Config/license.xml, which is not shipped.
        /// </summary>
        [Fact]
        public void OnlineStartOnRuntimeEndsInTheLicenceCheckOnTheMissingLicenceFile()
        {
            string licenseFile = RuntimeBSManager.RuntimeDir + "/Config/license.xml";
            Assert.False(File.Exists(licenseFile));

            var error = Assert.Throws<FileNotFoundException>(() => new BSManager(RuntimeBSManager.RuntimeDir, false, null));

            Assert.Equal(Path.GetFullPath(licenseFile), Path.GetFullPath(error.FileName));
            Assert.Contains(new StackTrace(error).GetFrames(), frame => frame.GetMethod()?.DeclaringType == typeof(LicenseFileManager));
        }
    }
}
