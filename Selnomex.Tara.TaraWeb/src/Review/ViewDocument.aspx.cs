/*
 * Sends one review document, or a bundle of all documents in a review, to the browser as a
 * download, inline content or a status page. PageLoadEvent reads the query string, looks up the
 * session's ReviewController for the vid and loads the requested document. The PreRender handler
 * then branches. A documentid of 0 builds either a zip of the review's zip-eligible documents or a
 * combined reconcile report, both through a temporary directory. Any other id renders that single
 * document through ViewEachSingleDocument. That method reads the shared fields _document,
 * _controller and _reviewId rather than parameters, so the bulk loops reassign _document before
 * each call.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using Ionic.Zip;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.ReviewTypes;
using Selnomex.Tara.TaraWeb.Code.Events;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.TaraWeb.CommonControls;
using Selnomex.Tara.TaraWeb.Code.TagBlock;

namespace Selnomex.Tara.TaraWeb.Review
{
    /// <summary>
    /// ViewDocument_PreRender is attached to PreRender during OnInit, so it runs after
    /// PageLoadEvent has filled the fields below.
    /// </summary>
    public class ViewDocument : TaraPage
    {
        /// <summary>
        /// Allow-list for the fileType query value placed on DocMarkUpParamsDTO; any other value,
        /// e.g. fileType=foo, is sent as "orig". The compare check and the download filename still
        /// use the raw query value.
        /// </summary>
        protected readonly string[] ValidatedFileType = new string[] { "orig", "new", "compare" };

        /// <summary>
        /// View id from the "vid" query value, or an empty string when absent; it keys
        /// ReviewController.Get and the session comment selections.
        /// </summary>
        protected string _vid;
        /// <summary>
        /// Null when the session holds no controller for the vid; several download decisions fall
        /// back to plain file-format settings in that case.
        /// </summary>
        protected ReviewController _controller;
        /// <summary>
        /// Document currently being rendered; the zip and reconcile loops overwrite it for each
        /// document of the review.
        /// </summary>
        protected DocumentDTO _document;
        /// <summary>
        /// 0 means "every document of the review" and selects the zip or combined-report path in
        /// PreRender; it also suppresses the per-document Content-Disposition header.
        /// </summary>
        protected int _documentId;
        /// <summary>
        /// Taken from the reviewid query value, or from the controller's review when that value is
        /// missing or 0.
        /// </summary>
        protected int _reviewId;
        /// <summary>
        /// Refresh period in milliseconds as text; it is set only on the markup path for documents
        /// in the "Default" format.
        /// </summary>
        protected string _refreshInterval;
        /// <summary>
        /// When true, edit-zone lock errors just close the window instead of showing an information
        /// dialog.
        /// </summary>
        protected bool _suppressErrorsForEdit;
        /// <summary>
        /// Value of the "custom" query parameter, passed to the reconcile-report event and to the
        /// report DTO.
        /// </summary>
        protected string CustomTag;

        /// <summary>
        /// Compared with the controller's CommentLocation to choose which instruction literal is
        /// shown.
        /// </summary>
        protected const string CommentLocationPopup = "popup";

        protected HtmlForm Form1;
        protected Label Label1;
        /// <summary>
        /// These literals and links make up the status page for unconverted or unsupported
        /// documents and are toggled only by
        /// SetControlsPropertiesForUnsupportedFormatAndFailPreparationDocuments.
        /// </summary>
        protected Literal lit_PreparationFailed;
        protected Literal lit_Preparing;
        protected Literal lit_UnsupportedFormat1;
        protected Literal lit_Format;
        protected Literal lit_UnsupportedFormat2;
        protected Literal lit_ClickToDownload;
        protected LinkButton lnk_Download;
        protected Literal lit_InstructionsForPopup;
        protected Literal lit_InstructionsForLeftRight;
        protected HyperLink lnk_Close;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisableNewWizardBrand = true;
            _sendNoCacheHeaders = false;

            // int.Parse throws when documentid is missing or not numeric, so every request must
            // carry it. The value 0 requests the bulk modes.
            _documentId = int.Parse(Request["documentid"]);
            _reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
            _vid = Utils.ParseOptionalString(Request["vid"], "");
            CustomTag = Utils.ParseOptionalString(Request["custom"], "");
            _suppressErrorsForEdit = Utils.ParseOptionalBool(Request["suppressErrorsForEdit"], false);

            // A missing reviewid (parsed as 0) is replaced with the review of the session
            // controller, if one exists.
            _controller = ReviewController.Get(Session, _vid);
            if (_controller != null)
            {
                if (_reviewId == 0)
                {
                    _reviewId = _controller.ReviewId;
                }
            }
            // Loaded even when _documentId is 0; the bulk branches in PreRender then replace it
            // with each listed document.
            _document = _bsMgr.Documents.GetDocument(_loginContext, _documentId, _reviewId);
        }

        /// <summary>
        /// Delegates to the review flow, which decides per document whether it goes into the
        /// all-documents zip.
        /// </summary>
        private bool IsDocumentSupportZipDownload(DocumentDTO documentDto, IViewDocument reviewFlowViewDocument)
        {
            return reviewFlowViewDocument.IsDocumentSupportZipDownload(documentDto);
        }

        /// <summary>
        /// PreRender does not fire for redirection pages and errors
        /// </summary>
        protected void ViewDocument_PreRender(object sender, EventArgs e)
        {
            // The review may be null; the flow then defaults to "Standard", and review?.Title +
            // ".zip" becomes just ".zip".
            ReviewDTO review = _bsMgr.Reviews.GetReview(_loginContext, _reviewId);
            var reviewFlow = _appMgr.GetReviewFlow(review?.ReviewFlow ?? "Standard").ViewDocument;

            if (_documentId == 0)
            {
                // Both bulk modes require the caller to hold the DOREVIEW right on the review.
                // reconreport then chooses the combined report over the zip.
                bool reconReport = Utils.ParseOptionalBool(Request["reconreport"], false);
                bool hasDoReviewPermission = _bsMgr.Authorization.HasParticipantRight(_loginContext, _reviewId, _loginContext.SubjectId, 0,
                    "DOREVIEW");
                if (!hasDoReviewPermission)
                {
                    throw new TaraUserException(TaraUserExceptionCode.ACCESS_DENIED, Resources.LoadDocument.ExMsg1,
                        Resources.LoadDocument.ExMsg2 + _loginContext.SubjectId + Resources.LoadDocument.ExMsg3 + _reviewId);
                }
                else if (!reconReport)
                {
                    // Temporary working directory for per-document output; the finally block
                    // removes it whether the zip is written or an exception escapes.
                    string tempDir = _bsMgr.ServerInfo.GetTempFilename("zip", "dir");
                    try
                    {
                        DocumentDTO[] documents = _bsMgr.Documents.ListDocuments(_loginContext, _reviewId, false, false);
                        // Entry names already placed in the zip, used to detect name clashes
                        // between documents.
                        ArrayList fileNameList = new ArrayList();

                        using (ZipFile outputFile = new ZipFile())
                        {
                            foreach (DocumentDTO document in documents)
                            {
                                // ViewEachSingleDocument reads _document rather than a parameter,
                                // so it must be set before each call.
                                _document = document;

                                if (!IsDocumentSupportZipDownload(document, reviewFlow))
                                {
                                    continue;
                                }

                                // Rich text is requested only for formats in the Word-supported
                                // list. Because tempDir is non-empty, the document's content is
                                // expected as a file named "<ObjectId>_<FileName>" in that
                                // directory, and documents with no such file are left out of the
                                // zip.
                                ViewEachSingleDocument(tempDir, FileFormatList.MsWordSupportedFormatNames.Contains(document.FormatName), reviewFlow);

                                string tempFile = string.Concat(tempDir, "/", document.ObjectId, "_", document.FileName);
                                if (!File.Exists(tempFile))
                                {
                                    continue;
                                }
                                else
                                {
                                    byte[] contents = File.ReadAllBytes(tempFile);
                                    string originalDocument = document.FileName;

                                    // Clash handling: if two documents are both named spec.docx
                                    // and the second has ObjectId 15, its mapped name is already
                                    // listed, so it becomes spec_15.docx before mapping. Only the
                                    // unmodified name is checked for a clash.
                                    if (fileNameList.Contains(_appMgr.FileNameManager.GetDownloadDocumentFileName(document.FileName, "orig", true)))
                                    {
                                        originalDocument = Path.GetFileNameWithoutExtension(originalDocument) + "_" +
                                                           document.ObjectId + Path.GetExtension(originalDocument);
                                    }
                                    originalDocument = _appMgr.FileNameManager.GetDownloadDocumentFileName(originalDocument, "orig", true);
                                    outputFile.AddEntry(originalDocument, contents);
                                    fileNameList.Add(originalDocument);
                                }
                            }

                            // Earlier content and headers are discarded so the response carries
                            // only the zip, named after the review title.
                            Response.ClearContent();
                            Response.ClearHeaders();
                            Response.ContentType = "application/zip";
                            string contentDispositionFilename = WebUtils.MakeContentDispositionFilename(Request, review?.Title + ".zip");
                            Response.AppendHeader("content-disposition", "attachment; " + contentDispositionFilename);
                            // The archive is written straight to the response stream inside the
                            // using block, before the temporary directory is deleted.
                            outputFile.Save(Response.OutputStream);
                        }
                    }
                    finally
                    {
                        Utils.DeleteDirectorySilent(tempDir);
                    }
                }
                else
                {
                    //Generate combine report for review
                    string tempDir = _bsMgr.ServerInfo.GetTempFilename("allrecon", "dir");
                    // Created here because the per-document reports and the combined
                    // AllReconcileReport.docx are both built inside it.
                    Directory.CreateDirectory(tempDir);
                    // Path from which the combined report is read once BuildAllReconcileReport has
                    // run.
                    string tmpFinalDocxFile = tempDir + "/AllReconcileReport.docx";
                    string fileName = _appMgr.FileNameManager.GetDownloadDocumentFileName(review?.Title, "report");
                    string contentDispositionFilename = WebUtils.MakeContentDispositionFilename(Request, fileName + ".docx");


                    try
                    {
                        try
                        {
                            // With a null review the type id falls back to 0.
                            var reviewTypeName = _bsMgr.ReviewTypes.GetReviewTypeName(_loginContext, review?.ReviewTypeId ?? 0);
                            var documents = _bsMgr.Documents.ListDocuments(_loginContext, _reviewId, true, false);
                            // Handlers of this event may change dev.Documents. The per-document
                            // loop follows dev.Documents, while the combined build is given the
                            // originally listed documents.
                            GenerateReconReportEventArgs dev = new GenerateReconReportEventArgs
                            {
                                ReviewTypeName = reviewTypeName,
                                CustomTag = CustomTag,
                                Documents = documents.ToArray()
                            };
                            _appMgr.RaiseEvent(dev);

                            //generate the single report for each document
                            foreach (DocumentDTO document in dev.Documents)
                            {
                                // Each document is reloaded in the review's context. Because
                                // tempDir is non-empty, ViewEachSingleDocument returns after
                                // writing the report instead of ending the response.
                                _document = _bsMgr.Documents.GetDocument(_loginContext, document.ObjectId, _reviewId);
                                ViewEachSingleDocument(tempDir, FileFormatList.MsWordSupportedFormatNames.Contains(_document.FormatName), reviewFlow);
                            }
                            //generate combine report for all documents
                            _bsMgr.Documents.BuildAllReconcileReport(_loginContext, tempDir, documents);

                            Response.ClearContent();
                            Response.ClearHeaders();
                            Response.ContentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                            Response.AppendHeader("content-disposition", "attachment; " + contentDispositionFilename);
                            // Streams the file, then uses SuppressContent and CompleteRequest to
                            // skip page rendering without Response.End's thread abort, so the
                            // finally block still deletes the directory.
                            Response.WriteFile(tmpFinalDocxFile);
                            Response.Flush();
                            Response.SuppressContent = true;
                            System.Web.HttpContext.Current.ApplicationInstance.CompleteRequest();
                        }
                        catch (Exception ex) when (ex.Message == "ExceedDocumentStyleLength")
                        {
                            RenderReconReportInZip(tempDir, fileName, tmpFinalDocxFile);
                        }
                    }
                    finally
                    {
                        Utils.DeleteDirectorySilent(tempDir);
                    }
                }
            }
            else
            {
                // A single-document request takes its rich-text flag from the query, and the empty
                // tempDir tells ViewEachSingleDocument to write directly to the response.
                bool supportRichText = Utils.ParseOptionalBool(Request["supportRichText"], false);
                ViewEachSingleDocument(string.Empty, supportRichText, reviewFlow);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Wires the PreRender handler before the base page initializes.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.PreRender += new EventHandler(ViewDocument_PreRender);
        }

        /// <summary>
        /// Builds a standalone HTML page that loads jQuery and the modal-dialog scripts and sets
        /// the localized dialog captions. The caller's JavaScript statements are appended inside
        /// the same script block, so the argument must be script code, not markup.
        /// </summary>
        private string renderPageWithModalDialog(string modalDialogContents)
        {
            return "<html><head></head><body>" +
                   "<link rel=\"stylesheet\" href=\"../ReviewMVC/Content/css/jquery-ui.css\" media=\"screen\" type=\"text/css\">" +
                   "<link rel=\"stylesheet\" href=\"../Styles/ModalDialog.css\" media=\"screen\" type=\"text/css\">" +
                   "<script src=\"../ReviewMVC/Scripts/Libraries/jquery.js\"></script>" +
                   "<script src=\"../Javascript/common.js\"></script>" +
                   "<script src=\"../Javascript/ModalDialog.js\"></script>" +
                   "<link rel=\"stylesheet\" href=\"../Styles/font-awesome-4.2.0/css/font-awesome.min.css\"/>" +
                   "<script language='javascript'>" +
                   "SelleTra.Resources.ModalDialog_Information = '" + Resources.ReviewMVCJavascript.ModalDialog_Information + "';" +
                   "SelleTra.Resources.ModalDialog_Confirmation = '" + Resources.ReviewMVCJavascript.ModalDialog_Confirmation + "';" +
                   "SelleTra.Resources.ModalDialog_OK = '" + Resources.ReviewMVCJavascript.ModalDialog_OK + "';" +
                   "SelleTra.Resources.ModalDialog_Cancel = '" + Resources.ReviewMVCJavascript.ModalDialog_Cancel + "';" +
                   modalDialogContents +
                   "</script></body></html>";
        }

        /// <summary>
        /// Fallback used when the combined report cannot be built. It deletes any partial combined
        /// file so only per-document reports remain, then zips every file in the directory at the
        /// archive root with UTF-8 entry names.
        /// </summary>
        private void RenderReconReportInZip(string tempDir, string fileName, string tmpFinalDocxFile)
        {
            if (File.Exists(tmpFinalDocxFile))
                File.Delete(tmpFinalDocxFile);
            var reportList = Directory.GetFiles(tempDir).ToList<string>();

            Response.Clear();
            // With buffering off, the zip is sent to the client while it is being written instead
            // of being held in memory first.
            Response.BufferOutput = false;

            Response.ContentType = "application/zip";
            string contentDispositionFilename = WebUtils.MakeContentDispositionFilename(Request, fileName + ".zip");
            Response.AppendHeader("content-disposition", "attachment; " + contentDispositionFilename);

            using (var zip = new ZipFile(Encoding.UTF8))
            {
                zip.AddFiles(reportList, "");
                zip.Save(Response.OutputStream);
            }
            Response.Flush();
            Response.SuppressContent = true;
            System.Web.HttpContext.Current.ApplicationInstance.CompleteRequest();
        }

        /// <summary>
        /// Renders the content of a single document
        /// </summary>
        /// <param name="supportRichText">Whether to assume the client can handle HTML content</param>
        private void ViewEachSingleDocument(string tempDir, bool supportRichText, IViewDocument reviewFlowViewDocument)
        {
            // Every option is re-read from the request on each call, so in the bulk loops all
            // documents share the same flags.
            int editId = Utils.ParseOptionalInt(Request["editid"], 0);
            bool origFormat = Utils.ParseOptionalBool(Request["origformat"], false);
            bool doMarkup = Utils.ParseOptionalBool(Request["showmarkup"], false);
            string fileType = Request["fileType"];
            bool commentAttachment = Utils.ParseOptionalBool(Request["commentattachment"], false);
            bool showEdit = false;
            bool showBookmark = false;
            bool showEditDownload = Utils.ParseOptionalBool(Request["editdownload"], false);
            int editVersion = Utils.ParseOptionalInt(Request["editversion"], 0);
            bool savedEditZone = Utils.ParseOptionalBool(Request["savededitzone"], false);
            bool reconReport = Utils.ParseOptionalBool(Request["reconreport"], false);
            bool unsetContentDispositionFilename = Utils.ParseOptionalBool(Request["unsetcontentdispositionfilename"], false);

            // Outside reconcile reports, a request for the original format (or one made with no
            // controller) is refused when the review hides zones of this document. Edit-zone
            // downloads are exempt, since they serve only the edit.
            if (!reconReport)
            {
                if ((origFormat || _controller == null) && !(showEditDownload || savedEditZone))
                {
                    if (_bsMgr.Edits.HasHiddenZones(_loginContext, _reviewId, _document))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.ACCESS_DENIED,
                            Resources.ViewDocument.ExMsg1,
                            Resources.ViewDocument.ExMsg2 + _loginContext.SubjectId +
                            Resources.ViewDocument.ExMsg3 + _reviewId);
                    }
                }
            }

            // In markup mode, a document in the "Default" format is not rendered. The page shows
            // its status literals instead, refreshing every AutoRefresh seconds or 60 by default:
            // AutoRefresh 0 gives "60000".
            if (!origFormat && doMarkup && _document.FormatName == "Default")
            {
                int refreshSeconds = _controller.AutoRefresh > 0 ? _controller.AutoRefresh : 60;
                _refreshInterval = (refreshSeconds * 1000).ToString();
                SetControlsPropertiesForUnsupportedFormatAndFailPreparationDocuments();
                return;
            }

            EditDTO edit = null;
            // Edit-zone downloads need a real editid that resolves to an existing edit; otherwise
            // access is denied.
            if (showEditDownload || savedEditZone)
            {
                if (editId == 0)
                {
                    throw new TaraUserException(TaraUserExceptionCode.ACCESS_DENIED,
                        Resources.ViewDocument.ExMsg1,
                        Resources.ViewDocument.ExMsg2 + _loginContext.SubjectId +
                        Resources.ViewDocument.ExMsg3 + _reviewId);
                }
                edit = _bsMgr.Edits.GetEdit(_loginContext, editId);
                if (edit == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.ACCESS_DENIED,
                        Resources.ViewDocument.ExMsg1,
                        Resources.ViewDocument.ExMsg2 + _loginContext.SubjectId +
                        Resources.ViewDocument.ExMsg3 + _reviewId);
                }

                if (edit.IsEditInWordEnabled)
                {
                    // An edit-in-Word status of "F" or "L" blocks access. Response.End stops the
                    // request, so nothing after it runs.
                    if (edit.EditInWordStatus == "F" || edit.EditInWordStatus == "L")
                    {
                        if (_suppressErrorsForEdit)
                        {
                            Response.Write("<html><head></head><body><script language='javascript'>self.close();</script></body></html>");
                        }
                        else
                        {
                            Response.Write(renderPageWithModalDialog("SelleTra.ModalDialog.ShowInformationDialog(" +
                                                                     Utils.QuoteForJavascript(Resources.ViewDocument.CannotAccessEditZone) + ", function () { self.close(); });"));
                        }
                        Response.End();
                    }

                    // The zone is also blocked when another subject has downloaded it; the dialog
                    // names that subject.
                    if (edit.EditInWordDownloadedBy != null && edit.EditInWordDownloadedBy.SubjectId != _loginContext.SubjectId)
                    {
                        if (_suppressErrorsForEdit)
                        {
                            Response.Write("<html><head></head><body><script language='javascript'>self.close();</script></body></html>");
                        }
                        else
                        {
                            var output = string.Format(Resources.ViewDocument.LockedEditZone, edit.EditInWordDownloadedBy.SubjectName);
                            Response.Write(renderPageWithModalDialog("SelleTra.ModalDialog.ShowInformationDialog(" +
                                                                     Utils.QuoteForJavascript(output) + ", function () { self.close(); });"));
                        }
                        Response.End();
                    }
                }

                // The caller must appear among the edit's contributor-role participants; an empty
                // list is denied too.
                var participantEditRoles = _bsMgr.Edits.ListParticipantEditRole(_loginContext, new ListEditRoleDTO { EditId = edit.ObjectId, IsContributor = true});
                if ((!participantEditRoles.Any()) || participantEditRoles.All(c => c.SubjectId != _loginContext.SubjectId))
                {
                    throw new TaraUserException(TaraUserExceptionCode.ACCESS_DENIED,
                        Resources.ViewDocument.ExMsg1,
                        Resources.ViewDocument.ExMsg2 + _loginContext.SubjectId +
                        Resources.ViewDocument.ExMsg3 + _reviewId);
                }
            }

            if (_controller != null)
            {
                // Editing is offered only to the review owner while the controller has editing
                // enabled and is not reference-only.
                showEdit = _bsMgr.Authorization.IsReviewOwner(_loginContext, _document.ReviewId, _loginContext.SubjectId) && _controller.EditingEnabled && !_controller.ReferenceOnly;
                showBookmark = _controller.BookmarkEnabled && (_controller.NavigateMode == ReviewController.NavMode.BOOKMARKS || !ReviewController.Get(Session, _vid).HighlightParagraph);
            }

            // The user type's runtime permission overrides the controller, turning bookmarks off
            // even when enabled above.
            if (!_loginContext.UserTypeRuntimePermission.GL_USE_BOOKMARK)
            {
                showBookmark = false;
            }
            bool includeParagraphIds = Utils.ParseOptionalBool(Request["includeparagraphids"], false);
            bool offline = Utils.ParseOptionalBool(Request["offline"], false);
            // An offline download sets the caller's participant status to "F", saving only when it
            // differs.
            if (offline)
            {
                ParticipantDTO participantDto = _bsMgr.Participants.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);

                if (participantDto.Status.Equals("F") == false)
                {
                    participantDto.Status = "F";

                    _bsMgr.Participants.SaveParticipant(_loginContext, participantDto);
                }
            }

            //Conditional based on document properties
            FileFormatDTO fileFormat = _appMgr.FileFormatList.GetFormat(_document.FormatName);
            bool anonymousDownloadSingleDocument = false;

            string commentSelectionName = Request["commentselection"];
            // Reconcile reports always get a selection, defaulting to "ReconcileReport", so
            // commentSelection is non-null on that path.
            if (reconReport && Utils.StringIsEmpty(commentSelectionName))
            {
                commentSelectionName = "ReconcileReport";
            }

            CommentSelector.CommentSelection commentSelection;

            if (Utils.StringIsEmpty(commentSelectionName))
            {
                commentSelection = null;
            }
            else
            {
                if (commentSelectionName == "ReconcileReportAsWord")
                {
                    // This name always gets a freshly built selection seeded from the stored
                    // default rather than the session copy.
                    commentSelection = CommentSelector.MakeDefaultCommentSelection(Session, "ReconcileReportAsWord", string.Empty, true, CommentSelector.GetDefaultCommentSelection(_bsMgr, _loginContext));
                }
                else
                {
                    // Edit downloads look the selection up with an empty vid instead of the
                    // current view's.
                    commentSelection = CommentSelector.GetSelection(Session, commentSelectionName, showEditDownload ? "" : _vid);
                }

                if (commentSelection == null)
                {
                    // A missing selection is replaced by a default one; the history-removed tag is
                    // shown except for edit downloads.
                    bool showHistoryRemovedTag = !showEditDownload;
                    commentSelection = CommentSelector.MakeDefaultCommentSelection(Session, commentSelectionName, "", showHistoryRemovedTag, null);
                }

                if (!reconReport && FileFormatList.MsWordSupportedFormatNames.Contains(_document.FormatName) && commentSelection.CustomSelection != null)
                {
                    XmlElement customElement = commentSelection.GetCustomSelection(_document.FormatName);

                    if (customElement != null)
                    {
                        var wordCustomSelection = new WordCustomSelection(commentSelection.GetCustomSelection(_document.FormatName));
                        // The Word custom selection can switch the download to XML only, and it
                        // can turn paragraph ids on but never off.
                        anonymousDownloadSingleDocument = wordCustomSelection.DownloadXMLOnly;

                        if (wordCustomSelection.IncludeParagraphIds)
                        {
                            includeParagraphIds = wordCustomSelection.IncludeParagraphIds;
                        }
                    }
                }

                bool resetSelection = Utils.ParseOptionalBool(Request["resetselection"], false);
                if (resetSelection)
                {
                    commentSelection.ResetToDefault(null);
                }
            }

            // Keeps the selection name for the XML lookup in the reconcile-report branch.
            string commentSelectionNameOptional = commentSelectionName;

            // Original-format downloads use the format's "Other" settings; review downloads use
            // its "Review" settings.
            bool useAttachment = origFormat ?
                    fileFormat.OtherDownloadUseAttachment :
                    fileFormat.ReviewDownloadUseAttachment;

            // AllowPdfAsImageReview inverts the review setting: with ReviewDownloadIsHtml false
            // and the flag on, the result is true, so content goes through TagFilter and no
            // download headers are set.
            bool useStreamOnly = origFormat ?
                    fileFormat.OtherDownloadIsHtml :
                    _controller == null ?
                        fileFormat.ReviewDownloadIsHtml :
                        _controller.AllowPdfAsImageReview ?
                            !fileFormat.ReviewDownloadIsHtml :
                            fileFormat.ReviewDownloadIsHtml;

            bool useDirectDownload = CheckUseDirectDownload(origFormat, doMarkup, commentAttachment, fileFormat, reviewFlowViewDocument);

            ViewerPluginContext pluginContext = GetPluginContext(fileFormat, doMarkup, origFormat);

            // Direct downloads redirect to a URL from the DirectDownloadManager; Response.Redirect
            // ends the request. Reconcile reports never take this path.
            if (useDirectDownload && !reconReport)
            {
                string url = _appMgr.DirectDownloadManager.GetDownloadUrl(Context, _document, pluginContext);
                Response.Redirect(url);
                return;
            }

            // Content type and filename are set only for non-streamed output. The base name comes
            // from the document's file name and the fileType or comment-attachment mode.
            if (!useStreamOnly)
            {
                string filename = _appMgr.FileNameManager.GetDownloadDocumentFileName(
                    _document.FileName,
                    commentAttachment ? "comment_attachment" : fileType, doMarkup);

                if (anonymousDownloadSingleDocument)
                {
                    Response.ContentType = "text/xml";
                    filename += ".xml";
                }
                else
                {
                    // For edit downloads, an edit-in-Word edit is named after its title. The
                    // extension follows the Word format (MSWordDotx gives ".dotx"), and any
                    // unlisted format falls back to ".doc".
                    if (showEditDownload || savedEditZone)
                    {
                        Response.ContentType = _document.ContentType;
                        if (edit?.IsEditInWordEnabled == true) filename = edit.Title;
                        switch (_document.FormatName)
                        {
                            case "MSWordDocx":
                                filename += ".docx";
                                break;
                            case "MSWordRtf":
                                filename += ".rtf";
                                break;
                            case "MSWordDocm":
                                filename += ".docm";
                                break;
                            case "MSWordDot":
                                filename += ".dot";
                                break;
                            case "MSWordDotm":
                                filename += ".dotm";
                                break;
                            case "MSWordDotx":
                                filename += ".dotx";
                                break;
                            default:
                                filename += ".doc";
                                break;
                        }
                    }
                    else
                    {
                        if (reconReport)
                        {
                            // Reconcile reports are named from the document title with "report":
                            // .docx with the document's content type for docx-capable formats,
                            // otherwise application/msword and .doc.
                            if (FileFormatList.MsDocxSupportedFormatNames.Contains(_document.FormatName))
                            {
                                Response.ContentType = _document.ContentType;
                                filename = _appMgr.FileNameManager.GetDownloadDocumentFileName(_document.Title, "report") + ".docx";
                            }
                            else
                            {
                                Response.ContentType = "application/msword";
                                filename = _appMgr.FileNameManager.GetDownloadDocumentFileName(_document.Title, "report") + ".doc";
                            }
                        }
                        else
                        {
                            Response.ContentType = _document.ContentType;
                        }
                    }
                }

                // Only single-document requests get this header. With
                // unsetcontentdispositionfilename the filename part is left empty, e.g. "inline;
                // ".
                if (_documentId != 0)
                {
                    string attachmentTag = useAttachment ? "attachment" : "inline";
                    string contentDispositionFilename = unsetContentDispositionFilename ? "" : WebUtils.MakeContentDispositionFilename(Request, filename);
                    Response.AddHeader("Content-Disposition", attachmentTag + "; " + contentDispositionFilename);
                }
            }

            // Vid is cleared for documents whose FileName is "Diff"; FileType is the allow-listed
            // value.
            DocMarkUpParamsDTO dto = new DocMarkUpParamsDTO
            {
                IsTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext),
                DocumentId = _document.ObjectId,
                ReviewId = _reviewId,
                OrigFormat = origFormat,
                ShowMarkup = doMarkup,
                FileType = ValidatedFileType.Contains(fileType) ? fileType : "orig",
                ShowEdit = showEdit,
                ShowBookmark = showBookmark,
                ShowEditDownload = showEditDownload,
                EditId = editId,
                IncludeParagraphIds = includeParagraphIds,
                ReconReport = reconReport,
                SavedEditZone = savedEditZone,
                EditVersion = editVersion,
                IsInOfflineMode = _bsMgr.ServerInfo.IsInOfflineMode(),
                ModificationCount = _document.ModificationCount,
                Vid = _document.FileName == "Diff" ? "" : _vid
            };

            // Adds controller, view and RTE settings to dto in place; the return value is not
            // needed.
            SetAdditionalDocMarkupParamDto(dto);

            // Original-format requests carry the comment filter and Word custom selection; markup
            // requests are filled from the session controller instead.
            if (origFormat)
            {
                if (commentSelection != null)
                {
                    ListCommentParamsDTO listCommentParamsDTO = new ListCommentParamsDTO();
                    CommentSelector.FillListCommentParams(listCommentParamsDTO, commentSelection, false);

                    dto.CustomSelection = commentSelection.GetCustomSelection(_document.FormatName);
                    dto.ListCommentParamsDTO = listCommentParamsDTO;
                }
            }
            else if (doMarkup)
            {
                dto.ListCommentParamsDTO = new ListCommentParamsDTO();

                if (_controller.ViewModeName == "edit")
                {
                    // In edit view mode, the menu frame is switched to edit navigation before the
                    // document is shown.
                    ClientScript.RegisterClientScriptBlock(GetType(), "clientScript", "<script>getTopmostFrame(\"menu\").frames[\"reviewmenu\"].navigateMode = 'edits';</script>");
                }

                ReviewController.Get(Session, _vid).FillDocMarkupParams(dto);
                dto.Vid = _vid;
                dto.refreshInterval = _controller.AutoRefresh;
            }

            // A viewer plugin gets a MemoryStream so its adapter can filter the whole content
            // afterward. Otherwise HTML-only output is wrapped in TagFilter, and other output goes
            // straight to the response.
            Stream outStream;
            if (pluginContext == null)
            {
                outStream = useStreamOnly ? new TagFilter(Response.OutputStream, this) : Response.OutputStream;
            }
            else
            {
                outStream = new MemoryStream();
            }

            if (fileType == "compare")
            {
                // Comparison reports always download as .docx; the filename is quoted directly
                // into the header.
                string filename = _appMgr.FileNameManager.GetDownloadDocumentFileName(Path.GetFileNameWithoutExtension(_document.Title), "compare") + ".docx";
                Response.ClearContent();
                Response.ClearHeaders();
                Response.ContentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                Response.AppendHeader("content-disposition", "attachment; filename=\"" + filename + "\"");

                try
                {
                    _bsMgr.Documents.GetDocumentContents(_loginContext, dto, outStream);
                }
                catch (Exception ex) when (reviewFlowViewDocument.IgnoreComparisonDocumentError)
                {
                    throw new TaraUserException(TaraUserExceptionCode.COMPARE_DOCUMENT_IS_NOT_READY_YET,
                        "The comparison report is not ready yet, please wait a few minutes and try again.", "", ex);
                }


                // Ends the request with CompleteRequest instead of Response.End, as the bulk
                // writers do.
                Response.Flush();
                Response.SuppressContent = true;

                System.Web.HttpContext.Current.ApplicationInstance.CompleteRequest();
            }
            else
            {
                if (dto.ReconReport)
                {
                    XmlNode selectionXml = CommentSelector.GetSelectionAsXml(Session, commentSelectionNameOptional, string.Empty);
                    dto.TemporaryDirectoryForAllReconcileReport = tempDir;
                    // In the bulk combined report (non-empty tempDir), a document is skipped when
                    // the selection lists DocumentIds that exclude it; a null or empty list
                    // includes every document.
                    if (dto.TemporaryDirectoryForAllReconcileReport != string.Empty &&
                        commentSelection.DocumentIds != null && commentSelection.DocumentIds.Count > 0 &&
                        !commentSelection.DocumentIds.Contains(dto.DocumentId))
                    {
                        return; //Don't include document that doesn't chosen
                    }

                    dto.CustomTag = CustomTag;
                    _bsMgr.Documents.GetReconReportAsWord(_loginContext, selectionXml, _reviewId,
                        supportRichText, dto, outStream);

                    //Combine report will be rendered after all report of all docuements is generated.
                    if (dto.TemporaryDirectoryForAllReconcileReport != string.Empty)
                        return;
                }
                else
                {
                    // A non-empty TemporaryDirectoryForZip tells GetDocumentContents which
                    // directory the bulk zip reads from.
                    dto.TemporaryDirectoryForZip = tempDir;
                    ParticipantDTO participantDTO = _bsMgr.Participants.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);
                    // The protection flag is set only when configured for the review, the format
                    // is docx-capable, no edit is involved, the review id is positive and the
                    // caller is a participant. It is then true unless the caller's role has AUTHOR
                    // permission.
                    if (_bsMgr.Configs.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "ProtectDownloadedDocument") &&
                        FileFormatList.MsDocxSupportedFormatNames.Contains(_document.FormatName) &&
                        editId == 0 && _reviewId > 0 && participantDTO != null)
                    {
                        dto.ProtectDownloadedDocument = !_bsMgr.Authorization.HasRequiredPermission(_loginContext, "Review", participantDTO.Role, "AUTHOR");
                    }
                    _bsMgr.Documents.GetDocumentContents(_loginContext, dto, outStream);

                    // When the review flow reports that it handled the all-documents case, the
                    // method returns without ending the response, leaving the zip loop free to
                    // continue.
                    if (reviewFlowViewDocument.HandleDownloadAllDocuments(_loginContext, dto, _document.FileName))
                    {
                        return;
                    }

                    if (showEditDownload)
                    {
                        // The edit zone is checked out to the caller only after its content has
                        // been written.
                        _bsMgr.Edits.CheckOutEditZone(_loginContext, editId, _loginContext.SubjectId);
                    }
                }


                if (pluginContext != null)
                {
                    // The buffered plugin content is rewound so the format adapter reads it from
                    // the start while writing to the response.
                    outStream.Seek(0, SeekOrigin.Begin);
                    _appMgr.GetFileFormatAdapter(_document.FormatName).FilterContents(pluginContext, Request, outStream, Response.OutputStream);
                }
                else
                {
                    outStream.Close();
                }

                // Response.End aborts the rest of page processing for single-document output.
                Response.End();
            }
        }

        /// <summary>
        /// Returns a plugin context only in markup mode when a plugin is in use (the controller's
        /// setting, else the format's BrowserPlugin) and the document is not a modern PDF;
        /// PluginMode.DOCUMENT for original format, REVIEW otherwise. Null means content is written
        /// without an adapter.
        /// </summary>
        private ViewerPluginContext GetPluginContext(FileFormatDTO fileFormat, bool showMarkup, bool origFormat)
        {
            bool usesViewerPlugin = _controller?.UsesViewerPlugin ?? fileFormat.BrowserPlugin;
            if (showMarkup && usesViewerPlugin && !_bsMgr.Reviews.IsModernPdfDocument(LoginContext, _document))
            {
                ViewerPluginContext ctx = ViewerPluginContext.Init(this.Context, _documentId, _reviewId, _vid);
                ctx.Mode = origFormat ? ViewerPluginContext.PluginMode.DOCUMENT : ViewerPluginContext.PluginMode.REVIEW;
                return ctx;
            }

            return null;
        }

        /// <summary>
        /// The review flow's UseDirectDownload acts as a master switch; when it is off, the format
        /// settings are never consulted.
        /// </summary>
        private bool CheckUseDirectDownload(bool origFormat, bool showMarkup, bool commentAttachment, FileFormatDTO fileFormat, IViewDocument reviewFlowViewDocument)
        {
            bool useDirectDownload = reviewFlowViewDocument.UseDirectDownload;

            if (!useDirectDownload)
            {
                return false;
            }

            if (origFormat)
            {
                // With a controller and no markup, AllowPdfAsImageReview inverts
                // OtherDownloadUseDirect.
                if (_controller != null && showMarkup == false)
                    useDirectDownload = _controller.AllowPdfAsImageReview ? !fileFormat.OtherDownloadUseDirect : fileFormat.OtherDownloadUseDirect;
                else
                {
                    // PDF comment attachments and modern PDFs invert the setting: with
                    // OtherDownloadUseDirect false they are downloaded directly.
                    if ((fileFormat.FormatName == "PDF" & commentAttachment) || _bsMgr.Reviews.IsModernPdfDocument(_loginContext, _document))
                    {
                        useDirectDownload = !fileFormat.OtherDownloadUseDirect;
                    }
                    else
                    {
                        useDirectDownload = fileFormat.OtherDownloadUseDirect;
                    }
                }
            }
            else
            {
                // Review downloads use ReviewDownloadUseDirect, inverted when the controller
                // allows PDF-as-image review.
                useDirectDownload = _controller == null ?
                                        fileFormat.ReviewDownloadUseDirect :
                                        _controller.AllowPdfAsImageReview ?
                                            !fileFormat.ReviewDownloadUseDirect :
                                            fileFormat.ReviewDownloadUseDirect;
            }


            return useDirectDownload;
        }


        private void SetControlsPropertiesForUnsupportedFormatAndFailPreparationDocuments()
        {
            // ConvertStatus "F" shows the failure text and download link, any other value except
            // "C" shows the preparing text, and "C" means converted but unsupported, showing the
            // file's extension.
            if (_document.ConvertStatus != "C")
            {
                bool isFailedPreparation = _document.ConvertStatus == "F";
                lit_PreparationFailed.Visible = isFailedPreparation;
                lit_ClickToDownload.Visible = isFailedPreparation;
                lnk_Download.Visible = isFailedPreparation;
                lnk_Download.Text = HttpUtility.HtmlEncode(_document.FileName);

                lit_Preparing.Visible = !isFailedPreparation;
                lit_UnsupportedFormat1.Visible = false;
                lit_UnsupportedFormat2.Visible = false;
                lit_Format.Visible = false;
            }
            else
            {
                lit_PreparationFailed.Visible = false;
                lit_ClickToDownload.Visible = true;
                lnk_Download.Visible = true;
                lnk_Download.Text = HttpUtility.HtmlEncode(_document.FileName);

                lit_Preparing.Visible = false;
                lit_UnsupportedFormat1.Visible = true;
                lit_UnsupportedFormat2.Visible = true;
                lit_Format.Visible = true;
                lit_Format.Text = _appMgr.FileFormatList.GetFileExtension("Default", _document.FileName);
            }

            //Set communication message based on comment location
            if (_controller.CommentLocation.Equals(CommentLocationPopup))
            {
                lit_InstructionsForPopup.Visible = true;
                lit_InstructionsForLeftRight.Visible = false;
            }
            else
            {
                lit_InstructionsForPopup.Visible = false;
                lit_InstructionsForLeftRight.Visible = true;
            }

            lnk_Close.Visible = false;
            // The download link opens LoadAttachment.aspx in a new window with the escaped vid,
            // document and review ids; in tablet mode the link is hidden.
            lnk_Download.Attributes.Add("onclick", "window.open('LoadAttachment.aspx?vid=" + Uri.EscapeDataString(_vid ?? string.Empty) + "&documentid=" + _documentId + "&reviewid=" + _reviewId + "','NewWindow');");
            if (_appMgr.IsTabletModeAllowed(_loginContext))
            {
                lit_ClickToDownload.Visible = false;
                lnk_Download.Visible = false;
            }
        }

        /// <summary>
        ///  MV document query may set additional parameter based on different context
        /// </summary>
        /// <param name="paramDto">the dto with existing parameter set</param>
        private DocMarkUpParamsDTO SetAdditionalDocMarkupParamDto(DocMarkUpParamsDTO paramDto)
        {
            if (_controller != null)
            {
                _controller.ForceRefreshReviewZoneEnabled();

                paramDto.ReviewStatus = _controller.ReviewDTO.Status;
                paramDto.DefaultReviewZoneRole = _controller.DefaultReviewZoneRole;
                paramDto.ReferenceOnly = _controller.ReferenceOnly;
                paramDto.HasAuthorRight = _controller.HasAuthorRight;
                paramDto.HasContributorRight = _controller.HasContributorRight;
                paramDto.HasCommentRight = _controller.HasCommentRight;
                paramDto.HasProposeChangeRight = _controller.HasProposeChangeRight;
                paramDto.IsReviewZoneEnabled = _controller.IsReviewZoneEnabled;
            }
            else
            {
                // Without a controller, an absent modificationcount (or an explicit -1) falls back
                // to 0 when isGetOriginal is "Y", otherwise to the document's count; any other
                // value is used as given.
                if (Utils.ParseOptionalInt(Request["modificationcount"], -1) == -1)
                {
                    paramDto.ModificationCount = Utils.ParseOptionalString(Request["isGetOriginal"], "") == "Y" ? 0 : _document.ModificationCount;
                }
                else
                {
                    paramDto.ModificationCount = Utils.ParseOptionalInt(Request["modificationcount"], -1);
                }
            }

            // With a vid, the display preferences come from the session controller, and inline
            // editing is forced off when the controller denies proposing changes. Without a vid,
            // fixed defaults apply.
            if (!Utils.StringIsEmpty(_vid))
            {
                paramDto.HighlightParagraph = ReviewController.Get(this.Session, _vid).HighlightParagraph;
                paramDto.InlineEditing = ReviewController.Get(this.Session, _vid).InlineEditing;
                if (_controller != null && !_controller.HasProposeChangeRight)
                {
                    paramDto.InlineEditing = "ToolbarOff";
                }
                paramDto.ShowPageBorders = ReviewController.Get(Session, _vid).ShowPageBorders;
            }
            else
            {
                paramDto.HighlightParagraph = false;
                paramDto.InlineEditing = "ToolbarOff";
                paramDto.ShowPageBorders = true;
            }

            //RTE
            String sectionId = Request["sectionid"];
            // The section and document part are passed on only when present, so empty values never
            // overwrite the DTO.
            if (!Utils.StringIsEmpty(sectionId))
            {
                paramDto.SectionId = sectionId;
            }

            String documentPart = Request["documentpart"];
            if (!Utils.StringIsEmpty(documentPart))
            {
                paramDto.DocumentPart = documentPart;
            }

            return paramDto;
        }
    }
}
