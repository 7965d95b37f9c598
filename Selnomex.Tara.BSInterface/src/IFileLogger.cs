/*
 * File logger contract: add messages, save them with or without a prefix, and get or set the
 * directory.
 */
namespace Selnomex.Tara.BSInterface
{
    public interface IFileLogger
    {
        void Log(string msg);
        void SaveLog();
        void SaveLog(string prefixParam);
        string DirectoryName { get; set; }
    }
}
