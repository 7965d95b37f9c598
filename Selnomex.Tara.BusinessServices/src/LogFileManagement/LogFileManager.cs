/*
 * Lists, reads and deletes log files in the data/log folder under the application directory, using
 * the injected directory and file abstractions instead of the file system itself. Listing filters
 * by a search pattern for each log type. Reading and deleting first resolve the given name through
 * GetLogFilePath, which keeps every access inside the log folder.
 */
using Selnomex.Tara.BusinessServices.FileSystem;
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.LogFileManagement
{
	public class LogFileManager : ILogFileManager
	{
        protected readonly ISelleTraDirectory _selleTraDirectory;

        protected readonly ISelleTraFile _selleTraFile;

        protected string _appDir;
        private const string BUSINESS_SERVICE_LOG_FOLDER = @"data/log";

        public LogFileManager(string appDir, ISelleTraDirectory selleTraDirectory, ISelleTraFile selleTraFile)
        {
            _appDir = appDir;
            _selleTraDirectory = selleTraDirectory;
            _selleTraFile = selleTraFile;
        }

        public LogFileDTO[] ListLogFiles(LogFileType logFileType)
        {
            var logFilePath = Path.Combine(_appDir, BUSINESS_SERVICE_LOG_FOLDER);
            // Each FileInfo that matches the pattern becomes a LogFileDTO, and the query stays
            // lazy until ToArray.
            var files = _selleTraDirectory
                .GetFileInfos(logFilePath, GetLogFileTypeSearchPattern(logFileType))
                .Select(n => new LogFileDTO(n));

            // Only Others uses the "*" pattern, so files with a known type are filtered out here.
            if (logFileType == LogFileType.Others)
            {
                files = files.Where(l => l.FileType == logFileType);
            }
            return files.ToArray();
        }

		public byte[] GetLogFileContent(string filename)
		{
			var path = GetLogFilePath(filename);
			return _selleTraFile.ReadAllBytes(path);
		}

		public void DeleteLogFile(string filename)
		{
			var path = GetLogFilePath(filename);
			_selleTraFile.Delete(path);
		}

		private string GetLogFilePath(string filename)
		{
			// The folder path gets exactly one trailing separator so that the prefix check below
			// cannot accept a sibling folder such as data/logs.
			var logFolder = Path.GetFullPath(Path.Combine(_appDir, BUSINESS_SERVICE_LOG_FOLDER))
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			var path = Path.GetFullPath(Path.Combine(logFolder, filename));
			// A name like "../x.txt" resolves outside the folder and fails this check, so the
			// method throws before any file is read or deleted.
			if (!path.StartsWith(logFolder, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("The file is not in the log folder.", nameof(filename));
			}
			return path;
		}

        /// <summary>
        /// "prepare*" matches only names that start with prepare, while the other two patterns
        /// match the text anywhere in the name.
        /// </summary>
        public static string GetLogFileTypeSearchPattern( LogFileType logFileType)
        {
            switch (logFileType)
            {
                case LogFileType.WebUiLog:
                    return "*taraweb*";

                case LogFileType.ServiceLog:
                    return "*taraservice*";

                case LogFileType.DocPreparationLog:
                    return "prepare*";
            }
            // Others and any unlisted type match every file.
            return "*";
        }

    }
}
