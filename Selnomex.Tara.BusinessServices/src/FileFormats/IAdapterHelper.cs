/*
 * Declares creation of a temporary working directory, returned as a string.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats
{
    public interface IAdapterHelper
    {
        string CreateTemporaryWorkingDirectory();
    }
}
