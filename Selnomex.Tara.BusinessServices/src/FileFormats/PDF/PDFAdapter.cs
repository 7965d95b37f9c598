/*
 * Serves PDF documents to reviews, both when they are prepared and when they are requested.
 * Preparation converts an uploaded PDF into page images. When the review's AllowPdfReview setting
 * is "default", it also extracts per-page text JSON and a page map, and stores all of these in the
 * file store. At request time it either streams the original PDF, with markup through the download
 * component for modern PDFs, or builds an XML tree of comments, table of contents and deleted
 * comments and bookmarks. That tree is returned raw or rendered through an XSLT template. Init
 * must run first, since it reads the template path from the format's custom properties and creates
 * the download component. The adapter also turns P;Y;X paragraph ids into display text and
 * sortable keys, lists the files needed for OLC, and builds per-page HTML placeholders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Jalroro.Zalverio.Common.Pdf;
using Jalroro.Zalverio.Common.Pdf.Text;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats;
using static Selnomex.Tara.Shared.FileFormats.PdfAsImageListDocumentMap;
using Selnomex.Tara.TaraServiceIntf;
using log4net;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    public class PDFAdapter : DefaultAdapter
    {
        /// <summary>
        /// Placeholders are document id, file type and page number.
        /// </summary>
        public const string PageTextJson = "{0}.{1}.Page_{2}.json";
        public const string PageImagePng = "{0}.{1}_{2}.png";

        public const string DocumentAttributeJson = "{0}.{1}.{2}.json";

        public const string SessionAttachmentJson = "{0}.{1}.{2}.json";

        /// <summary>
        /// Created in Init, or passed to the two-argument constructor; GetDocumentContents uses it
        /// for marked-up original PDFs.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            Justification = "not required")]
        private IPdfDownload _pdfDownload;
        /// <summary>
        /// Builds a fresh helper for each operation; PrepareDocument passes the caller's file
        /// logger, and the other callers pass null.
        /// </summary>
        private readonly Func<BSManager, FileFormatDTO, IFileLogger, ILog, IPdfAdapterHelper> _helperFactory;
        /// <summary>
        /// Full path of the XSLT used by GetAsHtml outside XML mode; it is set only when Init finds
        /// an addCommentsTemplate property.
        /// </summary>
        private string _addCommentsTemplate;
        private static readonly ILog Logger = LogManager.GetLogger
            (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IIoHelper _ioHelper;
        private readonly IPageTextReader _pageTextReader;

        /// <summary>
        /// Wires the concrete IO helper, the page text reader and a factory that produces
        /// PdfAdapterHelper instances.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public PDFAdapter()
        {
            _ioHelper = new IoHelper();
            _pageTextReader = new PageTextReader();
            _helperFactory = delegate(BSManager bsMgr, FileFormatDTO fileFormat, IFileLogger fileLogger, ILog log)
            {
                return new PdfAdapterHelper(bsMgr, fileFormat, fileLogger, log);
            };
        }

        public PDFAdapter(BSManager bsMgr, IPdfDownload pdfDownload)
        {
            _bsMgr = bsMgr;
            _pdfDownload = pdfDownload;
        }

        /// <summary>
        /// Only the helper factory is checked for null; the IO helper and page text reader are
        /// stored as given.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PDFAdapter(
            Func<BSManager, FileFormatDTO, IFileLogger, ILog, IPdfAdapterHelper> helperFactory,
            IIoHelper ioHelper,
            IPageTextReader pageTextReader)
        {
            if (helperFactory == null)
            {
                throw new ArgumentNullException("helperFactory");
            }
            _helperFactory = helperFactory;
            _ioHelper = ioHelper;
            _pageTextReader = pageTextReader;
        }

        /// <summary>
        /// Reads the element children of each custom property. Nodes that are not elements or have
        /// no attributes are skipped. addCommentsTemplate sets the XSLT path to
        /// ConfigDir/XSL/&lt;value&gt; and adds the relative path to the required files.
        /// imageSVGConversion is accepted with no effect, and any other name throws a TaraException
        /// naming the property and the format.
        /// </summary>
        public override void Init(BSManager bsMgr, FileFormatDTO fileFormatDto)
        {
            base.Init(bsMgr, fileFormatDto);

            if (fileFormatDto.CustomProperties != null)
            {
                foreach (XmlElement customProp in fileFormatDto.CustomProperties)
                {
                    foreach (XmlNode customPropNode in customProp.ChildNodes)
                    {
                        if (customPropNode?.Attributes == null || customPropNode.NodeType != XmlNodeType.Element)
                        {
                            continue;
                        }

                        if (customPropNode.Name.Equals("addCommentsTemplate"))
                        {
                            string strComments = "XSL/" + customPropNode.Attributes["value"].Value;
                            _addCommentsTemplate = _bsMgr.ConfigDir + "/" + strComments;
                            _requiredFileList.Add(strComments);
                        }
                        else if (customPropNode.Name.Equals("imageSVGConversion"))
                        {
                        }
                        else
                        {
                            throw new TaraException(
                                App_GlobalResources.BSResource.BSResource37 + customPropNode.Name
                                + App_GlobalResources.BSResource.BSResource38 + fileFormatDto.FormatName);
                        }
                    }
                }
            }

            // Created after the property loop, with a helper that has no file logger.
            _pdfDownload = new PdfDownload(_bsMgr, _helperFactory(_bsMgr, FileFormatDTO, null, Logger));
        }

        public override void GetDocumentContents(
            LoginContext loginContext,
            DocMarkUpParamsDTO docMarkUpParamsDto,
            int[] callerSubjectIds,
            Stream outputStream)
        {
            // Three routes: an original-format request with markup on a modern PDF goes through
            // the download component, other original-format requests use the base adapter, and
            // everything else is rendered by GetAsHtml.
            if (docMarkUpParamsDto.OrigFormat)
            {
                if (docMarkUpParamsDto.ShowMarkup
                    && _bsMgr.ReviewManager.IsModernPdfDocument(loginContext, docMarkUpParamsDto.DocumentId))
                {
                    _pdfDownload.GetPdfDocumentContents(
                        loginContext, callerSubjectIds, docMarkUpParamsDto, outputStream);
                }
                else
                {
                    base.GetDocumentContents(
                        loginContext, docMarkUpParamsDto, callerSubjectIds, outputStream);
                }
            }
            else
            {
                GetAsHtml(docMarkUpParamsDto, callerSubjectIds, outputStream);
            }
        }

        /// <summary>
        /// Builds a pdf root holding the comment images XML and the table of contents. In XML mode
        /// it adds deletedComments and deletedBookmarks by comparing the ids the caller already has
        /// with the current server state, then saves the raw XML; otherwise it transforms the tree
        /// with the comment template.
        /// </summary>
        public virtual void GetAsHtml(
            DocMarkUpParamsDTO docMarkUpParamsDto,
            int[] callerSubjectIds,
            Stream outputStream)
        {
            var cmtImages = new CommentImages(_bsMgr, docMarkUpParamsDto, callerSubjectIds);

            XmlDocument rootDoc = new XmlDocument();
            XmlElement root = rootDoc.CreateElement("pdf");

            rootDoc.AppendChild(root);
            root.AppendChild(cmtImages.GetAsXml(rootDoc));

            var toc = GetTableOfContents(docMarkUpParamsDto.DocumentId, docMarkUpParamsDto.ModificationCount);
            root.AppendChild(rootDoc.ImportNode(toc, true));

            if (docMarkUpParamsDto.XmlMode)
            {
                // Reset before the second CommentImages is built, so only that instance sees the
                // minimal LastUpdate; the first one above used the caller's value. The change
                // stays on the caller's DTO.
                docMarkUpParamsDto.LastUpdate = DateTime.MinValue;

                //Looks for deleted comments
                CommentImages cmtImages2 = new CommentImages(_bsMgr, docMarkUpParamsDto, callerSubjectIds);
                Hashtable cmtHash = cmtImages2.GetAsHashTable();
                Hashtable bookmarkHash = cmtImages2.GetBookmarkAsHashtable(_bsMgr, docMarkUpParamsDto);
                ArrayList tempList = cmtImages2.GetAsArrayList(_bsMgr, docMarkUpParamsDto);

                XmlElement root2 = rootDoc.CreateElement("deletedComments");
                // Starts with the client's ids in their given order, duplicates included, then
                // appends the server ids from tempList that are not already present.
                IList<string> uniqueListParaIds = new List<string>();
                foreach (string paraId in docMarkUpParamsDto.CommentParaIds)
                {
                    uniqueListParaIds.Add(paraId);
                }

                foreach (string paraId in tempList)
                {
                    if (!uniqueListParaIds.Contains(paraId))
                    {
                        uniqueListParaIds.Add(paraId);
                    }
                }
                // The DTO's CommentParaIds is replaced only when server ids were added, so
                // afterwards the caller's DTO holds the merged list.
                if (!(docMarkUpParamsDto.CommentParaIds.Length == uniqueListParaIds.Count))
                {
                    string[] couments = new string[uniqueListParaIds.Count];
                    uniqueListParaIds.CopyTo(couments, 0);
                    docMarkUpParamsDto.CommentParaIds = couments;
                }

                // An id missing from tempList is reported as deleted; a matching id removes one
                // occurrence from tempList instead. Example: client ids [A, A] and server ids [A]
                // give merged [A, A]; the first A removes the server A, so the second A is
                // reported as deleted.
                foreach (string paraId in uniqueListParaIds)
                {
                    if (!tempList.Contains(paraId))
                    {
                        XmlElement root3 = rootDoc.CreateElement("deletedComment");
                        root3.SetAttribute("paragraphId", paraId);

                        // The status comes from the first entry of that paragraph's list in the
                        // hashtable; paragraphs with no entry get an empty newStatus.
                        if (cmtHash[paraId] != null)
                        {
                            ArrayList target = (ArrayList)cmtHash[paraId];
                            foreach (ArrayList temp2 in target)
                            {
                                CommentStatsDTO status = (CommentStatsDTO)temp2[0];
                                root3.SetAttribute("newStatus", status.Status);
                                break;
                            }
                        }
                        else
                        {
                            root3.SetAttribute("newStatus", "");
                        }

                        root2.AppendChild(root3);
                    }
                    else
                    {
                        tempList.RemoveAt(tempList.LastIndexOf(paraId));
                    }
                }

                root.AppendChild(root2);

                //Looks for deleted Bookmarks
                XmlElement root4 = rootDoc.CreateElement("deletedBookmarks");
                // Bookmark ids are merged the same way, with bookmarkHash keys as the server set.
                // A bookmark is reported deleted when the hashtable has no entry for its id, with
                // no occurrence counting.
                IList<string> uniqueListBookmarkIds = new List<string>();

                foreach (string paraId in docMarkUpParamsDto.BookmarkParaIds)
                {
                    uniqueListBookmarkIds.Add(paraId);
                }

                IDictionaryEnumerator enumerator = bookmarkHash.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (!uniqueListBookmarkIds.Contains(enumerator.Key.ToString()))
                    {
                        uniqueListBookmarkIds.Add(enumerator.Key.ToString());
                    }
                }

                if (!(docMarkUpParamsDto.BookmarkParaIds.Length == uniqueListBookmarkIds.Count))
                {
                    string[] bookmarkList = new string[uniqueListBookmarkIds.Count];
                    uniqueListBookmarkIds.CopyTo(bookmarkList, 0);
                    docMarkUpParamsDto.BookmarkParaIds = bookmarkList;
                }

                foreach (string paraId in uniqueListBookmarkIds)
                {
                    if (bookmarkHash[paraId] == null)
                    {
                        XmlElement root5 = rootDoc.CreateElement("deletedBookmark");
                        root5.SetAttribute("paragraphId", paraId);
                        root4.AppendChild(root5);
                    }
                }

                root.AppendChild(root4);
            }

            // XML mode returns the tree unchanged; otherwise the template at _addCommentsTemplate,
            // which Init must have set, renders it with the parameters below.
            if (docMarkUpParamsDto.XmlMode)
            {
                rootDoc.Save(outputStream);
            }
            else
            {
                XslCompiledTransform transform = new XslCompiledTransform();
                transform.Load(_addCommentsTemplate);

                XsltArgumentList xslTransforms = new XsltArgumentList();
                xslTransforms.AddParam("documentId", "", docMarkUpParamsDto.DocumentId);
                xslTransforms.AddParam("reviewId", "", docMarkUpParamsDto.ReviewId);
                // A null section id or document part is passed as an empty string.
                xslTransforms.AddParam("pageId", "",
                    docMarkUpParamsDto.SectionId == null ? "" : docMarkUpParamsDto.SectionId);
                xslTransforms.AddParam("documentPart", "",
                    docMarkUpParamsDto.DocumentPart == null ? "" : docMarkUpParamsDto.DocumentPart);
                xslTransforms.AddParam("ToolTipsDelay", "", _bsMgr.ToolTipsDelay);
                xslTransforms.AddParam("CallerSubjectId", "", docMarkUpParamsDto.SubjectId);
                xslTransforms.AddParam("GUID_START_OF_HEADER", "", "71868f15-04e5-41cb-9a16-47d099414f34");
                xslTransforms.AddParam("GUID_END_OF_HEADER", "", "387017c1-c733-4bbc-9535-56c606d38d97");
                xslTransforms.AddParam("isTabletMode", "", docMarkUpParamsDto.IsTabletModeAllowed);

                // Offline mode passes a fixed constant instead of the configured interval; online,
                // the interval is multiplied by 1000, so 30 becomes 30000.
                if (_bsMgr.IsInOfflineMode())
                    xslTransforms.AddParam("refreshInterval", "", 99999999000L);
                else
                    xslTransforms.AddParam("refreshInterval", "", docMarkUpParamsDto.refreshInterval * 1000);

                XSLTResourceManager xsltResourceManger = new XSLTResourceManager();
                // Lets the stylesheet call XSLTResourceManager methods through the urn:rmgr
                // namespace.
                xslTransforms.AddExtensionObject("urn:rmgr", xsltResourceManger);
                transform.Transform(rootDoc, xslTransforms, outputStream);
            }
        }

        /// <summary>
        /// The table of contents is always read with modification count 0, whatever is passed in.
        /// It is imported into rootEl's owner document before being appended; if rootEl has no
        /// owner document, nothing is added.
        /// </summary>
        public override void AppendExtraReconcileInfo(int documentId, int modificationCount, XmlElement rootEl)
        {
            var toc = GetTableOfContents(documentId, 0);
            if (rootEl.OwnerDocument != null)
            {
                rootEl.AppendChild(rootEl.OwnerDocument.ImportNode(toc, true));
            }
        }

        /// <summary>
        /// Non-PCC documents return the embedded image under the id as given, with no content type.
        /// PCC documents return the SVG HTML page instead, so image id 3 becomes Page_3 with
        /// content type image/svg+xml. The file name and extension come from the file store, and
        /// the bytes are written to outputStream.
        /// </summary>
        public override FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount,
            Stream outputStream)
        {
            FileContentDTO content = new FileContentDTO();
            string fileType = FILE_TYPE_EMBEDDED_IMAGE;

            if (IsModernPccDocument(_bsMgr, documentId))
            {
                fileType = FILE_TYPE_PCC_SVG_HTML;
                imageId = "Page_" + imageId;
                content.ContentType = "image/svg+xml";
            }

            content.FileName = _bsMgr.FileStore.GetFileName(documentId, fileType, imageId, modificationCount);
            content.FileExtension = Path.GetExtension(content.FileName);

            _bsMgr.FileStore.GetFile(documentId, fileType, imageId, modificationCount, outputStream);

            return content;
        }

        /// <summary>
        /// Reads the document outside any transaction and asks the review manager whether it is a
        /// PCC document.
        /// </summary>
        static bool IsModernPccDocument(BSManager bsManager, int documentId)
        {
            return bsManager.ReviewManager.IsPccDocument(bsManager.ReviewManager.GetDocument((RdbTransaction)null, documentId));
        }

        /// <summary>
        /// Downloads the original into the helper's temp directory, then always generates page
        /// images. When the review's AllowPdfReview setting is "default", it also writes page text
        /// and map files. Failures are logged and rethrown; the temp directory is cleaned up and
        /// the log saved in every case.
        /// </summary>
        public override void PrepareDocument(LoginContext loginContext, IFileLogger flog, int documentId)
        {
            var helper = _helperFactory(_bsMgr, FileFormatDTO, flog, Logger);

            string tempDir = helper.DirectoryName;

            // For document 42 and an extension of .pdf, the temp file is 42.pdf.
            string tmpFilename = documentId + helper.GetFileExtension();

            var document = helper.GetDocument(null, documentId);

            Stream outputStream = null;
            try
            {
                outputStream = _ioHelper.OpenFile(Path.Combine(tempDir, tmpFilename), FileMode.Create);

                helper.Log("PDFAdapter-PrepareDocument - Getting File " + tmpFilename);
                helper.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", document.ModificationCount, outputStream);
                helper.LogFileSize(outputStream.Length);
                // Closed and cleared before conversion reads the file; clearing the reference
                // stops the finally block from closing it again.
                outputStream.Close();
                outputStream = null;
                helper.Log("PDFAdapter-PrepareDocument - Getting File Done " + tmpFilename);
                var configDto = helper.GetConfiguration(null, ObjectType.REVIEW, document.ReviewId, "AllowPdfReview");

                if (configDto.StringParam1 == "default")
                {
                    helper.Log("PDFAdapter-Preparing for ICS - Start");
                    // Image preparation has to run first, because PrepareIcsPdfDocument deletes
                    // the original temp file in its finally block.
                    PreparePdfAsImage(helper, documentId, document.ModificationCount, tempDir, tmpFilename);
                    PrepareIcsPdfDocument(helper, documentId, tempDir, tmpFilename);
                    helper.Log("PDFAdapter-Preparing for ICS - End");
                }
                else
                {
                    PreparePdfAsImage(helper, documentId, document.ModificationCount, tempDir, tmpFilename);
                }
            }
            catch (Exception ex)
            {
                LogPreparationFailure(helper, tempDir, ex, document);
                throw;
            }
            finally
            {
                SilentCleanUpTempDirectory(tempDir, helper, outputStream);
            }
        }

        /// <summary>
        /// Writes the failure, the temp directory when it is known, and the exception to the file
        /// log, then raises a warning with the exception.
        /// </summary>
        void LogPreparationFailure(IPdfAdapterHelper helper, string tempDir, Exception ex, Document document)
        {
            helper.Log("PDFAdapter-PrepareDocument-Fail");
            if (!String.IsNullOrEmpty(tempDir))
            {
                helper.Log("Temp Directory:" + tempDir);
            }
            helper.Log("Exception:" + ex);
            helper.Warn(ex);
        }

        /// <summary>
        /// Any exception from deleting the directory or saving the log is logged and followed by
        /// another SaveLog attempt; the stream is closed last, outside the try.
        /// </summary>
        void SilentCleanUpTempDirectory(string tempDir, IPdfAdapterHelper helper, Stream outputStream)
        {
            try
            {
                _ioHelper.DeleteDirectorySilent(tempDir);
                // If the silent delete left the directory behind, the helper's working-directory
                // delete is tried next.
                if (_ioHelper.DirectoryExists(tempDir))
                {
                    helper.DeleteWorkingDir("MSWord.Prepare", tempDir);
                }
                helper.SaveLog();
            }
            catch (Exception ex)
            {
                helper.Log("Exception:" + ex);
                helper.SaveLog();
            }
            _ioHelper.CloseStreamSilent(outputStream);
        }

        /// <summary>
        /// Converts the original with the PDF.ToImage converter, and an empty result stores
        /// nothing. The first output file is stored as the document map and every later one as an
        /// embedded image under its own file id.
        /// </summary>
        void PreparePdfAsImage(IPdfAdapterHelper helper, int documentId, int modificationCount,
            string tempDir, string originalFile)
        {
            var outputFileList = helper.PerformFileConversion(
                "PDF.ToImage",
                tempDir,
                new[] { new FileParameter(null, originalFile) },
                null);

            if (!outputFileList.Any())
            {
                return;
            }

            StoreAttachmenet(outputFileList[0], FILE_TYPE_DOCUMENT_MAP, tempDir, helper, documentId, modificationCount);

            foreach (FileParameter file in outputFileList.Skip(1))
            {
                StoreAttachmenet(file, FILE_TYPE_EMBEDDED_IMAGE, tempDir, helper, documentId, modificationCount);
            }
        }

        /// <summary>
        /// Opens the converted file read-only from the temp directory and stores it under the given
        /// type, the file's id and its extension; the stream is closed once storing returns.
        /// </summary>
        void StoreAttachmenet(FileParameter file, string fileType, string tempDir, IPdfAdapterHelper helper,
            int documentId, int modificationCount)
        {
            helper.Log("PDFAdapter-PreparePdfAsImage -Writing File" + file.FileName);
            using (Stream inputStream = _ioHelper.OpenFile(Path.Combine(tempDir, file.FileName), FileMode.Open, FileAccess.Read))
            {
                helper.StoreFile(documentId, fileType, file.FileId, Path.GetExtension(file.FileName),
                    modificationCount, inputStream);
            }
        }

        /// <summary>
        /// Requires the original PDF in tempDir and otherwise throws InvalidOperationException.
        /// Each page's text is written as JSON and stored, then map.xml is written and stored as
        /// the document map. The finally block deletes the original PDF and the
        /// &lt;documentId&gt;_Log file whether or not this succeeded.
        /// </summary>
        void PrepareIcsPdfDocument(IPdfAdapterHelper helper, int documentId, string tempDir, string originalFile)
        {
            string pdfPath = string.Empty;
            try
            {
                helper.Log("PDFAdapter-PrepareIcsPdfDocument - Start");

                pdfPath = Path.Combine(tempDir, originalFile);
                if (!_ioHelper.FileExists(pdfPath))
                {
                    throw new InvalidOperationException("Failed to prepare ICS PDF document - original file not found: [" + pdfPath + "]");
                }

                // Set the Document object as modern pdf before reading the text from page
                var tempDoc = helper.GetDocument(null, documentId);
                tempDoc.PccGuid = "ICSPDF";

                helper.UpdateDocument(null, tempDoc);

                helper.Log("PDFAdapter-PrepareIcsPdfDocument - Extracting and saving page texts from pdf");
                // Materialized once because the pages feed both the JSON files and the map file.
                var pageList = _pageTextReader.ReadFromFile(pdfPath).ToList();
                foreach (var page in pageList)
                {
                    // Document 42, page 3 gives 42.<FILE_TYPE_PCC_JSON_TEXT>.Page_3.json, using
                    // the page number as the reader reports it.
                    var jsonFilename = string.Format(PageTextJson, documentId, FILE_TYPE_PCC_JSON_TEXT, page.Number);
                    var filePath = Path.Combine(tempDir, jsonFilename);

                    _ioHelper.WriteToFile(filePath, page.ToModernPdfJsonFormat());

                    _bsMgr.FileStore.StoreFile(documentId, jsonFilename, filePath);
                }

                var mapFile = Path.Combine(tempDir, "map.xml");
                helper.Log("PDFAdapter-PrepareIcsPdfDocument - Saving map file " + mapFile);
                WriteModernPdfMapFile(pageList, mapFile);
                helper.LogFileSize(_ioHelper.GetFileSize(mapFile));

                helper.Log("PDFAdapter-PrepareIcsPdfDocument - Extracting and save bookmarks from pdf");
                // Stored as <documentId>.<FILE_TYPE_DOCUMENT_MAP>.1.xml, the same id 1 that
                // ListDocumentFilesRequiredForOlc lists.
                string tmpFilename = $"{documentId}.{FILE_TYPE_DOCUMENT_MAP}.{"1"}.xml";

                _bsMgr.FileStore.StoreFile(documentId, tmpFilename, mapFile);

                helper.Log("PDFAdapter-PrepareIcsPdfDocument - End");
            }
            finally
            {
                _ioHelper.DeleteFileSilent(pdfPath);
                _ioHelper.DeleteFileSilent(Path.Combine(tempDir, $"{documentId}_Log"));
            }
        }

        /// <summary>
        /// Writes a document element with dpi 72 and fileExtension .png, holding one page element
        /// per page with pageId, width and height. Invariant culture keeps values such as 612.5
        /// written with a dot. Disposing the writer also closes the file stream opened here.
        /// </summary>
        void WriteModernPdfMapFile(IEnumerable<PageText> pageList, string mapFile)
        {
            var stream = _ioHelper.OpenFile(mapFile, FileMode.Create);
            using (var writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                writer.WriteStartElement("document");
                writer.WriteAttributeString("dpi", "72");
                writer.WriteAttributeString("fileExtension", ".png");
                foreach (var page in pageList)
                {
                    writer.WriteStartElement("page");
                    writer.WriteAttributeString("pageId", page.Number.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("width", page.Width.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("height", page.Height.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.Close();
            }
        }

        /// <summary>
        /// Ids that GetPxy can parse show a 1-based page and truncated coordinates, so
        /// P3;Y120.7;X40 gives Page 4 (120, 40). Unparsable ids, and any exception such as one from
        /// a null id, fall back to the base formatting, which alone receives
        /// convertToImageParagraphId.
        /// </summary>
        public override string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId)
        {
            try
            {
                long pageIndex;
                decimal yIndex, xIndex;
                if (GetPxy(paragraphId, out pageIndex, out yIndex, out xIndex))
                    return string.Format("Page {0} ({1}, {2})", pageIndex + 1, (long)yIndex, (long)xIndex);
            }
            catch { }

            return base.FormatParagraphIdForDisplay(paragraphId, convertToImageParagraphId);
        }

        /// <summary>
        /// Parsable ids become three zero-padded 10-digit fields, so string order follows page,
        /// then y, then x: P3;Y120.7;X40 gives 0000000003, 0000000120, 0000000040. Other ids fall
        /// back to the base ordering.
        /// </summary>
        public override string GetParagraphOrder(string paragraphId)
        {
            try
            {
                long pageIndex;
                decimal yIndex, xIndex;
                if (GetPxy(paragraphId, out pageIndex, out yIndex, out xIndex))
                    return string.Format("{0:D10}, {1:D10}, {2:D10}", pageIndex, (long)yIndex, (long)xIndex);
            }
            catch { }

            return base.GetParagraphOrder(paragraphId);
        }

        /// <summary>
        /// Splits on ';' and strips every P, Y and X from the first three parts; any further parts
        /// are ignored. The page must parse as a long and the coordinates as decimals; otherwise
        /// the outputs get minimum sentinels and the method returns false.
        /// </summary>
        static bool GetPxy(string paragraphId, out long pageIndex, out decimal yIndex, out decimal xIndex)
        {
            var parts = paragraphId.Split(';');
            if (parts.Length >= 3)
            {
                var pPart = parts[0].Replace("P", string.Empty);
                var yPart = parts[1].Replace("Y", string.Empty);
                var xPart = parts[2].Replace("X", string.Empty);

                if (long.TryParse(pPart, out pageIndex)
                    && decimal.TryParse(yPart, out yIndex)
                    && decimal.TryParse(xPart, out xIndex))
                    return true;
            }

            pageIndex = long.MinValue;
            yIndex = int.MinValue;
            xIndex = int.MinValue;
            return false;
        }

        /// <summary>
        /// Always lists the document map and the original file, both with id 1, followed by
        /// whatever per-page files GetOlcAvailableFiles finds.
        /// </summary>
        public override FileMoniker[] ListDocumentFilesRequiredForOlc(
            int documentId, int modificationCount, LoginContext loginContext)
        {
            var files = new List<FileMoniker>
            {
                new FileMoniker(documentId, FILE_TYPE_DOCUMENT_MAP, "1", modificationCount),
                new FileMoniker(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", modificationCount)
            };

            files.AddRange(GetOlcAvailableFiles(documentId, modificationCount, loginContext));

            return files.ToArray();
        }

        /// <summary>
        /// PCC is checked first, so each 0-based page of a PCC document yields the JSON text and
        /// SVG HTML files named Page_&lt;n&gt;. Modern PDFs get the JSON text plus the embedded
        /// image named by the bare page number, and other documents get one embedded image per page
        /// in the table of contents. Example: a two-page PCC document yields four monikers, JSON
        /// and SVG for Page_0, then for Page_1. Any exception is logged at debug level and yields
        /// no extra files.
        /// </summary>
        private IEnumerable<FileMoniker> GetOlcAvailableFiles(
            int documentId, int modificationCount, LoginContext loginContext)
        {
            try
            {
                var document = _bsMgr.GetDocument(loginContext, documentId);

                if (_bsMgr.IsPccDocument(loginContext, document))
                {
                    return Enumerable.Range(0, _bsMgr.GetPdfTotalPages(documentId)).SelectMany(page =>
                        new[]
                        {
                            new FileMoniker(documentId, FILE_TYPE_PCC_JSON_TEXT,
                                string.Format("Page_{0}", page), modificationCount),
                            new FileMoniker(documentId, FILE_TYPE_PCC_SVG_HTML,
                                string.Format("Page_{0}", page), modificationCount)
                        });
                }

                if (_bsMgr.IsModernPdfDocument(loginContext, document))
                {
                    return Enumerable.Range(0, _bsMgr.GetPdfTotalPages(documentId)).SelectMany(page =>
                        new[]
                        {
                            new FileMoniker(documentId, FILE_TYPE_PCC_JSON_TEXT,
                                string.Format("Page_{0}", page), modificationCount),
                            new FileMoniker(documentId, FILE_TYPE_EMBEDDED_IMAGE,
                                string.Format("{0}", page), modificationCount)
                        });
                }

                return new PdfAsImageListDocumentMap(GetTableOfContents(documentId, 0), false).Pages
                    .OfType<PageDTO>()
                    .Select(x => new FileMoniker(documentId, FILE_TYPE_EMBEDDED_IMAGE, x.PageId, modificationCount));
            }
            catch (Exception ex)
            {
                Logger.Debug("Unable to get additional PDF prepared files for OLC download", ex);
                return Enumerable.Empty<FileMoniker>();
            }
        }

        /// <summary>
        /// Returns an empty skeleton. When specific paragraph ids are requested the contents list
        /// is empty; otherwise it holds one empty placeholder per page.
        /// </summary>
        public override DocumentHtmlDTO GetDocumentContentsAsHtml(
            LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            if (!renderParams.DocumentId.HasValue)
            {
                throw new InvalidOperationException("GetDocumentContentsAsHtml Error: DocumentId cannot be null");
            }

            var helper = _helperFactory(_bsMgr, FileFormatDTO, null, Logger);
            var totalPages = _bsMgr.GetPdfTotalPages(renderParams.DocumentId.Value);
            // Pads the 0-based page index to the digit count of the total: 250 pages gives
            // (int)2.39 + 1 = 3 digits, so the format is P{0:D3}; and the first page is P000;.
            var paraIdFormat = string.Format("P{{0:D{0}}};",
                (int)Math.Log10(totalPages) + 1);

            var res = new DocumentHtmlDTO
            {
                DocumentId = renderParams.DocumentId.Value,
                DocumentSkeleton = new List<string>(),
                ParagraphContents = renderParams.SpecificParagraphIdsToRender != null
                    ? new List<ParagraphHtmlDTO>()
                    : Enumerable.Range(1, totalPages)
                            .Select(page => new ParagraphHtmlDTO
                            {
                                ParagraphId = String.Format(paraIdFormat, page - 1),
                                ParagraphContent = ""
                            })
                            .ToList()
            };

            return res;
        }
    }
}
