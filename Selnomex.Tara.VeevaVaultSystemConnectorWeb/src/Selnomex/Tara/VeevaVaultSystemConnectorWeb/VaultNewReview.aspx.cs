/*
 * Drives a page that creates, edits, starts, holds or cancels a review of Vault documents or
 * binders, as a chain of postbacks the page triggers itself. A first request reads document,
 * binder or review ids from the query string, saves its fields to ViewState and registers a
 * startup script that posts back with a step name in __EVENTTARGET. PageLoadEvent dispatches on
 * that name to GetMetadata, then to CreateReviewStep or CreateReviewStepForOneWorkflow, or to
 * EditReview; the start, hold and cancel buttons queue their steps the same way through
 * ActionClickEvent. Each postback rebuilds its fields from ViewState, so a value a later step
 * needs must be written there first. Creation pairs back-end calls with Vault workflow actions
 * and, on a TaraUserException, deletes the review and runs the undo action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.TaraWeb;
using System.Globalization;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using log4net;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{
    public partial class VaultNewReview : VaultWebMethods
    {
        /// <summary>
        /// Hides the base class logger with one bound to this class, because the static
        /// initializer's declaring type is VaultNewReview, so entries from this page carry its own
        /// logger name.
        /// </summary>
        new private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The two values _selectedTab takes; RefreshTab shows the advanced panels only for
        /// TAB_ADVANCED_OPTION and only while _validationPassed is true, otherwise it falls back to
        /// the summary layout.
        /// </summary>
        public const string TAB_SUMMARY_OPTION = "SUMMARY";
        public const string TAB_ADVANCED_OPTION = "ADVANCED";

        protected string _reviewCreatedMode;
        /// <summary>
        /// Starts true on the first request and is cleared when a file format check, template
        /// validation or creation fails; it gates the complex header actions and the advanced tab,
        /// and travels between postbacks in ViewState.
        /// </summary>
        protected bool _validationPassed;
        /// <summary>
        /// Set true once a review exists and its options can be edited, and false whenever the page
        /// closes itself or shows an error dialog; the value travels in ViewState.
        /// </summary>
        protected bool _confirmClose;

        /// <summary>
        /// These three are not kept in ViewState; every postback rebuilds them from the login
        /// context's external session and external source before running a step.
        /// </summary>
        protected VaultContext _vaultCtx;
        protected string _extSource;
        protected VeevaVaultServer _vault;

        /// <summary>
        /// Defaults to string.Empty when the request names no binder, and the create steps test it
        /// against string.Empty to choose the binder path, so an empty string, not null, means no
        /// binder here.
        /// </summary>
        protected string _veevaBinderId = null;

        /// <summary>
        /// It holds different ids at different stages: the Vault id from the query or the first
        /// binder member, or, while an existing review loads, briefly the back-end document id
        /// before the Vault id parsed from its ExtRef replaces it.
        /// </summary>
        protected string _veevaDocId = null; // Contains the value of mostly the latest veeva document id

        /// <summary>
        /// Filled only in CreateReviewStep from the template's review document, stored as strings
        /// and parsed back to int for the create and undo workflow actions.
        /// </summary>
        protected string _veevaMajorVersion = null;
        protected string _veevaMinorVersion = null;
        protected string _selectedTab;
        /// <summary>
        /// Ext ref of the main review document; CreateReviewStep derives each other binder member's
        /// ext ref from it by swapping the main Vault id for the member's id.
        /// </summary>
        private string _documentExtRef;

        /// <summary>
        /// Built only inside the two create steps, so it is null on every other postback;
        /// DeleteReview uses that null to tell cancelling an existing review from rolling back a
        /// creation.
        /// </summary>
        protected VaultReviewTemplate _vaultReviewTemplate;
        /// <summary>
        /// Vault-side review fields for the selected document or binder; SelleTraType,
        /// SelleTraTitle and SelleTraDuedate from it drive the review type, title and due date.
        /// </summary>
        protected DocumentReview _vaultReviewMetadata = null;
        protected Document _vaultReviewDocument = null;
        /// <summary>
        /// Parsed from the reviewid query value with "-1" as the default and compared with
        /// Reviews.NO_REVIEW to pick the new-review path; CreateReview sets it to the saved
        /// review's id and DeleteReview resets it to 0.
        /// </summary>
        protected int _reviewId;
        /// <summary>
        /// It keeps the back-end document id captured before _veevaDocId is replaced by the Vault
        /// id, and goes into the preview link when failed documents are permitted.
        /// </summary>
        protected string _prDocId; //This value is needed for smarttag, for preview

        /// <summary>
        /// Binder members after the first one, whose id became _veevaDocId; null when no binder was
        /// chosen. ViewState stores it under the key _veevaAdditionalDocIds.
        /// </summary>
        protected List<int> _additionalDocumentIds = null;
        /// <summary>
        /// Set by CreateReview or loaded for an existing review; its WorkgroupId feeds the
        /// workgroup lookup that AddReviewParticipants needs.
        /// </summary>
        protected ReviewDTO _reviewDto = null;
        protected DocumentDTO[] _documents;
        protected ParticipantDTO[] _participants;
        protected WorkgroupDTO _wgDto = null;
        protected DocumentDTO _documentDto = null;
        protected bool _displayMessage = false;

        /// <summary>
        /// Display values kept in ViewState so EditReview and the create steps can refill the
        /// labels on a later postback without reading Vault again.
        /// </summary>
        protected string _reviewDocName;
        protected string _reviewTitle;
        /// <summary>
        /// _reviewDueDateFormatted is the end-of-day time in the user's culture for display, while
        /// _reviewDueDate keeps Vault's raw yyyy-MM-dd text, which the template receives.
        /// </summary>
        protected string _reviewDueDateFormatted;
        protected string _reviewDueDate;
        protected string _reviewType;
        protected string _reviewStatus;
        /// <summary>
        /// Result of the ReviewFailedDocument configuration check for the review; when true,
        /// preview is enabled even if no document has finished conversion, and the preview link
        /// names _prDocId.
        /// </summary>
        protected bool _isReviewFailedDocumentPermit;

        protected bool _metaDataChange = true;
        protected string _viewerOnly = "Viewer";
        /// <summary>
        /// Set true on edit or after a creation whose template reported no failure; not persisted,
        /// so it is false on any postback that does not set it.
        /// </summary>
        protected bool _selectorsEnabled = false;
        /// <summary>
        /// True when the workgroup's LocalFileUpload setting is both or local; the create and edit
        /// steps write it straight to ViewState, since PersistToViewState does not include it.
        /// </summary>
        protected bool _localFileEnabled = false;
        /// <summary>
        /// Taken from the isreference query value when a file is posted; each document made from
        /// the upload or zip is flagged reference-only with it.
        /// </summary>
        protected bool _isReference = false;

        /// <summary>
        /// Status text for a queued action, set by DisplayStatusMessage or ActionClickEvent and
        /// read back from ViewState on postback.
        /// </summary>
        protected string _tempMessageText;

        private enum searchIncludeBinders
        {
            include,
            exclude,
            config
        }
        /// <summary>
        /// Event targets for self-posted steps: code registers __doPostBack(step) as a startup
        /// script and PageLoadEvent dispatches on Request["__EVENTTARGET"], so a step only runs if
        /// its name has a case there; any other target falls to the default session check.
        /// </summary>
        private const string STEP_GETMETADATA = "GETMETADATA";
        private const string STEP_CREATEREVIEW = "CREATEREVIEW";
        private const string STEP_CREATEREVIEWONEWORKFLOW = "CREATEREVIEWONEWORKFLOW";
        private const string STEP_EDITREVIEW = "EDITREVIEW";
        private const string STEP_INSELLETRA = "INSELLETRA";
        private const string STEP_DISPLAYMESSAGE = "DISPLAYMESSAGE";
        private const string STEP_REVIEWCANCEL = "REVIEWCANCEL";
        private const string STEP_REVIEWSTART = "REVIEWSTART";
        private const string STEP_REVIEWONHOLD = "REVIEWONHOLD";
        /// <summary>
        /// A JavaScript function used as the dialog's close callback: a top-level window closes
        /// itself, while a framed page navigates to VaultInbox.aspx; CloseWindow runs the same
        /// logic directly as a statement.
        /// </summary>
        private const string CloseWindowScript = "function () { if(top==window) { window.close(); } else { window.location.href='VaultInbox.aspx'; } }";

        /// <summary>
        /// Splits on IsPostBack: a fresh request sets up state and either stores a posted file or
        /// queues the first step, while a postback restores state from ViewState, reconnects to
        /// Vault and runs the step named in __EVENTTARGET.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Copies the instance manager into the static _sBsMgr. Each request overwrites it, so
            // it always holds the manager of the latest request in the process.
            _sBsMgr = _bsMgr;
            _metaDataChange = true;
            if (!IsPostBack)   // Page refreshed
            {
                log.Debug("Starting VaultNewReview.PageLoadEvent");
                // A reviewid that is present but not numeric makes int.Parse throw here, before
                // any state is set.
                _reviewId = int.Parse(Utils.ParseOptionalString(Request["reviewid"], "-1"));
                _veevaDocId = Utils.ParseOptionalString(Request["veevadocid"], string.Empty);
                _veevaBinderId = Utils.ParseOptionalString(Request["veevabinderid"], string.Empty);
                _selectedTab = TAB_SUMMARY_OPTION;

                // This is only a first guess. GetMetadata and the existing-review branch later
                // replace it with the SelleTraType read from Vault metadata.
                _reviewType = string.IsNullOrEmpty(_veevaBinderId) ? "simple" : "advanced";
                // These defaults and the PersistToViewState call below must precede any queued
                // step, because the postback casts _validationPassed, _confirmClose and
                // _displayMessage back from ViewState without null checks.
                _validationPassed = true;
                _confirmClose = false;
                _displayMessage = false;

                // With no template yet, RefreshCreationInfo shows the preparing message and wait
                // icon, which is what the user sees while the queued step runs.
                RefreshHeaderActions();
                RefreshTab();
                RefreshCreationInfo();
                PersistToViewState();

                // Only the first posted file is handled; any further files in the request are
                // ignored.
                HttpFileCollection files = System.Web.HttpContext.Current.Request.Files;
                if (files.Count > 0)
                {
                    HttpPostedFile file = files[0];
                    // The extension is lowered with the invariant culture, so "REPORT.ZIP" and
                    // "report.zip" both reach the zip branch.
                    string fileExtension = System.IO.Path.GetExtension(file.FileName).ToLower(CultureInfo.InvariantCulture);
                    if (WebUtils.FileUploaded(file))
                    {
                        VaultReviewWizard vaultReviewWizard = new VaultReviewWizard(_bsMgr, _loginContext, _extSource);
                        _isReference = bool.Parse(Utils.ParseOptionalString(Request["isreference"], "false"));
                        // The format check runs before the zip test, so a zip is unpacked only if
                        // the back end enables the zip file name itself; UnpackZipFile then checks
                        // every entry again.
                        if (!_bsMgr.IsFileFormatEnabledForUpload(this._loginContext, file.FileName))
                        {
                            log.Info(file.FileName
                                + " is not uploaded because it is not supported in configuration settings.");
                            // The file name is HTML-encoded because the label's text is written
                            // into the page together with a literal <br/>.
                            lbl_UploadError.Text = Selnomex.Tara.VeevaVaultSystemConnectorWeb.Resources.VaultNewReview.ErrorFileFormatMsg 
                                + "<br/>" 
                                + HttpUtility.HtmlEncode(file.FileName);
                            lbl_UploadError.Visible = true;
                        }
                        else if (fileExtension.Equals(".zip"))
                        {
                            UnpackZipFile(file);
                        }
                        else
                        {
                            // A single file becomes one document named by the file and titled by
                            // the name without extension, for example report.pdf titled report,
                            // added to the review from the query.
                            DocumentDTO doc = new DocumentDTO();
                            doc.FileName = System.IO.Path.GetFileName(file.FileName);
                            doc.ContentType = file.ContentType;
                            doc.Title = System.IO.Path.GetFileNameWithoutExtension(file.FileName);
                            vaultReviewWizard.UploadSingleDocument(doc, Request.Files[0].InputStream, _reviewId, _isReference);
                        }
                    }
                }
                else
                {
                    // For a new review nothing is read from Vault now; the GETMETADATA postback
                    // does that work after this response has shown the preparing state.
                    if (_reviewId == Reviews.NO_REVIEW)
                    {
                        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "DoPostBack", "__doPostBack('" + STEP_GETMETADATA + "', '')", true);
                    }
                    else
                    {
                        log.Debug("VaultVaultUtils.PageLoadEvent - Display existing review details");
                        // Ends the request with a redirect when the Vault session is no longer
                        // valid, so the back-end calls below run only with a live session.
                        RedirectOnInvalidVaultSession();
                        _reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);

                        if (_reviewDto == null)
                        {
                            log.Debug("VaultVaultUtils.PageLoadEvent - reviewId " + _reviewId.ToString() + " non longer exists");
                            CloseWindow();
                        }
                        else
                        {
                            // Only reviews that are on hold, new or started can be edited on this
                            // page.
                            bool reviewStatusEditable = _reviewDto.Status.Equals(ReviewDTO.STATUS_ONHOLD) || _reviewDto.Status.Equals(ReviewDTO.STATUS_NEW) || _reviewDto.Status.Equals(ReviewDTO.STATUS_STARTED);
                            // The other two edit conditions: the review must have been created
                            // from the Vault UI and the current login subject must own it.
                            bool isReviewCreatedByVault = VeevaVaultUtils.IsVaultUIReview(_bsMgr, _loginContext, _reviewId);
                            bool isOwner = _loginContext.SubjectId == _reviewDto.OwnerId;

                            _vaultCtx = (VaultContext)_loginContext.ExternalSession;
                            _extSource = _loginContext.SubjectExtSourceDTO.ExtSource;
                            _vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(_extSource);
                            // GetReviewDocumentId returns the back-end document id; it goes
                            // through a string so int.Parse can read it back on the next line.
                            _veevaDocId = VeevaVaultUtils.GetReviewDocumentId(_bsMgr, _loginContext, _reviewId).ToString();

                            DisplayStatusMessage(Resources.VaultNewReview.RetrievingReviewMessage, false);

                            _documentDto = _bsMgr.GetDocument(_loginContext, int.Parse(_veevaDocId));
                            _prDocId = _veevaDocId;
                            // The back-end id is kept in _prDocId for preview, and _veevaDocId
                            // switches to the Vault id taken from the document's ExtRef, so Vault
                            // metadata is read by its own id.
                            _veevaDocId = VeevaVaultUtils.DocIdFromExtRef(_documentDto.ExtRef).ToString();

                            _vaultReviewMetadata = _vaultCtx.RetrieveDocumentReviewMetadata(int.Parse(_veevaDocId), _vault.VaultUISettings);

                            // Without Vault metadata the page cannot tell the review type; it
                            // shows a dialog whose close callback leaves the page instead of
                            // calling CloseWindow.
                            if (_vaultReviewMetadata == null)
                            {
                                log.Debug("VaultVaultUtils.PageLoadEvent - Unable to RetrieveDocumentReviewMetadata for document " + _veevaDocId);
                                _confirmClose = false;
                                ScriptManager.RegisterClientScriptBlock(
                                    (Page)this,
                                    this.GetType(),
                                    "Warning",
                                    "PRModalDialog.ShowInformationDialog(" + Utils.QuoteForJavascript(Resources.VaultInbox.UnableToRetrieveDocumentReviewMetadata) + ", " + CloseWindowScript + ");",
                                    true);
                            }
                            else
                            {
                                _reviewType = _vaultReviewMetadata.SelleTraType;
                                // Only advanced and multiple reviews open for editing; simple
                                // reviews are started straight after creation, so any other type
                                // closes the window below.
                                Boolean isReviewMaster = _reviewType.Equals("advanced") || _reviewType.Equals(VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE);

                                if (reviewStatusEditable
                                    && isOwner
                                    && isReviewCreatedByVault
                                    && isReviewMaster)
                                {
                                    log.Debug("VaultVaultUtils.PageLoadEvent - reviewId " + _reviewId.ToString() + " edit details screen displayed");
                                    DisplayStatusMessage(Resources.VaultNewReview.RetrievingReviewMessage, false);

                                    _reviewDocName = _documentDto.FileName;
                                    _reviewTitle = VeevaVaultUtils.ReviewTitleToDisplay(_reviewDto.Title);
                                    CultureInfo culture = VeevaVaultUtils.GetUserCulture(_vaultCtx);
                                    _reviewDueDateFormatted = _reviewDto.EndDate.ToString(culture);
                                    _reviewDueDate = _vaultReviewMetadata.SelleTraDuedate;
                                    _reviewStatus = _reviewDto.Status;
                                    _isReviewFailedDocumentPermit = _bsMgr.IsPermittedByConfiguration(
                                    this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "ReviewFailedDocument");

                                    // Persists before queuing EDITREVIEW, because EditReview
                                    // restores title, dates, status and document name from
                                    // ViewState instead of the back end.
                                    PersistToViewState();
                                    ScriptManager.RegisterStartupScript(Page, Page.GetType(), "DoPostBack", "__doPostBack('" + STEP_EDITREVIEW + "', '')", true);
                                }
                                else
                                {
                                    log.Debug("VaultVaultUtils.PageLoadEvent - reviewId " + _reviewId.ToString() + " not editable");
                                    CloseWindow();
                                }
                            }
                        }
                    }
                }
            }
            else    // Post back
            {
                log.Debug("PostBack PageLoadEvent");
                // On a postback every field starts empty, so the values each step needs are read
                // back from ViewState; the bool casts rely on the first request having stored
                // them.
                _reviewType = (string)ViewState["_reviewType"];
                _selectedTab = (string)ViewState["_selectedTab"];

                // _reviewId and _isReviewFailedDocumentPermit are written together, so one null
                // check covers both.
                if (ViewState["_reviewId"] != null)
                {
                    _reviewId = (int)ViewState["_reviewId"];
                    _isReviewFailedDocumentPermit = (bool)ViewState["_isReviewFailedDocumentPermit"];

                }
                if (ViewState["_veevaDocId"] != null)
                {
                    _veevaDocId = ViewState["_veevaDocId"].ToString();
                }

                _validationPassed = (bool)ViewState["_validationPassed"];
                _confirmClose = (bool)ViewState["_confirmClose"];
                _displayMessage = (bool)ViewState["_displayMessage"];
                _tempMessageText = (string)ViewState["_tempMessageText"];
                if (ViewState["_localFileEnabled"] != null)
                {
                    _localFileEnabled = (bool)ViewState["_localFileEnabled"];
                }

                // Rebuilt on each postback because these objects are never kept in ViewState.
                _vaultCtx = (VaultContext)_loginContext.ExternalSession;
                _extSource = _loginContext.SubjectExtSourceDTO.ExtSource;
                _vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(_extSource);

                switch (Request["__EVENTTARGET"])
                {
                    case STEP_GETMETADATA: // Step 0
                        // GetMetadata fills these out values, but this caller discards them.
                        FileFormatDTO fileFormat;
                        DateTime _dueDate;
                        CultureInfo culture;
                        GetMetadata(out fileFormat, out _dueDate, out culture);
                        break;
                    case STEP_CREATEREVIEW: //  Step 1
                        CreateReviewStep();
                        break;
                    case STEP_CREATEREVIEWONEWORKFLOW: //  Step 1  for One Workflow binder
                        CreateReviewStepForOneWorkflow();
                        break;
                    case STEP_EDITREVIEW:
                        EditReview();
                        break;
                    case STEP_REVIEWCANCEL:
                        // Multiple-type reviews are removed through the one-workflow delete; other
                        // types go through DeleteReview, which also runs the undo and cancel
                        // workflow actions in Vault.
                        if (_reviewType.Equals(VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE))
                        {
                            DeleteOneWorkflowReview();
                        }
                        else
                        {
                            DeleteReview();
                        }
                        // When a Warning dialog was registered, the page stays open so the user
                        // can read it, and the dialog's own callback closes the window.
                        if (!this.Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(), "Warning"))
                        {
                            CloseWindow();
                        }
                        break;
                    case STEP_REVIEWONHOLD:
                        UpdateReviewStatus(ReviewDTO.STATUS_ONHOLD);
                        CloseWindow();
                        break;
                    case STEP_REVIEWSTART:
                        // The form's email settings are saved before the start call so the start
                        // runs with them in place.
                        SaveEmailOptions();
                        StartReview();
                        if (!this.Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(), "Warning"))
                        {
                            CloseWindow();
                        }
                        break;
                    default:
                        // Postbacks raised by the page's own controls carry a different target or
                        // none, so they land here, check the session, and their click handlers run
                        // later in the page lifecycle.
                        RedirectOnInvalidVaultSession();
                        break;
                }
            }
        }

        /// <summary>
        /// Restores the full set of persisted fields, while PageLoadEvent restores only a subset;
        /// steps that need titles, dates or binder data call this first. Keys must match those in
        /// PersistToViewState, and _localFileEnabled is null-checked because only the create and
        /// edit steps write it.
        /// </summary>
        private void RetrieveViewState()
        {
            if (ViewState["_reviewId"] != null)
            {
                _reviewId = (int)ViewState["_reviewId"];
                _isReviewFailedDocumentPermit = (bool)ViewState["_isReviewFailedDocumentPermit"];
            }
            if (ViewState["_localFileEnabled"] != null)
            {
                _localFileEnabled = (bool)ViewState["_localFileEnabled"];
            }

            _reviewDocName = (string)ViewState["_reviewDocName"];
            _reviewTitle = (string)ViewState["_reviewTitle"];
            _reviewDueDateFormatted = (string)ViewState["_reviewDueDateFormatted"];
            _reviewDueDate = (string)ViewState["_reviewDueDate"];
            _veevaBinderId = (string)ViewState["_veevaBinderId"];
            _reviewStatus = (string)ViewState["_reviewStatus"];
            _prDocId = (string)ViewState["_prDocId"];
            _veevaDocId = (string)ViewState["_veevaDocId"];
            _additionalDocumentIds = (List<int>)ViewState["_veevaAdditionalDocIds"];
            _reviewType = (string)ViewState["_reviewType"];
            _selectedTab = (string)ViewState["_selectedTab"];
            _validationPassed = (bool)ViewState["_validationPassed"];
            _confirmClose = (bool)ViewState["_confirmClose"];
            _displayMessage = (bool)ViewState["_displayMessage"];
            _tempMessageText = (string)ViewState["_tempMessageText"];
        }

        /// <summary>
        /// Writes the fields later steps read back, under the same keys RetrieveViewState uses;
        /// _localFileEnabled is left out and written directly by the steps that compute it.
        /// </summary>
        private void PersistToViewState()
        {
            ViewState["_reviewId"] = _reviewId;
            ViewState["_reviewType"] = _reviewType;
            ViewState["_selectedTab"] = _selectedTab;
            ViewState["_validationPassed"] = _validationPassed;
            ViewState["_confirmClose"] = _confirmClose;
            ViewState["_displayMessage"] = _displayMessage;
            ViewState["_reviewDocName"] = _reviewDocName;
            ViewState["_reviewTitle"] = _reviewTitle;
            ViewState["_reviewDueDateFormatted"] = _reviewDueDateFormatted;
            ViewState["_reviewDueDate"] = _reviewDueDate;
            ViewState["_veevaBinderId"] = _veevaBinderId;
            ViewState["_reviewStatus"] = _reviewStatus;
            ViewState["_veevaDocId"] = _veevaDocId;
            ViewState["_prDocId"] = _prDocId;
            ViewState["_veevaAdditionalDocIds"] = _additionalDocumentIds;
            ViewState["_isReviewFailedDocumentPermit"] = _isReviewFailedDocumentPermit;
        }

        /// <summary>
        /// Sets up the edit screen for an existing advanced or multiple review; it runs on the
        /// EDITREVIEW postback queued by the first request.
        /// </summary>
        private void EditReview()
        {
            _selectorsEnabled = true;
            RetrieveViewState();

            //Refresh data
            _validationPassed = true;
            RefreshHeaderActions();
            RefreshTab();
            HideCreationInfo();

            // True when the review is on hold or started; the on-hold link is then hidden, so of
            // the editable statuses it shows only for NEW.
            Boolean isReviewNew = _reviewStatus.Equals(ReviewDTO.STATUS_ONHOLD) || _reviewStatus.Equals(ReviewDTO.STATUS_STARTED);
            lnk_ReviewOnHold.Visible = !isReviewNew;

            // Loads the stored invitation, reminder and notification settings into the email
            // controls.
            GetReviewEmailDetails();

            lbl_DocNameValue.Text = _reviewDocName;
            lbl_DocNameValue.ToolTip = "Id: " + _veevaDocId;
            // Only advanced and multiple reviews show their status description here.
            if (_reviewType.Equals("advanced")
                || _reviewType.Equals(VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE))
            {
                lbl_StatusValue.Text = _appMgr.StatusCodes.GetStatusCodeDesc(ReviewDTO.OBJECT_TYPE, _reviewStatus);
            }
            lbl_titleValue.Text = _reviewTitle;
            lbl_dueDateValue.Text = _reviewDueDateFormatted;
            lbl_vaultName.Text = _vaultCtx.VaultName;

            // Written to ViewState directly because PersistToViewState is not called again during
            // this step.
            _confirmClose = true;
            ViewState["_confirmClose"] = _confirmClose;

            // StringParam1 of the workgroup's LocalFileUpload setting; "both" or "local" enables
            // local upload, and any other value leaves the flag as it was restored.
            string LocalFileUpload = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.WORKGROUP_OBJECT_TYPE, _loginContext.WorkgroupDTO.ObjectId, "LocalFileUpload").StringParam1;

            if (LocalFileUpload == "both" || LocalFileUpload == "local")
            {
                _localFileEnabled = true;
            }
            ViewState["_localFileEnabled"] = _localFileEnabled;
        }

        /// <summary>
        /// Creation for non-multiple types: checks formats, copies binder data, validates, then
        /// runs the create workflow action, saves the review, attaches documents, adds participants
        /// and either starts a simple review or keeps an advanced one open for editing.
        /// </summary>
        private void CreateReviewStep()
        {
            log.Debug("PageLoadEvent - Creating review");
            RetrieveViewState();
            RefreshHeaderActions();
            RefreshTab();
            // Built from the values persisted by GetMetadata; its ReviewDocument, participants,
            // workgroups and validation state drive the rest of this step.
            _vaultReviewTemplate = 
                new VaultReviewTemplate(
                    _bsMgr,
                    _loginContext,
                    _extSource,
                    _veevaDocId,
                    _reviewType,
                    _reviewTitle,
                    _reviewDueDate,
                    _loginContext.SubjectId);
            RefreshCreationInfo();

            List<string> unsupportedFiles = new List<string>();
            // The main document's Vault format is checked first, with the review title as the name
            // listed if it fails.
            Boolean supportCheck = IsFileFormatSupported(_reviewTitle, _vaultReviewTemplate.ReviewDocument.Format, unsupportedFiles);
            if (_veevaBinderId != string.Empty)
            {
                // Every other binder member is checked; each check runs before the &&, so all
                // unsupported members are collected, not just the first.
                foreach (int DocId in _additionalDocumentIds)
                {
                    Selnomex.Tara.VeevaVaultSystemConnector.Context.Document document = _vaultCtx.RetrieveDocumentMetaData(DocId);
                    Boolean binderSupportCheck = IsFileFormatSupported(document.displayname, document.format, unsupportedFiles);
                    supportCheck = supportCheck && binderSupportCheck;
                }

                if (supportCheck)
                {
                    // Binder data is copied onto the main document only when every format passed,
                    // and the copy's result becomes the validation flag.
                    _validationPassed = _vaultReviewTemplate.CopyBinderDataToDocument(
                        _bsMgr,
                        _loginContext,
                        _extSource,
                        int.Parse(_veevaBinderId),
                        _vaultReviewTemplate.ReviewDocument.Id,
                        _vaultReviewTemplate.ReviewDocument.MajorVersion,
                        _vaultReviewTemplate.ReviewDocument.MinorVersion);
                }
            }


            if (!supportCheck)
            {
                _vaultReviewTemplate.AppendValidationStatus(
                    VaultReviewTemplate.STATUS_FAILURE,
                    Selnomex.Tara.VeevaVaultSystemConnectorWeb.Resources.VaultNewReview.ErrorFileFormatMsg + "<br>" + string.Join("<br>", unsupportedFiles));

                _validationPassed = false;
            }

            // The && short-circuits, so ValidateData runs only when the earlier checks all passed.
            _validationPassed = _validationPassed && _vaultReviewTemplate.ValidateData();

            if (_validationPassed)
            {
                try
                {
                    // Save the numeric version of the Veeva docId so that the page can be subsequently rendered (only if necessary)
                    _veevaMajorVersion = _vaultReviewTemplate.ReviewDocument.MajorVersion.ToString();
                    _veevaMinorVersion = _vaultReviewTemplate.ReviewDocument.MinorVersion.ToString();
                    // The type may change here to the template's NewReviewType, and that decides
                    // below between starting at once and staying open for editing.
                    _reviewType = _vaultReviewTemplate.NewReviewType;

                    // Execute the Create using SelleTra workflow action
                    ExecuteCreatePR(int.Parse(_veevaDocId), int.Parse(_veevaMajorVersion), int.Parse(_veevaMinorVersion));

                    VaultReviewWizard vaultReviewWizard = new VaultReviewWizard(_bsMgr, _loginContext, _extSource);

                    // Wizard Step 1
                    log.Debug("PageLoadEvent - Creating review (Wizard 1 Steps)");
                    // CreateReview must come first: it sets _reviewId and _reviewDto, which the
                    // workgroup lookup and every wizard call below use.
                    CreateReview();

                    // Wizard Step 2
                    _wgDto = _bsMgr.GetWorkgroup(_loginContext, _reviewDto.WorkgroupId);
                    log.Debug("PageLoadEvent - Creating review (Wizard 2 Steps)");
                    // The main document is attached as an external document by its ext ref; the
                    // ext ref is kept so binder members can be derived from it.
                    _documentExtRef = _vaultReviewTemplate.GetDocumentExtRef();
                    vaultReviewWizard.UploadExternalDocument(_documentExtRef, _extSource, _reviewId, false);

                    // Wizard Step 3
                    log.Debug("PageLoadEvent - Creating review (Wizard 3 Steps)");
                    // Needs both _reviewDto and _wgDto from the lines above.
                    AddReviewParticipants(vaultReviewWizard);

                    log.Debug("PageLoadEvent - Creating review (GiveOwnerContributor)");
                    vaultReviewWizard.GiveOwnerContributor(_reviewId);

                    log.Debug("PageLoadEvent - Creating review (GetReviewEmailDetails)");
                    // InitiateVeevaSettings can store the notify setting, so calling it before
                    // GetReviewEmailDetails lets the notification checkbox show it.
                    InitiateVeevaSettings();
                    GetReviewEmailDetails();
                    if (_reviewType.Equals("simple")) // a simple review start it off immediately
                    {
                        log.Debug("PageLoadEvent - Creating review (Starting simple review)");
                        // Stored before starting so the id is in ViewState even if the start shows
                        // a dialog.
                        ViewState["_reviewId"] = _reviewId;
                        SaveEmailOptions();
                        StartReview();
                    }
                    else
                    {
                        log.Debug("PageLoadEvent - Creating review (advanced review)");
                        if (_additionalDocumentIds != null)
                        {
                            foreach (int additionalDocumentId in _additionalDocumentIds)
                            {
                                // String.Replace swaps every occurrence of the main id's text;
                                // with main id 123 and member 456, an ext ref containing 123
                                // becomes the same ref with 456.
                                string additionalDocumentExtRef = _documentExtRef.Replace(_veevaDocId, additionalDocumentId.ToString());
                                vaultReviewWizard.UploadExternalDocument(additionalDocumentExtRef, _extSource, _reviewId, false);
                            }
                        }

                        // An advanced review stays open, so the ids, flags and permission result
                        // that later postbacks need are written straight to ViewState.
                        _confirmClose = true;
                        ViewState["_confirmClose"] = _confirmClose;
                        ViewState["_reviewId"] = _reviewId;
                        ViewState["_veevaDocId"] = _veevaDocId;
                        ViewState["_isReviewFailedDocumentPermit"] = _isReviewFailedDocumentPermit
                            = _bsMgr.IsPermittedByConfiguration(
                            this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "ReviewFailedDocument");
                        string LocalFileUpload = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.WORKGROUP_OBJECT_TYPE, _loginContext.WorkgroupDTO.ObjectId, "LocalFileUpload").StringParam1;

                        if (LocalFileUpload == "both" || LocalFileUpload == "local")
                        {
                            _localFileEnabled = true;
                        }
                        ViewState["_localFileEnabled"] = _localFileEnabled;
                    }
                    log.Debug("PageLoadEvent - Creating review completed");
                }
                catch (TaraUserException taraex)
                {
                    // Only a licence-exceeded code gets its own message; every other code gets the
                    // general one.
                    string userMessage = "General error creating the review, please contact support.";

                    switch (taraex.ExceptionCode)
                    {
                        case TaraUserExceptionCode.ConfigLicensesExceededError:
                            userMessage = "Licence exceeded error creating the review, please contact support.";
                            break;
                    }
                    _vaultReviewTemplate.AppendValidationStatus(VaultReviewTemplate.STATUS_FAILURE, userMessage);
                    log.Error("General error creating the review " + _reviewId + ": " + taraex.Message, taraex.InnerException);

                    // Roll back 'Create with SelleTra' - delete SelleTra review and Undo 'Create with SelleTra' in Veeva
                    log.Debug("PageLoadEvent - Creating review (Rollback review creation in SelleTra) for _reviewId " + _reviewId.ToString());
                    // DeleteReview removes the saved review if one exists and runs the undo action
                    // with the ids it finds; the call below runs the undo action with the
                    // template's version values.
                    DeleteReview();

                    log.Debug("PageLoadEvent - Creating review (Return the state to 'Ready for SelleTra') for _reviewId " + _reviewId.ToString());
                    ExecuteUndoCreatePR(int.Parse(_veevaDocId), int.Parse(_veevaMajorVersion), int.Parse(_veevaMinorVersion));
                    _validationPassed = false;
                }
            }
            else
            {
                // Validation failed before anything was created, so only the flag is saved and the
                // status shows NEW.
                ViewState["_validationPassed"] = _validationPassed;
                lbl_StatusValue.Text = _appMgr.StatusCodes.GetStatusCodeDesc(ReviewDTO.OBJECT_TYPE, ReviewDTO.STATUS_NEW);
            }
            // Refreshed again because _reviewType and _validationPassed may have changed during
            // this step.
            RefreshHeaderActions();
            RefreshTab();

            lbl_DocNameValue.Text = _reviewDocName;
            lbl_DocNameValue.ToolTip = "Id: " + _veevaDocId;

            if (_reviewType.Equals("advanced"))
            {
                lbl_StatusValue.Text = _appMgr.StatusCodes.GetStatusCodeDesc(ReviewDTO.OBJECT_TYPE, ReviewDTO.STATUS_NEW);
            }

            // After a successful creation from a binder, the binder's own review is cancelled in
            // Vault through the template.
            if (_validationPassed && _veevaBinderId != string.Empty)
            {
                _vaultReviewTemplate.CancelBinderReview(_bsMgr, _loginContext, int.Parse(_veevaBinderId));
            }

            lbl_titleValue.Text = _reviewTitle;
            lbl_dueDateValue.Text = _reviewDueDateFormatted;
            lbl_vaultName.Text = _vaultCtx.VaultName;
            RefreshCreationInfo();

            // Controls are enabled only when a review was saved and the template holds no failure
            // status.
            if (_reviewId > 0 && _vaultReviewTemplate.ValidationStatus != VaultReviewTemplate.STATUS_FAILURE)
            {
                _selectorsEnabled = true;
            }
        }

        /// <summary>
        /// Creation for the multiple type: the template's DocumentReview list holds all documents,
        /// one Vault call runs the create action for them together, and each document is attached
        /// to the same review.
        /// </summary>
        private void CreateReviewStepForOneWorkflow()
        {
            log.Debug("PageLoadEvent - Start creating review for Veeva One Workflow");
            RetrieveViewState();
            RefreshHeaderActions();
            RefreshTab();
            _vaultReviewTemplate =
                new VaultReviewTemplate(
                    _bsMgr,
                    _loginContext,
                    _extSource,
                    _veevaDocId,
                    _reviewType,
                    _reviewTitle,
                    _reviewDueDate,
                    _loginContext.SubjectId);

            List<string> unsupportedFiles = new List<string>();
            bool supportCheck = true;
            // Here the && short-circuits, so after the first unsupported document the rest are not
            // checked and the error lists only that one.
            foreach (var review in _vaultReviewTemplate.DocumentReview)
            {
                supportCheck = supportCheck && IsFileFormatSupported(review.displayname, review.format,
                    unsupportedFiles);
            }

            if (!supportCheck)
            {
                _vaultReviewTemplate.AppendValidationStatus(
                    VaultReviewTemplate.STATUS_FAILURE,
                    Resources.VaultNewReview.ErrorFileFormatMsg + "<br>" +
                    String.Join("<br>", unsupportedFiles));
                _validationPassed = false;
            }

            // Validation runs only when all formats passed, and the result is saved to ViewState
            // in the same statement.
            ViewState["_validationPassed"] = _validationPassed = _validationPassed && _vaultReviewTemplate.ValidateDataOneWorkflow();
            log.Debug($"PageLoadEvent - Creating review validate Data = {_validationPassed}");
            if (_validationPassed)
            {
                // Records whether the Vault action succeeded, so the catch block rolls back only
                // what was done.
                var workflowReviewCreated = false;
                try
                {
                    // Execute the Create using SelleTra workflow action
                    workflowReviewCreated = VeevaVaultUtils.ExecuteOneWorkflowInCreateSelleTra(_loginContext, _vaultReviewTemplate.DocumentReview.Select(x => x.Id).ToArray(), _vaultReviewTemplate.DocumentReview.First().lifecycle);
                    // A failed action adds a failure and no review is created, so the labels below
                    // show a pending creation with an error.
                    if (!workflowReviewCreated)
                    {
                        _vaultReviewTemplate.AppendValidationStatus(
                            VaultReviewTemplate.STATUS_FAILURE, 
                            string.Format(Resources.VaultNewReview.ErrorWorkflowActionFailed, _vault.VaultUISettings.ActionCreatePRLabel));
                    }
                    else
                    {
                        var vaultReviewWizard = new VaultReviewWizard(_bsMgr, _loginContext, _extSource);
                        // Wizard Step 1
                        log.Debug("PageLoadEvent - Creating review (Wizard 1 Steps)");
                        CreateReview();

                        // Wizard Step 2
                        _wgDto = _bsMgr.GetWorkgroup(_loginContext, _reviewDto.WorkgroupId);
                        log.Debug("PageLoadEvent - Creating review (Wizard 2 Steps)");
                        foreach (var review in _vaultReviewTemplate.DocumentReview)
                        {
                            // The mapping for the document's format and name picks the Vault
                            // resource; when it returns a value, every GET in the ext ref becomes
                            // that value in upper case, and null keeps GET.
                            var docTypeMapping = _bsMgr.GetDocTypeMapping(_loginContext, _extSource, review.format, FileUtils.SanitizeFileName(review.name));
                            var replacement = docTypeMapping ?? "GET";  // in case of a doc lacking rendition, still need to use "GET" as Veeva resource.
                            vaultReviewWizard.UploadExternalDocument(review.extref.Replace("GET", replacement.ToUpper()), _extSource, _reviewId, false);
                        }

                        // Wizard Step 3
                        log.Debug("PageLoadEvent - Creating review (Wizard 3 Steps)");
                        AddReviewParticipants(vaultReviewWizard);

                        log.Debug("PageLoadEvent - Creating review (GiveOwnerContributor)");
                        vaultReviewWizard.GiveOwnerContributor(_reviewId);
                        log.Debug("PageLoadEvent - Creating review (GetReviewEmailDetails)");
                        InitiateVeevaSettings();
                        GetReviewEmailDetails();

                        log.Debug("PageLoadEvent - Creating review (multiple review)");

                        _confirmClose = true;
                        ViewState["_confirmClose"] = _confirmClose;
                        ViewState["_reviewId"] = _reviewId;
                        ViewState["_veevaDocId"] = _veevaDocId;
                        ViewState["_isReviewFailedDocumentPermit"] = _isReviewFailedDocumentPermit
                            = _bsMgr.IsPermittedByConfiguration(
                            this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "ReviewFailedDocument");
                        string LocalFileUpload = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.WORKGROUP_OBJECT_TYPE, _loginContext.WorkgroupDTO.ObjectId, "LocalFileUpload").StringParam1;

                        if (LocalFileUpload == "both" || LocalFileUpload == "local")
                        {
                            _localFileEnabled = true;
                        }
                        ViewState["_localFileEnabled"] = _localFileEnabled;
                    }
                    
                }
                catch (TaraUserException taraex)
                {
                    // Same message choice as CreateReviewStep: licence exceeded, or the general
                    // message.
                    string userMessage = taraex.ExceptionCode == TaraUserExceptionCode.ConfigLicensesExceededError
                        ? "Licence exceeded error creating the review, please contact support."
                        : "General error creating the review, please contact support.";
                    _vaultReviewTemplate.AppendValidationStatus(VaultReviewTemplate.STATUS_FAILURE, userMessage);
                    log.Error($"General error creating the review {_reviewId}: {taraex.Message}", taraex.InnerException);

                    // Roll back 'Create with SelleTra' - delete SelleTra review and Undo 'Create with SelleTra' in Veeva
                    if (workflowReviewCreated)
                    {
                        log.Debug("PageLoadEvent - Creating review (Rollback review creation in SelleTra)");
                        // A review exists only if CreateReview ran before the exception, which
                        // _reviewId > 0 shows.
                        if (_reviewId > 0)
                        {
                            log.Debug("Deleting Review in PR.");
                            _bsMgr.DeleteReview(_loginContext, _reviewId);
                        }

                        // Reverses the Vault action for all documents of the set, using the first
                        // document's lifecycle again.
                        VeevaVaultUtils.ExecuteOneWorkflowUndoCreateSelleTraAndCancelSelleTra(
                            _loginContext, 
                            _vaultReviewTemplate.DocumentReview.Select(x => x.Id).ToArray(), 
                            _vaultReviewTemplate.DocumentReview.First().lifecycle);
                    }

                    _validationPassed = false;
                }
            }

            // The labels are filled whatever the outcome, with status NEW from the back end's
            // status codes.
            lbl_DocNameValue.Text = _reviewDocName;
            lbl_DocNameValue.ToolTip = $"Id: {_veevaDocId}";
            lbl_StatusValue.Text = _appMgr.StatusCodes.GetStatusCodeDesc(ReviewDTO.OBJECT_TYPE, ReviewDTO.STATUS_NEW);
            lbl_titleValue.Text = _reviewTitle;
            lbl_dueDateValue.Text = _reviewDueDateFormatted;
            lbl_vaultName.Text = _vaultCtx.VaultName;
            RefreshCreationInfo();

            if (_reviewId > 0 && _vaultReviewTemplate.ValidationStatus != VaultReviewTemplate.STATUS_FAILURE)
            {
                _selectorsEnabled = true;
            }
            log.Debug("PageLoadEvent - Finish create review for Veeva One Workflow");
        }

        /// <summary>
        /// Two checks on the format Vault reports: the back end must enable upload of a file named
        /// tempFileName plus that format's default extension, such as tempFileName.pdf, and Vault's
        /// doc type mapping must list the format, compared case-insensitively. Either failure adds
        /// titleName to unsupportedFiles and returns false.
        /// </summary>
        private bool IsFileFormatSupported(string titleName, string fileFormat, ICollection<string> unsupportedFiles)
        {
            FileFormatDTO fileFormatDTO = _appMgr.FileFormatList.GuessFormat(null, fileFormat, false);
            string filename = "tempFileName" + fileFormatDTO.DefaultFileExtension;
            if (!_bsMgr.IsFileFormatEnabledForUpload(this._loginContext, filename))
            {
                log.Info("File format: " + fileFormat + " in review: " + titleName 
                    + " is not uploaded because it is not supported in configuration settings.");
                unsupportedFiles.Add(titleName);
                return false;
            }
            else if (_vault.VaultDocTypeMapping.All(x => string.Compare(x.DocType, fileFormat, StringComparison.OrdinalIgnoreCase) != 0))
            {
                log.Info("File format: " + fileFormat + " in review: " + titleName 
                    + " is not uploaded because it is not supported in VaultDocTypeMapping.");
                unsupportedFiles.Add(titleName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Step 0 for a new review: reads Vault metadata, fills the labels and fields, then queues
        /// the create step for the review type and persists everything that step reads. The out
        /// parameters return the format, due date and culture it used.
        /// </summary>
        private void GetMetadata(out FileFormatDTO fileFormat, out DateTime _dueDate, out CultureInfo culture)
        {
            log.Debug("PageLoadEvent - Validating review");
            // Taken from the request rather than ViewState, so these are the ids in the page
            // address.
            _veevaDocId = Utils.ParseOptionalString(Request["veevadocid"], string.Empty);
            _veevaBinderId = Utils.ParseOptionalString(Request["veevabinderid"], string.Empty);

            if (_veevaBinderId != string.Empty)
            {
                // Create a collection of each of the document for the selected binder.
                _additionalDocumentIds = VeevaVaultUtils.DocumentIdsFromVaultBinder(int.Parse(_veevaBinderId), this._loginContext);

                if (_additionalDocumentIds.Count > 0)
                {
                    _veevaDocId = _additionalDocumentIds[0].ToString();
                    _additionalDocumentIds.RemoveAt(0);
                }
            }

            // Review fields come from the binder when one was chosen, otherwise from the document;
            // document metadata is always read from the main document.
            _vaultReviewMetadata = _veevaBinderId == string.Empty
                ? _vaultCtx.RetrieveDocumentReviewMetadata(int.Parse(_veevaDocId), _vault.VaultUISettings)
                : _vaultCtx.RetrieveBinderReviewMetadata(int.Parse(_veevaBinderId), _vault.VaultUISettings);
            _vaultReviewDocument = _vaultCtx.RetrieveDocumentMetaData(int.Parse(_veevaDocId));

            fileFormat = _appMgr.FileFormatList.GuessFormat(null, _vaultReviewDocument.format, false);
            // The Vault name is sanitized and given the format's default extension; a name Spec
            // with extension .pdf gives Spec.pdf if sanitizing leaves it unchanged.
            _reviewDocName = FileUtils.SanitizeFileName(_vaultReviewDocument.name) + fileFormat.DefaultFileExtension;
            log.Debug("_docMetaData.name is " + _vaultReviewDocument.name + fileFormat.DefaultFileExtension + " and it was sanitised to " + _reviewDocName);
            lbl_DocNameValue.Text = _reviewDocName;
            lbl_DocNameValue.ToolTip = "Id: " + _veevaDocId;
            
            // Only multiple-workflow reviews with a non-empty SelleTraTitle use that title.
            // All others use the encoded name plus its version, such as "Spec (v1.2)".
            _reviewTitle = !String.IsNullOrEmpty(HttpUtility.HtmlEncode(_vaultReviewMetadata.SelleTraTitle)) && _vaultReviewMetadata.SelleTraType == VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE
                ? HttpUtility.HtmlEncode(_vaultReviewMetadata.SelleTraTitle)
                : HttpUtility.HtmlEncode(_vaultReviewDocument.name) + " (v" + _vaultReviewDocument.majorversion + "." + _vaultReviewDocument.minorversion + ")";
            lbl_titleValue.Text = _reviewTitle;

            // ParseExact throws unless Vault's due date is exactly yyyy-MM-dd; the parsed
            // midnight, moved one day ahead and back one minute, gives 23:59 on the due day.
            DateTime parsedDateTime = DateTime.ParseExact(_vaultReviewMetadata.SelleTraDuedate, "yyyy-MM-dd", null);
            parsedDateTime = parsedDateTime.AddDays(1);
            _dueDate = parsedDateTime.AddMinutes(-1);  // Make the review end a minute before midnight.

            // The due date is shown in the culture tied to the Vault session.
            culture = VeevaVaultUtils.GetUserCulture(_vaultCtx);
            _reviewDueDateFormatted = _dueDate.ToString(culture);
            lbl_dueDateValue.Text = _reviewDueDateFormatted;

            lbl_vaultName.Text = _vaultCtx.VaultName;
            lbl_StatusValue.Text = "Pending Creation";

            RefreshHeaderActions();
            RefreshTab();
            RefreshCreationInfo();
            log.Debug("PageLoadEvent - Validating review complete");

            // DisplayStatusMessage only stores the text in _tempMessageText.
            DisplayStatusMessage(Resources.VaultNewReview.CreatingReviewMessage, false);
            // Multiple-type reviews go to the one-workflow create step; every other type goes to
            // CreateReviewStep.
            if (_vaultReviewMetadata.SelleTraType != VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE)
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "DoPostBack", "__doPostBack('"
                                                                                        + STEP_CREATEREVIEW + "', '')", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "DoPostBack", "__doPostBack('"
                                                                                        + STEP_CREATEREVIEWONEWORKFLOW + "', '')", true);
            }

            // _reviewType now takes the type from Vault, replacing the first request's guess, and
            // everything is persisted so the queued create step can read it.
            _reviewDueDate = _vaultReviewMetadata.SelleTraDuedate;
            _reviewType = _vaultReviewMetadata.SelleTraType;
            PersistToViewState();
        }

        /// <summary>
        /// Creates a new review.
        /// </summary>
        protected void CreateReview()
        {
            // The session's workgroup is switched twice: to the template's workgroup before the
            // review is saved, and to its mapped workgroup once setup is done.
            log.Debug("Starting CreateReview for review '" + _vaultReviewTemplate.ReviewTitle + "'");

            // Allocate to the relevant workgroup, depending on the review type
            _bsMgr.ChangeWorkgroup(_loginContext, _vaultReviewTemplate.WorkgroupDto.ObjectId); 

            // The new review goes in no folder and is not compound; it takes the template's end
            // date, title and workgroup and the Vault settings' default description.
            _reviewDto = new ReviewDTO();
            _reviewDto.FolderId = Folders.NO_FOLDER;
            _reviewDto.ReviewType = "Review";
            _reviewDto.EndDate = _vaultReviewTemplate.EndDate;
            _reviewDto.WorkgroupId = _vaultReviewTemplate.WorkgroupDto.ObjectId;
            _reviewDto.IsCompound = false;
            _reviewDto.Title = _vaultReviewTemplate.ReviewTitle;
            _reviewDto.Description = _vault.VaultUISettings.DefaultReviewDesc;
            _reviewDto.ReviewTypeId = ReviewTypes.Constants.None;

            // SaveReview returns the new id, which every later call in the creation uses.
            _reviewId = _bsMgr.SaveReview(_loginContext, _reviewDto);

            // Add review owner so that she receives emails
            ParticipantDTO ownerDto = _bsMgr.GetParticipant(_loginContext, _reviewId, _vaultReviewTemplate.OwnerSubjectId, false);
            // The owner is added only when the template's owner is not yet a participant;
            // SaveOwner uses the login subject, which both create steps pass to the template as
            // owner.
            if (ownerDto == null)
            {
                SaveOwner(_reviewId);
            }


            log.Debug("CreateReview - mark as created from Vault UI");
            // Stores an ExternalSystem setting with the value VeevaVault on the review; it needs
            // _reviewId, so it must follow SaveReview.
            SettingsDTO settingsDto = MakeNewVaultUISettings();
            _bsMgr.SaveSettings(_loginContext, settingsDto);

            // Allocate to the relevant workgroup
            _bsMgr.ChangeWorkgroup(_loginContext, _vaultReviewTemplate.MappedworkgroupDto.ObjectId); 
            log.Debug("Finishing CreateReview");
        }

        /// <summary>
        /// The owner gets the role from the review's OwnerDefaultRole configuration, the zone role
        /// Author and the owner participant status.
        /// </summary>
        private void SaveOwner(int reviewId)
        {
            ParticipantDTO ownerDto = new ParticipantDTO();
            ownerDto.ReviewId = reviewId;
            ownerDto.SubjectId = _loginContext.SubjectId;
            ownerDto.Role = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, reviewId, "OwnerDefaultRole").StringParam1;
            ownerDto.ReviewZoneRole = "Author";
            ownerDto.Status = StatusCodes.STATUS_PARTICIPANT_OWNER;
            _bsMgr.SaveParticipant(this._loginContext, ownerDto);
        }

        /// <summary>
        /// The setting is tied to the current _reviewId, so it must be built after the review is
        /// saved.
        /// </summary>
        private SettingsDTO MakeNewVaultUISettings()
        {
            SettingsDTO settingsDto = new SettingsDTO();
            settingsDto.RefObjectType = "Review";
            settingsDto.RefObjectId = _reviewId;
            settingsDto.EntryName = "ExternalSystem";
            settingsDto.StringParam1 = "VeevaVault";

            return settingsDto;
        }

        /// <summary>
        /// Each template participant is added with its role; _reviewDto and _wgDto must already be
        /// set because the wizard receives both.
        /// </summary>
        protected void AddReviewParticipants(VaultReviewWizard reviewWizard)
        {
            log.Debug("Starting AddReviewParticipants for _reviewId " + _reviewId.ToString());
            foreach (VaultReviewParticipant reviewParticipant in _vaultReviewTemplate.ReviewParticipants)
            {
                log.Debug("AddReviewParticipants; subjectId=" + reviewParticipant.SubjectId.ToString() + "; role=" + reviewParticipant.Role);
                reviewWizard.AddParticipant(reviewParticipant.SubjectId, reviewParticipant.Role, _reviewId, _reviewDto, _wgDto);
            }

            log.Debug("Finishing AddReviewParticipants");
        }

        /// <summary>
        /// Clears the email controls, then loads stored settings for advanced and multiple reviews
        /// when external participants are allowed. Reminders are stored in hours and shown as whole
        /// days by integer division, so 72 shows 3 and 30 shows 1; only the first three Reminder
        /// entries, in list order, reach the three boxes.
        /// </summary>
        private void GetReviewEmailDetails()
        {
            chk_Invitation.Checked = false;
            txt_firstReminderDays.Text = "";
            txt_secondReminderDays.Text = "";
            txt_thirdReminderDays.Text = "";
            chk_VaultEmailNotifications.Checked = false;

            if (_reviewType.Equals("advanced")
                || _reviewType.Equals(VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE))
            {
                // Email Options
                pnl_EmailOptions.Enabled = true;
                pnl_EmailOptions.Visible = true;

                if (VeevaVaultUtils.IsAddExternalParticipantsAllowed(this._loginContext))
                {
                    // Email Options (External members)
                    pnl_EmailOptionsExternal.Enabled = _bsMgr.CanSendEmailsForReview(_loginContext, _reviewId);
                    pnl_EmailOptionsExternal.Visible = true;

                    SettingsDTO[] settingsDTOs = _bsMgr.ListEmailOptions(this._loginContext, _reviewId);
                    int reminderCount = 0;
                    foreach (SettingsDTO settingsDTO in settingsDTOs)
                    {
                        if (settingsDTO.StringParam1.Equals("Invitation"))
                        {
                            chk_Invitation.Checked = true;
                        }
                        else if (settingsDTO.StringParam1.Equals("Reminder"))
                        {
                            if (reminderCount == 0)
                            {
                                txt_firstReminderDays.Text = (settingsDTO.IntParam1 / 24).ToString();
                            }
                            else if (reminderCount == 1)
                            {
                                txt_secondReminderDays.Text = (settingsDTO.IntParam1 / 24).ToString();
                            }
                            else if (reminderCount == 2)
                            {
                                txt_thirdReminderDays.Text = (settingsDTO.IntParam1 / 24).ToString();
                            }
                            reminderCount++;
                        }
                    }
                }
            }

            // The Vault notification checkbox is set from the review's stored flag whatever the
            // review type.
            if (VeevaVaultUtils.IsNotifyEmailsSentForReview(_bsMgr, _loginContext, _reviewId))
            {
                chk_VaultEmailNotifications.Checked = true;
            }
        }

        /// <summary>
        /// Reconciles stored email settings with the form. Finished and ReviewOverdue entries are
        /// always deleted, an Invitation is deleted when unchecked, and Reminder entries match the
        /// boxes by position in list order. Afterwards, entries the form asks for but the store
        /// lacks are created. Reminder days become hours, so "3" is saved as 72, and a box with
        /// non-numeric text makes int.Parse throw.
        /// </summary>
        private void SaveEmailOptions()
        {
            SettingsDTO[] settingsDTOs = _bsMgr.ListEmailOptions(this._loginContext, _reviewId);
            int reminderCount = 0;
            Boolean invitationExists = false;
            Boolean firstReminderExists = false;
            Boolean secondReminderExists = false;
            Boolean thirdReminderExists = false;
            Boolean externalNotificationsSent = false;
            foreach (SettingsDTO settingsDTO in settingsDTOs)
            {
                if (settingsDTO.StringParam1.Equals("Finished"))
                {
                    _bsMgr.DeleteSettings(this._loginContext, settingsDTO.ObjectId);
                }
                else if (settingsDTO.StringParam1.Equals("Invitation"))
                {
                    invitationExists = true;
                    if (!chk_Invitation.Checked)
                    {
                        _bsMgr.DeleteSettings(this._loginContext, settingsDTO.ObjectId);
                    }
                }
                else if (settingsDTO.StringParam1.Equals("ReviewOverdue"))
                {
                    _bsMgr.DeleteSettings(this._loginContext, settingsDTO.ObjectId);
                }
                else if (settingsDTO.StringParam1.Equals("Reminder"))
                {
                    int remindInHours = 0;
                    Boolean deletedSetting = false;
                    if (reminderCount == 0)
                    {
                        firstReminderExists = true;
                        // An empty box deletes the matching stored reminder; the exists flag stays
                        // true, so it is not created again further down.
                        if (txt_firstReminderDays.Text.Trim().Length == 0)
                        {
                            _bsMgr.DeleteSettings(this._loginContext, settingsDTO.ObjectId);
                            deletedSetting = true;
                        }
                        else
                        {
                            remindInHours = int.Parse(txt_firstReminderDays.Text.Trim()) * 24;
                        }
                    }
                    else if (reminderCount == 1)
                    {
                        secondReminderExists = true;
                        if (txt_secondReminderDays.Text.Trim().Length == 0)
                        {
                            _bsMgr.DeleteSettings(this._loginContext, settingsDTO.ObjectId);
                            deletedSetting = true;
                        }
                        else
                        {
                            remindInHours = int.Parse(txt_secondReminderDays.Text.Trim()) * 24;
                        }
                    }
                    else if (reminderCount == 2)
                    {
                        thirdReminderExists = true;
                        if (txt_thirdReminderDays.Text.Trim().Length == 0)
                        {
                            _bsMgr.DeleteSettings(this._loginContext, settingsDTO.ObjectId);
                            deletedSetting = true;
                        }
                        else
                        {
                            remindInHours = int.Parse(txt_thirdReminderDays.Text.Trim()) * 24;
                        }
                    }
                    // A change is saved only for one of the first three reminders that was not
                    // just deleted; a fourth or later stored reminder keeps remindInHours at 0 and
                    // is left as it is.
                    if (remindInHours != settingsDTO.IntParam1 && reminderCount < 3 && !deletedSetting)
                    {
                        settingsDTO.IntParam1 = remindInHours;
                        _bsMgr.SaveSettings(this._loginContext, settingsDTO);
                    }
                    reminderCount++;
                }
            }

            // The ExternalNotifyEmailsSent entry is read separately from the email options, and
            // deleted when the user unchecks the Vault notification box.
            SettingsDTO externalNotifySentSettingDTO = _bsMgr.GetSettings(this._loginContext, "Review", _reviewId, "ExternalNotifyEmailsSent", false);
            if (externalNotifySentSettingDTO != null) 
            {
                externalNotificationsSent = true;
                if (!chk_VaultEmailNotifications.Checked)
                {
                    _bsMgr.DeleteSettings(this._loginContext, externalNotifySentSettingDTO.ObjectId);
                }
            }

            // Creates only what the store lacks, so saving twice does not duplicate an invitation
            // or reminder.
            if (!invitationExists && chk_Invitation.Checked)
            {
                SettingsDTO settingsDTO = MakeNewSettings("Invitation");
                _bsMgr.SaveSettings(this._loginContext, settingsDTO);
            }
            if (!firstReminderExists && txt_firstReminderDays.Text.Trim().Length > 0)
            {
                int reminderHour = int.Parse(txt_firstReminderDays.Text.Trim()) * 24;
                SettingsDTO settingsDTO = MakeNewSettings("Reminder");
                settingsDTO.IntParam1 = reminderHour;
                _bsMgr.SaveSettings(this._loginContext, settingsDTO);
            }
            if (!secondReminderExists && txt_secondReminderDays.Text.Trim().Length > 0)
            {
                int reminderHour = int.Parse(txt_secondReminderDays.Text.Trim()) * 24;
                SettingsDTO settingsDTO = MakeNewSettings("Reminder");
                settingsDTO.IntParam1 = reminderHour;
                _bsMgr.SaveSettings(this._loginContext, settingsDTO);
            }
            if (!thirdReminderExists && txt_thirdReminderDays.Text.Trim().Length > 0)
            {
                int reminderHour = int.Parse(txt_thirdReminderDays.Text.Trim()) * 24;
                SettingsDTO settingsDTO = MakeNewSettings("Reminder");
                settingsDTO.IntParam1 = reminderHour;
                _bsMgr.SaveSettings(this._loginContext, settingsDTO);
            }
            if (!externalNotificationsSent && chk_VaultEmailNotifications.Checked)
            {
                SettingsDTO settingsDTO = MakeNewNotifyEmailSetting();
                _bsMgr.SaveSettings(this._loginContext, settingsDTO);
            }
        }

        /// <summary>
        /// Email option entries are review-level settings under the entry name EmailOptions, with
        /// the email type in StringParam1.
        /// </summary>
        private SettingsDTO MakeNewSettings(string emailType)
        {
            SettingsDTO settingsDto = new SettingsDTO();
            settingsDto.RefObjectType = "Review";
            settingsDto.RefObjectId = _reviewId;
            settingsDto.EntryName = "EmailOptions";
            settingsDto.StringParam1 = emailType;

            return settingsDto;
        }

        /// <summary>
        /// The flag that GetReviewEmailDetails reads back to check the Vault notification box.
        /// </summary>
        private SettingsDTO MakeNewNotifyEmailSetting()
        {
            SettingsDTO settingsDto = new SettingsDTO();
            settingsDto.RefObjectType = "Review";
            settingsDto.RefObjectId = _reviewId;
            settingsDto.EntryName = "ExternalNotifyEmailsSent";
            settingsDto.StringParam1 = "True";

            return settingsDto;
        }

        private void InitiateVeevaSettings()
        {
            // The flag is stored only when the login context's configuration asks for Vault
            // notification emails.
            if (VeevaVaultUtils.IsSendVaultNotifyEmails(this._loginContext))
            {
                // Store that we are going to send emails so that we send the Vault notification
                // 1) Invitation email
                // 2) Reminder email
                // 3) Started email
                SettingsDTO settingsDTO = MakeNewNotifyEmailSetting();
                _bsMgr.SaveSettings(this._loginContext, settingsDTO);
            }
        }

        /// <summary>
        /// Starts the review in the back end, shows the new status, then runs the Invite action in
        /// Vault or, for multiple reviews, the one-workflow start. A start failure shows a dialog
        /// and returns before any Vault call.
        /// </summary>
        protected void StartReview()
        {
            log.Debug("Starting StartReview for reviewId: "+_reviewId);
            try
            {
                try
                {
                    WebUtils.StartReview(this._bsMgr, this._loginContext, _reviewId);
                }
                catch (TaraUserException tue)
                {
                    // Registering under the key Warning is what lets callers see the failure and
                    // skip their own CloseWindow.
                    _confirmClose = false;
                    ScriptManager.RegisterClientScriptBlock(
                        (Page)this,
                        GetType(),
                        "Warning",
                        "PRModalDialog.ShowInformationDialog(" + Utils.QuoteForJavascript("Error starting the review.") + ", " + CloseWindowScript + ");",
                        true);
                    log.Error("Error starting the review " + _reviewId + ": " + tue.UserMessage);
                    return;
                }

                // Read back after the start so the label shows the status the back end actually
                // set.
                ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
                lbl_StatusValue.Text = _appMgr.StatusCodes.GetStatusCodeDesc(ReviewDTO.OBJECT_TYPE, reviewDTO.Status);
                log.Debug("StartReview; Status="+lbl_StatusValue.Text);

                if (!_reviewType.Equals(VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE))
                {
                    ExecuteInviteToPR();
                }
                else
                {
                    try
                    {
                         // A failure here still shows the dialog, but the back-end review stays
                         // started.
                         VeevaVaultUtils.StartOneWorkflowReview(this._bsMgr, this._loginContext, _reviewId);
                    }
                    catch (TaraUserException tue)
                    {
                        _confirmClose = false;
                        ScriptManager.RegisterClientScriptBlock(
                            (Page) this,
                            GetType(),
                            "Warning",
                            "PRModalDialog.ShowInformationDialog(" + Utils.QuoteForJavascript(tue.UserMessage) + ", " + CloseWindowScript + ");",
                            true);
                        log.Error($"Error starting workflow for review {_reviewId}: {tue.UserMessage}");
                    }
                }
            }
            finally
            {
                log.Debug("Finishing StartReview");
            }
        }

        /// <summary>
        ///     Executes the 'Create using SelleTra' Veeva workflow action when necessary.
        /// </summary>
        protected void ExecuteCreatePR(int veevaDocId, int majorVersion, int minorVersion)
        {
            log.Debug("Starting ExecuteCreatePR for veevaDocId " + veevaDocId.ToString() + " (" + majorVersion.ToString() + "." + minorVersion.ToString() + ")");

            // A failed action is logged and, when a template exists, added as a warning asking for
            // the action to be done manually; nothing is thrown, so callers carry on.
            Boolean success = VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, veevaDocId, majorVersion, minorVersion, _vault.VaultUISettings.ActionCreatePRLabel);
            if (!success)
            {
                log.Error("Unable to execute workflow action '" + _vault.VaultUISettings.ActionCreatePRLabel + "'");
                if (_vaultReviewTemplate != null)
                {
                    _vaultReviewTemplate.AppendValidationStatus(
                        VaultReviewTemplate.STATUS_WARNING,
                        "Unable to execute workflow action '" + _vault.VaultUISettings.ActionCreatePRLabel + "'. Please do this manually.");
                }
            }

            log.Debug("Finishing ExecuteCreatePR");
        }
        
        /// <summary>
        ///     Executes the 'Undo using SelleTra' Veeva workflow action when necessary.
        /// </summary>
        protected void ExecuteUndoCreatePR(int veevaDocId, int majorVersion, int minorVersion)
        {
            log.Debug("Starting ExecuteUndoCreatePR for veevaDocId " + veevaDocId.ToString() + " (" + majorVersion.ToString() + "." + minorVersion.ToString() + ")");

            // Same handling as ExecuteCreatePR: failure gives a warning on the template when there
            // is one, never an exception.
            Boolean success = VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, veevaDocId, majorVersion, minorVersion, _vault.VaultUISettings.ActionUndoCreatePRLabel);
            if (!success)
            {
                log.Error("Unable to execute workflow action '" + _vault.VaultUISettings.ActionUndoCreatePRLabel + "'");
                if (_vaultReviewTemplate != null)
                {
                    _vaultReviewTemplate.AppendValidationStatus(
                        VaultReviewTemplate.STATUS_WARNING,
                        "Unable to execute workflow action '" + _vault.VaultUISettings.ActionUndoCreatePRLabel + "'. Please do this manually.");
                }
            }

            log.Debug("Finishing ExecuteUndoCreatePR");
        }

        /// <summary>
        ///     Executes the 'Invite to SelleTra' Veeva workflow action when necessary.
        /// </summary>
        protected void ExecuteInviteToPR()
        {
            log.Debug("Starting ExecuteInviteToPR for review " + _reviewId.ToString());

            // This overload of ExecuteWorkflow works from the review id rather than a Vault
            // document version.
            Boolean success = VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, _reviewId, _vault.VaultUISettings.ActionInviteToPRLabel);

            if (!success)
            {
                log.Error("Unable to execute workflow action '" + _vault.VaultUISettings.ActionInviteToPRLabel + "'");
                if (_vaultReviewTemplate != null)
                {
                    _vaultReviewTemplate.AppendValidationStatus(
                        VaultReviewTemplate.STATUS_WARNING,
                        "Unable to execute workflow action '" + _vault.VaultUISettings.ActionInviteToPRLabel + "'. Please do this manually.");
                }
            }

            log.Debug("Finishing ExecuteInviteToPR");
        }

        /// <summary>
        /// Removes a review and resets its Vault document. The document id and version come from
        /// the saved review's document ext ref, or from the template when no review was saved. It
        /// then runs the undo action, the cancel action if CancelFailedReviews is true, and, on a
        /// cancel with no template, removes the document's role users.
        /// </summary>
        protected void DeleteReview()
        {
            log.Debug("Starting DeleteReview for review " + _reviewId.ToString());

            int docId;
            int majorVersion;
            int minorVersion;

            if (_reviewId > 0)
            {
                int reviewDocumentId = VeevaVaultUtils.GetReviewDocumentId(_bsMgr, _loginContext, _reviewId);

                DocumentDTO doc = _bsMgr.GetDocument(_loginContext, reviewDocumentId, _reviewId);

                VeevaExtRef extRef = new VeevaExtRef(doc.ExtRef);
                docId = extRef.DocId;
                majorVersion = extRef.MajorVersion;
                minorVersion = extRef.MinorVersion;

                _bsMgr.DeleteReview(_loginContext, _reviewId);

                // After the first delete the review is read back, and one that still exists
                // flagged Deleted == 1 is deleted again.
                ReviewDTO reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
                if (reviewDto != null && reviewDto.Deleted == 1)
                {
                    // review is not single-version, delete it immediately (single-version deletes are a bit odd - force a purge step)
                    log.Debug("DeleteReview - purge the review");
                    _bsMgr.DeleteReview(_loginContext, _reviewId);
                }
                // Reset so that later checks of _reviewId > 0 treat the review as gone.
                _reviewId = 0;
            }
            else
            {
                docId = _vaultReviewTemplate.ReviewDocument.Id;
                majorVersion = _vaultReviewTemplate.ReviewDocument.MajorVersion;
                minorVersion = _vaultReviewTemplate.ReviewDocument.MinorVersion;
            }

            log.Debug("DeleteReview - run 'undo Create SelleTra' workflow in Vault");
            ExecuteUndoCreatePR(docId, majorVersion, minorVersion);

            // bool.Parse throws unless the setting is exactly true or false in any letter case.
            bool cancelFailedReviews = bool.Parse(_vault.VaultUISettings.CancelFailedReviews);

            if (cancelFailedReviews)
            {
                // No template means the user cancelled an existing review, so the ids from the ext
                // ref are used; with a template this is a rollback during creation and the
                // template's document is cancelled.
                if (_vaultReviewTemplate == null)
                {
                    log.Debug("DeleteReview - run 'Cancel SelleTra' workflow in Vault for Advanced Reviews");
                    VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, docId, majorVersion, minorVersion, _vault.VaultUISettings.ActionCancelPRLabel);
                }
                else
                {
                    log.Debug("DeleteReview - run 'Cancel SelleTra' workflow in Vault for Simple Reviews");
                    Boolean success = VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, _vaultReviewTemplate.ReviewDocument.Id, _vaultReviewTemplate.ReviewDocument.MajorVersion, _vaultReviewTemplate.ReviewDocument.MinorVersion, _vault.VaultUISettings.ActionCancelPRLabel);
                    if (!success)
                    {
                        _vaultReviewTemplate.AppendValidationStatus(VaultReviewTemplate.STATUS_WARNING, "Unable to execute workflow action '");
                        log.Error("Unable to execute workflow action '" + _vault.VaultUISettings.ActionCancelPRLabel + "'");
                        _vaultReviewTemplate.AppendValidationStatus(
                            VaultReviewTemplate.STATUS_WARNING,
                            "Unable to execute workflow action '" + _vault.VaultUISettings.ActionCancelPRLabel + ". Please do this manually.");
                    }
                }
            }

            // Role users are removed only when cancelling an existing review; a rollback during
            // creation skips this.
            if (_vaultReviewTemplate == null)
            {
                log.Debug("DeleteReview - run 'DeleteDocumentRoleUsersByDocument' for document '" + docId.ToString() + "'");
                Boolean success = VeevaVaultUtils.DeleteDocumentRoleUsersByDocument(_loginContext, docId);
                if (!success)
                {
                    log.Error("Unable to delete document role users for Document '" + docId.ToString() + "'");
                }
            }

            log.Debug("Finishing DeleteReview");
        }

        /// <summary>
        /// Cancels a multiple review through one call; a TaraUserException shows a Warning dialog,
        /// which makes the cancel step leave the window open.
        /// </summary>
        protected void DeleteOneWorkflowReview()
        {
            try
            {
                VeevaVaultUtils.DeleteOneWorkflowReview(this._loginContext, this._bsMgr, _reviewId);
            }
            catch (TaraUserException ex)
            {
                _confirmClose = false;
                ScriptManager.RegisterClientScriptBlock(
                    (Page) this,
                    GetType(),
                    "Warning",
                    $"PRModalDialog.ShowInformationDialog({Utils.QuoteForJavascript(ex.UserMessage)}, {CloseWindowScript});",
                    true);
                log.Error($"Error DeleteOneWorkflowReview for review {_reviewId}: {ex.UserMessage}");
            }           
        }

        /// <summary>
        /// Builds a comma list of "user:&lt;id&gt;" for participants whose role belongs to the
        /// group that roleParam names; authors with ids 5 and 9 give "user:5,user:9", and no match
        /// gives an empty string.
        /// </summary>
        protected string GetParamString(string roleParam)
        {
            StringBuilder sb = new StringBuilder();
            foreach (VaultReviewParticipant v in _vaultReviewTemplate.ReviewParticipants)
            {
                if ((roleParam == _vault.VaultUISettings.ParamAuthors && (v.Role == "Author" || v.Role == "Author-Contributor")) ||
                    (roleParam == _vault.VaultUISettings.ParamContributors && (v.Role == "Contributor" || v.Role == "Super-Contributor")) ||
                    (roleParam == _vault.VaultUISettings.ParamReviewers && (v.Role == "Reviewer" || v.Role == "Viewer")))
                {
                    if (sb.Length == 0)
                    {
                        sb.Append("user:").Append(v.Id.ToString());
                    }
                    else
                    {
                        sb.Append(",user:").Append(v.Id.ToString());
                    }
                }
            }

            log.Debug("Parameter " + roleParam + " = " + sb.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// The edit screen has no template, so it shows the fixed success text and icon with the
        /// participant panel.
        /// </summary>
        private void HideCreationInfo()
        {
            lbl_MessageText.Text = Resources.VaultNewReview.messageTextSuccess;
            pnl_IconSuccess.Visible = true;
            pnl_IconWarning.Visible = false;
            pnl_IconError.Visible = false;
            pnl_IconWait.Visible = false;
            pnl_ReviewParticipants.Visible = true;
        }

        /// <summary>
        /// Maps the template's ValidationStatus to the message, icons, participant panel and error
        /// list; a null template shows the preparing state. Success shows the error list only when
        /// failures exist, warning and failure always show it, and an unknown status leaves the
        /// controls unchanged.
        /// </summary>
        private void RefreshCreationInfo()
        {
            if (_vaultReviewTemplate != null) // Data was Prepped previously
            {
                switch (_vaultReviewTemplate.ValidationStatus)
                {
                    case VaultReviewTemplate.STATUS_PENDING:
                        SetPreparingStatusMessage();
                        break;
                    case VaultReviewTemplate.STATUS_SUCCESS:
                        lbl_MessageText.Text = _vaultReviewTemplate.ValidationMessage;
                        pnl_IconSuccess.Visible = true;
                        pnl_IconWarning.Visible = false;
                        pnl_IconError.Visible = false;
                        pnl_IconWait.Visible = false;
                        pnl_ReviewParticipants.Visible = true;
                        if (_vaultReviewTemplate.ValidationFailures.Any())
                        {
                            pnl_ErrorList.Visible = true;
                            rep_ErrorList.DataSource = _vaultReviewTemplate.ValidationFailures;
                            rep_ErrorList.DataBind();
                        }
                        break;
                    case VaultReviewTemplate.STATUS_WARNING:
                        lbl_MessageText.Text = _vaultReviewTemplate.ValidationMessage;
                        pnl_IconSuccess.Visible = false;
                        pnl_IconWarning.Visible = true;
                        pnl_IconError.Visible = false;
                        pnl_IconWait.Visible = false;
                        pnl_ReviewParticipants.Visible = true;
                        pnl_ErrorList.Visible = true;
                        rep_ErrorList.DataSource = _vaultReviewTemplate.ValidationFailures;
                        rep_ErrorList.DataBind();
                        break;
                    case VaultReviewTemplate.STATUS_FAILURE:
                        lbl_MessageText.Text = _vaultReviewTemplate.ValidationMessage;
                        pnl_IconSuccess.Visible = false;
                        pnl_IconWarning.Visible = false;
                        pnl_IconError.Visible = true;
                        pnl_IconWait.Visible = false;
                        pnl_ReviewParticipants.Visible = false;
                        pnl_ErrorList.Visible = true;
                        rep_ErrorList.DataSource = _vaultReviewTemplate.ValidationFailures;
                        rep_ErrorList.DataBind();
                        break;
                }
            }
            else
            {
                SetPreparingStatusMessage();
            }
        }

        private void SetPreparingStatusMessage()
        {
            lbl_MessageText.Text = "The review is currently being prepared and the page will refresh when this operation is complete.  Please do not close the browser.";
            pnl_IconSuccess.Visible = false;
            pnl_IconWarning.Visible = false;
            pnl_IconError.Visible = false;
            pnl_IconWait.Visible = true;
            pnl_ReviewParticipants.Visible = false;
        }

        /// <summary>
        /// The advanced layout needs both the advanced tab and passed validation; otherwise the
        /// summary layout shows, where the advanced tab link appears only for non-simple reviews
        /// that passed validation. Each tab has a Selected panel and a plain panel, and exactly one
        /// of the two is visible.
        /// </summary>
        private void RefreshTab()
        {
            if (_selectedTab.Equals(TAB_ADVANCED_OPTION) && _validationPassed)
            {
                lblNewReviewTitle.Text = lbl_ReviewAdvanced.Text;
                pnl_ViewSummarySelected.Visible = false;
                pnl_ViewSummary.Visible = true;
                pnl_ViewAdvancedSelected.Visible = true;
                pnl_ViewAdvanced.Visible = false;

                pnl_Summary.Visible = false;
                pnl_Advanced.Visible = true;

                // Email Options
                pnl_EmailOptions.Visible = true;

                //Hide Email Options for external
                pnl_EmailOptionsExternal.Visible = VeevaVaultUtils.IsAddExternalParticipantsAllowed(this._loginContext);

                DisplayReviewOptions();
            }
            else
            {
                lblNewReviewTitle.Text = lbl_ReviewSummary.Text;
                pnl_ViewSummarySelected.Visible = true;
                pnl_ViewSummary.Visible = false;
                pnl_ViewAdvancedSelected.Visible = false;
                pnl_ViewAdvanced.Visible = _reviewType == "simple" || !_validationPassed ? false : true;

                pnl_Summary.Visible = true;
                pnl_Advanced.Visible = false;

                // Email Options
                pnl_EmailOptions.Visible = false;

                // Hide the document upload and the add participant controls
                pnl_DocumentsAdvanced.Visible = pnl_ViewAdvanced.Visible;
                // In the summary layout the advanced document panel follows the advanced tab link,
                // participant editing also needs external participants to be allowed, and the
                // plain document panel shows only when the advanced one is hidden.
                pnl_EditParticipants.Visible = pnl_DocumentsAdvanced.Visible && VeevaVaultUtils.IsAddExternalParticipantsAllowed(this._loginContext);

                pnl_Documents.Visible = !pnl_DocumentsAdvanced.Visible;
            }
        }

        /// <summary>
        /// Complex header actions need an advanced or multiple type and passed validation;
        /// otherwise the simple actions show and both advanced tab panels are hidden. Callers run
        /// RefreshTab afterwards, whose summary branch recomputes pnl_ViewAdvanced from the same
        /// conditions.
        /// </summary>
        private void RefreshHeaderActions()
        {
            if ((_reviewType == "advanced" || _reviewType == VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE)
                && _validationPassed)
            {
                pnl_ComplexHeaderActions.Visible = true;
                pnl_SimpleHeaderActions.Visible = false;
            }
            else
            {
                pnl_ComplexHeaderActions.Visible = false;
                pnl_SimpleHeaderActions.Visible = true;
                pnl_ViewAdvanced.Visible = false;
                pnl_ViewAdvancedSelected.Visible = false;
            }
        }

        /// <summary>
        /// CommandArgument carries the participant id and is parsed before the command name is
        /// checked; UpgradeRole sets Super-Contributor, DowngradeRole sets Contributor, and any
        /// other name changes nothing.
        /// </summary>
        protected void lbtn_EditParticipant_Command(object sender, CommandEventArgs e)
        {
            int participantId = int.Parse(e.CommandArgument.ToString());
            switch (e.CommandName)
            {
                case "UpgradeRole":
                    ParticipantDTO upgradeP = _bsMgr.GetParticipant(_loginContext, participantId, false);
                    upgradeP.Role = "Super-Contributor";
                    _bsMgr.SaveParticipant(this._loginContext, upgradeP);
                    DisplayStatusMessage(Resources.VaultNewReview.ReviewSummarySaveSuccess, true);
                    break;
                case "DowngradeRole":
                    ParticipantDTO downgradeP = _bsMgr.GetParticipant(_loginContext, participantId, false);
                    downgradeP.Role = "Contributor";
                    _bsMgr.SaveParticipant(this._loginContext, downgradeP);
                    DisplayStatusMessage(Resources.VaultNewReview.ReviewSummarySaveSuccess, true);
                    break;
            }
            
            
        }

        /// <summary>
        /// Preview is enabled when failed documents are permitted or at least one review document
        /// has finished conversion; the link names _prDocId as the document only with that
        /// permission. With no review documents the link stays disabled.
        /// </summary>
        private void EnabledPreviewButton()
        {
            lnk_PreviewReviewZones.Enabled = false;
            ReviewDocumentDTO[] reviewDocuments = _bsMgr.ListReviewDocuments(_loginContext, _reviewId, true, true);
            if (reviewDocuments != null && reviewDocuments.Length > 0)
            {
                lnk_PreviewReviewZones.Enabled = _isReviewFailedDocumentPermit
                    || reviewDocuments.Any(x => x.DocumentDTO.ConvertStatus == StatusCodes.STATUS_QUEUE_COMPLETE);
                lnk_PreviewReviewZones.NavigateUrl = $"../Main/Default.aspx?&action=loaddocumentandquit&reviewid={_reviewId}&previewmode=true&mode=preview&documentid={(_isReviewFailedDocumentPermit ? _prDocId : "")}";
            }
        }

        protected void reviewSummary_OnClick(object sender, EventArgs e)
        {
            // Switching to the summary tab only redraws panels; _selectedTab is not persisted
            // here, so the next postback reads the stored tab again.
            _selectedTab = TAB_SUMMARY_OPTION;
            _selectorsEnabled = true;
            RefreshTab();
        }

        protected void reviewAdvanced_OnClick(object sender, EventArgs e)
        {
            // RefreshTab can run first because PageLoadEvent already restored _reviewId,
            // _reviewType and _validationPassed; RetrieveViewState then supplies _prDocId and the
            // permission flag that EnabledPreviewButton reads.
            _selectedTab = TAB_ADVANCED_OPTION;
            RefreshTab();
            RetrieveViewState();
            EnabledPreviewButton();
        }

        protected void startReview_OnClick(object sender, EventArgs e)
        {
            // Hides the editing panels, then queues the REVIEWSTART postback so the wait state
            // renders before the long start runs.
            pnl_DocumentsAdvanced.Visible = false;
            pnl_ReviewParticipants.Visible = false;
            ActionClickEvent(Resources.VaultNewReview.ReviewStartingMessage, STEP_REVIEWSTART);
        }

        protected void reviewOnHold_OnClick(object sender, EventArgs e)
        {
            pnl_DocumentsAdvanced.Visible = false;
            pnl_ReviewParticipants.Visible = false;
            ActionClickEvent(Resources.VaultNewReview.ReviewOnHoldMessage, STEP_REVIEWONHOLD);
        }

        protected void cancelreview_OnClick(object sender, EventArgs e)
        {
            pnl_DocumentsAdvanced.Visible = false;
            pnl_ReviewParticipants.Visible = false;
            // Cancel also disables the whole page before the REVIEWCANCEL postback, so nothing can
            // be edited during the delete.
            pnl_newReviewPage.Enabled = false;
            ActionClickEvent(Resources.VaultNewReview.ReviewCancellingMessage, STEP_REVIEWCANCEL);
        }


        protected void optionsSave_OnClick(object sender, EventArgs e)
        {
            // The checkbox values go to UpdateReviewOptions, which writes each configurable option
            // only when its configuration allows changes.
            UpdateReviewOptions(chk_Independent.Checked, chk_AllowProposedChange.Checked, chk_AutoDelete.Checked, chk_MandatoryCategorization.Checked);
            DisplayStatusMessage(Resources.VaultNewReview.ReviewOptionsSaveSuccess, true);
        }

        protected void emailOptionsSave_OnClick(object sender, EventArgs e)
        {
            SaveEmailOptions();
            DisplayStatusMessage(Resources.VaultNewReview.EmailOptionsSaveSuccess, true);
        }

        #region Zip File

        /// <summary>
        /// Copies the zip to a temp directory and checks every file entry's format first, stopping
        /// if any is unsupported. It then builds one document per non-image file and one image-list
        /// document per folder of images, and saves each into the current review. The finally block
        /// closes the streams, shows the format error and removes the temp directory.
        /// </summary>
        private void UnpackZipFile(HttpPostedFile file)
        {
            // Place zip file on server
            string tempDir = _appMgr.GetTempFilename("zipfile", "dir");
            System.IO.Directory.CreateDirectory(tempDir);
            ICSharpCode.SharpZipLib.Zip.ZipFile zipFile = null;
            System.IO.FileStream fs = null;
            bool uploadAllowed = true;
            List<string> unsupportedFiles = new List<string>();
            try
            {
                string zipfile = tempDir + "/upload.zip";
                // The upload is written to a file first because the zip reader opens the archive
                // by path; the stream is closed so the reader can open the file.
                fs = new System.IO.FileStream(zipfile, System.IO.FileMode.Create);
                Utils.CopyStream(file.InputStream, fs);

                fs.Close();
                fs = null;

                // read ZIP file to create list of ZipEntryInfo objects
                zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(zipfile);
                List<ZipEntryInfo> zipEntryInfoList = new List<ZipEntryInfo>();
                Dictionary<string, ZipEntryInfo> imageListMap = new Dictionary<string, ZipEntryInfo>();
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zipFile)
                {
                    if (!zipEntry.IsFile)
                        continue;
                    // Slashes become backslashes so the Path methods and the folder split below
                    // see the entry's folders.
                    string fileName = zipEntry.Name.Replace("/", @"\");
                    if (!_bsMgr.IsFileFormatEnabledForUpload(this._loginContext, fileName))
                    {
                        log.Info(fileName
                            + " in zip file is not uploaded because it is not supported in configuration settings.");
                        unsupportedFiles.Add(fileName);
                        uploadAllowed = false;
                    }
                }

                // Returning here still runs the finally block, which shows the list of unsupported
                // entries.
                if (!uploadAllowed)
                {
                    return;
                }

                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zipFile)
                {
                    if (!zipEntry.IsFile)
                        continue;
                    string fileName = zipEntry.Name.Replace("/", @"\");
                    string fileExtension = System.IO.Path.GetExtension(fileName);
                    // The format is guessed from the extension alone; images are grouped,
                    // everything else becomes its own document.
                    FileFormatDTO fileFormat = _appMgr.FileFormatList.GuessFormat(fileExtension, null, false);
                    if (fileFormat.IsImage)
                    {
                        // identify ZipEntryInfo for image list document
                        string documentName;
                        string folderName = System.IO.Path.GetDirectoryName(fileName);
                        // The nearest folder names the image list: "scans\batch1\p1.tif" goes to
                        // batch1, "batch1\p1.tif" also to batch1, and "p1.tif" at the root to the
                        // uploaded zip's file name. Images in a\x and b\x therefore share one
                        // document named x.
                        int index = folderName.LastIndexOf(@"\"); // top level folder containing document is image list document name
                        if (index == -1)
                        {
                            if (Utils.StringIsEmpty(folderName))
                            {
                                documentName = System.IO.Path.GetFileName(file.FileName);
                            }
                            else
                            {
                                documentName = folderName;
                            }
                        }
                        else
                        {
                            documentName = folderName.Substring(index + 1);
                        }
                        ZipEntryInfo entryInfo;
                        if (imageListMap.ContainsKey(documentName))
                        {
                            entryInfo = imageListMap[documentName];
                        }
                        else
                        {
                            entryInfo = new ZipEntryInfo();
                            entryInfo.IsImageList = true;
                            entryInfo.DocumentName = documentName;
                            // The image list takes its format from its first image.
                            entryInfo.FileFormat = fileFormat;
                            imageListMap[documentName] = entryInfo;
                            zipEntryInfoList.Add(entryInfo);
                        }
                        // add current zip entry as file content of document(s) of image list
                        FileContentDTO fileContentDTO = new FileContentDTO();
                        fileContentDTO.FileName = System.IO.Path.GetFileName(fileName);
                        fileContentDTO.FileExtension = System.IO.Path.GetExtension(fileName);
                        fileContentDTO.Data = FileUtils.StreamToByteArray(zipFile.GetInputStream(zipEntry));
                        entryInfo.FileContents.Add(fileContentDTO);
                    }
                    else
                    {
                        // non-image files become documents
                        string documentName = fileName;
                        ZipEntryInfo entryInfo = new ZipEntryInfo();
                        entryInfo.DocumentName = documentName;
                        entryInfo.FileFormat = fileFormat;
                        zipEntryInfoList.Add(entryInfo);
                        FileContentDTO fileContentDTO = new FileContentDTO();
                        fileContentDTO.FileName = System.IO.Path.GetFileName(fileName);
                        fileContentDTO.FileExtension = System.IO.Path.GetExtension(fileName);
                        fileContentDTO.Data = FileUtils.StreamToByteArray(zipFile.GetInputStream(zipEntry));
                        entryInfo.FileContents.Add(fileContentDTO);
                    }
                }
                // Read once and shared by every document built below.
                ReviewDTO reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
                // process each zip entry
                foreach (ZipEntryInfo entryInfo in zipEntryInfoList)
                {
                    DocumentDTO doc = new DocumentDTO();
                    ReviewDocumentDTO revDoc = new ReviewDocumentDTO();
                    VaultReviewWizard vaultReviewWizard = new VaultReviewWizard(_bsMgr, _loginContext, _extSource);
                    vaultReviewWizard.SetCommonFields(doc, revDoc, reviewDto);
                    revDoc.ReferenceOnly = _isReference;
                    doc.TocLevel = Documents.TOC_LEVEL_ALL;
                    // A document with one file is named after that file; an image list with
                    // several images uses its folder name.
                    if (entryInfo.FileContents.Count == 1)
                    {
                        doc.FileName = entryInfo.FileContents[0].FileName;
                    }
                    else
                    {
                        doc.FileName = entryInfo.DocumentName;
                    }
                    doc.ContentType = entryInfo.FileFormat.DefaultContentType;
                    if (entryInfo.IsImageList)
                    {
                        doc.FormatName = "ImageList";
                    }
                    else
                    {
                        doc.FormatName = entryInfo.FileFormat.FormatName;
                    }
                    vaultReviewWizard.SetAdvancePreparation(doc, reviewDto);
                    _bsMgr.SaveDocument(this._loginContext, doc, revDoc, entryInfo.FileContents.ToArray());
                }
            }
            catch (ZipUnpackException ex)
            {
                // various exceptions for invalid zip files (e.g. zip file larger than 4GB)
                lbl_UploadError.Text = ex.Message;
                lbl_UploadError.Visible = true;
                return;
            }
            finally
            {
                Utils.CloseStreamSilent(fs);
                if (zipFile != null)
                {
                    try
                    {
                        zipFile.Close();
                    }
                    catch
                    {
                    }
                }

                // Shows the unsupported entries, each HTML-encoded, whenever the pre-check
                // rejected the zip.
                if (!uploadAllowed)
                {
                    lbl_UploadError.Text = Resources.VaultNewReview.ErrorFileFormatMsg + "<br/>"
                        + string.Join("<br/>", unsupportedFiles.Select(f => HttpUtility.HtmlEncode(f)));
                    lbl_UploadError.Visible = true;
                }
                // The temp directory is removed on every path, including errors.
                Utils.DeleteDirectorySilent(tempDir);
            }
        }

        #endregion


        /// <summary>
        /// Fills the advanced options from the review and its configuration. Auto-delete can be
        /// changed only when the root workgroup's AutoDeleteDays exists and is 0 or more and the
        /// review's AutoDelete allows change. The checkbox is the inverse of the stored value, so
        /// IntParam1 0 shows it checked. A missing MandatoryCategorization entry shows unchecked,
        /// enabled and visible.
        /// </summary>
        protected void DisplayReviewOptions()
        {
            ReviewDTO reviewDTO = _bsMgr.GetReview(this._loginContext, this._reviewId);
            chk_Independent.Checked = reviewDTO.Independent;

            ConfigDTO allowProposedChangeConfig = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "AllowProposedChange");
            chk_AllowProposedChange.Checked = allowProposedChangeConfig.IsIntParam1True;

            ConfigDTO autoDeleteDays = _bsMgr.GetConfiguration(_loginContext, ConfigDTO.WORKGROUP_OBJECT_TYPE, Workgroups.ROOT_WORKGROUP_ID, "AutoDeleteDays");
            int iAutoDeleteDays = autoDeleteDays != null ? autoDeleteDays.IntParam1 : -1;	// -1 indicates feature not configured, 0 indicates AlwaysDelete
            ConfigDTO autoDelete = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "AutoDelete");
            bool canTurnOffAutodelete = iAutoDeleteDays >= 0 && autoDelete.AllowChange;
            chk_AutoDelete.Enabled = canTurnOffAutodelete;
            chk_AutoDelete.Checked = !autoDelete.IsIntParam1True;

            ConfigDTO mandatoryCategorization = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "MandatoryCategorization");
            chk_MandatoryCategorization.Checked = mandatoryCategorization?.IsIntParam1True ?? false;
            chk_MandatoryCategorization.Enabled = mandatoryCategorization == null || mandatoryCategorization.AllowChange;

            ConfigDTO independentConfig = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "DefaultIndependent");
            pnl_Independent.Visible = independentConfig.AllowChange;
            pnl_AllowProposedChange.Visible = allowProposedChangeConfig.AllowChange;
            pnl_AutoDelete.Visible = canTurnOffAutodelete;
            pnl_MandatoryCategorization.Visible = mandatoryCategorization == null || mandatoryCategorization.AllowChange;
        }

        /// <summary>
        /// Independent is always saved on the review; the other options are written only when their
        /// configuration allows change.
        /// </summary>
        protected void UpdateReviewOptions(bool Independent, bool AllowProposedChange, bool AutoDelete, bool MandatoryCategorization)
        {
            ReviewDTO reviewDTO = _bsMgr.GetReview(this._loginContext, this._reviewId);
            reviewDTO.Independent = Independent;
            _bsMgr.SaveReview(this._loginContext, reviewDTO);

            ConfigDTO allowProposedChangeConfig = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "AllowProposedChange");
            if (allowProposedChangeConfig.AllowChange)
            {
                allowProposedChangeConfig.IntParam1 = AllowProposedChange ? 1 : 0;
                _bsMgr.SetSingleConfiguration(this._loginContext, allowProposedChangeConfig);
            }

            ConfigDTO autoDeleteDays = _bsMgr.GetConfiguration(_loginContext, ConfigDTO.WORKGROUP_OBJECT_TYPE, Workgroups.ROOT_WORKGROUP_ID, "AutoDeleteDays");
            ConfigDTO autoDelete = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "AutoDelete");
            // Uses the same rule as DisplayReviewOptions, and stores the inverse of the checkbox:
            // checked writes 0, unchecked writes 1.
            if (autoDeleteDays != null && autoDeleteDays.IntParam1 >= 0 && autoDelete.AllowChange)   // -1 indicates feature not configured, 0 indicates AlwaysDelete
            {
                autoDelete.IntParam1 = AutoDelete ? 0 : 1;
                _bsMgr.SetSingleConfiguration(this._loginContext, autoDelete);
            }

            var mandatoryCategorization = _bsMgr.GetConfiguration(this._loginContext, ConfigDTO.REVIEW_OBJECT_TYPE, _reviewId, "MandatoryCategorization");
            // A missing entry is built as a new review-level configuration for this review, then
            // passes through the same AllowChange check.
            if (mandatoryCategorization == null)
            {
                mandatoryCategorization = new ConfigDTO()
                {
                    AllowOverride = true,
                    EntryName = "MandatoryCategorization",
                    RefObjectType = ConfigDTO.REVIEW_OBJECT_TYPE.ToString(),
                    RefObjectId = _reviewId
                };
            }

            if (mandatoryCategorization.AllowChange)
            {
                mandatoryCategorization.IntParam1 = MandatoryCategorization ? 1 : 0;
                _bsMgr.SetSingleConfiguration(this._loginContext, mandatoryCategorization);
            }
        }

        /// <summary>
        /// Clears _confirmClose and queues a startup script that closes a top-level window or sends
        /// a framed page to VaultInbox.aspx.
        /// </summary>
        protected void CloseWindow()
        {
            _confirmClose = false;

            ScriptManager.RegisterStartupScript(
                Page,
                this.Page.GetType(),
                "closeWindowScript",
                "if(top==window) { window.close(); } else { window.location.href='VaultInbox.aspx'; }",
                true);
        }

        /// <summary>
        /// Read, change, save: only the status changes, and the review is fetched fresh so other
        /// fields keep their stored values.
        /// </summary>
        protected void UpdateReviewStatus(string newStatus)
        {
            ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
            reviewDTO.Status = newStatus;
            _bsMgr.SaveReview(_loginContext, reviewDTO);
        }

        /// <summary>
        /// A null or empty message leaves the previous text in place.
        /// </summary>
        private void DisplayStatusMessage(string message, bool isTemporary)
        {
            if (!string.IsNullOrEmpty(message))
            {
                _tempMessageText = message;
            }
        }

        /// <summary>
        /// Disables the page, shows the wait icon and message, persists state and queues the given
        /// step, so the waiting screen reaches the browser before the next request does the slow
        /// work.
        /// </summary>
        private void ActionClickEvent(string statusMessage, string nextStep)
        {
            pnl_newReviewPage.Enabled = false;
            pnl_ComplexHeaderActions.Visible = false;
            pnl_Summary.Visible = true;
            pnl_IconWarning.Visible = false;
            pnl_IconSuccess.Visible = false;
            pnl_IconWait.Visible = true;
            lbl_MessageText.Text = Selnomex.Tara.VeevaVaultSystemConnectorWeb.Resources.VaultNewReview.ReviewActionWaitingMessage;
            _tempMessageText = statusMessage;
            _displayMessage = true;

            PersistToViewState();
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DoPostBack", "__doPostBack('" + nextStep + "', '')", true);
        }

        private void RedirectOnInvalidVaultSession()
        {
            _vaultCtx = (VaultContext)_loginContext.ExternalSession;
            // Keeps the Vault session alive, then redirects to the timeout page if it is no longer
            // valid; endResponse true stops the request there.
            _vaultCtx.KeepAlive(true);

            if (!_vaultCtx.IsSessionValid)
            {
                Response.Redirect("Public/PRSessionTimeout.aspx", true);
            }
        }
    }
}
