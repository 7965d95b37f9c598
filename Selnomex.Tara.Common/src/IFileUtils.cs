/*
 * Declares generation of temporary directory names, optionally placed under a given root
 * directory.
 */
namespace Selnomex.Tara.Common
{
    public interface IFileUtils
    {
        string GenerateTempDirectoryName(string prefix);
        string GenerateTempDirectoryName(string rootDirectory, string prefix);
    }
}
