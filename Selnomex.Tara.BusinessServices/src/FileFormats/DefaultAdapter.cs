/*
 * Provides the baseline file-format adapter. It stores an uploaded document as one original file
 * and serves stored files back by document id, file-type code, part "1" and modification count. It
 * also loads a table of contents from a stored map file. Init must run before
 * ListConfigFilesRequiredForOlc, because only Init builds the required-file list from the format's
 * reconcile report template. Several overloads only forward to a simpler overload. Paragraph id
 * "-1" gets special handling for display and ordering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Events;


namespace Selnomex.Tara.BusinessServices.FileFormats
{
    public partial class DefaultAdapter : BSFileFormatAdapter, IReviewDocumentPreparer, CommentManager.IParagraphTextProvider
    {
        /// <summary>
        /// File-type codes passed to the file store together with the document id, part "1" and
        /// modification count; this file itself uses only the original and map codes.
        /// </summary>
        public const string FILE_TYPE_ORIGINAL_FORMAT = "orig";
        public const string FILE_TYPE_NEW_FORMAT = "new";
        public const string FILE_TYPE_COMPARE_FORMAT = "compare";
        public const string FILE_TYPE_REPORT_FORMAT = "report";
        public const string FILE_TYPE_COMMENT_ATTACHMENT_FORMAT = "comment_attachment";
        public const string FILE_TYPE_DOCUMENT_MAP = "map";
        public const string FILE_TYPE_EMBEDDED_IMAGE = "image";
        public const string FILE_TYPE_HTML_IMAGES = "images";
        public const string FILE_TYPE_PCC_SVG_HTML = "pcc_svg";
        public const string FILE_TYPE_PCC_JSON_TEXT = "pcc_json";

        protected BSManager _bsMgr;
        /// <summary>
        /// Config file paths needed for offline use; only Init fills it, so it stays null after
        /// either constructor alone.
        /// </summary>
        protected ArrayList _requiredFileList;
        protected FileFormatDTO _fileFormatDto;

        /// <summary>
        /// Leaves every field unset; FileFormatManager.LoadConfig calls Init on instances created
        /// this way.
        /// </summary>
        public DefaultAdapter()
        {
            // Used to create object using reflection
        }

        /// <summary>
        /// Sets the manager and format but does not build _requiredFileList, which only Init
        /// creates.
        /// </summary>
        public DefaultAdapter(BSManager bsMgr, FileFormatDTO fileFormatDto)
        {
            _bsMgr = bsMgr;
            _fileFormatDto = fileFormatDto;
        }

        public virtual void Init(BSManager bsMgr, FileFormatDTO fileFormatDto)
        {
            _bsMgr = bsMgr;
            _fileFormatDto = fileFormatDto;

            _requiredFileList = new ArrayList();
            // The template name is prefixed with the XSL folder, e.g. template "report.xsl" gives
            // "XSL/report.xsl".
            _requiredFileList.Add("XSL/" + fileFormatDto.ReconcileReportTemplate);
        }

        public string GetRootUrl()
        {
            return $"{_bsMgr.GetConfig("Tara.Email.RootUrl").TrimEnd('/')}/";
        }

        public virtual void SaveDocumentToFilestore(int documentId, int modificationCount, FileContentDTO[] fileContents)
        {
            // Only the first entry is stored and any others are ignored; an empty array throws
            // before anything is stored.
            FileContentDTO firstFile = fileContents[0];
            string fileExt = _bsMgr.FileFormatManager.GetFileExtension(_fileFormatDto.FormatName, firstFile.FileName);
            _bsMgr.FileStore.StoreFile(
                documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", fileExt, modificationCount, new MemoryStream(firstFile.Data));
            // The upload event is raised only after StoreFile returns.
            _bsMgr.RaiseEvent(new FileUploadEventArgs { DocumentId = documentId, ModificationCount = modificationCount });
        }

        /// <summary>
        /// reviewId is dropped; the three-argument overload does the work.
        /// </summary>
        public virtual void PrepareDocument(LoginContext loginContext, IFileLogger flog, int reviewId, int documentId)
        {
            PrepareDocument(loginContext, flog, documentId);
        }

        public virtual void CleanUpDocumentFiles(Document document)
        {
            _bsMgr.FileStore.DeleteAllFiles(document.ObjectId);
        }

        public virtual XmlElement GetTableOfContents(int documentId, int modificationCount)
        {
            Stream stream = _bsMgr.FileStore.GetFile(documentId, FILE_TYPE_DOCUMENT_MAP, "1", modificationCount);
            try
            {
                XmlDocument toc = new XmlDocument();
                toc.Load(stream);
                return toc.DocumentElement;
            }
            finally
            {
                // Closing in finally releases the store stream even when the map file is not
                // well-formed XML.
                stream.Close();
            }
        }

        public virtual void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDTO,
            int[] callerSubjectIds, Stream outputStream)
        {
            // A null FileType falls back to the original upload; the bytes go straight into the
            // caller's outputStream.
            _bsMgr.FileStore.GetFile(docMarkUpParamsDTO.DocumentId, docMarkUpParamsDTO.FileType ?? FILE_TYPE_ORIGINAL_FORMAT, "1",
                docMarkUpParamsDTO.ModificationCount, outputStream);
        }

        public virtual void GetDocumentContentsWithZoneMarkers(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto,
            int[] callerSubjectIds, IReadOnlyList<EditDTO> zones, Stream outputStream)
        {
            // The zones are ignored, so the output is the same as plain GetDocumentContents.
            GetDocumentContents(loginContext, docMarkUpParamsDto, callerSubjectIds, outputStream);
        }

        public virtual FileMoniker[] ListDocumentFilesRequiredForOlc(int documentId, int modificationCount, LoginContext loginContext)
        {
            // modificationCount and loginContext are ignored; the result names only the original
            // file, part "1".
            return ListDocumentFilesRequiredForOlc(documentId);
        }

        [Obsolete("Use overload that accepts loginContext")]
        public virtual FileMoniker[] ListDocumentFilesRequiredForOlc(int documentId)
        {
            return new FileMoniker[] { new FileMoniker(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1") };
        }

        public virtual void AppendExtraReconcileInfo(int documentId, int modificationCount, XmlElement rootEl)
        {
            //Default implementation does nothing
        }

        public virtual string[] ListConfigFilesRequiredForOlc()
        {
            // ToArray returns a new array on each call, so callers cannot change the stored list
            // through it.
            return (string[]) _requiredFileList.ToArray(typeof(string));
        }

        public virtual FileFormatDTO FileFormatDTO => _fileFormatDto;

        public virtual string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId)
        {
            // "-1" is shown as "G"; every other id, e.g. "12", is returned unchanged, and
            // convertToImageParagraphId has no effect.
            if (paragraphId == "-1") return "G";
            else return paragraphId;
        }

        public virtual string GetParagraphOrder(string paragraphId)
        {
            if (paragraphId == "-1") return string.Empty;
            else return paragraphId;
        }

        public virtual string GetNavigateToCommentUrl(int reviewId, int documentId, string paragraphId, int commentId)
        {
            Uri rootUri = new Uri(GetRootUrl());
            Uri uri = new Uri(rootUri,
                $"Main/Default.aspx?action=loaddocument&reviewid={reviewId}&documentid={documentId}&paragraphid={paragraphId}&commentid={commentId}");

            return uri.ToString();
        }
    }
}
