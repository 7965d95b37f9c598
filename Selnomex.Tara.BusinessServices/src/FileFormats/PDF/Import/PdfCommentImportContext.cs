/*
 * Carries the inputs of a PDF comment import (login, review and document ids, comment category,
 * input stream) and sends log messages to two optional sinks. The log4net logger gets each message
 * prefixed with the review and document ids. The file logger gets the bare message and, if one is
 * given, the exception text as a second entry. The file logger exists only after CreateFileLogger
 * runs with FileLoggerFactory set; until then, file writes are skipped.
 */
using System;
using System.IO;
using Selnomex.Tara.BSInterface;
using log4net;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import
{
    public class PdfCommentImportContext
    {
        public LoginContext LoginContext { get; set; }
        public int ReviewId { get; set; }
        public int DocumentId { get; set; }
        public string CommentCategory { get; set; }
        public Stream InputStream { get; set; }

        public ILog Log { private get; set; }
        public Func<string, string, string, IFileLogger> FileLoggerFactory { private get; set; }
        IFileLogger FileLog { get; set; }

        public void CreateFileLogger(string logFolder, string fileName, string destinationFolder)
        {
            FileLog = FileLoggerFactory?.Invoke(logFolder, fileName, destinationFolder);
        }

        public void LogError(string message, Exception ex = null)
        {
            Log?.Error(FormatLogMessage(message), ex);
            LogToFile(message, ex);
        }

        public void LogInfo(string message, Exception ex = null)
        {
            Log?.Info(FormatLogMessage(message), ex);
            LogToFile(message, ex);
        }

        public void LogDebug(string message, Exception ex = null)
        {
            Log?.Debug(FormatLogMessage(message), ex);
            LogToFile(message, ex);
        }

        public void LogToFile(string message, Exception ex = null)
        {
            FileLog?.Log(message);
            if (ex != null)
            {
                FileLog?.Log(ex.ToString());
            }
        }

        private string FormatLogMessage(string message)
        {
            // Review 7, document 12 and message Start give [PDF Import
            // Annotation][Review:7][Doc:12]Start, with no separator before the message.
            return $"[PDF Import Annotation][Review:{ReviewId}][Doc:{DocumentId}]{message}";
        }
    }
}
