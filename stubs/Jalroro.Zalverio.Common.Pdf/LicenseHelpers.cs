// Stand-in for Jalroro.Zalverio.Common.Pdf.ItextLicenseHelper and AsposeLicenseHelper: the stand-in
// engines behind this assembly need no licence, so these load nothing and license nothing.
namespace Jalroro.Zalverio.Common.Pdf
{
    public class ItextLicenseHelper
    {
        /// <summary>Loads no licence keys; nothing in this stand-in is licensed by them.</summary>
        public void LoadLicenseKeys(string licenseDir, string version, string[] products)
        {
        }
    }

    public class AsposeLicenseHelper
    {
        /// <summary>Loads no licence; nothing in this stand-in is licensed by it.</summary>
        public void LoadLicense(string licenseFile)
        {
        }
    }
}
