/*
 * Read-only paths for the service's application, config and temp directories.
 */
namespace Selnomex.Tara.BSInterface
{
    public interface IBusinessServiceRuntime
    {
        string AppDir { get; }
        string ConfigDir { get; }
        string TempDir { get; }
    }
}
