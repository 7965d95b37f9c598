/*
 * Wraps a file's name, size and timestamps as a log file entry, and classifies the entry by its
 * name.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    public class LogFileDTO
    {
        public string FileName;
        public long Size;
        public LogFileType FileType;
        public DateTime CreationTime;
        public DateTime LastUpdatedTime;
        /// <summary>
        /// The file type is derived from the name rather than taken from the source record.
        /// </summary>
        public LogFileDTO(SelleTraFileInfoDTO selleTraFileInfo)
        {
            FileName = selleTraFileInfo.Name;
            Size = selleTraFileInfo.Size;
            FileType = GetLogFileType(FileName);
            CreationTime = selleTraFileInfo.CreationTime;
            LastUpdatedTime = selleTraFileInfo.LastUpdatedTime;
        }

        /// <summary>
        /// Checks in order and ignores case. A name containing "taraservice" is a service log;
        /// otherwise a name containing "taraweb" is a web UI log; otherwise a name starting with
        /// "prepare" is a preparation log; anything else is Others. So "TaraService_prepare.log" is
        /// a service log, and "my_prepare.log" is Others.
        /// </summary>
        public static LogFileType GetLogFileType(string filename)
        {
            if (filename.IndexOf("taraservice", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return LogFileType.ServiceLog;
            }

            if (filename.IndexOf("taraweb", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return LogFileType.WebUiLog;
            }

            if (filename.StartsWith("prepare", StringComparison.InvariantCultureIgnoreCase))
            {
                return LogFileType.DocPreparationLog;
            }

            return LogFileType.Others;
        }
    }
}
