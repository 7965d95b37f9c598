using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats
{
    /// <summary>
    /// The behaviour of a format that keeps only its stored original: nothing to prepare, no
    /// paragraph structure and no headings. Formats that have them override these members; the
    /// ones that need a structure the format lacks throw NotSupportedException.
    /// </summary>
    public partial class DefaultAdapter
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DefaultAdapter));

        public virtual void PrepareDocument(LoginContext loginContext, IFileLogger flog, int documentId)
        {
            // The stored original is what the reviewers see, so there is nothing to convert.
            flog.Log($"PrepareDocument: format {_fileFormatDto.FormatName} keeps the original of document {documentId} as it is");
        }

        /// <summary>
        /// Without a paragraph structure the area of feedback is named by its paragraph id, shown
        /// as it is displayed.
        /// </summary>
        public virtual string GetParagraphText(int documentId, string paragraphId)
        {
            return FormatParagraphIdForDisplay(paragraphId, false);
        }

        public virtual string GetParagraphText(int documentId, string paragraphId, ref XmlDocument xmlDocument)
        {
            return GetParagraphText(documentId, paragraphId);
        }

        public virtual string GetParagraphText(int documentId, int modificationCount, string paragraphId, string serverVersion)
        {
            return GetParagraphText(documentId, paragraphId);
        }

        public virtual Dictionary<string, string> GetParagraphText(int documentId, string[] paragraphIds)
        {
            return paragraphIds.Distinct().ToDictionary(id => id, id => GetParagraphText(documentId, id));
        }

        public virtual XmlDocument GetXmlDocumentReady(int documentId, int modificationCount)
        {
            throw NotSupported(nameof(GetXmlDocumentReady));
        }

        public virtual string GetHeaderText(int documentId, string paragraphId)
        {
            throw NotSupported(nameof(GetHeaderText));
        }

        public virtual string GetHeaderText(int documentId, int modificationCount, string paragraphId)
        {
            throw NotSupported(nameof(GetHeaderText));
        }

        public virtual string GetTitleText(int documentId, string paragraphId)
        {
            throw NotSupported(nameof(GetTitleText));
        }

        public virtual string GetTitleText(int documentId, int modificationCount, string paragraphId)
        {
            throw NotSupported(nameof(GetTitleText));
        }

        public virtual EditDTO GetSmartEditRange(int documentId, int modificationCount, string paragraphId, bool returnSection)
        {
            throw NotSupported(nameof(GetSmartEditRange));
        }

        public virtual bool ValidateSmartEditRange(int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            throw NotSupported(nameof(ValidateSmartEditRange));
        }

        public virtual CellDTO GetExcelResultText(int documentId, int modificationCount, string paragraphId)
        {
            throw NotSupported(nameof(GetExcelResultText));
        }

        /// <summary>
        /// With no paragraph order known, the range holds just its two ends (one when they are the
        /// same paragraph).
        /// </summary>
        public virtual string[] GetExistingRange(int documentId, string startId, string endId)
        {
            return startId == endId ? new[] { startId } : new[] { startId, endId };
        }

        /// <summary>
        /// Serves an image stored for the document under the "image" file type and the image id.
        /// </summary>
        public virtual FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount, Stream outputStream)
        {
            string fileName = _bsMgr.FileStore.GetFileName(documentId, FILE_TYPE_EMBEDDED_IMAGE, imageId, modificationCount);
            _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_EMBEDDED_IMAGE, imageId, modificationCount, outputStream);
            return new FileContentDTO { FileName = fileName, FileExtension = Path.GetExtension(fileName) };
        }

        public virtual void BuildComparisonDocument(IFileLogger flog, int documentId)
        {
            throw NotSupported(nameof(BuildComparisonDocument));
        }

        public virtual void SelfTest_ProcessDocument(string tempDir, string documentName)
        {
            throw NotSupported(nameof(SelfTest_ProcessDocument));
        }

        public virtual DocumentHtmlDTO GetDocumentContentsAsHtml(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            throw NotSupported(nameof(GetDocumentContentsAsHtml));
        }

        private NotSupportedException NotSupported(string member)
        {
            Log.Warn($"{member} called for format {_fileFormatDto?.FormatName}, which does not support it");
            return new NotSupportedException($"{member} is not supported for the file format {_fileFormatDto?.FormatName}");
        }
    }
}
