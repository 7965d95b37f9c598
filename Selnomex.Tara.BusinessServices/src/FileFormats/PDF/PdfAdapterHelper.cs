/*
 * Passes the PDF adapter's data, file and logging needs on to the business-service manager and the
 * two loggers it is given, so the adapter depends only on IPdfAdapterHelper. Document reads go
 * through the review manager, configuration through the config manager, conversions through the
 * file conversion manager, and file bytes through the file store. Messages go to the per-run file
 * logger and warnings to the log4net logger.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using log4net;
using Selnomex.Tara.TaraServiceIntf;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    [ExcludeFromCodeCoverage]
    public class PdfAdapterHelper : IPdfAdapterHelper
    {
        private readonly BSManager _bsMgr;
        private readonly FileFormatDTO _fileFormatDto;
        private readonly IFileLogger _flog;
        private readonly ILog _log;

        public ConfigDTO GetConfiguration(RdbTransaction trans, ObjectType refObjectType, int refObjectId, string entryName)
        {
            return _bsMgr.ConfigManager.GetConfiguration(trans, refObjectType, refObjectId, entryName);
        }

        /// <summary>
        /// Leaves every field null, so only the two path builders work on an instance made this
        /// way.
        /// </summary>
        public PdfAdapterHelper()
        {
        }

        public PdfAdapterHelper(BSManager bsMgr, FileFormatDTO fileFormatDto, IFileLogger flog, ILog log)
        {
            _bsMgr = bsMgr;
            _fileFormatDto = fileFormatDto;

            _flog = flog;
            _log = log;
        }

        public Document GetDocument(RdbTransaction trans, int documentId)
        {
            return _bsMgr.ReviewManager.GetDocument(trans, documentId);
        }

        public void UpdateDocument(RdbTransaction trans, Document document)
        {
            document.UpdateInDb(trans);
        }

        public string GetFileExtension()
        {
            // Uses the first extension listed for the file format.
            return _fileFormatDto.FileExtensions[0];
        }

        public string GetOutputFilePath(string tempDirectory)
        {
            // Paths are joined with a forward slash, so "/tmp/run" gives "/tmp/run/output.pdf".
            return tempDirectory + @"/output.pdf";
        }

        public string GetInputFilePath(string tempDirectory, int documentId)
        {
            // For document 42 in "/tmp/run" this gives "/tmp/run/docid_42.pdf".
            return tempDirectory + @"/docid_" + documentId + ".pdf";
        }

        public FileParameter[] PerformFileConversion(string conversionType, string workingDir, FileParameter[] inputFiles, XmlElement conversionOptions)
        {
            return _bsMgr.FileConversionManager.PerformFileConversion(_flog, conversionType, workingDir, inputFiles, conversionOptions);
        }

        public void DeleteWorkingDir(string conversionType, string workingDir)
        {
            _bsMgr.FileConversionManager.DeleteWorkingDir(conversionType, workingDir);
        }

        public void GetFile(int documentId, string fileType, string fileId, int modificationCount, Stream outputStream)
        {
            _bsMgr.FileStore.GetFile(documentId, fileType, fileId, modificationCount, outputStream);
        }

        public void StoreFile(int documentId, string fileType, string fileId, string fileExtension, int modificationCount, Stream inputStream)
        {
            _bsMgr.FileStore.StoreFile(documentId, fileType, fileId, fileExtension, modificationCount, inputStream);
        }

        public Stream GetSourceFile(DocMarkUpParamsDTO docMarkUpParamsDto, int documentId)
        {
            // Always fetches file type "orig" with id "1", at the modification count carried in
            // the mark-up parameters rather than one passed separately.
            return _bsMgr.FileStore.GetFile(documentId, "orig", "1", docMarkUpParamsDto.ModificationCount);
        }

        public string DirectoryName
        {
            get { return _flog.DirectoryName; }
        }

        public void Log(string message)
        {
            _flog.Log(message);
        }

        public void LogFileSize(long lengthInBytes)
        {
            // Divides by 1000, not 1024, and keeps three decimals, so 123456 bytes logs "File Size
            // : 123.456 KB".
            _flog.Log($"File Size : {Math.Round((double) lengthInBytes / 1000, 3)} KB");
        }

        public void SaveLog()
        {
            _flog.SaveLog();
        }

        /// <summary>
        /// Warnings go to the log4net logger, not the file logger used by Log and SaveLog.
        /// </summary>
        public void Warn(object message)
        {
            _log.Warn(message);
        }
    }
}
