/*
 * Gathers the services a PDF adapter relies on behind one interface: logging, file conversion and
 * working-directory cleanup, document load and update in an RdbTransaction, file get and store by
 * document, type, ID and modification count, configuration lookup, and building temporary file
 * paths.
 */
using System.IO;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    public interface IPdfAdapterHelper
    {
        void Log(string message);
        void LogFileSize(long lengthInBytes);
        void SaveLog();
        void Warn(object message);
        string DirectoryName { get; }
        
        FileParameter[] PerformFileConversion(
            string conversionType,
            string workingDir,
            FileParameter[] inputFiles,
            System.Xml.XmlElement conversionOptions);
        
        void DeleteWorkingDir(string conversionType, string workingDir);

        Document GetDocument(RdbTransaction trans, int documentId);

        void UpdateDocument(RdbTransaction trans, Document document);

        string GetFileExtension();

        /// <summary>
        /// Writes into a stream the caller supplies rather than returning one, so the caller keeps
        /// ownership of it.
        /// </summary>
        void GetFile(int documentId, string fileType, string fileId, int modificationCount, Stream outputStream);

        /// <summary>
        /// Takes a file extension, which GetFile does not.
        /// </summary>
        void StoreFile(int documentId, string fileType, string fileId, string fileExtension, int modificationCount, Stream inputStream);

        ConfigDTO GetConfiguration(RdbTransaction trans, ObjectType refObjectType, int refObjectId, string entryName);

        string GetOutputFilePath(string tempDirectory);

        /// <summary>
        /// The input path depends on the document ID, while the output path depends only on the
        /// temporary directory.
        /// </summary>
        string GetInputFilePath(string tempDirectory, int documentId);

        Stream GetSourceFile(DocMarkUpParamsDTO docMarkUpParamsDto, int documentId);
    }
}
