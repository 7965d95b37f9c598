using System.IO;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Builds names for temporary working directories: the prefix, an underscore and a new GUID,
    /// under the given root or else under the system temp folder. Only the name is made; the
    /// caller creates the directory.
    /// </summary>
    public class FileUtilsImpl : IFileUtils
    {
        public string GenerateTempDirectoryName(string prefix)
        {
            return GenerateTempDirectoryName(Path.GetTempPath().TrimEnd('/', '\\'), prefix);
        }

        public string GenerateTempDirectoryName(string rootDirectory, string prefix)
        {
            return Utils.GetTempFilename(rootDirectory, prefix, null);
        }
    }
}
