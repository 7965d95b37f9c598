/*
 * Declares listing log files, reading one as raw bytes and deleting one, each taking the caller's
 * LoginContext; reading and deleting address a file by its name string.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    #region LogFileManagement Service
    
    public class LogFileManagement
    {
        public interface Methods
        {
            LogFileDTO[] ListLogFiles(LoginContext loginContext, LogFileType logFileType);

            Byte[] GetLogFileContent(LoginContext loginContext, String filename);

            void DeleteLogFile(LoginContext loginContext, String filename);
        }
    }
    #endregion    
}
