/*
 * Archives a finished review as one or more zip files, with PerformArchiving as the entry point.
 * It checks that archiving is enabled and collects target paths from two sources: the configured
 * path template, and the archive sets that ArchiveSetFilter matches. It returns early if there are
 * no targets or if a "SuccessfulReviewArchive" setting already marks the review. Otherwise it
 * fills a temporary "archive" folder with the documents, a PDF reconcile report, edit-zone
 * history, comment attachments and a metainfo.xml built by the Render* helpers. It zips that
 * folder to each target, records the targets in the setting and deletes the temporary folder.
 * Metrics and _documentDto are instance state written during a run and read by later steps.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

using log4net;

using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;
using Ionic.Zip;
using DocumentDTO = Selnomex.Tara.BSInterface.DTOs.DocumentDTO;

#endregion

namespace Selnomex.Tara.BusinessServices {
    /// <summary>
    /// PerformArchiving writes Metrics and _documentDto on the instance, so two concurrent calls on
    /// one instance would share them; the only other state is read once in the constructor.
    /// </summary>
    public class ArchiveManager {

        #region Field [attributes]
        /// <summary>
        /// One logger shared by all instances, named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every method after construction reaches configuration, managers and the application
        /// directory through this object.
        /// </summary>
        private BSManager _bsMgr;
        /// <summary>
        /// Stays null when ArchiveConfig.xml is absent, so every use first checks for null before
        /// asking about archive sets.
        /// </summary>
        private ArchiveSetFilter _archiveSetFilter;
        /// <summary>
        /// Raw value of the "Tara.Review.Archive" setting. A null or empty value switches off the
        /// template route in IsArchiveConfigAvailable, and GenerateArchivePath fills the
        /// placeholders in braces.
        /// </summary>
        private string _archivePathTemplate;
        /// <summary>
        /// Rebuilt by GenerateDocuments with one DTO per document, in document-list order, and
        /// handed to BuildAllReconcileReport.
        /// </summary>
        private BSInterface.DTOs.DocumentDTO[] _documentDto;
        #endregion
        #region Const
        /// <summary>
        /// Name of the combined reconcile report that the normal PDF route reads from the temp
        /// directory.
        /// </summary>
        private const string ALL_RECON_DOCX = "AllReconcileReport.docx";
        /// <summary>
        /// Written into the archive folder itself, beside the generated PDFs, by
        /// GenerateMetaInformation.
        /// </summary>
        private const string META_INFO_XML = "metainfo.xml";
        /// <summary>
        /// Subfolder of the archive folder that receives the plain copy of each review document.
        /// </summary>
        private const string FOLDER_NAME_ORI_DOC = "doc";
        /// <summary>
        /// Used twice: under the temp directory for intermediate docx files, and under the archive
        /// folder for the PDFs and plain versions that get zipped.
        /// </summary>
        private const string FOLDER_NAME_EDIT_HISTORY = "editzone history";
        /// <summary>
        /// Attachments go under this folder, then one folder per document id, then one per
        /// paragraph.
        /// </summary>
        private const string FOLDER_NAME_COMMENT_DOC = "comment attachment";
        private const string EXTENTION_DOCX = ".docx";
        private const string EXTENTION_PDF = ".pdf";
        /// <summary>
        /// Compared with the lowercased last four characters of a target path, so ".ZIP" also
        /// counts as present.
        /// </summary>
        private const string EXTENTION_ZIP = ".zip";
        /// <summary>
        /// Placeholder keys of the path template, compared with the lowercased text inside braces,
        /// so "{ReviewId}" and "{reviewid}" both match.
        /// </summary>
        private const string PREFIX_REVIEW_ID = "reviewid";
        private const string PREFIX_REVIEW_TITLE = "reviewtitle";
        /// <summary>
        /// Not matched directly; a placeholder containing "date:" is mapped to this key, and the
        /// text after its last colon becomes the format.
        /// </summary>
        private const string PREFIX_DATE = "date";
        private const string PREFIX_WORKGROUP_ID = "workgroupid";
        private const string PREFIX_WORKGROUP_NAME = "workgroupname";
        private const string PREFIX_OWNER_ID = "ownerid";
        private const string PREFIX_OWNER_NAME = "ownername";
        private const string PREFIX_OWNER_EMAIL = "owneremail";
        /// <summary>
        /// The "T" is copied literally; the result carries no time zone and no fractional seconds.
        /// </summary>
        private const string FORMAT_UNIVERSAL_DATETIME = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>
        /// Optional file under AppDir/Config; only when it exists does PerformArchiving load
        /// Metrics.
        /// </summary>
        private const string CONTROL_SET_REPOSITORY = "ControlSetRepository.xml";
        /// <summary>
        /// Optional file under AppDir/Config; its presence decides whether the archive-set route
        /// exists at all.
        /// </summary>
        private const string ARCHIVE_SET_NAME = "ArchiveConfig.xml";

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ArchiveManager class.
        /// </summary>
        public ArchiveManager(BSManager bsMgr) {
            // Reads the path template and optional archive-set definitions once; later
            // configuration changes are not seen by this instance.
            log.Info("Archive::Instantiate ArchiveManager.");
            _bsMgr = bsMgr;
            // May come back empty; nothing is validated here, and emptiness only matters in
            // IsArchiveConfigAvailable.
            _archivePathTemplate = _bsMgr.GetConfig("Tara.Review.Archive");
            log.Debug("Archive::_archivePathTemplate:" + _archivePathTemplate);

            // Built with forward slashes from the application directory, for example
            // "<AppDir>/Config/ArchiveConfig.xml".
            var archiveSetConfigFile = _bsMgr.AppDir + "/Config/" + ARCHIVE_SET_NAME;
            log.Debug("Archive::archiveSetConfigFile:" + archiveSetConfigFile);

            // Without the file the filter is never created, and only the template route can enable
            // archiving.
            if (File.Exists(archiveSetConfigFile)) {
                var archiveSetDefs = System.Xml.Linq.XDocument.Load(archiveSetConfigFile);
                _archiveSetFilter = new ArchiveSetFilter();
                // The filter receives the parsed XML and the manager; its IsArchiveSetAvailable
                // later decides whether sets apply.
                _archiveSetFilter.Init(archiveSetDefs, bsMgr);
            }
        }

        /// <summary>
        /// Default constructor parameterless
        /// </summary>
        public ArchiveManager() {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Maps a control caption to its stored value; null when nothing was loaded. Only
        /// LoadMetricsXML assigns it, resetting it to null first. When ControlSetRepository.xml is
        /// missing, PerformArchiving does not call it, so any value from an earlier call on this
        /// instance stays. MatchingArchiveSets and RenderMetrics both read it.
        /// </summary>
        public Dictionary<string, string> Metrics { get; private set; }
        #endregion
        #region Method [public]
        /// <summary>
        /// Determines whether this review has Archive configuration in ini file.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="reviewId"></param>
        /// <returns>
        ///   <c>true</c> if this review has Archive configuration in ini file; otherwise, <c>false</c>.
        /// </returns>
        public bool IsArchiveConfigAvailable(RdbTransaction trans, int reviewId) {
            // Per-review configuration switch "AllowArchiving"; the transaction argument, which
            // may be null, is passed straight through.
            var permittedByConfiguration = _bsMgr.ConfigManager.IsPermittedByConfiguration(trans, null, ObjectType.REVIEW, reviewId, "AllowArchiving");
            log.Debug("Archive::allowArchiving:" + permittedByConfiguration);

            // Both parts are needed. A review allowed by configuration but without a template
            // yields false here, though archive sets can still enable the feature in
            // IsArchiveFeatureEnabled.
            var archiveConfigAvailable = permittedByConfiguration && !String.IsNullOrEmpty(_archivePathTemplate);
            log.Debug("Archive::archiveConfigAvailable:" + archiveConfigAvailable);

            // The result alone decides whether GenerateArchivePath contributes a target in
            // PerformArchiving.
            return archiveConfigAvailable;
        }

        /// <summary>
        /// Determines whether this review has Archive Set available in XML.
        /// </summary>
        /// <param name="reviewId"></param>
        /// <returns>
        ///   <c>true</c> if this review has Archive Set available in XML; otherwise, <c>false</c>.
        /// </returns>
        public bool IsArchiveFeatureEnabled(RdbTransaction trans, int reviewId) {
            // Either route is enough. If the template route is on, the filter is not consulted.
            // The archive-set route does not check "AllowArchiving", so a loaded filter with
            // available sets enables the feature on its own.
            var archiveFeatureEnabled = IsArchiveConfigAvailable(trans, reviewId) || (_archiveSetFilter != null && _archiveSetFilter.IsArchiveSetAvailable);
            log.Debug("Archive::IsArchiveFeatureEnabled:" + archiveFeatureEnabled);
            return archiveFeatureEnabled;
        }

        /// <summary>
        /// Called by public outside. Determines whether the archive feature is turned on & configured.
        /// </summary>
        /// <param name="reviewId"></param>
        /// <returns></returns>
        public bool IsArchiveFeatureEnabled(int reviewId) {
            // The cast picks the transaction overload instead of recursing into this one.
            return IsArchiveFeatureEnabled((RdbTransaction) null, reviewId);
        }

        /// <summary>
        /// Determines whether this review has been archived yet.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        /// <returns>
        ///   <c>true</c> if this review has been archived; otherwise, <c>false</c>.
        /// </returns>
        public bool PerformArchiving(LoginContext loginContext, int reviewId) {
            // Returns true only when archiving completed in this call. It returns false when the
            // feature is off, no target path results, or the review is already marked. Exceptions
            // propagate after the temp folder is removed.
            log.Info("Archive::Perform Archiving, reviewId:" + reviewId);
            //Determines whether this review has Archive configuration (NOT NULL and allowArchiving in TaraConfig.ini)
            if (!IsArchiveFeatureEnabled(reviewId)) {
                log.Info("Archive::End, IsArchiveFeatureEnabled: false");
                return false;
            }

            // Metrics must be loaded before archive sets are matched, because MatchingArchiveSets
            // receives them.
            var controlSetRepoFile = _bsMgr.AppDir + "/Config/" + CONTROL_SET_REPOSITORY;
            if (File.Exists(controlSetRepoFile)) {
                LoadMetricsXML(loginContext, reviewId, controlSetRepoFile);
            }

            // Get review-relevant objects
            var review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId);
            // Owner and workgroup feed both the path placeholders and the metadata XML.
            var owner = _bsMgr.UserManager.GetSubject((RdbTransaction)null, review.OwnerId, true);
            var workgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, review.WorkgroupId);
            // The logs assume owner and workgroup were found; a missing one would throw here,
            // before any file work.
            log.Debug("Archive::Get Subject, SubjectId:" + owner.ObjectId);
            log.Debug("Archive::Get Workgroup, WorkgroupId:" + workgroup.ObjectId);

            // Get Document List
            var originalDocumentList = new List<Document>();
            // The ReviewDocument list is kept for metadata, where ReferenceOnly matters;
            // generation below only uses the Document of each entry.
            var reviewDocumentList = _bsMgr.ReviewManager.ListReviewDocuments((RdbTransaction)null, reviewId, true, true);
            foreach (var reviewDocument in reviewDocumentList) {
                log.Debug(string.Format("Archive::Get ReviewDocument, ReviewDocumentId:{0}, DocumentId:{1}, Name:{2}", reviewDocument.ObjectId, reviewDocument.Document.ObjectId,
                    reviewDocument.Document.FileName));
                // Insertion order follows the review listing and is kept by every later
                // per-document loop.
                originalDocumentList.Add(reviewDocument.Document);
            }

            // Get archive path strings after matching archive sets
            var archiveDirectoryPaths = new List<string>();
            // Evaluated again, so the template target is added only when both "AllowArchiving" and
            // a template exist.
            if (IsArchiveConfigAvailable(null, reviewId)) {
                // The result may be relative or lack ".zip"; GenerateArchiveZipFile completes it
                // later.
                var archiveConfigPath = GenerateArchivePath(review, workgroup, owner);
                log.Debug("Archive::archiveConfigPath:" + archiveConfigPath);
                archiveDirectoryPaths.Add(archiveConfigPath);
            }
            if (_archiveSetFilter != null && _archiveSetFilter.IsArchiveSetAvailable) {
                // Each returned entry is treated as a folder for a zip named after the review.
                var matchingArchiveSets = _archiveSetFilter.MatchingArchiveSets(review, originalDocumentList, Metrics);
                if (matchingArchiveSets != null && matchingArchiveSets.Count > 0) {
                    foreach (var matchingArchiveSet in matchingArchiveSets) {
                        // Example: set "Finance", review 42 titled "Q3 Plan" gives "Finance/42 -
                        // Q3 Plan.zip", assuming sanitizing leaves the title as is. The slash is
                        // turned into a backslash when zipping.
                        string matchPath = string.Format("{0}/{1} - {2}.zip", matchingArchiveSet, review.ObjectId, FileUtils.SanitizeFileName(review.Title));
                        log.Debug("Archive::matchPath:" + matchPath);
                        archiveDirectoryPaths.Add(matchPath);
                    }
                }
            }

            // Happens when the template route is off and no archive set matched this review.
            if (archiveDirectoryPaths.Count == 0) {
                log.Info("Archive::End, no archivePaths");
                return false;
            }

            // If feature is enabled, check whether this review is ALREADY archived.
            var reviewSettings = _bsMgr.GetSettings(loginContext, "Review", reviewId, "SuccessfulReviewArchive", false);
            // The flag is written only by SetSuccessfulArchiveSetting after every zip was saved. A
            // failed run leaves it unset, so a later call tries again. A null settings object
            // counts as not archived.
            if (reviewSettings != null && reviewSettings.IntParam1 == 1) {
                log.Info("Archive::End, previously archived");
                return false;
            }

            // Everything generated goes under this folder, and the finally block deletes it
            // whatever the outcome.
            var tempDir = _bsMgr.GetTempFilename("allrecon", "dir");
            log.Debug("Archive::tempDir:" + tempDir);

            //Archive the review
            try {
                // create temp archive path : CAB\data\temp\allrecon1281255450.dir\archive
                var tempArchiveDir = string.Format("{0}/archive", tempDir);
                log.Debug("Archive::tempArchiveDir:" + tempArchiveDir);
                // Only this subfolder is zipped. Intermediate docx and PDF files written directly
                // into tempDir stay out of the archive.
                Directory.CreateDirectory(tempArchiveDir);

                // "**Reviewtitle**.pdf",
                var pdfFileName = string.Format("{0}.pdf", FileUtils.SanitizeFileName(review.Title));
                log.Debug("Archive::pdfFileName:" + pdfFileName);

                // "final recon pdf" e.g. ".\CAB\data\temp\allrecon1281255450.dir\archive\**Reviewtitle**.pdf"
                var tempFinalReconPDFFile = string.Format("{0}/{1}", tempArchiveDir, pdfFileName);
                log.Debug("Archive::tempFinalReconPDFFile:" + tempFinalReconPDFFile);

                // Review-wide comment filter, with no DocumentId, for the combined report:
                // comments and proposed changes, with track changes shown.
                var listCommentParamsDTO = new ListCommentParamsDTO() {
                    ReviewId = reviewId,
                    ShowTrackChange = true,
                    CommentTypes = new string[] { Comments.COMMENT_TYPE_COMMENT, Comments.COMMENT_TYPE_PROPOSED_CHANGE },
                };

                // With no documents, the zip holds only metainfo.xml.
                if (originalDocumentList.Count > 0) {
                    // Only an exception whose message is exactly "ExceedDocumentStyleLength"
                    // triggers the fallback. Any other exception leaves PerformArchiving, the temp
                    // folder is deleted and nothing is zipped or marked.
                    try {
                        // "all recon word" e.g. ".\CAB\data\temp\allrecon1281255450.dir\AllReconcileReport.docx"
                        GenerateDocuments(loginContext, review, listCommentParamsDTO, originalDocumentList, tempDir, tempArchiveDir);
                        // Must follow GenerateDocuments, since it reads AllReconcileReport.docx
                        // from tempDir and writes the single review PDF into the archive folder.
                        ConvertReportToPDF(tempDir, ALL_RECON_DOCX, tempFinalReconPDFFile, listCommentParamsDTO, tempArchiveDir);
                    } catch (Exception e) when (e.Message == "ExceedDocumentStyleLength") {
                        // Fallback: one PDF per document, made from the per-document docx files
                        // expected in tempDir instead of the combined report.
                        ConvertIndividualReportToPDF(originalDocumentList, tempArchiveDir, tempDir, review.ObjectId);
                    }

                    // Both run whichever PDF route was taken, and only when the review has
                    // documents.
                    GenerateEditZoneHistory(loginContext, review, originalDocumentList, tempDir, tempArchiveDir);
                    GenerateCommentAttachment(loginContext, review, originalDocumentList, tempDir, tempArchiveDir);
                }

                // Runs even for a review without documents; RenderDocuments then returns null and
                // no Documents element is written.
                GenerateMetaInformation(loginContext, review, workgroup, reviewDocumentList, tempArchiveDir);
                // Zipping comes before recording success, so a failure on any target leaves the
                // review unmarked.
                GenerateArchiveZipFile(tempArchiveDir, archiveDirectoryPaths);
                // Records the target strings as first computed, before GenerateArchiveZipFile adds
                // the AppDir prefix, ".zip" or a " (n)" suffix to its local copy.
                SetSuccessfulArchiveSetting(loginContext, reviewId, archiveDirectoryPaths);
            } finally {
                //clean temp & return
                ArchiveCleanUp(tempDir);
                log.Info("Archive::End, reviewId::" + reviewId);
            }
            // Reached only when every step, including each zip save, finished without throwing.
            return true;
        }
        #endregion

        #region Method [private]
        /// <summary>
        /// Generates all docx of the review (e.g. *.worddata, AllReconcileReport.docx)
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="review">The review.</param>
        /// <param name="listCommentParamsDTO">The list comment parameters.</param>
        /// <param name="documentList">The document list.</param>
        /// <param name="tempDir">The temporary directory.</param>
        /// <param name="tempArchiveDir">The temporary archive directory.</param>
        private void GenerateDocuments(LoginContext loginContext, Review review, ListCommentParamsDTO listCommentParamsDTO, List<Document> documentList, string tempDir,
            string tempArchiveDir) {
            // Fetches each document, writing its plain copy to the archive doc folder, then asks
            // the render manager for the combined report in tempDir.
            log.Debug("Archive::GenerateDocuments()");
            foreach (var doc in documentList) {
                log.Debug(
                    $"Archive::Generate each single report, id:{doc.ObjectId}, FormatName:{doc.FormatName}");

                // The seven MSWord* format names get supportRichText true; every other format gets
                // false.
                if (doc.FormatName == FileFormatDTO.Names.MSWord || doc.FormatName == FileFormatDTO.Names.MSWordDocx ||
                    doc.FormatName == FileFormatDTO.Names.MSWordRtf || doc.FormatName == FileFormatDTO.Names.MSWordDocm ||
                    doc.FormatName == FileFormatDTO.Names.MSWordDot || doc.FormatName == FileFormatDTO.Names.MSWordDotm ||
                    doc.FormatName == FileFormatDTO.Names.MSWordDotx)
                    GetEachSingleDocument(loginContext, review, true, doc, listCommentParamsDTO, tempDir, tempArchiveDir);
                else
                    GetEachSingleDocument(loginContext, review, false, doc, listCommentParamsDTO, tempDir, tempArchiveDir);
            }

            // Replaced on each call, with its length and order taken from documentList.
            _documentDto = new BSInterface.DTOs.DocumentDTO[documentList.Count];

            for (int i = 0; i < documentList.Count; i++) {
                // The cast lies outside the try below, so a DTO of another type would escape to
                // PerformArchiving as an InvalidCastException.
                _documentDto[i] = (BSInterface.DTOs.DocumentDTO)documentList[i].GetDto();
            }
            try {
                log.Debug("Archive::BuildAllReconcileReport");
                // Builds the combined report in tempDir from the DTO array.
                _bsMgr.RenderManager.BuildAllReconcileReport(tempDir, _documentDto);
            } catch (Exception e) when (e.Message == "ExceedDocumentStyleLength") {
                // Rethrown unchanged so PerformArchiving can switch to per-document PDFs.
                throw;
            } catch (Exception e) {
                // Any other failure is logged and swallowed, so archiving continues.
                log.Error(e);
            }
        }

        /// <summary>
        /// Get the reconciliation word report of selected document
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="review"></param>
        /// <param name="supportRichText">- This indicates if the recon report to be created is supporting hyperlinks/rich text.</param>
        /// <returns></returns>
        private void GetEachSingleDocument(LoginContext loginContext, Review review, bool supportRichText, Document document, ListCommentParamsDTO listCommentParamDto, string tempDir, string tempArchiveDir) {
            // Receives the recon report from the first call below.
            var memoryStream = new MemoryStream(); //setup memoryStream here
            // First request is the recon report. Paragraph ids and comments are on, the caller's
            // comment filter applies, and tempDir is passed as the directory for the combined
            // report.
            var markUpParams = new DocMarkUpParamsDTO() {
                IsTabletModeAllowed = false,
                DocumentId = document.ObjectId,
                ReviewId = review.ObjectId,
                OrigFormat = true,
                ShowMarkup = false,
                ShowEdit = false,
                ShowBookmark = false,
                ShowEditDownload = false,
                EditId = 0,
                IncludeParagraphIds = true, //always get para id, extract it from recon doc for archive
                ReconReport = true, //always get doc with comments, extract original doc & comment attachment from recon doc for archive
                SavedEditZone = false,
                EditVersion = 0,
                IsInOfflineMode = _bsMgr.IsInOfflineMode(),
                ModificationCount = document.ModificationCount,
                Vid = string.Empty,
                HighlightParagraph = false,
                InlineEditing = ServerInfo.INLINEEDITING_TOOLBAROFF,
                ShowPageBorders = true,
                TemporaryDirectoryForAllReconcileReport = tempDir,
                ListCommentParamsDTO = listCommentParamDto,
            };
            log.Debug($"Archive::GetReconReportAsWord, reviewId:{review.ObjectId}, documentId:{document.ObjectId}");
            // supportRichText comes from the Word-format check in GenerateDocuments.
            _bsMgr.GetReconReportAsWord(loginContext, null, review.ObjectId, supportRichText, markUpParams, memoryStream);

            // archive only needs the doc
            markUpParams.IncludeParagraphIds = false;
            markUpParams.ReconReport = false;
            markUpParams.ListCommentParamsDTO = null;
            // A fresh stream, so only the plain document's bytes reach the file written below.
            memoryStream = new MemoryStream();
            log.Debug($"Archive::GetDocumentContents()");
            _bsMgr.GetDocumentContents(loginContext, markUpParams, memoryStream);

            var tempArchiveDocDir = tempArchiveDir + "/" + FOLDER_NAME_ORI_DOC;
            log.Debug("Archive::tempArchiveDocDir:" + tempArchiveDocDir);
            // CreateDirectory does nothing when the folder already exists, so calling it per
            // document is harmless.
            Directory.CreateDirectory(tempArchiveDocDir);
            // Example: document 42 named "Spec.docx" becomes "doc/42 - Spec.docx". The id prefix
            // keeps same-named files apart, and GetFileName drops any directory part of the stored
            // name.
            var path = $"{tempArchiveDocDir}/{document.ObjectId} - {Path.GetFileName(document.FileName)}";
            log.Debug("Archive::FileStream path:" + path);
            // FileMode.Create overwrites a file already at that path.
            var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            // WriteTo copies the whole buffer whatever the stream's Position is.
            memoryStream.WriteTo(fileStream);
            fileStream.Close();
        }

        /// <summary>
        /// Converts the individual report to PDF.
        /// </summary>
        /// <param name="documentList">The document list.</param>
        /// <param name="tempArchiveDir">The temporary archive directory.</param>
        /// <param name="tempDir">The temporary directory.</param>
        /// <param name="reviewID">The review identifier.</param>
        private void ConvertIndividualReportToPDF(List<Document> documentList, string tempArchiveDir, string tempDir, int reviewID) {
            // Fallback route used after "ExceedDocumentStyleLength"; each document gets its own
            // PDF.
            foreach (var doc in documentList) {
                // Example: document 42 "Spec.docx" needs "42_Spec.docx" in tempDir; if it is
                // missing, the conversion step fails.
                var name = $"{doc.ObjectId}_{Path.GetFileNameWithoutExtension(doc.FileName)}{EXTENTION_DOCX}";
                // Example: document 42 "Spec.docx" yields "42-Spec-report.pdf" in the archive
                // folder.
                var pdfWithPath = $"{tempArchiveDir}/{doc.ObjectId}-{Path.GetFileNameWithoutExtension(doc.FileName)}-report.pdf";
                // Of these values ConvertReportToPDF reads only DocumentId, which names its
                // conversion log.
                var listCommentParamsDTO = new ListCommentParamsDTO() {
                    DocumentId = doc.ObjectId,
                    ModificationCount = doc.ModificationCount,
                    ReviewId = reviewID,
                    ShowTrackChange = true,
                    CommentTypes = new string[] { Comments.COMMENT_TYPE_COMMENT, Comments.COMMENT_TYPE_PROPOSED_CHANGE },
                };

                // Each document's PDF is written from its own intermediate docx in tempDir.
                ConvertReportToPDF(tempDir, name, pdfWithPath, listCommentParamsDTO, tempArchiveDir);
            }
        }

        /// <summary>
        /// PDF convertion process
        /// </summary>
        /// <param name="workingDir">reconcile docx is here</param>
        /// <param name="reconFilename">"allreconcile.docx"</param>
        /// <param name="finalReconPDFwithPath">"c:\Temp\*.PDF"</param>
        /// <returns>Translated File Name</returns>
        private void ConvertReportToPDF(string workingDir, string reconFilename, string finalReconPDFwithPath, ListCommentParamsDTO listCommentParamsDto, string tempArchivePath) {
            // Converts one docx in workingDir to PDF, then writes a flattened, compressed copy to
            // the final path.
            log.Debug($"Archive::ConvertReportToPDF workingDir:{workingDir}, reconFilename:{reconFilename}, finalReconPDFwithPath:{finalReconPDFwithPath}, tempArchivePath:{tempArchivePath}");

            // "Final recon docx" e.g. ".\CAB\data\temp\allrecon1281255450.dir\AllReconcileReport.docx"
            var tempFinalDocxFile = string.Format("{0}/{1}", workingDir, reconFilename);
            log.Debug("Archive::tempFinalDocxFile:" + tempFinalDocxFile);

            // "all recon pdf file", but .net section still convert it to "AllReconcileReport.docx.pdf"
            // ".\CAB\data\temp\allrecon1281255450.dir\AllReconcileReport.docx.pdf"
            var tempAllReconPDFFile = string.Format("{0}/{1}.pdf", workingDir, reconFilename);
            log.Debug("Archive::tempAllReconPDFFile:" + tempAllReconPDFFile);

            // Prepare PDF conversion options
            XmlDocument doc = new XmlDocument();
            XmlElement conversionOptions = doc.CreateElement("conversionOptions");
            // ToLower with the invariant culture turns "True" into "true".
            conversionOptions.SetAttribute("saveAsPdf", true.ToString().ToLower(CultureInfo.InvariantCulture));
            
            log.Debug("Archive::PerformFileConversion to PDF:" + reconFilename);

            // The log file is named after DocumentId, which is per document in the fallback and
            // edit-history routes and left at its default for the combined report.
            var taraFileLogger = new FileLogger(workingDir, listCommentParamsDto.DocumentId.ToString(), _bsMgr.AppDir + "/data/log");
            // Runs the "MSWord.PDF" conversion on this one file in workingDir; it must leave
            // "<reconFilename>.pdf" beside it, which the next line opens.
            _bsMgr.FileConversionManager.PerformFileConversion(taraFileLogger, "MSWord.PDF", workingDir, new[] { new FileParameter(null, reconFilename) }, conversionOptions);

            // Opens the intermediate PDF produced by the conversion as the stamper's source.
            var originalPdfUri = new iTextSharp.text.pdf.PdfReader(tempAllReconPDFFile);
            var finalReconPDFFile = finalReconPDFwithPath;
            // FileMode.Create creates the final PDF or overwrites an existing one.
            var fileStream = new FileStream(finalReconPDFFile, FileMode.Create);
            var pdfStamper = new iTextSharp.text.pdf.PdfStamper(originalPdfUri, fileStream, '7');
            log.Debug($"Archive::compress and reduce the pdf file size:{finalReconPDFFile}");
            // Flattening turns form fields into fixed page content in the archived copy.
            pdfStamper.FormFlattening = true;
            // Full compression shrinks the copy that goes into the zip.
            pdfStamper.SetFullCompression();
            // Closing the stamper is what writes the output.
            pdfStamper.Close();
        }

        /// <summary>
        /// Generates edit zone history docx, pdf and original doc.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="review">The review.</param>
        /// <param name="documentList">The document list.</param>
        /// <param name="tempDir">The temporary directory.</param>
        /// <param name="tempArchiveDir">The temporary archive directory.</param>
        private void GenerateEditZoneHistory(LoginContext loginContext, Review review, List<Document> documentList, string tempDir, string tempArchiveDir) {
            // For each document with edit history, writes a recon PDF and a plain copy for each
            // history entry processed.
            log.Debug($"Archive::GenerateEditZoneHistory reviewId:{review.ObjectId}, tempDir:{tempDir}, tempArchiveDir:{tempArchiveDir}");
            // Both folders are created on first use, so a review without edit history adds no
            // history folders.
            var tempEditDir = string.Empty;
            var archiveEditDir = string.Empty;

            foreach (var document in documentList) {
                log.Debug($"Archive::GenerateEditZoneHistory for each document id:{document.ObjectId}");
                // Reused across history entries of one document; only DocumentId, read by
                // ConvertReportToPDF for the log name, affects the output.
                var listCommentParamsDTO = new ListCommentParamsDTO() {
                    DocumentId = document.ObjectId,
                    ModificationCount = document.ModificationCount,
                    ReviewId = review.ObjectId,
                    IncludeOriginalTextForComments = true,
                    IncludeSubjectDto = true,
                    ShowTrackChange = true,
                };

                // Edit history of this document in this review.
                var editHistoryList = _bsMgr.EditManager.ListEditHistory((RdbTransaction)null, review.ObjectId, document.ObjectId);
                // The review owner is shown as author of the synthetic original entry below.
                var ownderDTO = _bsMgr.GetSubject(loginContext, review.OwnerId, false);

                log.Debug("Archive::editHistory.Count:" + editHistoryList.Count);
                // When history exists, an entry for the unedited original is added: modification
                // count 0 and version 0, dated at the review start.
                if (editHistoryList.Count > 0) {
                    var originalEditHistoryDTO = new EditHistoryDTO() {
                        ModificationCount = 0,
                        DocumentID = document.ObjectId,
                        ReviewID = review.ObjectId,
                        Status = string.Empty,
                        Title = string.Empty,
                        SubjectDTO = ownderDTO,
                        LastUpdatedBySubjectDTO = new SubjectDTO() { FullName = "", ObjectId = 0 },
                        UpdateDate = review.StartDate,
                        Version = 0,
                    };
                    // Appended at the end, so the list then holds at least two entries.
                    editHistoryList.Add(originalEditHistoryDTO);
                }

                foreach (var history in editHistoryList) {
                    // The entry at position 0 is skipped. The appended original sits at the end,
                    // so it is always processed once history exists.
                    if (editHistoryList.IndexOf(history) != 0) {
                        var memoryStream = new MemoryStream();

                        // create temp file during process
                        if (tempEditDir == string.Empty) {
                            tempEditDir = $"{tempDir}/{FOLDER_NAME_EDIT_HISTORY}";
                            log.Debug("Archive::tempEditDir:" + tempEditDir);
                            Directory.CreateDirectory(tempEditDir);
                        }
                        // create archive path
                        if (archiveEditDir == string.Empty) {
                            archiveEditDir = $"{tempArchiveDir}/{FOLDER_NAME_EDIT_HISTORY}";
                            log.Debug("Archive::archiveEditDir:" + archiveEditDir);
                            Directory.CreateDirectory(archiveEditDir);
                        }

                        // Keeps the per-entry count on the shared parameters for this iteration.
                        listCommentParamsDTO.ModificationCount = history.ModificationCount;
                        // Comment filter for the recon report: comments and proposed changes of
                        // the review, with track changes.
                        var list = new ListCommentParamsDTO() {
                            ReviewId = review.ObjectId,
                            ShowTrackChange = true,
                            CommentTypes = new string[] { Comments.COMMENT_TYPE_COMMENT, Comments.COMMENT_TYPE_PROPOSED_CHANGE },
                        };
                        // Recon report pinned to this history entry through EditId, EditVersion
                        // and ModificationCount, using the edit-history temp folder.
                        var markUpParams = new DocMarkUpParamsDTO() {
                            IsTabletModeAllowed = false,
                            DocumentId = document.ObjectId,
                            ReviewId = review.ObjectId,
                            OrigFormat = true,
                            ShowMarkup = false,
                            ShowEdit = false,
                            ShowBookmark = false,
                            ShowEditDownload = false,
                            EditId = history.EditId,
                            IncludeParagraphIds = true, //always get para id, extract it from recon doc for archive
                            ReconReport = true, //always get doc with comments, extract original doc & comment attachment from recon doc for archive
                            SavedEditZone = false,
                            EditVersion = history.Version,
                            IsInOfflineMode = _bsMgr.IsInOfflineMode(),
                            ModificationCount = history.ModificationCount,
                            Vid = string.Empty,
                            HighlightParagraph = false,
                            InlineEditing = ServerInfo.INLINEEDITING_TOOLBAROFF,
                            ShowPageBorders = true,
                            TemporaryDirectoryForAllReconcileReport = tempEditDir,
                            ListCommentParamsDTO = list,
                        };

                        log.Debug("Archive::GetReconReportAsWord ModificationCount:" + history.ModificationCount);
                        // Rich text is requested for every format here, unlike GenerateDocuments.
                        _bsMgr.GetReconReportAsWord(loginContext, null, review.ObjectId, true, markUpParams, memoryStream);

                        // e.g. **documentid**_**FileName**.docx
                        var tempFileName = tempEditDir + "/" + document.ObjectId + "_" + Path.GetFileNameWithoutExtension(document.FileName) + EXTENTION_DOCX;
                        log.Debug("Archive::EditZoneHistory tempFileName:" + tempFileName);

                        string postfix;
                        string oriFilePostfix;
                        // Example: count 3 gives "42 - Spec - recon ver3.docx", "42 - Spec - recon
                        // ver3.pdf" and plain "Spec - ver3.docx". Count 0 uses "recon original"
                        // and "original".
                        if (history.ModificationCount == 0) {
                            postfix = " - recon original";
                            oriFilePostfix = " - original";
                        } else {
                            postfix = " - recon ver" + history.ModificationCount;
                            oriFilePostfix = " - ver" + history.ModificationCount;
                        }
                        var reconFileName = string.Format("{0} - {1}{2}{3}", document.ObjectId, FileUtils.SanitizeFileName(Path.GetFileNameWithoutExtension(document.FileName)), postfix, EXTENTION_DOCX);
                        log.Debug("Archive::EditZoneHistory reconFileName:" + reconFileName);

                        // Original Document Name in history folder
                        var fileExtension = Path.GetExtension(document.FileName);
                        // The plain copy keeps the document's own extension, for example ".doc" or
                        // ".docx".
                        var oriFileName = Path.GetFileNameWithoutExtension(document.FileName) + oriFilePostfix + fileExtension;
                        log.Debug("Archive::EditZoneHistory oriFileName:" + oriFileName);

                        var tempFinalDocxFile = string.Format("{0}/{1}", tempEditDir, reconFileName);
                        var tempFinalPDFwithPath = string.Format("{0}/{1} - {2}{3}{4}", archiveEditDir, document.ObjectId, Path.GetFileNameWithoutExtension(document.FileName), postfix, EXTENTION_PDF);

                        // Renaming frees the shared temp name for the next entry of the same
                        // document. File.Move throws if the destination already exists.
                        File.Move(tempFileName, tempFinalDocxFile);
                        log.Debug("Archive::EditZoneHistory ConvertReportToPDF()");
                        // The PDF goes into the archive history folder; the renamed docx stays in
                        // the temp folder.
                        ConvertReportToPDF(tempEditDir, reconFileName, tempFinalPDFwithPath, listCommentParamsDTO, tempArchiveDir);

                        // for original doc
                        markUpParams.IncludeParagraphIds = false;
                        markUpParams.ReconReport = false;
                        markUpParams.ShowMarkup = true;
                        memoryStream = new MemoryStream();
                        log.Debug("Archive::EditZoneHistory GetDocumentContents()");
                        _bsMgr.GetDocumentContents(loginContext, markUpParams, memoryStream);
                        // Example: document 42, count 3 gives "42 - Spec - ver3.docx";
                        // FileMode.Create overwrites an existing file.
                        var fileStream = new FileStream($"{archiveEditDir}/{document.ObjectId} - {oriFileName}", FileMode.Create, FileAccess.Write);
                        memoryStream.WriteTo(fileStream);
                        fileStream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Generates comment attachment.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="review">The review.</param>
        /// <param name="documentList">The document list.</param>
        /// <param name="tempDir">The temporary directory.</param>
        /// <param name="tempArchiveDir">The temporary archive directory.</param>
        private void GenerateCommentAttachment(LoginContext loginContext, Review review, List<Document> documentList, string tempDir, string tempArchiveDir) {
            // Copies the file attached to each comment into a folder per document and paragraph.
            log.Debug("Archive:: GenerateCommentAttachment()");
            foreach (var document in documentList) {
                // Lists comments of one document in this review, with no comment-type filter.
                var listCommentParamsDTO = new ListCommentParamsDTO() {
                    ReviewId = review.ObjectId,
                    DocumentId = document.ObjectId,
                    ShowTrackChange = true,
                };
                var comments = _bsMgr.ListComments(loginContext, listCommentParamsDTO);
                foreach (var comment in comments) {
                    // Comments without an attachment are skipped.
                    if (comment.AttachDocumentId > 0) {
                        string archiveCommentDocDir;

                        try {
                            // Example: ParagraphId "00001234AB" gives "00001234", parsed as 1234,
                            // so the folder is "para1234" and leading zeros are lost. Ids shorter
                            // than 8 characters or not numeric throw and take the catch path.
                            var mid = comment.ParagraphId.Substring(0, 8);
                            var res = int.Parse(mid);
                            archiveCommentDocDir = $"{tempArchiveDir}/{FOLDER_NAME_COMMENT_DOC}/{document.ObjectId}/para{res.ToString()}";
                        } catch (Exception) {
                            // The raw ParagraphId becomes the folder name instead.
                            archiveCommentDocDir = $"{tempArchiveDir}/{FOLDER_NAME_COMMENT_DOC}/{document.ObjectId}/{comment.ParagraphId}";
                        }

                        log.Debug("Archive:: archiveCommentDocDir:" + archiveCommentDocDir);
                        // Creates the document and paragraph folders in one call when missing.
                        if (!Directory.Exists(archiveCommentDocDir)) Directory.CreateDirectory(archiveCommentDocDir);

                        // The attachment is a document of its own, loaded by its id.
                        var attachDocument = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, comment.AttachDocumentId);

                        // open archivecommentdoc
                        var list = new DocMarkUpParamsDTO() {
                            IsTabletModeAllowed = false,
                            DocumentId = attachDocument.ObjectId,
                            ReviewId = review.ObjectId,
                            OrigFormat = true,
                            ShowMarkup = false,
                            ShowEdit = false,
                            ShowBookmark = false,
                            ShowEditDownload = false,
                            EditId = 0,
                            IncludeParagraphIds = false,
                            ReconReport = false,
                            SavedEditZone = false,
                            EditVersion = 0,
                            IsInOfflineMode = _bsMgr.IsInOfflineMode(),
                            ModificationCount = 0,
                            Vid = string.Empty,
                            HighlightParagraph = false,
                            InlineEditing = ServerInfo.INLINEEDITING_TOOLBAROFF,
                            ShowPageBorders = true,
                            ListCommentParamsDTO = null,
                        };
                        var stream = new MemoryStream();
                        _bsMgr.GetDocumentContents(loginContext, list, stream);

                        FileStream fileStream;
                        try {
                            // Example: attachment 77 named "Notes.pdf" gives "77 - Notes.pdf" in
                            // the paragraph folder.
                            var path = $"{archiveCommentDocDir}/{attachDocument.ObjectId} - {Path.GetFileName(attachDocument.FileName)}";
                            log.Debug("Archive:: Create Comment attachment file: " + path);
                            fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                        } catch (PathTooLongException) {
                            // path to long issue
                            var path = $"{archiveCommentDocDir}/{attachDocument.ObjectId}{Path.GetExtension(attachDocument.FileName)}";
                            log.Debug("Archive:: PathTooLongException - recreate it with doc id only: " + path);
                            fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                        }

                        // FileMode.Create above means a second comment with the same attachment in
                        // the same paragraph overwrites the first copy.
                        stream.WriteTo(fileStream);
                        fileStream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Generates the archive zip file.
        /// </summary>
        /// <param name="tempArchiveDir">The temporary archive directory.</param>
        /// <param name="archiveDirectoryPaths">Directory to archive to, from ini</param>
        private void GenerateArchiveZipFile(string tempArchiveDir, IList<string> archiveDirectoryPaths) {
            // Writes one zip of the same archive folder to each target.
            log.Debug("Archive:: GenerateArchiveZipFile()");
            foreach (var archivePath in archiveDirectoryPaths) {
                var archiveName = archivePath;
                // A separate ZipFile per target, with entry names encoded as UTF-8.
                using (var zip = new ZipFile(Encoding.UTF8)) {
                    try {
                        // The whole archive folder, including subfolders, is added.
                        zip.AddDirectory(tempArchiveDir);

                        // Forward slashes are converted so the root test and the folder split
                        // below see one separator.
                        archiveName = archiveName.Replace('/', '\\');
                        // Relative paths, and paths rooted only at "\\", are placed under
                        // "<AppDir>\\data\\Archive". For example, "team\\12.zip" becomes
                        // "<AppDir>\\data\\Archive\\team\\12.zip".
                        if (!Path.IsPathRooted(archiveName) || Path.GetPathRoot(archiveName) == "\\") {
                            archiveName = string.Format("{0}\\data\\Archive\\{1}", _bsMgr.AppDir, archiveName);
                        }

                        // Example: "<AppDir>\data\Archive\team\12" gains ".zip"; "12.ZIP" is kept
                        // because the tail is lowercased before comparing.
                        if (archiveName.Substring(archiveName.Length - 4, 4).ToLower(CultureInfo.InvariantCulture) != EXTENTION_ZIP) {
                            archiveName += EXTENTION_ZIP;
                        }

                        // The parent folder is created if needed, for example
                        // "<AppDir>\data\Archive\team".
                        var archiveDir = archiveName;
                        if (archiveName.Contains('\\')) {
                            archiveDir = archiveName.Substring(0, archiveName.LastIndexOf('\\'));
                            if (!Directory.Exists(archiveDir)) {
                                Directory.CreateDirectory(archiveDir);
                            }
                        }

                        // An existing file is never overwritten; a numbered name is chosen
                        // instead.
                        CheckArchiveFileExists(ref archiveName);
                        zip.Save(archiveName);

                        archiveName = null;
                    } catch (Exception e) {
                        // The message carries the target in its last computed form. Remaining
                        // targets are skipped, and PerformArchiving ends without marking the
                        // review.
                        throw new TaraException("_archivePath::" + archiveName, e);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes all intermediate files left in data/temp after archiving process.
        /// </summary>
        private void ArchiveCleanUp(string tempDir) {
            // Called from PerformArchiving's finally block, so it runs after success and after
            // failure.
            Utils.DeleteDirectorySilent(tempDir);
        }

        /// <summary>
        /// Generates the archive path.
        /// </summary>
        /// <param name="review">The review.</param>
        /// <param name="workgroup">The workgroup.</param>
        /// <param name="owner">The owner.</param>
        /// <returns></returns>
        private string GenerateArchivePath(Review review, Workgroup workgroup, Subject owner) {
            log.Debug("Archive:: GenerateArchivePath()");
            // Starts from the template and replaces each recognised placeholder.
            var archivePath = _archivePathTemplate;

            // Matches braces around one or more characters other than "{", "." and "}", capturing
            // the inner text. A "." in a character class is literal, so a token containing a dot
            // is left as is.
            var rx = new Regex("\\{([^\\{.\\}]+)\\}");
            var correspondence = rx.Matches(_archivePathTemplate);
            foreach (Match variable in correspondence) {
                var replacement = variable.Result("$1");
                var replacementLowercase = replacement.ToLower(CultureInfo.InvariantCulture);
                var customizedFormat = string.Empty;
                // Case-sensitive on the original text. "{date:yyyyMMdd}" uses format "yyyyMMdd".
                // "{Date:yyyy}" misses this test, its lowercased text matches no case, and it
                // stays unchanged. The format starts after the last colon, so "{date:HH:mm}" uses
                // only "mm".
                if (replacement.Contains("date:")) {
                    replacementLowercase = PREFIX_DATE;
                    var point = replacement.LastIndexOf(':');
                    customizedFormat = replacement.Substring(point + 1, replacement.Length - point - 1);
                }
                // Unknown names are left untouched. Replace swaps every occurrence, so a repeated
                // placeholder is filled at its first match. Example: "{WorkgroupName}/{ReviewId} -
                // {ReviewTitle}" gives "Legal/42 - Q3 Plan".
                switch (replacementLowercase) {
                    case PREFIX_REVIEW_ID:
                        archivePath = archivePath.Replace(variable.Value, review.ObjectId.ToString());
                        break;
                    case PREFIX_REVIEW_TITLE:
                        archivePath = archivePath.Replace(variable.Value, FileUtils.SanitizeFileName(review.Title));
                        break;
                    case PREFIX_DATE:
                        // Formatted from the local current time with the current culture.
                        archivePath = archivePath.Replace(variable.Value,
                            System.DateTime.Now.ToString(customizedFormat));
                        break;
                    case PREFIX_WORKGROUP_ID:
                        archivePath = archivePath.Replace(variable.Value, workgroup.ObjectId.ToString());
                        break;
                    case PREFIX_WORKGROUP_NAME:
                        archivePath = archivePath.Replace(variable.Value,
                            FileUtils.SanitizeFileName(workgroup.WorkgroupName));
                        break;
                    case PREFIX_OWNER_ID:
                        archivePath = archivePath.Replace(variable.Value, owner.ObjectId.ToString());
                        break;
                    case PREFIX_OWNER_NAME:
                        archivePath = archivePath.Replace(variable.Value,
                            FileUtils.SanitizeFileName(owner.FullName));
                        break;
                    case PREFIX_OWNER_EMAIL:
                        // The owner's mail address is inserted without sanitizing, unlike the
                        // names and title.
                        archivePath = archivePath.Replace(variable.Value, owner.MailAddress);
                        break;
                }
            }

            log.Debug("Archive:: archivePath:" + archivePath);
            return archivePath;
        }

        /// <summary>
        /// Following successful archive, update this review's settings to stop auto-archiving progress.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="reviewId"></param>
        private void SetSuccessfulArchiveSetting(LoginContext loginContext, int reviewId, IEnumerable<string> archivePaths) {
            // Marks the review as archived so PerformArchiving stops at its early check.
            log.Debug($"Archive::SetSuccessfulArchiveSetting (Review ID: {reviewId})");
            // Update review's settings to record archiving successful
            var settings = _bsMgr.GetSettings(loginContext, "Review", reviewId, "SuccessfulReviewArchive", true);
            // IntParam1 == 1 is the value PerformArchiving tests; the settings object is used
            // without a null check.
            settings.IntParam1 = 1;
            settings.DateParam1 = DateTime.Now;
            // Example: two targets give "a/x.zip; Finance/42 - Q3 Plan.zip".
            settings.TextParam1 = string.Join("; ", archivePaths);
            // Saved last, after every zip was written.
            _bsMgr.SaveSettings(loginContext, settings);
        }

        /// <summary>
        /// Generates the meta information.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="review">The review.</param>
        /// <param name="workgroup">The workgroup.</param>
        /// <param name="reviewDocumentList">The review document list.</param>
        /// <param name="tempArchiveDir">The temp archive dir.</param>
        private void GenerateMetaInformation(LoginContext loginContext, Review review, Workgroup workgroup,
            IList<ReviewDocument> reviewDocumentList, string tempArchiveDir) {
            // Builds metainfo.xml from review, workgroup, participants, documents, metrics and
            // comments.
            log.Debug("Archive:: GenerateMetaInformation()");
            // An empty Review when there is no parent; RenderReviewPhases reads it only when
            // ParentReviewId > 0.
            var parentReview = new Review();
            if (review.ParentReviewId > 0)
                parentReview = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, review.ParentReviewId);
            // One switch governs both the review-wide ReviewTime total and each participant's
            // ReviewTime.
            bool isReviewTime = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, review.ObjectId, CONFIG_REVIEW_TIME);
            // Fetched once and shared by the total and the participant list.
            var participants = _bsMgr.ReviewManager.ListAllParticipants(review.ObjectId, true);
            // LINQ to XML skips null content, so optional parts are simply omitted: review time,
            // description, phases, subreviews, metrics and comments. DeleteDate is the time of
            // archiving. The workgroup note becomes the workgroup element's text.
            var xmlFile = new XDocument(
                new XElement("Review",
                    new XAttribute("ReviewId", review.ObjectId.ToString()),
                    new XAttribute("Title", review.Title),
                    new XAttribute("StartDate", CheckDateTime(review.StartDate)),
                    new XAttribute("EndDate", CheckDateTime(review.EndDate)),
                    new XAttribute("CompleteDate", CheckDateTime(review.CompleteDate)),
                    new XAttribute("CloseDate", CheckDateTime(review.CloseDate)),
                    new XAttribute("DeleteDate", CheckDateTime(DateTime.Now)),
                    new XAttribute("Status", CheckReviewStatus(review.Status)),
                    new XAttribute("Independent", review.Independent.ToString()),
                    CheckReviewTime(isReviewTime, participants),
                    string.IsNullOrEmpty(review.Description) ? null : new XElement("Description", review.Description),
                    RenderReviewPhases(review, parentReview),
                    RenderSubReviews(loginContext, review),
                    new XElement("Workgroup",
                        new XAttribute("WorkgroupId", workgroup.ObjectId.ToString()),
                        new XAttribute("Name", workgroup.WorkgroupName),
                        workgroup.DescriptionNote),
                    RenderReviewMetricsValues(loginContext, review.ObjectId),
                    RenderParticipants(participants, isReviewTime),
                    RenderDocuments(reviewDocumentList),
                    RenderMetrics(),
                    RenderAllComments(review.ObjectId)))
                ;
            // Written into the archive folder, so it is zipped with the rest.
            xmlFile.Save(tempArchiveDir + "/" + META_INFO_XML);
        }

        /// <summary>
        /// Subreviews information extract for meta information
        /// </summary>
        /// <param name="review"></param>
        /// <param name="parentReview"></param>
        /// <returns>"ReviewPhases" element</returns>
        private XElement RenderReviewPhases(Review review, Review parentReview) {
            log.Debug("Archive:: RenderReviewPhases()");
            // Only reviews with a parent get phases; the others return null and no element
            // appears.
            if (review.ParentReviewId > 0) {
                // Lists deleted child reviews of the parent; each becomes one Phase under the
                // parent's attributes.
                var iList = _bsMgr.ReviewManager.ListDeletedChildReviews(null, review.ParentReviewId);
                var jList = new Review[iList.Count];
                // Copied into an array so the Select below runs over a typed sequence.
                iList.CopyTo(jList, 0);
                var reviewPhases = new XElement("ReviewPhases",
                    new XAttribute("ReviewId", parentReview.ObjectId.ToString()),
                    new XAttribute("Title", parentReview.Title),
                    new XAttribute("StartDate", CheckDateTime(parentReview.StartDate)),
                    new XAttribute("EndDate", CheckDateTime(parentReview.EndDate)),
                    new XAttribute("CompleteDate", CheckDateTime(parentReview.CompleteDate)),
                    new XAttribute("CloseDate", CheckDateTime(parentReview.CloseDate)),
                    new XAttribute("Status", CheckReviewStatus(parentReview.Status)),
                    string.IsNullOrEmpty(parentReview.Description) ? null : new XElement("Description", parentReview.Description),
                    jList.Select(p => new XElement("Phase",
                        new XAttribute("ReviewId", p.ObjectId.ToString()),
                        new XAttribute("Title", p.Title),
                        new XAttribute("StartDate", CheckDateTime(p.StartDate)),
                        new XAttribute("EndDate", CheckDateTime(p.EndDate)),
                        new XAttribute("CompleteDate", CheckDateTime(p.CompleteDate)),
                        new XAttribute("CloseDate", CheckDateTime(p.CloseDate)),
                        new XAttribute("Status", CheckReviewStatus(p.Status)))));
                return reviewPhases;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Subreview information extract for meta information
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="review"></param>
        /// <returns>"Subreview" element</returns>
        private XElement RenderSubReviews(LoginContext loginContext, Review review) {
            log.Debug("Archive:: RenderSubReviews()");
            // Child reviews of this review, each written with its workgroup id and name.
            var subReviews = _bsMgr.ReviewManager.ListSubReviews(null, review.ObjectId);
            var array = subReviews.Cast<Review>().ToArray();
            // An empty list gives null, so no Subreviews element is written.
            if (array.Any()) {
                return new XElement("Subreviews",
                    array.Select(s => new XElement("Subreview",
                        new XAttribute("ReviewId", s.ObjectId.ToString()),
                        new XAttribute("Title", s.Title),
                        new XAttribute("StartDate", CheckDateTime(s.StartDate)),
                        new XAttribute("EndDate", CheckDateTime(s.EndDate)),
                        new XAttribute("CompleteDate", CheckDateTime(s.CompleteDate)),
                        new XAttribute("CloseDate", CheckDateTime(s.CloseDate)),
                        new XAttribute("Status", CheckReviewStatus(s.Status)),
                        new XAttribute("WorkgroupId", s.WorkgroupId.ToString()),
                        new XAttribute("WorkgroupName", GetWorkgroupName(s.WorkgroupId)))));
            } else {
                return null;
            }
        }

        /// <summary>
        /// Participants information extract for meta information
        /// </summary>
        /// <param name="participants"></param>
        /// <returns>"Participants" element</returns>
        private XElement RenderParticipants(ParticipantDTO[] participants, bool reviewTime) {
            log.Debug("Archive:: RenderParticipants()");
            // No participants means no Participants element.
            if (!participants.Any()) {
                return null;
            } else {
                var pipList = new XElement("Participants");
                foreach (var p in participants) {
                    var eachP = new XElement("Participant");
                    eachP.Add(new XAttribute("SubjectId", p.SubjectDTO.ObjectId.ToString()));
                    eachP.Add(new XAttribute("Fullname", p.SubjectDTO.FullName));
                    eachP.Add(new XAttribute("Email", p.SubjectDTO.MailAddress));
                    var pRole = p.Role;
                    // Example: role "Reviewer" becomes "Reviewer (<indicator>)", with the
                    // indicator taken from DelegationResource.
                    if (p.ManagerDelegator) {
                        pRole += " (" + DelegationResource.ManagerDelegatorIndicator + ")";
                    }
                    eachP.Add(new XAttribute("Role", pRole));
                    eachP.Add(new XAttribute("Status", CheckParticipantStatus(p.Status)));
                    // Present only when the review-time configuration is on.
                    if (reviewTime) {
                        eachP.Add(new XAttribute("ReviewTime", p.ReviewTime.ToString()));
                    }
                    // Present only for participants delegated by someone, indicated by a positive
                    // id.
                    if (p.DelegatedBy > 0) {
                        eachP.Add(new XAttribute("DelegatedBy", p.DelegatedBy.ToString()));
                    }
                    if (p.ManagerDelegator) {
                        eachP.Add(new XAttribute("ManagerDelegator", "true"));
                    }
                    // Empty or null texts add no child element.
                    if (!String.IsNullOrEmpty(p.Description)) {
                        eachP.Add(new XElement("SpecialInstruction", p.Description));
                    }
                    if (!String.IsNullOrEmpty(p.Summary)) {
                        eachP.Add(new XElement("Summary", p.Summary));
                    }
                    pipList.Add(eachP);
                }
                return pipList;
            }
        }

        /// <summary>
        /// Render Document Element for meta information to indicate the ariginal stream of document & version
        /// </summary>
        /// <param name="documentArrayList">The review documents.</param>
        /// <returns>XML Document</returns>
        private XElement RenderDocuments(IList<ReviewDocument> documentArrayList) {
            log.Debug("Archive:: RenderDocuments()");
            // Copied into a list; an empty list gives null and no Documents element.
            var array = documentArrayList.Cast<ReviewDocument>().ToList();
            if (!array.Any()) {
                return null;
            } else {
                var docList = new XElement("Documents");
                foreach (var each in array) {
                    var eachNode = new XElement("Document");
                    eachNode.Add(new XAttribute("DocumentId", each.Document.ObjectId.ToString()));
                    eachNode.Add(new XAttribute("FileName", each.Document.FileName));
                    eachNode.Add(new XAttribute("Title", each.Document.Title));
                    // The reference-only flag takes precedence over the document type code.
                    eachNode.Add(new XAttribute("DocumentType", CheckDocumentType(each.Document.DocumentType, each.ReferenceOnly)));

                    // Optional external source and reference are written only when non-empty.
                    if (!String.IsNullOrEmpty(each.Document.ExtSource)) {
                        eachNode.Add(new XAttribute("ExtSource", each.Document.ExtSource));
                    }
                    if (!String.IsNullOrEmpty(each.Document.ExtRef)) {
                        eachNode.Add(new XAttribute("ExtRef", each.Document.ExtRef));
                    }

                    docList.Add(eachNode);
                }
                return docList;
            }
        }

        /// <summary>
        /// Render Metrics Element for meta information to indicate the Metrics' stuff
        /// </summary>
        /// <returns>XML Metrics</returns>
        private XElement RenderMetrics() {
            log.Debug("Archive:: RenderMetrics()");

            // Null or empty Metrics produce no element; otherwise there is one Metric per caption.
            if (Metrics != null && Metrics.Count > 0) {
                return new XElement("Metrics",
                    Metrics.Select(m => new XElement("Metric",
                        new XAttribute("Name", m.Key),
                        new XAttribute("Value", m.Value))));
            }
            return null;
        }

        /// <summary>
        /// Render Review Metrics Values Element for meta information.
        /// </summary>
        /// <returns>XML Metrics</returns>
        private XElement RenderReviewMetricsValues(LoginContext loginContext, int reviewId) {
            log.Debug("Archive:: RenderReviewMetricsValues()");
            // Values of the review's metric fields, one child element each.
            var reviewMetricsValues = _bsMgr.ListReviewMetricsValues(loginContext, reviewId);
            // No values means no ReviewMetricsValues element.
            if (!reviewMetricsValues.Any()) {
                return null;
            }

            var reviewMetricsValuesNodeList = new XElement("ReviewMetricsValues");
            foreach (var each in reviewMetricsValues) {
                // Children use the same element name as their container.
                var reviewMetricsValuesNode = new XElement("ReviewMetricsValues");
                reviewMetricsValuesNode.Add(new XAttribute("ObjectId", each.ObjectId));
                reviewMetricsValuesNode.Add(new XAttribute("Sequence", each.Sequence));
                reviewMetricsValuesNode.Add(new XAttribute("Name", each.Name));
                // Null description and value become empty strings so the attributes are always
                // present.
                reviewMetricsValuesNode.Add(new XAttribute("Description", each.Description ?? ""));
                reviewMetricsValuesNode.Add(new XAttribute("IsMandatory", each.IsMandatory));
                reviewMetricsValuesNode.Add(new XAttribute("Type", each.Type));
                reviewMetricsValuesNode.Add(new XAttribute("Definition", each.Definition.Serialize()));
                reviewMetricsValuesNode.Add(new XAttribute("MetricsValue", each.MetricsValue ?? ""));

                reviewMetricsValuesNodeList.Add(reviewMetricsValuesNode);
            }
            return reviewMetricsValuesNodeList;
        }

        /// <summary>
        /// Render all comments Element for meta information.
        /// </summary>
        /// <returns>XML Metrics</returns>
        private XElement RenderAllComments(int reviewId) {
            log.Debug("Archive:: RenderAllComments, reviewId:" + reviewId);
            // All comments of the review, with original text, across documents and types.
            var props = new ListCommentParamsDTO() { IncludeOriginalTextForComments = true, ReviewId = reviewId };
            var annotations = _bsMgr.CommentManager.ListComments((RdbTransaction)null, props);

            // No comments gives null and no Comments element.
            if (annotations.Count > 0) {
                var annotationsNode = new XElement("Comments");

                foreach (var annotation in annotations) {
                    var annotationNode = new XElement("Comment");
                    annotationNode.Add(new XAttribute("CommentId", annotation.ObjectId.ToString()));
                    annotationNode.Add(new XAttribute("DocumentId", annotation.DocumentId));
                    annotationNode.Add(new XAttribute("ParagraphId", annotation.ParagraphId));
                    annotationNode.Add(new XAttribute("SubjectId", annotation.SubjectId));
                    if (annotation.ParentCommentId > 0) {
                        annotationNode.Add(new XAttribute("ParentCommentId", annotation.ParentCommentId));
                    }
                    annotationNode.Add(new XAttribute("Status", CheckCommentStatus(annotation.Status)));
                    annotationNode.Add(new XAttribute("CreateDate", CheckDateTime(annotation.CreateDate)));
                    annotationNode.Add(new XAttribute("UpdateDate", CheckDateTime(annotation.UpdateDate)));
                    annotationNode.Add(new XAttribute("CommentType", CheckCommentType(annotation.CommentType)));
                    // Category attributes are written only for top-level comments whose SubjectId
                    // is not -1.
                    if (annotation.ParentCommentId == 0 && annotation.SubjectId != -1) {
                        annotationNode.Add(new XAttribute("CategoryText", annotation.CategoryText == null ? string.Empty : annotation.CategoryText));
                    }
                    if (annotation.ParentCommentId == 0 && annotation.SubjectId != -1) {
                        annotationNode.Add(new XAttribute("ReviewerCategoryText", annotation.ReviewerCategoryText == null ? string.Empty : annotation.ReviewerCategoryText));
                    }
                    if (annotation.CommentText != null) {
                        annotationNode.Add(new XElement("CommentText", annotation.CommentText));
                    }
                    if (annotation.OriginalText != null) {
                        // CDATA keeps markup-like text verbatim; CommentText above is written as
                        // escaped text instead.
                        annotationNode.Add(new XElement("OriginalText", new XCData(annotation.OriginalText)));
                    }
                    if (annotation.ParagraphText != null) {
                        annotationNode.Add(new XElement("ParagraphText", new XCData(annotation.ParagraphText)));
                    }
                    if (annotation.ReconcileSubjectId > 0) {
                        // A Reconcile element appears only when a reconciling subject is set,
                        // holding its text.
                        annotationNode.Add(new XElement("Reconcile", new XAttribute("SubjectId", annotation.ReconcileSubjectId),
                            annotation.ReconcileText));
                    }
                    // The id and file name link the comment to a file copied by
                    // GenerateCommentAttachment.
                    if (annotation.AttachDocumentId > 0) {
                        annotationNode.Add(new XAttribute("AttachDocumentId", annotation.AttachDocumentId));
                        annotationNode.Add(new XAttribute("AttachFileName", annotation.AttachFileName));
                    }
                    annotationsNode.Add(annotationNode);
                }
                return annotationsNode;
            }
            return null;
        }

        /// <summary>
        /// Loads the metrics XML.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="reviewId">The review identifier.</param>
        /// <param name="xmlPath">The XML path.</param>
        private void LoadMetricsXML(LoginContext loginContext, int reviewId, string xmlPath) {
            // Fills Metrics from the control-set group configured for this review.
            log.Debug("Archive:: LoadMetricsXML, xmlPath:" + xmlPath);
            try {
                // Reset first, so any failure or missing data leaves Metrics null.
                Metrics = null;
                // StringParam1 names the control-set group; without it nothing is loaded.
                var controlSetGroupDTO = _bsMgr.ConfigManager.GetConfiguration(null, loginContext, ObjectType.REVIEW, reviewId, CONFIG_CONTROL_SET_GROUP);
                if (controlSetGroupDTO == null || string.IsNullOrEmpty(controlSetGroupDTO.StringParam1)) {
                    return;
                }
                var customProperties = new Dictionary<string, string>();

                XDocument document = XDocument.Load(xmlPath);
                // Searches group elements at any depth under the root.
                var controlSets = document.Root.Descendants("controlSetGroup");
                foreach (XElement controlSetGroup in controlSets) {
                    // A group without a name attribute throws and reaches the catch below.
                    if (controlSetGroup.Attribute("name").Value == controlSetGroupDTO.StringParam1) {
                        var customPropertiesList = controlSetGroup.Descendants("customProperties").Elements("control");
                        foreach (var customPropertiesNode in customPropertiesList) {
                            // The caption is the Metrics key; entryName picks the review setting
                            // and attribute picks the field read from it.
                            var captionName = customPropertiesNode.Attribute("caption").Value.ToString();
                            var entryName = customPropertiesNode.Element("persistence").Attribute("entryName").Value.ToString();
                            var attribute = customPropertiesNode.Element("persistence").Attribute("attribute").Value.ToString();
                            var val = string.Empty;

                            // A missing setting skips the control entirely, with no key added.
                            var settingsDTO = _bsMgr.SettingsManager.GetSettings(null, loginContext, "Review", reviewId, entryName, false);
                            if (settingsDTO != null) {
                                // An attribute name outside these cases adds the caption with an
                                // empty value.
                                switch (attribute) {
                                    case "StringParam1":
                                        val = string.IsNullOrEmpty(settingsDTO.StringParam1) ? string.Empty : settingsDTO.StringParam1;
                                        break;
                                    case "StringParam2":
                                        val = string.IsNullOrEmpty(settingsDTO.StringParam2) ? string.Empty : settingsDTO.StringParam2;
                                        break;
                                    case "IntParam1":
                                        // Converted with the current culture; int and date fields
                                        // give text even when unset.
                                        val = Convert.ToString(settingsDTO.IntParam1);
                                        break;
                                    case "IntParam2":
                                        val = Convert.ToString(settingsDTO.IntParam2);
                                        break;
                                    case "DateParam1":
                                        val = Convert.ToString(settingsDTO.DateParam1);
                                        break;
                                    case "DateParam2":
                                        val = Convert.ToString(settingsDTO.DateParam2);
                                        break;
                                    case "TextParam1":
                                        val = string.IsNullOrEmpty(settingsDTO.TextParam1) ? string.Empty : settingsDTO.TextParam1;
                                        break;
                                    default:
                                        break;
                                }
                                // A duplicate caption throws here; the catch then leaves Metrics
                                // null, because the assignment below is never reached.
                                customProperties.Add(captionName, val);
                            }
                        }
                        // A group with no stored values leaves Metrics null.
                        if (customProperties.Count > 0) {
                            Metrics = customProperties;
                        }
                        // Only the first group with the configured name is used.
                        break;
                    }
                }
            } catch (Exception ex) {
                // Any failure is logged and archiving continues without metrics.
                log.Error("Error loading metrics xml.", ex);
            }
        }

        /// <summary>
        /// Checks the review status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        private string CheckReviewStatus(string status) {
            // Maps a one-letter status code to its label; unknown or null codes give an empty
            // string.
            switch (status) {
                case "S":
                    return "Starting";
                case "O":
                    return "Overdue";
                case "H":
                    return "On Hold";
                case "N":
                    return "Not Started";
                case "P":
                    return "In Progress";
                case "T":
                    return "Completed";
                case "C":
                    return "Closed";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Checks the comment status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        private string CheckCommentStatus(string status) {
            // Same mapping scheme for comment status codes.
            switch (status) {
                case "A":
                    return "Accepted";
                case "O":
                    return "Open";
                case "W":
                    return "Withdrawn";
                case "R":
                    return "Rejected";
                case "I":
                    return "Ignore";
                case "M":
                    return "Merged";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Checks the type of the comment.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private string CheckCommentType(string type) {
            // Same mapping scheme for comment type codes.
            switch (type) {
                case "P":
                    return "Proposed Change";
                case "C":
                    return "Comment";
                case "B":
                    return "Bullet";
                case "R":
                    return "Rating";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Checks the Iso Date Time.
        /// </summary>
        /// <param name="dateTime">The dateTime</param>
        /// <returns></returns>
        private string CheckDateTime(DateTime dateTime) {
            // DateTime.MinValue stands for "no date" and becomes an empty attribute.
            if (dateTime == DateTime.MinValue) {
                return string.Empty;
            } else {
                // Year first with seconds and no fraction, per FORMAT_UNIVERSAL_DATETIME.
                return dateTime.ToString(FORMAT_UNIVERSAL_DATETIME);
            }
        }

        /// <summary>
        /// Checks the type of the document.
        /// </summary>
        /// <param name="docType">Type of the document.</param>
        /// <returns></returns>
        private string CheckDocumentType(string docType, bool refOnly) {
            // Reference-only documents are labelled so whatever their type code; unknown codes
            // give an empty string.
            if (refOnly) {
                return "Reference Document";
            } else {
                switch (docType) {
                    case "RD":
                        return "Review Document";
                    case "FB":
                        return "Feedback Document";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks the status of the participant.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        private string CheckParticipantStatus(string status) {
            // Same mapping scheme for participant status codes.
            switch (status) {
                case "O":
                    return "Review Owner";
                case "C":
                    return "Completed";
                case "P":
                    return "In Progress";
                case "N":
                    return "Not Started";
                case "F":
                    return "Offline";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Checks the archive file exists.
        /// </summary>
        /// <param name="archivePath">The archive path.</param>
        private void CheckArchiveFileExists(ref string archivePath) {
            log.Debug("Archive:: CheckArchiveFileExists:" + archivePath);
            // Matches a "(digits)" group at the very end of the file name.
            var rx = new Regex("\\([\\d]+\\)$");
            // Repeats until the name is free. Example: "12.zip" exists, so try "12 (1).zip"; if
            // that exists too, the match "(1)" becomes "(2)", giving "12 (2).zip".
            while (File.Exists(archivePath)) {
                string file = Path.GetFileNameWithoutExtension(archivePath);
                string extension = System.IO.Path.GetExtension(archivePath);
                string folder = System.IO.Path.GetDirectoryName(archivePath);

                Match match = rx.Match(file);
                if (match.Success) {
                    int num = int.Parse(match.Value.Substring(1, match.Value.Length - 2));
                    string replacement = $"({++num})";
                    file = file.Replace(match.Value, replacement);
                } else {
                    file = $"{file} (1)";
                }
                // Rebuilt with a backslash separator, matching how GenerateArchiveZipFile shapes
                // paths.
                archivePath = $"{folder}\\{file}{extension}";
            }
        }

        /// <summary>
        /// Gets the name of the workgroup.
        /// </summary>
        /// <param name="workgroupId">The workgroup identifier.</param>
        /// <returns></returns>
        private string GetWorkgroupName(int workgroupId) {
            // Looked up once per subreview; a missing workgroup gives an empty name.
            var workgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId);

            if (workgroup != null) {
                return workgroup.WorkgroupName;
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sums ReviewTime over all participants. Example: values 10, 0 and 5 give "15"; an empty
        /// array gives "0".
        /// </summary>
        public XAttribute CheckReviewTime(bool reviewTime, ParticipantDTO[] participants) {
            if (reviewTime) {
                var count = 0;
                foreach (var e in participants) {
                    count = count + e.ReviewTime;
                }
                return new XAttribute("ReviewTime", count.ToString());
            }
            // Null when review time is off, so the attribute is omitted from the Review element.
            return null;
        }
        #endregion
    }
}
