/*
 * Declares log file handling: listing the log files of one type as DTOs, and reading or deleting a
 * single log file by its file name.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.LogFileManagement
{
    public interface ILogFileManager
    {
        LogFileDTO[] ListLogFiles(LogFileType logFileType);

        byte[] GetLogFileContent(string filename);

        void DeleteLogFile(string filename);
    }
}
