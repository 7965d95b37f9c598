using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.CommonControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Shared;
using System.Collections.Generic;
using static Selnomex.Tara.BSInterface.Documents;
using System.Globalization;
using System.Linq;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.Bookmarks;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.Authentication;
using System.Threading;

namespace Selnomex.Tara.TaraWeb.Review
{
    /// <summary>
    /// Summary description for ShowMarkup.
    /// </summary>
    public class ShowMarkup : TaraPage
    {
        protected LinkButton LinkButton1;

        // set to have the popup control close itself
        protected bool _closeWindow = false;
        /// <summary>
        /// True only after ValidateAttachedFileToComment has stored an uploaded file during this
        /// request; SaveNewComment, SaveEdit and Revise then copy _attachmentId and _attachmentName
        /// onto the comment and put the text "Attachment" in place of empty comment text.
        /// </summary>
        protected bool _attachment = false;
        /// <summary>
        /// Set by AddCommentControl when the inline editor takes over the main new-comment area
        /// instead of sitting under a reply; while true, PreRender hides the main button bar and
        /// AddCommentControl hides the new-comment display and category panels.
        /// </summary>
        protected bool _topPosition = false;
        /// <summary>
        /// Id returned by SaveCommentAttachment for the uploaded file; 0 means no attachment, and
        /// the delete-attachment branch of commentCtrl_Click resets it to 0.
        /// </summary>
        protected int _attachmentId = 0;
        protected string _attachmentName = null;
        /// <summary>
        /// Set by lnk_NewOk_Click: false when a popup closes after a comment was saved, true when
        /// nothing was saved or the pane is not a popup.
        /// </summary>
        protected bool _showNoCommentSelected = false;
        /// <summary>
        /// Message shown to the user after a blocked or failed action; it is filled from
        /// SaveFailure messages, validation resources and the hidden review-zone case, and
        /// commentCtrl_Click compares it before and after SaveEdit to detect that a check stopped
        /// the save.
        /// </summary>
        protected string _formLoadMessage;
        /// <summary>
        /// Paragraph details from GetParagraphCommentDetails; element 0 is the current paragraph,
        /// its Comments is an array of threads, and element 0 of each thread is the thread head.
        /// GetComments rebuilds it, and on postback it is read back from Session.
        /// </summary>
        protected ParagraphCommentDetailsDTO[] _allParagraphInfo;
        /// <summary>
        /// Copied from the controller; the value "popup" makes injected scripts address
        /// window.opener and changes how lnk_NewOk_Click closes the window.
        /// </summary>
        protected string _commentLocation;
        protected string _commentWindowSize;
        /// <summary>
        /// Extension control that BindMasterCustomControl creates for the new-comment area;
        /// SaveNewComment calls its Validate and SaveValues, and it is hidden while an inline
        /// editor is open.
        /// </summary>
        protected ITaraWebExtensionControlSet _commentEditControl = null;
        protected ITaraWebExtensionControlSet _commentEditControlEditMode = null;

        // used to determine defafult behavior of page
        protected bool _initialLoad;

        // used to switch to the javascript link:  when using PDF
        protected bool _handlePDFPlugin = false;

        // used to switch redirect before rendering
        protected bool _formRedirect = false;

        //determines whether tablet buttons will be visible or not
        protected bool _isTabletModeAllowed = false;

        //used to determine whether the accept/apply buttons are being pressed
        protected bool _promptAcceptApply = false;

        //determines if the proposed button has been clicked
        protected bool _isProposedChange;

        // used on the client side to show number of open comments
        protected string _totalOpenChanges;

        // control state for how to handle comment mode
        protected CommentMode _commentMode;
        // used to record if the reference only mode is on or off
        protected bool _referenceOnly = false;

        #region GLOBAL CONSTANT
        /// <summary>
        /// Control-set keys passed to getITaraWebExtensionControlSet: the edit set supplies the
        /// extension shown with the new or edited comment, the list set supplies one extension
        /// control per thread head in the list.
        /// </summary>
        protected const string CONTROL_SET_COMMENT_WINDOW_EDIT = "commentWindowEdit";
        protected const string CONTROL_SET_COMMENT_WINDOW_LIST = "commentWindowList";
        #endregion

        // granular control state
        protected int _documentId;
        /// <summary>
        /// Format name of the reviewed document, kept in ViewState; DisplayParagraphInformation
        /// compares it with a fixed list of format names to decide whether a section id prefixes
        /// the paragraph label.
        /// </summary>
        protected string _formatName;

        // the paragraph Id that is passed by the end user
        protected string _paragraphId = null;
        /// <summary>
        /// Original paragraph text, first taken from the originaltext request value and then
        /// replaced by the first thread head that carries one (GetOriginalText); kept in ViewState
        /// and passed to GetParagraphCommentDetails.
        /// </summary>
        protected string _originalText = null;
        protected int _objectId;
        /// <summary>
        /// Review state held in session under the vid key; values written to it here (tab mode,
        /// quick accept mode, paragraph id, text height, track-change flag) outlive this request.
        /// </summary>
        protected ReviewController _controller;
        /// <summary>
        /// Object id of the comment whose inline editor is open, 0 when none; PreRender writes it
        /// to ViewState and the postback load reads it back so BindRepeaterData can recreate the
        /// editor before its Click event is raised.
        /// </summary>
        protected int _editPosition;
        /// <summary>
        /// Mode of the open inline editor; it is kept in ViewState with _editPosition and selects
        /// the save routine in commentCtrl_Click.
        /// </summary>
        protected CommentCtrl.CommentMode _editType;
        protected bool _reloadDocument;
        /// <summary>
        /// Set by NavigateByComment; PreRender then resolves the document part of the target
        /// paragraph when the format supports a document map.
        /// </summary>
        protected bool _navigateDocument;
        /// <summary>
        /// Paragraph and comment reached by comment navigation, taken from the controller's
        /// NavigationTarget.
        /// </summary>
        protected string _navigateToParagraphId;
        protected string _navigateToDocumentPart;
        protected string _navigateToCommentId;
        /// <summary>
        /// Review id copied from the controller; used for configuration checks, categories and
        /// replies.
        /// </summary>
        protected int _reviewId;
        /// <summary>
        /// Set when the controller reports no further comment in the chosen direction; PreRender
        /// then shows the no-more-comments text instead of the filter description.
        /// </summary>
        private bool _noMoreComments;
        /// <summary>
        /// Window key from the vid request value; it picks the controller in session and suffixes
        /// the session key that caches paragraph details.
        /// </summary>
        protected string _vid;
        /// <summary>
        /// Upper limit on the length of both the comment text and the paragraph text, checked
        /// before a new comment is saved.
        /// </summary>
        protected int _MaxTextLength;
        /// <summary>
        /// Paragraph id last written to the banner frame's navigator field; null becomes "-1".
        /// </summary>
        protected string recNavParagraphId;
        /// <summary>
        /// True when the format supports rich text and the document's server version compares at or
        /// above "3.5.0"; decided on first load and kept in ViewState. It turns on XML validation
        /// and the running-id and editor-format conversions of paragraph text.
        /// </summary>
        protected bool _richEditing;
        /// <summary>
        /// Set when the edit extension rejects a new comment, so the page carries the validation
        /// message through the postback.
        /// </summary>
        protected bool _isPostBackErrorMsg;
        protected TabStripCtrl tab_Action;
        /// <summary>
        /// Bookmark whose text became the draft comment; after a successful save
        /// DeleteConvertedBookmark removes it. Empty when the draft did not come from a bookmark.
        /// </summary>
        protected string _bookmarkId;
        /// <summary>
        /// Edits are allowed only online and on a real paragraph; NavigateByComment uses it to move
        /// to the edit page when navigation lands on the general paragraph.
        /// </summary>
        protected bool _allowEdit;
        protected bool _allowPdfAsImageReview;
        protected bool _allowProposedChange;
        protected string _inlineEditingMode;
        protected bool _allowComments;
        protected bool _allowReplies;
        /// <summary>
        /// Paragraph-level permission from AllowParagraphEdit, fetched on load and again in
        /// PreRender because postback events may change the paragraph.
        /// </summary>
        protected bool _allowParagraphEdit;
        /// <summary>
        /// Set with _hasDuplicateDataSource from the same permission call; when editing is refused
        /// they pick the explanation written into the comment box.
        /// </summary>
        protected bool _paragraphReadOnly;
        protected bool _hasDuplicateDataSource;
        /// <summary>
        /// Result of CanAuthorAccept, computed before DataBind so rep_Paragraphs_ItemDataBound can
        /// gate accept, revise and merge on proposed-change threads.
        /// </summary>
        protected bool _authorHasRightsForAllReviewers;
        /// <summary>
        /// True when the format name is "Default"; such documents keep the cancel button in a popup
        /// and do not get the popup reload script.
        /// </summary>
        protected bool _unsupportedDoc;

        protected bool _isShowTinyMCEToolbar;

        // store the control edit information from reloading of the page
        protected TaraWebExtensionEntryDTO _windowEditExtensionDTO = null;
        protected TaraWebExtensionEntryDTO _windowListExtensionDTO = null;

        protected Literal lit_DocumentName2;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.TagBlock TagBlock1;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag1;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag2;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag ScriptTag2;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag ScriptTag3;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag ScriptTag4;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag ScriptTag5;
        protected Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag ScriptTag6;
        protected HtmlForm Form1;
        /// <summary>
        /// SetUrl reads the value "true" as a request to leave the tab at once when nothing was
        /// typed.
        /// </summary>
        protected HiddenField txtRedirect;
        protected Label Label1;
        protected Literal lit_DocumentName;
        protected Literal lit_paragraphId;
        /// <summary>
        /// Posted tab choice: "1", "2" and "3" send the postback to the bookmark, edit and
        /// paragraph-notify pages through SetUrl.
        /// </summary>
        protected HiddenField txt_Tabbed;
        protected LinkButton lnk_Refresh;
        protected Panel pnl_NewComment;
        protected Panel pnl_NewComment_Display;
        protected Literal lit_CommentTitle;
        protected HyperLink lnk_AttachFile;
        protected FileUpload fil_UploadAttachment;
        protected Label lbl_ErrMesgComment;
        protected TextBox txt_CommentText;
        protected HtmlTableRow tr_paraHeader;
        protected Literal lit_ChangeTitle;
        protected Label lbl_ErrMesgPara;
        protected HtmlGenericControl divTabletButtonLocation;
        protected HtmlGenericControl Tbl_Buttons_Tablet;
        protected HtmlGenericControl li_NewOk_Tablet;
        protected LinkButton lnk_NewOK_Tablet;
        protected LinkButton lnk_NewCancel_Tablet;
        protected HtmlGenericControl li_NewApply_Tablet;
        protected LinkButton lnk_NewApply_Tablet;
        protected HtmlGenericControl li_NewApplyAccept_Tablet;
        protected LinkButton lnk_NewApplyAccept_Tablet;
        protected HtmlGenericControl li_Cancel_Tablet;
        protected LinkButton lnk_Cancel_Tablet;
        protected LinkButton lnk_HideCommentFrame_Tablet;
        protected Panel pnl_ShrinkButtons;
        protected LinkButton lnk_ShrinkEdit;
        protected LinkButton lnk_ExpandEdit;
        protected Panel pnl_ParaText;
        protected Literal lit_ParaText;
        protected Panel pnl_txt_ParaText;
        protected TextBox txt_ParaText;
        protected Panel pnl_ExcelFormulaResult;
        protected Literal lit_ExcelFormulaResult;
        protected PlaceHolder pnl_CommentEdit;
        protected PlaceHolder pnl_NewComment_Edit;
        protected PlaceHolder pnl_CommentCategoryText;
        protected Label Label2;
        protected DropDownList cbo_commentCategoryText;
        protected HtmlGenericControl Tbl_Buttons;
        protected HtmlGenericControl li_NewOk;
        protected LinkButton lnk_NewOk;
        protected LinkButton lnk_NewCancel;
        protected HtmlGenericControl li_NewApply;
        protected LinkButton lnk_NewApply;
        protected HtmlGenericControl li_NewApplyAccept;
        protected LinkButton lnk_NewApplyAccept;
        protected HtmlGenericControl li_Cancel;
        protected LinkButton lnk_Cancel;
        protected LinkButton lnk_HideCommentFrame;
        protected HtmlGenericControl span_NavByComments;
        protected Label Label3;
        protected LinkButton lnk_PrevComment;
        protected Label lbl_NavByDesc;
        protected LinkButton lnk_NextComment;
        protected LinkButton lnk_AcceptCloseAll;
        protected Literal lit_OtherComments;
        protected Label lbl_QuickAccept;
        protected DropDownList cbo_QuickAccept;
        protected CheckBox chk_TrackChanges;
        protected Repeater rep_Paragraphs;
        /// <summary>
        /// Baseline paragraph text; a posted txt_ParaText that differs from it turns a new comment
        /// into a proposed change.
        /// </summary>
        protected TextBox txt_Paragraph_Original;
        protected TextBox txt_ParaHidden;

        #region PageLoad
        /// <summary>
        /// Runs on every request before control events: it reads the controller and permissions,
        /// then either restores state from ViewState and Session (postback) or resolves the
        /// paragraph and builds the form (first load). The repeaters are rebound on both paths so
        /// nested commands can be raised.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);
            _isShowTinyMCEToolbar = _loginContext.UserTypeRuntimePermission.CMP_TINYMCE_BUTTON;
            _formRedirect = false;
            DisableNewWizardBrand = true;
            lbl_ErrMesgComment.Text = "";
            lbl_ErrMesgComment.Visible = false;
            lbl_ErrMesgPara.Text = "";
            lbl_ErrMesgPara.Visible = false;
            _MaxTextLength = _appMgr.maxTextLength;

            // The comment mode starts as CHANGE; ShowMarkup_PreRender recomputes it from review
            // status, roles, review zones and offline edits before rendering.
            _commentMode = CommentMode.CHANGE;

            if (_commentMode != CommentMode.DISABLED)
            {
                // Registers the comment box with the client unsaved-changes check; when the
                // navigate warning is off, the generated script skips the element named
                // txt_CommentText.
                MonitorChanges(txt_CommentText);
            }

            // Each of these controls sets needToConfirm to false on click, so posting back through
            // them does not raise the unsaved-changes prompt set up by MonitorChanges.
            BypassModifiedMethod(this.lnk_Cancel);
            BypassModifiedMethod(this.lnk_ExpandEdit);
            BypassModifiedMethod(this.lnk_NewApply);
            BypassModifiedMethod(this.lnk_NewCancel);
            BypassModifiedMethod(this.lnk_NewOk);
            BypassModifiedMethod(this.lnk_NextComment);
            BypassModifiedMethod(this.lnk_PrevComment);
            BypassModifiedMethod(this.lnk_Refresh);
            BypassModifiedMethod(this.lnk_ShrinkEdit);
            BypassModifiedMethod(this.lnk_NewApplyAccept);
            BypassModifiedMethod(this.lnk_NewApplyAccept_Tablet);
            BypassModifiedMethod(this.cbo_commentCategoryText);

            _vid = Request["vid"];
            // Without a controller for the vid the request goes to the error page;
            // Response.Redirect ends the response, so the code below does not run for it.
            _controller = ReviewController.Get(Session, _vid);
            if (_controller == null)
            {
                Response.Redirect(_appMgr.Logging.GetErrorRedirectUrl(Logging.ErrorType.NO_REVIEW_CONTROLLER));
            }
            // A request value overrides the stored inline editing mode; with neither present
            // "False" is used. Writing it back lets later requests without the parameter keep the
            // mode.
            if (Request["InlineEditingMode"] == null)
            {
                if (_controller.InlineEditingMode == null)
                    _inlineEditingMode = "False";
                else
                    _inlineEditingMode = _controller.InlineEditingMode;
            }
            else
                _inlineEditingMode = Request["InlineEditingMode"];
            _controller.InlineEditingMode = _inlineEditingMode;
            _reviewId = _controller.ReviewId;

            // PDF files reviewed as documents, not images, turn on the plugin handling when the
            // configured compatibility version compares at or above "4.1.0".
            if (_controller.FileFormatDTO.FormatName == "PDF" && !_controller.AllowPdfAsImageReview)
            {
                string pdfPluginCompatibility = _appMgr.GetWebConfig("Tara.PDF.PluginCompatibility");
                if (Utils.CompareVersionStrings(pdfPluginCompatibility, "4.1.0") >= 0)
                    _handlePDFPlugin = true;
                else
                    _handlePDFPlugin = false;
            }

            // A pending reset outside popup mode sends the pane to the general paragraph "-1";
            // otherwise the request's paragraphid is used, with "" when absent.
            if (_controller.ResetParagraphId && _controller.CommentLocation != "popup")
            {
                _paragraphId = "-1";
            }
            else
            {
                _paragraphId = Utils.ParseOptionalString(Request["paragraphid"], "");
            }

            _controller.paragraphId = _paragraphId;
            // Permission is checked for the paragraph from the request; on postback the paragraph
            // id is then replaced from ViewState, and PreRender asks again for the final one.
            ParagraphPermission permission = _bsMgr.AllowParagraphEdit(_loginContext, _controller.ReviewId,
                _controller.DocumentId, _paragraphId);
            _allowParagraphEdit = permission.AllowEdit;
            _paragraphReadOnly = permission.ReadOnly;
            _hasDuplicateDataSource = permission.HasDuplicateDataSource;
            _allowComments = _controller.AllowComments;
            _allowReplies = _controller.AllowReplies;
            _allowProposedChange = _controller.AllowProposedChange;
            _allowPdfAsImageReview = _controller.AllowPdfAsImageReview;
            // Edits need the controller's permission, online mode and a real paragraph, so the
            // general paragraph "-1" never allows them.
            _allowEdit = _controller.AllowEdits
                && !_bsMgr.IsInOfflineMode()
                && _paragraphId != "-1";
            _commentLocation = _controller.CommentLocation;
            _commentWindowSize = _controller.GetCommentWindowSize().ToString();
            _unsupportedDoc = _controller.FileFormatDTO.FormatName == "Default";

            // When the controller's current tab is not the comments tab, SetUrl moves the user to
            // that tab's page.
            TabsController.PopulateTabs(tab_Action, _controller, _bsMgr, _paragraphId);
            if (_controller.CurrentTabMode != ReviewController.TabMode.COMMENTS)
            {
                String navUrl = TabsController.GetPageUrl(_controller.CurrentTabMode);
                SetUrl(navUrl);
            }
            // The extension control sets are fetched on every request because
            // BindMasterCustomControl and the save paths need them both on first load and on
            // postback.
            _windowEditExtensionDTO = _appMgr.getITaraWebExtensionControlSet(_loginContext,
                    _controller.ReviewDTO.WorkgroupId, CONTROL_SET_COMMENT_WINDOW_EDIT);
            _windowListExtensionDTO = _appMgr.getITaraWebExtensionControlSet(_loginContext,
                    _controller.ReviewDTO.WorkgroupId, CONTROL_SET_COMMENT_WINDOW_LIST);

            if (IsPostBack)
            {
                // handles the trackchange flag
                if (chk_TrackChanges.Visible)
                {
                    // The checkbox value is copied only while it is shown; the user-type
                    // permission that hides it leaves the controller's setting untouched.
                    _controller.ShowTrackChange = chk_TrackChanges.Checked;
                }
                _controller.QuickAccept = cbo_QuickAccept.SelectedValue;

                // ResetForm and PreRender write these ViewState entries; they must exist before a
                // postback reaches these casts.
                _editPosition = (int)ViewState["editposition"];
                _editType = (CommentCtrl.CommentMode)ViewState["edittype"];

                // Paragraph details are taken from the session cache rather than refetched, so the
                // repeaters are rebuilt with the same data that was rendered.
                _allParagraphInfo = (ParagraphCommentDetailsDTO[])Session["allparagraphinfo" + _vid];

                _originalText = (string)ViewState["originaltext"];
                _paragraphId = (string)ViewState["paragraphId"];
                _documentId = (int)ViewState["documentId"];
                _formatName = (string)ViewState["formatName"];
                _richEditing = (bool)ViewState["richEditing"];
                _referenceOnly = (bool)ViewState["referenceOnly"];
                _bookmarkId = (string)ViewState["bookmarkId"];

                // A pending tab switch posted by the client leaves this page through SetUrl before
                // the rest of the postback work.
                if (txt_Tabbed.Value == "1")
                {
                    SetUrl("ShowBookmark");
                }
                else if (txt_Tabbed.Value == "2")
                {
                    SetUrl("ShowEdit");
                }
                else if (txt_Tabbed.Value == "3")
                {
                    SetUrl("ShowNotifyParagraph");
                }

                if (_paragraphId == null)
                {
                    lit_paragraphId.Text = "";
                }
                else
                {
                    DisplayParagraphInformation();
                }

                // Rebinding here, before postback events, recreates the nested repeaters and any
                // open inline editor with their old ids so their ItemCommand and Click events can
                // be raised; SetupEventHandlers then attaches the command handlers to the rebuilt
                // repeaters.
                BindRepeaterData();
                BindMasterCustomControl();
                SetupEventHandlers();
            }
            else // initial page load
            {
                // First load: edits start as not revised, which lets PreRender show the
                // disabled-comment reason in the comment box.
                _controller.EditRevised = false;
                // Rich editing is fixed here and read from ViewState on postbacks, so it stays
                // constant for the life of the page.
                _richEditing = _controller.FileFormatDTO.SupportsRichTextEditing
                               && Utils.CompareVersionStrings(_controller.DocumentDTO.ServerVersion, "3.5.0") >= 0;
                ViewState["richEditing"] = _richEditing;

                // set initial trackchange flag
                chk_TrackChanges.Checked = _controller.ShowTrackChange;
                cbo_QuickAccept.SelectedValue = _controller.QuickAccept;
                
                String paragraphIdQueryString;
                
                // An empty but present paragraphid uses the controller's paragraph id, already
                // assigned earlier in this method, or "-1" when it holds none.
                if (Request["paragraphid"] == "")
                {
                    _controller.ResetParagraphId = false;
                    if (_controller.paragraphId == null)
                    {
                        paragraphIdQueryString = "-1";
                    }
                    else
                    {
                        paragraphIdQueryString = _controller.paragraphId;
                    }
                }
                else
                {
                    if (_controller.ResetParagraphId && _controller.CommentLocation != "popup")
                    {
                        _controller.ResetParagraphId = false;
                        paragraphIdQueryString = "-1";
                    }
                    else
						paragraphIdQueryString = Request["paragraphid"];

                    // An absent paragraphid becomes the general paragraph "-1" except for PDF,
                    // where null stays and later means all paragraphs.
                    if (paragraphIdQueryString == null && _controller.FileFormatDTO.FormatName != "PDF")
                    {
                        paragraphIdQueryString = "-1";
                    }
                }

                // A paragraph id of "X" skips recording the navigation and building the form, so
                // no comments are fetched on this load.
                if (paragraphIdQueryString != "X")
                {
                    recordNavigationByParagraphId(paragraphIdQueryString);
                    ResetForm(_controller.DocumentId, paragraphIdQueryString, Request["originaltext"]);
                }
                DisplayParagraphInformation();
            }
            
            // In review zones, a paragraph whose zone role for the user is "hidden" gets a message
            // and the new-comment panel and thread list are hidden.
            if ( _controller.IsReviewZoneEnabled && _paragraphId != null && _paragraphId != "-1" )
            {
                if (_controller.GetSubjectReviewZoneRole(_paragraphId).ToLower(CultureInfo.InvariantCulture) == "hidden")
                {
                    _formRedirect = true;
                    _formLoadMessage = Resources.ShowMarkup.JavascriptMsg4;
                    pnl_NewComment.Visible = false;
                    rep_Paragraphs.Visible = false;
                }
            }
            // The reset request is consumed on every load so it affects only the next page load
            // after it was set.
            _controller.ResetParagraphId = false;
        }

        /// <summary>
        /// Leaves for another tab page of the same vid and paragraph. ShowEdit redirects at once
        /// after switching the tab mode. Other pages re-derive the tab mode from the navigation
        /// mode and then redirect, ask the client to confirm unsaved text, or reselect the first
        /// tab when nothing changed and no redirect was requested.
        /// </summary>
        private void SetUrl(string page)
        {

            // Both query values are URL-encoded; a null paragraph id encodes as an empty value.
            string pageUrl = page + ".aspx?vid=" + HttpUtility.UrlEncode(_vid) + "&paragraphid=" + HttpUtility.UrlEncode(_paragraphId);

            if (page == "ShowEdit")
            {
                _controller.CurrentTabMode = ReviewController.TabMode.EDITS;
                Response.Redirect(pageUrl);
            }
            else
                SetNavigateMode();
            
            // A posted redirect flag with an unchanged paragraph and a blank comment leaves
            // without asking.
            if (txtRedirect.Value == "true" &&
                (WebUtils.PostedStringsEqual(txt_ParaText.Text, txt_Paragraph_Original.Text) &&
                txt_CommentText.Text.Trim() == ""))
            {
                Response.Redirect(pageUrl);
            }
            else if (!WebUtils.PostedStringsEqual(txt_ParaText.Text, txt_Paragraph_Original.Text) || txt_CommentText.Text != "")
            {
                if (!_referenceOnly && _allowComments && !txt_CommentText.ReadOnly)
                {
                    tab_Action.ValidationFail = true;
                    // Marking the tab strip as failed keeps the current tab while
                    // confirmUnsavedChangesSwitchTab decides on the client.
                    ClientScript.RegisterClientScriptBlock(GetType(), "promptUser", "confirmUnsavedChangesSwitchTab(" + Utils.QuoteForJavascript(pageUrl) + ");", true);
                }
                else
                {
                    Response.Redirect(pageUrl);
                }
            }
            else
            {
                // Nothing typed and no redirect request: the tab strip snaps back to its first
                // item.
                tab_Action.SelectedItem = tab_Action.Items.FirstOrDefault();
            }
        }

        /// <summary>
        /// Adds a control's client id to the monitorChangesIDs array and a null placeholder at the
        /// same index in monitorChangesValues; list controls add one entry per item using ASP.NET's
        /// ClientID_index naming, so a three-item RadioButtonList with client id rb adds rb_0, rb_1
        /// and rb_2.
        /// </summary>
        protected void MonitorChanges(WebControl wc)
        {
            if (wc == null)
                return;

            if (wc is CheckBoxList || wc is RadioButtonList)
            {
                for(int i=0; i<((ListControl)wc).Items.Count; i++)
                {
                    ClientScript.RegisterArrayDeclaration("monitorChangesIDs", "\"" + wc.ClientID + "_" + i + "\"");
                    ClientScript.RegisterArrayDeclaration("monitorChangesValues", "null");
                }
            }
            else
            {
                ClientScript.RegisterArrayDeclaration("monitorChangesIDs", "\"" + wc.ClientID + "\"");
                ClientScript.RegisterArrayDeclaration("monitorChangesValues", "null");
            }

            // The snapshot script is registered once per page, however many controls are
            // monitored.
            AssignMonitorChangeValuesOnPageLoad();
        }

        /// <summary>
        /// Emits the client functions behind the unsaved-changes prompt: a startup script snapshots
        /// each monitored value after the page loads, and window.onbeforeunload compares the
        /// current values against that snapshot and returns a warning text when one differs. A
        /// current value equal to the CustomResource27 text does not count as a change. After a
        /// prompt, needToConfirm stays false for 750 ms before resetFlag restores it.
        /// </summary>
        protected void AssignMonitorChangeValuesOnPageLoad()
        {
            // Both registrations sit behind this key check, so later MonitorChanges calls in the
            // same request add ids but not another copy of the script.
            if (!ClientScript.IsStartupScriptRegistered("monitorChangesAssignment"))
            {
                ClientScript.RegisterStartupScript(GetType(), "monitorChangesAssignment",
                "<script language=\"JavaScript\">\r\n" +
                "\t\t\t\t\t\tassignInitialValuesForMonitorChanges();\r\n" +
                "\t\t\t\t\t  </script>");

                // With the navigate warning on, every monitored element is compared; the other
                // variant skips the element named txt_CommentText, so comment text alone never
                // raises the prompt.
                if (_appMgr.CommentWindowNavigateWarning)
                {
                    ClientScript.RegisterClientScriptBlock(GetType(), "monitorChangesAssignmentFunction",
                        "<script language=\"JavaScript\">\r\n" +
                        "\t\t\t\t\t\tfunction assignInitialValuesForMonitorChanges() {\r\n" +
                        "\t\t\t\t\t\t    for (var i = 0; i < monitorChangesIDs.length; i++) {\r\n" +
                        "\t\t\t\t\t\t      var elem = document.getElementById(monitorChangesIDs[i]);\r\n" +
                        "\t\t\t\t\t\t      if (elem) if (elem.type == 'checkbox' || elem.type == 'radio') \r\n" +
                        "\t\t\t\t\t\t          monitorChangesValues[i] = elem.checked;\r\n" +
                        "\t\t\t\t\t\t      else monitorChangesValues[i] = elem.value;\r\n" +
                        "\t\t\t\t\t\t    }\r\n" +
                        "\t\t\t\t\t\t }\r\n" +
                        "               \r\n" +
                        "\t\t\t\t\t\tvar needToConfirm = true;\r\n" +
                        "\t\t\t\t\t\twindow.onbeforeunload = confirmClose;\r\n" +
                        "\t\t\t\t\t\t\r\n" +
                        "\t\t\t\t\t\tfunction confirmClose() {\r\n" +
                        "\t\t\t\t\t\t\tif (!needToConfirm)\r\n" +
                        "                            {\r\n" +
                        "                                return;\r\n" +
                        "                            }\r\n" +
                        "               \r\n" +
                        "\t\t\t\t\t\t\tfor (var i = 0; i < monitorChangesValues.length; i++) {\r\n" +
                        "\t\t\t\t\t\t\t\tvar elem = document.getElementById(monitorChangesIDs[i]);\r\n" +
                        "                                if(elem != null)\t\t\t\t\t\t\t\t\r\n" +
                        "                                    if (elem) if (((elem.type == 'checkbox' || elem.type == 'radio') && elem.checked != monitorChangesValues[i]) || (elem.type != 'checkbox' && elem.type != 'radio' && (elem.value != monitorChangesValues[i] && elem.value!=" + Utils.QuoteForJavascript(Resources.ShowMarkup.CustomResource27) + "))) { needToConfirm = false; setTimeout('resetFlag()', 750); return " + Utils.QuoteForJavascript(Resources.ShowMarkup.JavascriptMsg2) + "; }}}" +
                        "function resetFlag() { needToConfirm = true; }" +
                        "</script>");
                }
                else
                {
                    ClientScript.RegisterClientScriptBlock(GetType(), "monitorChangesAssignmentFunction",
                        "<script language=\"JavaScript\">\r\n" +
                        "\t\t\t\t\t\tfunction assignInitialValuesForMonitorChanges() {\r\n" +
                        "\t\t\t\t\t\t    for (var i = 0; i < monitorChangesIDs.length; i++) {\r\n" +
                        "\t\t\t\t\t\t      var elem = document.getElementById(monitorChangesIDs[i]);\r\n" +
                        "\t\t\t\t\t\t      if (elem) if (elem.type == 'checkbox' || elem.type == 'radio') \r\n" +
                        "\t\t\t\t\t\t          monitorChangesValues[i] = elem.checked;\r\n" +
                        "\t\t\t\t\t\t      else monitorChangesValues[i] = elem.value;\r\n" +
                        "\t\t\t\t\t\t    }\r\n" +
                        "\t\t\t\t\t\t }\r\n" +
                        "               \r\n" +
                        "\t\t\t\t\t\tvar needToConfirm = true;\r\n" +
                        "\t\t\t\t\t\twindow.onbeforeunload = confirmClose;\r\n" +
                        "\t\t\t\t\t\t\r\n" +
                        "\t\t\t\t\t\tfunction confirmClose() {\r\n" +
                        "\t\t\t\t\t\t\tif (!needToConfirm)\r\n" +
                        "                            {\r\n" +
                        "                                return;\r\n" +
                        "                            }\r\n" +
                        "               \r\n" +
                        "\t\t\t\t\t\t\tfor (var i = 0; i < monitorChangesValues.length; i++) {\r\n" +
                        "\t\t\t\t\t\t\t\tvar elem = document.getElementById(monitorChangesIDs[i]);\r\n" +
                        "                                if(elem != null && elem.name != 'txt_CommentText')\t\t\t\t\t\t\t\t\r\n" +
                        "                                    if (elem) if (((elem.type == 'checkbox' || elem.type == 'radio') && elem.checked != monitorChangesValues[i]) || (elem.type != 'checkbox' && elem.type != 'radio' && (elem.value != monitorChangesValues[i] && elem.value!=" + Utils.QuoteForJavascript(Resources.ShowMarkup.CustomResource27) + "))) { needToConfirm = false; setTimeout('resetFlag()', 750); return " + Utils.QuoteForJavascript(Resources.ShowMarkup.JavascriptMsg2) + "; }}}" +
                        "function resetFlag() { needToConfirm = true; }" +
                        "</script>");
                }
            }
        }

        /// <summary>
        /// Replaces any onclick already on the control; handlers that need more set their own full
        /// onclick string later.
        /// </summary>
        protected void BypassModifiedMethod(WebControl wc)
        {
            wc.Attributes["onclick"] = GetBypassModifiedMethodScript();
        }

        protected string GetBypassModifiedMethodScript()
        {
            return "needToConfirm = false;";
        }

        /// <summary>
        /// Maps the navigation mode onto the tab mode; CONTENTS opens the comments tab, and any
        /// other value leaves the tab mode as it was.
        /// </summary>
        private void SetNavigateMode()
        {
            switch (_controller.NavigateMode)
            {
                case ReviewController.NavMode.BOOKMARKS:
                    _controller.CurrentTabMode = ReviewController.TabMode.BOOKMARKS;
                    break;
                case ReviewController.NavMode.COMMENTS:
                    _controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;
                    break;
                case ReviewController.NavMode.CONTENTS:
                    _controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;
                    break;
                case ReviewController.NavMode.EDITS:
                    _controller.CurrentTabMode = ReviewController.TabMode.EDITS;
                    break;
                case ReviewController.NavMode.REVIEWZONES:
                    _controller.CurrentTabMode = ReviewController.TabMode.REVIEWZONES;
                    break;
            }
        }

        /// <summary>
        /// Points the page at a paragraph: stores the ids in fields and ViewState, refetches
        /// comments, rebinds and resets the text boxes. GetComments must run before
        /// GetOriginalText, which reads _allParagraphInfo[0].
        /// </summary>
        private void ResetForm(int documentId, string paragraphId, string sOriginalText)
        {
            _paragraphId = paragraphId;
            ViewState["paragraphId"] = _paragraphId;

            _documentId = documentId;
            ViewState["documentId"] = _documentId;
            _formatName = _controller.DocumentDTO.FormatName;
            ViewState["formatName"] = _formatName;

            // May be null, as when comment navigation calls this; GetOriginalText can replace it
            // from the paragraph's threads.
            _originalText = sOriginalText;
            
            GetComments();
            GetOriginalText();

            BindRepeaterData();
            BindMasterCustomControl();

            // The title is HTML-encoded before it is placed in the literal.
            lit_DocumentName.Text = HttpUtility.HtmlEncode(_controller.DocumentDTO.Title);
            lit_DocumentName2.Text = lit_DocumentName.Text;
            _referenceOnly = _controller.ReferenceOnly;
            ViewState["referenceOnly"] = _referenceOnly;

            // A draft carried in Session from a bookmark fills the comment box only when the
            // request also names the bookmark; the session entry is cleared either way, so it
            // applies once.
            if (Session["commentFromBookmark"] != null && !Utils.StringIsEmpty(Session["commentFromBookmark"].ToString()))
            {
                if (Request["bookmarkId"] != null && !Utils.StringIsEmpty(Request["bookmarkId"].ToString()))
                {
                    txt_CommentText.Text = Session["commentFromBookmark"].ToString();
                    ViewState["bookmarkId"] = (string)Request["bookmarkId"];
                }
                else
                {
                    txt_CommentText.Text = "";
                    ViewState["bookmarkId"] = "";
                }
                Session["commentFromBookmark"] = null;
            }
            else
            {
                txt_CommentText.Text = "";
                ViewState["bookmarkId"] = "";
            }
            // The paragraph box is emptied here; PreRender refills it from the paragraph HTML when
            // the load is not a postback or _applyChange is set.
            txt_ParaText.Text = "";
            txt_CommentText.CssClass = "";
        }

        /// <summary>
        /// Skips the general paragraph and null. Otherwise it scans threads in order and keeps the
        /// first head with non-empty OriginalText; with none, the value passed to ResetForm stays.
        /// The result goes to ViewState for later postbacks.
        /// </summary>
        private void GetOriginalText()
        {
            if (_paragraphId != null && !_paragraphId.Equals("-1"))
            {
                foreach (CommentDTO[] comments in _allParagraphInfo[0].Comments)
                {
                    if (!Utils.StringIsEmpty(comments[0].OriginalText))
                    {
                        _originalText = comments[0].OriginalText;
                        break;
                    }
                }

                ViewState["originaltext"] = _originalText;
            }
        }

        /// <summary>
        /// Creates the new-comment extension at most once per request: the FindControl check stops
        /// a second copy when load and a handler both call this. The control gets a fixed id so it
        /// is recreated with the same id on postback and keeps its posted values; it is seeded with
        /// the current box values in mode "NEW".
        /// </summary>
        private void BindMasterCustomControl()
        {
            if (_windowEditExtensionDTO != null)
            {
                if (pnl_CommentEdit.FindControl("CommentEditControl") == null)
                {
                    CommentDTO dto = new CommentDTO();
                    dto.CommentText = txt_CommentText.Text;
                    dto.OriginalText = _originalText;
                    dto.ParagraphId = _paragraphId;
                    dto.DocumentId = _documentId;
                    dto.CategoryText = cbo_commentCategoryText.Text;
                    dto.ParagraphText = txt_ParaText.Text;
                    dto.SubjectId = _loginContext.SubjectId;
                    dto.ReviewId = Convert.ToInt32(_controller.ReviewId.ToString());

                    // The configured path is loaded as a user control and must implement
                    // ITaraWebExtensionControlSet, or the cast throws.
                    _commentEditControl = (ITaraWebExtensionControlSet)LoadControl(_windowEditExtensionDTO.path.ToString());
                    _commentEditControl.ID = "CommentEditControl";
                    pnl_CommentEdit.Controls.Add((Control)_commentEditControl);
                    _commentEditControl.Initialize(
                        _appMgr, _controller, this, _windowEditExtensionDTO.controlElement, "NEW", dto);
                    
                    _commentEditControl.Visible = true;
                }
            }
        }
        
        /// <summary>
        /// CanAuthorAccept must run before DataBind because rep_Paragraphs_ItemDataBound reads its
        /// result; a remembered edit position then reopens the inline editor on the freshly built
        /// repeaters.
        /// </summary>
        private void BindRepeaterData()
        {
            rep_Paragraphs.DataSource = _allParagraphInfo;
            _authorHasRightsForAllReviewers = CanAuthorAccept();
            rep_Paragraphs.DataBind();

            if (_editPosition != 0)
            {
                AddCommentControl(_editPosition, _editType);
            }
        }

        /// <summary>
        /// Returns true when no callback handler is configured, for all or general paragraphs, and
        /// for non-authors. Otherwise it collects the distinct submitters of open proposed-change
        /// thread heads and returns false if the author lacks rights for any of them; open "P"
        /// threads from subjects 7, 7 and 9 check 7 and 9 once each.
        /// </summary>
        private bool CanAuthorAccept()
        {
            if (_appMgr.CallBackHandler == null
                || _paragraphId == null
                || _paragraphId.Equals("-1")
                || !_controller.IsAuthor)
            {
                return true;
            }

            // Accept is only visible to author if all the reviewers of open changes
            // have rights on the section

            HashSet<int> reviewerIds = new HashSet<int>();
            foreach (var comment in _allParagraphInfo[0].Comments)
            {
                if (comment[0].CommentType == "P" && comment[0].Status == "O")
                {
                    reviewerIds.Add(comment[0].SubjectId);
                }
            }
            foreach (int reviewerId in reviewerIds)
            {
                if (!_appMgr.CallBackHandler.CheckAuthorRights(_controller.ReviewId,
                    _controller.SubjectId, reviewerId))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs for each paragraph row: binds its threads, decides which thread actions show for
        /// the current user, then binds each thread's comments and sets per-comment panels. Threads
        /// are visited in order, and state from earlier threads, such as a passed accepted proposed
        /// change, affects the reopen link on later ones.
        /// </summary>
        private void rep_Paragraphs_ItemDataBound
                        (object sender, RepeaterItemEventArgs e)
        {
            ParagraphCommentDetailsDTO item = (ParagraphCommentDetailsDTO)e.Item.DataItem;
            if (_controller != null)
            {
                _controller.ForceRefreshReviewZoneEnabled();
            }
            // Merge needs an author and more than one open change in the paragraph.
            bool hasMoreProposedChanges = _controller.IsAuthor && item.OpenChanges > 1;
            Repeater repThread = (Repeater)e.Item.FindControl("rep_Threads");
            // Each thread is wrapped for display with a context carrying login, rich-editing flag
            // and server version.
            repThread.DataSource = new WrapperDataSource(item.Comments,
                                    typeof(Code.DTOWrappers.ThreadDTOWrapper),
                                    new Code.DTOWrappers.CommentDTOWrapper.CommentDTOWrapperContext
                                    (_loginContext, _appMgr, _richEditing, _controller.DocumentDTO.ServerVersion));

            repThread.DataBind();
            bool isOffline = _bsMgr.IsInOfflineMode();
            bool previousIsOpenProposedChange;
            bool isOpenProposedChange = false;
            foreach (RepeaterItem repItem in repThread.Items)
            {
                if (item.Comments.Any())
                {
                    Repeater repComment = (Repeater)repItem.FindControl("rep_Comments");
                    // Thread items line up with item.Comments by index, and element 0 of each
                    // thread is its head, whose status drives the thread's actions.
                    CommentDTO threadHead = item.Comments[repItem.ItemIndex][0];
                    bool isOpenThread = threadHead.Status.Equals("O");
                    bool isMergedThread = threadHead.Status.Equals("M");
                    bool isAcceptedThread = threadHead.Status.Equals("A");
                    Panel pnl_Attachment = (Panel)repItem.FindControl("pnl_Attachment");
                    Panel pnl_OfflineClient = (Panel)repItem.FindControl("pnl_OfflineClient");
                    Label InfoLabel = (Label)repItem.FindControl("lblCommentData");
                    bool authorHasRights = true;
                    bool authorHasThreadRights = true;
                    
                    // Author rights are checked only for open threads seen by an online author
                    // with a callback handler; in every other case both flags stay true.
                    // Proposed-change threads use the all-reviewers result, because accepting
                    // needs rights over every reviewer with an open change.
                    if (isOpenThread
                        && _controller.IsAuthor
                        && !isOffline
                        && _appMgr.CallBackHandler != null)
                    {
                        authorHasThreadRights = _appMgr.CallBackHandler.CheckAuthorRights(_controller.ReviewId,
                            _controller.SubjectId, threadHead.SubjectId);
                        if (threadHead.CommentType == "P")
                        {
                            authorHasRights = _authorHasRightsForAllReviewers;
                        }
                        else
                        {
                            authorHasRights = authorHasThreadRights;
                        }
                    }

                    // A head with no text and no replies shows the annotation description built
                    // from its CommentData, hidden when that description is empty.
                    if (String.IsNullOrEmpty(threadHead.CommentText) && !threadHead.HasChildren)
                    {
                        InfoLabel.Text = getCommentData(threadHead.CommentData, true, SharedUtils.NVL(threadHead.ParagraphText, ""));
                        if (InfoLabel.Text != "") InfoLabel.Visible = true;
                        else InfoLabel.Visible = false;
                    }
                    else InfoLabel.Visible = false;

                    // Online threads with an attachment show the attachment panel, offline ones
                    // the offline panel, and threads without an attachment show neither; the null
                    // checks allow templates that lack either panel.
                    if (!_bsMgr.IsInOfflineMode() && threadHead.AttachFileName != null &&
                        threadHead.AttachFileName.Trim() != String.Empty && threadHead.AttachDocumentId > 0)
                    {
                        if (pnl_OfflineClient != null)
                        {
                            pnl_OfflineClient.Visible = false;
                        }
                        if (pnl_Attachment != null)
                        {
                            pnl_Attachment.Visible = true;
                        }
                    }
                    else if (_bsMgr.IsInOfflineMode() && threadHead.AttachFileName != null &&
                             threadHead.AttachFileName.Trim() != String.Empty && threadHead.AttachDocumentId > 0)
                    {
                        if (pnl_OfflineClient != null)
                        {
                            pnl_OfflineClient.Visible = true;
                        }
                        if (pnl_Attachment != null)
                        {
                            pnl_Attachment.Visible = false;
                        }
                    }
                    else
                    {
                        if (pnl_OfflineClient != null)
                        {
                            pnl_OfflineClient.Visible = false;
                        }
                        if (pnl_Attachment != null)
                        {
                            pnl_Attachment.Visible = false;
                        }
                    }

                    // Withdraw is offered only to the head's own submitter, online, on an open
                    // thread whose head has children.
                    repItem.FindControl("lnk_Withdraw").Visible
                        = isOpenThread && _loginContext.SubjectId == threadHead.SubjectId
                                       && !isOffline
                                       && threadHead.HasChildren;

                    LinkButton lnk_Accept = (LinkButton)repItem.FindControl("lnk_Accept");
                    // Accept is offered to an author with the needed rights on an open thread,
                    // online or when the review status is "C". The main apply-and-accept buttons
                    // copy the result, so the last bound thread decides them until PreRender sets
                    // them again.
                    lnk_Accept.Visible = isOpenThread && _controller.IsAuthor
                                         && (!isOffline || _controller.ReviewDTO.Status == "C")
                                         && authorHasRights;
                    lnk_NewApplyAccept.Visible = lnk_Accept.Visible;
                    lnk_NewApplyAccept_Tablet.Visible = lnk_NewApplyAccept.Visible;

                    // With review zones on a real paragraph, accept is removed unless the user's
                    // zone role is "author" or the user owns the review.
                    if ( _controller.IsReviewZoneEnabled &&
                         threadHead.ParagraphId != null &&
                         threadHead.ParagraphId != "-1" &&
                         _controller.GetSubjectReviewZoneRole(threadHead.ParagraphId)  != "author" &&
                         !_controller.IsReviewOwner)
                    {
                        lnk_Accept.Visible = false;
                        lnk_NewApplyAccept.Visible = false;
                        lnk_NewApplyAccept_Tablet.Visible = lnk_NewApplyAccept.Visible;
                    }
                    if (lnk_Accept.Visible)
                    {
                        // Accepting a proposed change asks for confirmation, with the paragraph's
                        // open change count passed to the client function.
                        if (threadHead.CommentType.Equals("P"))
                        {
                            lnk_Accept.Attributes["onclick"] = "return ConfirmAcceptChange(this, " +
                                item.OpenChanges + ");";
                        }
                    }
                    LinkButton lnk_Reject = (LinkButton)repItem.FindControl("lnk_Reject");
                    // Reject uses the rights for this thread's submitter only, not the
                    // all-reviewers result used for accept.
                    lnk_Reject.Visible = isOpenThread && _controller.IsAuthor
                                         && (!isOffline || _controller.ReviewDTO.Status == "C")
                                         && authorHasThreadRights;
                    if (_controller.IsReviewZoneEnabled &&
                         threadHead.ParagraphId != null && 
                         threadHead.ParagraphId != "-1" &&
                         _controller.GetSubjectReviewZoneRole(threadHead.ParagraphId).ToLower(CultureInfo.InvariantCulture) != "author" &&
                         !_controller.IsReviewOwner)
                        lnk_Reject.Visible = false;

                    lnk_Reject.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;";
                    LinkButton lnk_Revise = (LinkButton)repItem.FindControl("lnk_Revise");
                    // Revise needs an open proposed change, author or reviewer standing, rights,
                    // online or status "C", and either someone else's thread or the user's own
                    // thread that already has replies.
                    lnk_Revise.Visible = isOpenThread
                                            && (_controller.IsAuthor || _controller.IsReviewer)
                                            && threadHead.CommentType.Equals("P")
                                            && authorHasRights
                                            && (!isOffline || _controller.ReviewDTO.Status == "C")
                                            && ((threadHead.HasChildren
                                            && threadHead.SubjectId == _controller.SubjectId) || (threadHead.SubjectId != _controller.SubjectId));
                    // In review zones, revise stays only for "author" and "reviewer" zone roles,
                    // or for the review owner.
                    if (_controller.IsReviewZoneEnabled &&
                         threadHead.ParagraphId != null && 
                         threadHead.ParagraphId != "-1" &&
                         _controller.GetSubjectReviewZoneRole(threadHead.ParagraphId) != "author" &&
                         _controller.GetSubjectReviewZoneRole(threadHead.ParagraphId) != "reviewer" &&
                         !_controller.IsReviewOwner)
                        lnk_Revise.Visible = false;
                    if (lnk_Revise.Visible)
                    {
                        lnk_Revise.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;return ConfirmRevise(this, " + item.OpenChanges + ");";
                    }
                    
                    // The simplified user type never shows revise, whatever the rules above
                    // decided.
                    if (_loginContext.UserTypeRuntimePermission.CMP_SIMPLIFY)
                    {
                        lnk_Revise.Visible = false;
                    }

                    LinkButton lnk_Merge = (LinkButton)repItem.FindControl("lnk_Merge");
                    // Merge is limited to open proposed changes in a paragraph with more than one
                    // open change, with the same rights and offline rule as accept.
                    lnk_Merge.Visible = isOpenThread
                                        && hasMoreProposedChanges
                                        && threadHead.CommentType.Equals("P")
                                        && authorHasRights
                                        && (!isOffline || _controller.ReviewDTO.Status == "C");
                    if (_controller.IsReviewZoneEnabled &&
                        threadHead.ParagraphId != null && 
                        threadHead.ParagraphId != "-1" &&
                        _controller.GetSubjectReviewZoneRole(threadHead.ParagraphId).ToLower(CultureInfo.InvariantCulture) != "author" &&
                        !_controller.IsReviewOwner)
                        lnk_Merge.Visible = false;
                    if (lnk_Merge.Visible)
                    {
                        lnk_Merge.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;return ShowMergeWindow(" + Utils.QuoteForJavascript(threadHead.ParagraphId) + ");";
                    }

                    // Reopen must be enabled by review configuration, and it is turned off outside
                    // the author zone role, for master-review subjects and for comments published
                    // to the master.
                    bool reopenEnabled = _bsMgr.IsPermittedByConfiguration(_loginContext,
                        ObjectType.REVIEW, _reviewId, "ReOpenComment");
                    LinkButton lnk_ReOpen = (LinkButton)repItem.FindControl("lnk_ReOpen");
                    if ((_controller.IsReviewZoneEnabled &&
                         threadHead.ParagraphId != null &&
                         threadHead.ParagraphId != "-1" &&
                         _controller.GetSubjectReviewZoneRole(threadHead.ParagraphId).ToLower(CultureInfo.InvariantCulture) != "author" &&
                         !_controller.IsReviewOwner)
                       || _bsMgr.IsMasterReviewSubject(_loginContext, threadHead.ReconcileSubjectId) || threadHead.PublishToMaster != 0)
                    {
                        reopenEnabled = false;
                    }

                    // Reopen is shown only for closed threads (neither open nor merged) to an
                    // online author with rights. Notes always qualify and the first thread always
                    // qualifies. A later accepted thread loses it when any earlier thread is a
                    // proposed change, and otherwise keeps its markup default. Any other later
                    // thread is hidden once an accepted proposed change has been passed.
                    if (reopenEnabled && !isOpenThread && !isMergedThread
                        && _controller.IsAuthor
                        && !isOffline
                        && authorHasThreadRights)
                    {
                        if (threadHead.CommentType.Equals("C"))
                            lnk_ReOpen.Visible = true;
                        else
                        {
                            if (repItem.ItemIndex == 0)
                            {
                                lnk_ReOpen.Visible = true;
                            }
                            else
                            {
                                if (threadHead.Status == "A")
                                {
                                    for (int index = 0; index <= repItem.ItemIndex - 1; index++)
                                    {
                                        CommentDTO cmt = item.Comments[index][0];
                                        if (cmt.CommentType.Equals("P"))
                                            lnk_ReOpen.Visible = false;
                                    }
                                }
                                else
                                {
                                    if (!isOpenProposedChange)
                                        lnk_ReOpen.Visible = true;
                                    else
                                        lnk_ReOpen.Visible = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        lnk_ReOpen.Visible = false;
                    }
                    if (lnk_ReOpen.Visible)
                    {
                        lnk_ReOpen.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;return ConfirmReOpen(this);";
                    }
                    // Marks that an accepted proposed-change thread has been passed; only threads
                    // bound after this one read it.
                    if (isAcceptedThread && threadHead.CommentType.Equals("P"))
                    {
                        isOpenProposedChange = true;
                    }
                    repComment.DataSource = new WrapperDataSource(item.Comments[repItem.ItemIndex],
                                        typeof(Code.DTOWrappers.CommentDTOWrapper),
                                        new Code.DTOWrappers.CommentDTOWrapper.CommentDTOWrapperContext
                                        (_loginContext, _appMgr, _richEditing, _controller.DocumentDTO.ServerVersion));

                    repComment.DataBind();
                    // Offline, comments with an object id above the configured next id were
                    // created on this client and may be deleted; int.Parse needs that setting to
                    // hold an integer.
                    int nextObjectId = -1;
                    if (isOffline)
                    {
                        nextObjectId = int.Parse(_appMgr.ServerConfig.
                                GetConfig("Tara.Offline.Client.NextId"));
                    }
                    // cmtCount counts non-empty comments, and nextDeleteIsShow tracks the proposed
                    // edit/delete panel only until the first non-empty comment, so once that panel
                    // is hidden for a thread it stays hidden for the later comments.
                    int cmtCount = 0;
                    bool nextDeleteIsShow = true;
                    foreach (RepeaterItem tempRepItem in repComment.Items)
                    {
                        CommentDTO comment = item.Comments[repItem.ItemIndex]
                                                [tempRepItem.ItemIndex];
                        previousIsOpenProposedChange = false;

                        //offline client can delete comment if its own comment
                        bool deleteIsShow = isOffline && comment.ObjectId > nextObjectId;
                        bool canDeleteComments = _bsMgr.IsPermittedByConfiguration(_loginContext,
                            ObjectType.WORKGROUP, _loginContext.WorkgroupDTO.ObjectId, "DeleteComments");
                        bool isSubReviewComment = comment.SubReviewCommentId != 0;

                        // The thread-level delete and edit links are set again for each comment,
                        // so the thread's last comment decides them; sub-review comments lose
                        // both.
                        LinkButton lnk_Delete_Temp =
                            (LinkButton)repItem.FindControl("lnk_Delete");
                        lnk_Delete_Temp.Visible = canDeleteComments && !isSubReviewComment;
                        lnk_Delete_Temp.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;return ConfirmDelete(this);";
                        LinkButton lnk_Edit_Temp =
                            (LinkButton)repItem.FindControl("lnk_Edit");
                        lnk_Edit_Temp.Visible = !isSubReviewComment;
                        lnk_Edit_Temp.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;";
                        // The comment-level delete link depends only on the workgroup delete
                        // permission.
                        lnk_Delete_Temp =
                             (LinkButton)tempRepItem.FindControl("lnk_Delete");
                        lnk_Delete_Temp.Visible = canDeleteComments;
                        lnk_Delete_Temp.Attributes["onclick"] = "return ConfirmDelete(this);";
                        LinkButton lnk_Offline_Edit_Temp =
                             (LinkButton)tempRepItem.FindControl("lnk_Edit");
                        lnk_Offline_Edit_Temp.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;";
                        LinkButton lnk_Offline_Reply_Temp =
                             (LinkButton)tempRepItem.FindControl("lnk_Reply");
                        lnk_Offline_Reply_Temp.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;";
                        // The thread's no-reply link takes the reply link's command argument, so
                        // both post the same comment id; the last comment's argument is kept.
                        LinkButton lnk_NoReply_Temp = (LinkButton)repItem.FindControl("lnk_NoReply");
                        lnk_NoReply_Temp.Attributes["onclick"] = "ResetRedirect();needToConfirm=false;";
                        if (lnk_NoReply_Temp != null)
                        {
                            lnk_NoReply_Temp.CommandArgument = 
                                 ((LinkButton)tempRepItem.FindControl("lnk_Reply")).CommandArgument;
                        }
                        // Reply shows on open threads whose head has children, no-reply on open
                        // threads whose head has none, so exactly one of them shows on an open
                        // thread.
                        tempRepItem.FindControl("lnk_Reply").Visible
                            = isOpenThread && threadHead.HasChildren;
                        repItem.FindControl("lnk_NoReply").Visible
                            = isOpenThread && !threadHead.HasChildren;

                        // A comment with status "A" blocks the edit/delete panels for that
                        // comment; the flag is reset for every comment.
                        if (comment.Status.Equals("A"))
                            previousIsOpenProposedChange = true;

                        // With the extension's authorEdit setting "true", an author may edit or
                        // delete the last comment of any open thread; otherwise only the comment's
                        // own submitter may. Offline, only locally created comments qualify.
                        if (_windowEditExtensionDTO != null && _windowEditExtensionDTO.authorEdit == "true")
                            repItem.FindControl("pnl_ProposedEditDelete").Visible =
                                !previousIsOpenProposedChange && nextDeleteIsShow && isOpenThread && !comment.HasChildren && _controller.IsAuthor && (!isOffline || deleteIsShow);
                        else
                            repItem.FindControl("pnl_ProposedEditDelete").Visible =
                                    !previousIsOpenProposedChange && nextDeleteIsShow && isOpenThread && !comment.HasChildren && comment.SubjectId == _loginContext.SubjectId && (!isOffline || deleteIsShow);

                        // With a list extension configured, each thread head (depth 0) gets its
                        // own list control in mode "THREAD"; without one the placeholder is
                        // hidden.
                        if (_windowListExtensionDTO == null)
                            tempRepItem.FindControl("pnl_CommentEditList").Visible = false;
                        else
                        {
                            if (comment.Depth == 0)
                            {
                                PlaceHolder pnl_EditList = (PlaceHolder)tempRepItem.FindControl("pnl_CommentEditList");
                                ITaraWebExtensionControlSet CommentEditListControl = (ITaraWebExtensionControlSet)
                                    Page.LoadControl(_windowListExtensionDTO.path.ToString());
                                CommentEditListControl.ID = "CommentEditListControl";
                                pnl_EditList.Controls.Add((Control)CommentEditListControl);
                                CommentEditListControl.Initialize(_appMgr, _controller, this, _windowListExtensionDTO.controlElement,
                                    "THREAD", item.Comments[repItem.ItemIndex][tempRepItem.ItemIndex]);
                                CommentEditListControl.Visible = true;                                
                            }                            
                        }

                        if (cmtCount == 0) nextDeleteIsShow = repItem.FindControl("pnl_ProposedEditDelete").Visible;

                        bool breakIsVisible = false;
                        // The separator shows when the head carries paragraph text, or an XML diff
                        // with child nodes; notes from sub-reviews never show it.
                        if (SharedUtils.NVL(threadHead.ParagraphText, "") == string.Empty)
                        {
                            if (threadHead.XmlDiff != null)
                            {
                                breakIsVisible = threadHead.XmlDiff.HasChildNodes;
                            }
                        }
                        else
                        {
                            breakIsVisible = true;
                        }

                        if (comment.CommentType == "C" && isSubReviewComment)
                        {
                            repItem.FindControl("breaker").Visible = false;
                        }
                        else
                        {
                            repItem.FindControl("breaker").Visible = breakIsVisible;

                        }

                        // The own-comment edit/delete panel shows only where the proposed
                        // edit/delete panel does not, so the two never appear together.
                        tempRepItem.FindControl("pnl_CommentEditDelete").Visible =
                            !previousIsOpenProposedChange && !repItem.FindControl("pnl_ProposedEditDelete").Visible 
                            && isOpenThread && !comment.HasChildren && 
                            comment.SubjectId == _loginContext.SubjectId 
                            && (!isOffline || deleteIsShow);

                        bool isNotEmpty = comment.CommentText != null &&
                                               comment.CommentText.Trim() != "";

                        //show non empty current comment and all thread if open
                        if (isNotEmpty)
                        {
                            cmtCount++;
                        }
                        // Without a list extension, a comment shows when it has text, or when it
                        // has children in an open or accepted thread; an empty comment with
                        // children in a closed thread is hidden.
                        if (_windowListExtensionDTO == null)
                        {
                            tempRepItem.FindControl("disComment").Visible =
                                (isOpenThread || isAcceptedThread) && comment.HasChildren || isNotEmpty;
                            repItem.FindControl("cmt_row").Visible =
                                (isOpenThread || isAcceptedThread) && comment.HasChildren || isNotEmpty;
                        }

                        // The wrapper around the comment text follows disComment, and the text and
                        // reply cells follow the thread's cmt_row, which the last comment set.
                        Panel pnl_Comment = (Panel)tempRepItem.FindControl("pnl_CommentText");
                        pnl_Comment.Parent.Visible =
                            tempRepItem.FindControl("disComment").Visible;

                        tempRepItem.FindControl("pnl_CommentText").Visible = repItem.FindControl("cmt_row").Visible;
                        tempRepItem.FindControl("cmt_Reply").Visible = repItem.FindControl("cmt_row").Visible;                        

                    }
                }
            }

            // Taken from the last bound paragraph; the client shows it as the open change count.
            _totalOpenChanges = item.OpenChanges.ToString();
        }

        /// <summary>
        /// Opens the inline editor for the comment whose object id is editPosition. Reply, edit and
        /// revise search every comment; other modes match thread heads only and use the thread's
        /// plc_Reconcile placeholder. Replies and edits of child comments go under the comment's
        /// plc_Reply; edits and revisions of heads use the page-level pnl_NewComment_Edit with
        /// _topPosition set. When no comment matches, the edit position is cleared.
        /// </summary>
        private void AddCommentControl(int editPosition, CommentCtrl.CommentMode editType)
        {
            _topPosition = false;
            bool replyType = false;
            _editPosition = editPosition;
            _editType = editType;
            Control newCommentControl = null;
            Control mainCommentControl;
            CommentDTO savedComment = null;

            for (int paraIndex = 0; paraIndex < _allParagraphInfo.Length; paraIndex++)
            {
                ParagraphCommentDetailsDTO para = _allParagraphInfo[paraIndex];
                Repeater repThread = (Repeater)rep_Paragraphs
                                   .Items[paraIndex].FindControl("rep_Threads");

                // Thread repeater items are bound from para.Comments, so the same index addresses
                // both.
                for (int threadIndex = 0; threadIndex < para.Comments.Length; threadIndex++)
                {
                    CommentDTO threadHead = para.Comments[threadIndex][0];
                    Panel pnl_Attachment = (Panel) repThread.Items[threadIndex]
                        .FindControl("pnl_Attachment");
                    Panel pnl_OfflineClient = (Panel)repThread.Items[threadIndex]
                        .FindControl("pnl_OfflineClient");

                    // The attachment panels are set again here with the same online, offline and
                    // no-attachment rules used during binding.
                    if (!_bsMgr.IsInOfflineMode() && threadHead.AttachFileName != null &&
                        threadHead.AttachFileName.Trim() != String.Empty && threadHead.AttachDocumentId > 0)
                    {
                        if (pnl_OfflineClient != null)
                        {
                            pnl_OfflineClient.Visible = false;
                        }
                        if (pnl_Attachment != null)
                        {
                            pnl_Attachment.Visible = true;
                        }
                    }
                    else if (_bsMgr.IsInOfflineMode() && threadHead.AttachFileName != null &&
                             threadHead.AttachFileName.Trim() != String.Empty && threadHead.AttachDocumentId > 0)
                    {
                        if (pnl_OfflineClient != null)
                        {
                            pnl_OfflineClient.Visible = true;
                        }
                        if (pnl_Attachment != null)
                        {
                            pnl_Attachment.Visible = false;
                        }
                    }
                    else
                    {
                        if (pnl_OfflineClient != null)
                        {
                            pnl_OfflineClient.Visible = false;
                        }
                        if (pnl_Attachment != null)
                        {
                            pnl_Attachment.Visible = false;
                        }
                    }

                    if ((_editType == CommentCtrl.CommentMode.REPLY || _editType == CommentCtrl.CommentMode.EDIT) ||
                        (_editType == CommentCtrl.CommentMode.REVISE))
                    {
                        if (para.Comments.Any())
                        {
                            for (int commentIndex = 0; commentIndex < para.Comments[threadIndex].Length; commentIndex++)
                            {
                                CommentDTO comment1 = para.Comments[threadIndex][commentIndex];

                                if (comment1.ObjectId == _editPosition)
                                {
                                    Repeater repComment =
                                        (Repeater) repThread.Items[threadIndex].FindControl("rep_Comments");

                                    savedComment = comment1;
                                    // With rich editing, running ids are injected into the saved
                                    // paragraph text before the editor receives it.
                                    savedComment.ParagraphText = _richEditing
                                        ? HtmlUtils.InjectRunningId(savedComment.ParagraphText)
                                        : savedComment.ParagraphText;

                                    // Replies, and edits of comments that have a parent, place the
                                    // editor under the matched comment; edit there keeps the top
                                    // area (replyType true), a reply takes it over.
                                    if (_editType == CommentCtrl.CommentMode.REPLY ||
                                        comment1.ParentCommentId > 0)
                                    {
                                        newCommentControl =
                                            repComment.Items[commentIndex].FindControl("plc_Reply");
                                        if (_editType == CommentCtrl.CommentMode.EDIT)
                                        {
                                            _topPosition = false;
                                            replyType = true;
                                        }
                                        else
                                        {
                                            _topPosition = true;
                                            replyType = false;
                                        }
                                    }

                                    else
                                    {
                                        newCommentControl = Page.FindControl("pnl_NewComment_Edit");
                                        _topPosition = true;
                                    }

                                    mainCommentControl =
                                        repComment.Items[commentIndex].FindControl("plc_Reply");

                                    newCommentControl.Visible = true;
                                    if (!newCommentControl.Visible)
                                    {
                                        newCommentControl = repThread.Items[threadIndex]
                                            .FindControl("plc_Reconcile");
                                        newCommentControl.Visible = true;
                                    }

                                    // Editing a head at the top hides that head's text in the list
                                    // while the editor shows it.
                                    if (_editType == CommentCtrl.CommentMode.EDIT && _topPosition)
                                    {
                                        mainCommentControl.Parent.FindControl("pnl_CommentText").Visible = false;
                                    }
                                    break;
                                }
                            }

                            if (newCommentControl != null)
                                break;
                        }
                    }
                    else
                    {
                        _topPosition = true;
                        if (threadHead.ObjectId == _editPosition)
                        {
                            savedComment = threadHead;
                            newCommentControl = repThread.Items[threadIndex]
                                                .FindControl("plc_Reconcile");
                            break;
                        }
                    }
                }
            }

            // With no match, the edit position is cleared so PreRender does not persist a stale
            // editor in ViewState.
            if (newCommentControl == null)
            {
                _editPosition = 0;
            }
            else
            {
                // controlNotAdded ends up true when the placeholder already holds a control, so a
                // second call in the same request does not add a second editor.
                bool controlNotAdded = false;
                foreach (Control temp in newCommentControl.Controls)
                    controlNotAdded = true;

                if (!controlNotAdded)
                {
                    CommentCtrl commentCtrl;

                    // Edit, author-edit and revise at the top load the full editor; replies and
                    // close actions load the compact one.
                    bool useFullControl = _topPosition
                        && (editType == CommentCtrl.CommentMode.EDIT
                            || editType == CommentCtrl.CommentMode.AUTHOREDIT
                            || editType == CommentCtrl.CommentMode.REVISE);

                    if (useFullControl)
                        commentCtrl = (CommentCtrl)LoadControl("../Review/CommentCtrl.ascx");
                    else
                        commentCtrl = (CommentCtrl)LoadControl("../Review/CommentCtrl2.ascx");

                    newCommentControl.Controls.Add(commentCtrl);
                    // Only authors get an enabled apply button in the editor.
                    if (_controller.IsAuthor)
                        commentCtrl._enabledApplyButton = true;
                    else
                        commentCtrl._enabledApplyButton = false;

                    if (_commentEditControl != null)
                        _commentEditControl.Visible = false;
                    // Editing someone else's comment when the extension allows author edits
                    // switches the editor to AUTHOREDIT; savedComment is set whenever a
                    // placeholder was found.
                    if (_windowEditExtensionDTO != null && _windowEditExtensionDTO.authorEdit == "true" &&
                        savedComment.SubjectId != _loginContext.SubjectId && editType == CommentCtrl.CommentMode.EDIT)
                    {
                        commentCtrl.Initialize(CommentCtrl.CommentMode.AUTHOREDIT, savedComment, _richEditing,
                            _loginContext, _bsMgr, _controller, _topPosition);
                    }
                    else
                    {
                        commentCtrl.Initialize(_editType, savedComment, _richEditing,
                            _loginContext, _bsMgr, _controller, _topPosition);
                    }

                    // The handler is attached on every call; on postback the editor is recreated
                    // in load, so its button click reaches commentCtrl_Click.
                    commentCtrl.Click += commentCtrl_Click;
                    commentCtrl.Visible = true;

                    WebControl txt_CommentText = (WebControl)commentCtrl.FindControl("txt_CommentText");
                    WebControl txt_ParaText = (WebControl)commentCtrl.FindControl("txt_ParagraphText");

                    //sets the paragraph text to what it was before for proposed change
                    if (savedComment.CommentType == "P" && txt_ParaText != null)
                    {
                        TextBox para = (TextBox)txt_ParaText;
                        if (para.Text.Trim() == "" && (savedComment.ParagraphText != null && savedComment.ParagraphText.Trim() != ""))
                            para.Text = savedComment.ParagraphText;
                    }
                    if (txt_CommentText != null)
                    {
                        // The editor's comment box joins the unsaved-changes check.
                        MonitorChanges(txt_CommentText);
                    }
                }
                // A top editor, or an edit of a reply, hides the new-comment display and category
                // panels.
                if (_topPosition || replyType)
                {
                    pnl_NewComment_Display.Visible = false;
                    pnl_CommentCategoryText.Visible = false;
                }
            }
        }

        /// <summary>
        /// Attaches command handlers to every thread and comment repeater rebuilt during the
        /// postback load; nested repeaters created by binding get no handlers otherwise, so their
        /// link commands would be lost.
        /// </summary>
        private void SetupEventHandlers()
        {
            foreach (RepeaterItem repParaItem in rep_Paragraphs.Items)
            {
                Repeater repThreads = (Repeater)repParaItem.FindControl("rep_Threads");
                repThreads.ItemCommand += rep_Threads_ItemCommand;

                foreach (RepeaterItem repThreadItem in repThreads.Items)
                {
                    Repeater repComments = (Repeater)repThreadItem
                        .FindControl("rep_Comments");
                    repComments.ItemCommand += rep_Comments_ItemCommand;
                }
            }
        }

        /// <summary>
        /// Fetches the paragraph's comments for the review, document and paragraph, including
        /// subject details and original text, passing the document's modification count when the
        /// document can be read. The result replaces _allParagraphInfo and the session cache, so
        /// callers run it before reading fresh update dates or paragraph HTML.
        /// </summary>
        private void GetComments()
        {
            ListCommentParamsDTO listCommentParams = new ListCommentParamsDTO();
            listCommentParams.ReviewId = _controller.ReviewId;
            listCommentParams.DocumentId = _documentId;
            listCommentParams.ParagraphId = _paragraphId;

            listCommentParams.IncludeSubjectDto = true;
            listCommentParams.IncludeOriginalTextForComments = true;
            DocumentDTO documentDTO = _bsMgr.GetDocument(_loginContext, _documentId, _controller.ReviewId);
            if (documentDTO != null)
            {
                listCommentParams.ModificationCount = documentDTO.ModificationCount;
            }
            _allParagraphInfo = _bsMgr.GetParagraphCommentDetails(_loginContext, listCommentParams, _originalText);
            Session["allparagraphinfo" + _vid] = _allParagraphInfo;
        }

        /// <summary>
        /// Returns the first uncompleted edit whose existing range contains the paragraph id, or
        /// null when none does.
        /// </summary>
        private EditDTO GetReviewzonePermission(int reviewId, int documentId, string paragraphId)
        {
            ListEditDTO dto = new ListEditDTO();
            dto.ReviewId = reviewId;
            dto.DocumentId = documentId;
            dto.NotIncludeCompletedEdit = true;
            EditDTO[] allReviewZone = _bsMgr.ListEdits(_loginContext, dto);
            foreach (EditDTO editTemp in allReviewZone)
            {   
                string[] paraIds = _bsMgr.GetExistingRange(_loginContext, documentId, editTemp);
                if( Array.IndexOf(paraIds, paragraphId) != -1 )
                {
                    return editTemp;
                }
            }
            return null;
        }

        /// <summary>
        /// Handles commands from the comment rows: reply and edit open the editor on the clicked
        /// comment, and delete runs only when the workgroup permits it. The command argument must
        /// be the comment id as text.
        /// </summary>
        private void rep_Comments_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandSource is LinkButton)
            {
                // Marks that an edit is under way, which keeps PreRender from overwriting the
                // comment box with the disabled-comment reason.
                _controller.EditRevised = true;
                string cmd = e.CommandName;
                if (cmd.Equals("Reply"))
                {
                    AddCommentControl(int.Parse((string)e.CommandArgument),
                        CommentCtrl.CommentMode.REPLY);
                }
                else if (cmd.Equals("Edit"))
                {
                    AddCommentControl(int.Parse((string)e.CommandArgument),
                        CommentCtrl.CommentMode.EDIT);
                }
                else if (cmd.Equals("Delete") && _bsMgr.IsPermittedByConfiguration(_loginContext,
                    ObjectType.WORKGROUP, _loginContext.WorkgroupDTO.ObjectId, "DeleteComments"))
                {
                    int commentId = int.Parse((string)e.CommandArgument);
                    DeleteComment(commentId);
                }
            }
        }

        /// <summary>
        /// Handles thread-level commands. Reply, revise and edit open the editor; reopen and delete
        /// act at once; accept, reject and withdraw either close the thread at once or open the
        /// editor, depending on quick accept mode. The zone list is refreshed first so the role
        /// checks below use current data.
        /// </summary>
        private void rep_Threads_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            _controller.RefreshOwnerReviewZoneList();
            if (e.CommandSource is LinkButton)
            {
                string cmd = e.CommandName;
                _controller.EditRevised = true;

                // A missing or non-numeric argument gives 0, which matches no comment.
                int commentId = Utils.ParseOptionalInt(e.CommandArgument, 0);

                if (cmd.Equals("Reply"))
                {
                    AddCommentControl(int.Parse((string)e.CommandArgument),
                        CommentCtrl.CommentMode.REPLY);
                }
                else if (cmd.Equals("Revise"))
                {
                    AddCommentControl(commentId,
                        CommentCtrl.CommentMode.REVISE);
                }
                else if (cmd.Equals("ReOpen"))
                {
                    ReOpenComment(commentId);
                }
                else if (cmd.Equals("Edit"))
                {
                    AddCommentControl(int.Parse((string)e.CommandArgument),
                        CommentCtrl.CommentMode.EDIT);
                }
                else if (cmd.Equals("Delete") && _bsMgr.IsPermittedByConfiguration(_loginContext,
                    ObjectType.WORKGROUP, _loginContext.WorkgroupDTO.ObjectId, "DeleteComments"))
                {
                    DeleteComment(commentId);
                }
                else
                {
                    CommentCtrl.CommentMode commentMode = CommentCtrl.CommentMode.REPLY;
                    string commentDesc = null;
                    // The status description for "A", "C" or "W" becomes the reconcile text when
                    // the action completes without the editor.
                    if (cmd.Equals("Accept"))
                    {
                        commentMode = CommentCtrl.CommentMode.ACCEPT;
                        commentDesc = StatusCodes.GetCommentStatusDescription("A");
                    }
                    else if (cmd.Equals("Reject"))
                    {
                        commentMode = CommentCtrl.CommentMode.REJECT;
                        commentDesc = StatusCodes.GetCommentStatusDescription("C");
                    }
                    else if (cmd.Equals("Withdraw"))
                    {
                        commentMode = CommentCtrl.CommentMode.WITHDRAW;
                        commentDesc = StatusCodes.GetCommentStatusDescription("W");
                    }
                    if (commentDesc != null)
                    {
                        // With quick accept "On", the action completes at once for the review
                        // owner; otherwise, when review zones apply to a real paragraph the user's
                        // zone role there must be "author", and when they do not the user must be
                        // an author of the review. Anyone else gets the editor. "Accept Only"
                        // completes Accept at once for everyone.
                        if ((_controller.QuickAccept == "On"
                            && !((((_paragraphId == null || _controller.GetSubjectReviewZoneRole(_paragraphId).ToLower(CultureInfo.InvariantCulture) != "author")
                                    && (_controller.IsReviewZoneEnabled && _paragraphId != null && _paragraphId != "-1"))
                                  || !_controller.IsAuthor)
                                && (!_controller.IsReviewZoneEnabled || _paragraphId == null || _paragraphId == "-1" || _controller.GetSubjectReviewZoneRole(_paragraphId).ToLower(CultureInfo.InvariantCulture) != "author")
                                && !_controller.IsReviewOwner))
                            || (cmd.Equals("Accept") && _controller.QuickAccept == "Accept Only"))
                        {
                            // A failed close becomes the page message, and the list is refetched
                            // and rebound either way so it shows the stored state.
                            try
                            {
                                CloseComment(commentId, commentMode, commentDesc, null, null);
                            }
                            catch (SaveFailure ex)
                            {
                                _formLoadMessage = ex.Message;
                            }
                            GetComments();
                            BindRepeaterData();
                        }
                        else
                        {
                            AddCommentControl(commentId, commentMode);
                        }
                    }
                }
            }
        }
        #endregion

        #region CommentControl Operations
        /// <summary>
        /// Saves the new note or proposed change typed in the main area. Returns the new id; 0 when
        /// a check blocked the save with a message; -1 when there was nothing to save or the edit
        /// extension rejected it; -2 when request validation failed. Callers branch on these
        /// values.
        /// </summary>
        private int SaveNewComment()
        {
            try
            {
                // Request validation failures, caught below, return -2 with a message.
                WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
                CommentDTO comment = new CommentDTO();
                comment.ParentCommentId = 0;
                comment.DocumentId = _documentId;
                comment.ReviewId = _controller.ReviewId;
                // A null paragraph id is stored as the general paragraph "-1".
                comment.ParagraphId = _paragraphId == null ? "-1" : _paragraphId;
                comment.CommentText = txt_CommentText.Text;
                // Without permission to comment, the text is blanked, but a proposed paragraph
                // change can still be saved.
                if (!_allowComments)
                {
                    comment.CommentText = string.Empty;
                }

                // Rich text is normalized in this order: both texts restructured, non-editable
                // parts restored from the original, running ids removed, bookmarks restored from
                // the original, then both converted to the editor format. Running ids go before
                // the bookmark step so the two texts compare without them.
                if (_richEditing)
                {
                    txt_Paragraph_Original.Text = FixParagraphText(txt_Paragraph_Original.Text);
                    txt_ParaText.Text = FixParagraphText(txt_ParaText.Text);
                    txt_ParaText.Text = HtmlUtils.FixNonEditableContent(txt_ParaText.Text, txt_Paragraph_Original.Text);
                    txt_ParaText.Text = HtmlUtils.CleanupRunningId(txt_ParaText.Text);
                    txt_Paragraph_Original.Text = HtmlUtils.CleanupRunningId(txt_Paragraph_Original.Text);
                    txt_ParaText.Text = HtmlUtils.FixBookmarks(txt_ParaText.Text, txt_Paragraph_Original.Text);
                    txt_ParaText.Text = HtmlUtils.ConvertToTinyMCEFormat(txt_ParaText.Text);
                    txt_Paragraph_Original.Text = HtmlUtils.ConvertToTinyMCEFormat(txt_Paragraph_Original.Text);
                }
                if (_attachment)
                {
                    if (comment.CommentText.Length == 0)
                        comment.CommentText = "Attachment";
                    comment.AttachDocumentId = _attachmentId;
                    comment.AttachFileName = _attachmentName;
                }
                // A proposed change needs the permission, a real paragraph and posted paragraph
                // text that differs from the baseline.
                if (_allowProposedChange && _paragraphId != null
                    && !WebUtils.PostedStringsEqual(txt_ParaText.Text, txt_Paragraph_Original.Text)
                    && _paragraphId != "-1")
                {
                    comment.CommentType = "P";
                    _isProposedChange = true;
                    if (_richEditing)
                    {
                        comment.OriginalText = HtmlUtils.ConvertToTinyMCEFormat(txt_Paragraph_Original.Text);
                        comment.ParagraphText = HtmlUtils.ConvertToTinyMCEFormat(txt_ParaText.Text);
                    }
                    else
                    {
                        comment.OriginalText = txt_Paragraph_Original.Text;
                        comment.ParagraphText = txt_ParaText.Text;
                    }
                    comment.CategoryText = cbo_commentCategoryText.Text;
                    // Rich proposed changes must parse as XML in both the new and the original
                    // text; otherwise the save stops with 0 and a message.
                    if (!WebUtils.IsValidXMLDocument(comment.ParagraphText) && _richEditing)
                    {
                        _formLoadMessage = Resources.ShowMarkup.CustomResource7;
                        return 0;
                    }
                    if (comment.OriginalText != null && !WebUtils.IsValidXMLDocument(comment.OriginalText) && _richEditing)
                    {
                        _formLoadMessage = Resources.ShowMarkup.CustomResource31;
                        return 0;
                    }
                }
                else // just a note
                {
                    // A note with no text (and no attachment placeholder) saves nothing and
                    // returns -1.
                    if (comment.CommentText.Length == 0)
                    {
                        return -1;
                    }
                    // Notes keep the original text only for PDF; other formats store none.
                    if (_controller.FileFormatDTO.FormatName != "PDF")
                        comment.OriginalText = null;
                    else
                        comment.OriginalText = _originalText;

                    comment.CommentType = "C";
                    _isProposedChange = false;
                    comment.CategoryText = cbo_commentCategoryText.Text;
                }
                int result;
                // The edit extension may veto the save; its message is shown above the paragraph
                // and the typed text is kept.
                if (_windowEditExtensionDTO != null)
                {
                    string validatedResult = _commentEditControl.Validate();
                    if (validatedResult != null)
                    {
                        txt_CommentText.Text = comment.CommentText;
                        lbl_ErrMesgPara.Text = validatedResult;
                        lbl_ErrMesgPara.Visible = true;
                        _isPostBackErrorMsg = true;
                        return -1;
                    }
                    _isPostBackErrorMsg = false;
                }
                // Before saving a proposed change, the paragraph HTML is reread; if it changed
                // since the page was built and the paragraph has proposed changes, the save stops
                // with a message.
                if (comment.CommentType == "P")
                {
                    string origHTML = _allParagraphInfo[0].ParagraphHTMLText;
                    GetComments();
                    string newHTML = _allParagraphInfo[0].ParagraphHTMLText;
                    if (_allParagraphInfo[0].ProposedChanges != 0 &&
                        (newHTML != origHTML))
                    {
                        _formLoadMessage = Resources.ShowMarkup.CustomResource34;
                        return 0;
                    }
                }
                // _applyChange makes PreRender refill the paragraph box from the stored paragraph.
                result = _bsMgr.SaveComment(_loginContext, comment, true);
                _applyChange = true;
                comment.ObjectId = result;
                if (_windowEditExtensionDTO != null)
                {
                    CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                    saveValuesContext.SavedComment = comment;
                    _commentEditControl.SaveValues(saveValuesContext);
                }
                // The box is cleared so the saved text is not posted again.
                txt_CommentText.Text = "";
                return result;
            }
            catch (HttpRequestValidationException)
            {
                _formLoadMessage = Resources.ShowMarkup.JavascriptMsg3;
                return -2;
            }
        }

        /// <summary>
        /// Saves a reply under the comment open in the editor; empty text saves nothing. Business
        /// errors become SaveFailure for commentCtrl_Click. The edit extension receives the reply
        /// through a temporary control in mode "REPLY" that is not added to the page, then the
        /// document frame reloads at the parent comment.
        /// </summary>
        private void SaveReply(string reply)
        {
            if (Utils.StringIsEmpty(reply)) return;
            int commentId;
            CommentDTO parentcomment = new CommentDTO();
            parentcomment.ParentCommentId = _editPosition;
            parentcomment.CommentText = reply;
            parentcomment.DocumentId = _documentId;
            parentcomment.ReviewId = _reviewId;
            parentcomment.ParagraphId = _paragraphId;

            try
            {
                commentId = _bsMgr.SaveComment(_loginContext, parentcomment, true);
                _applyChange = true;
            }
            catch (TaraUserException e)
            {
                throw new SaveFailure(e.UserMessage);
            }

            if (_windowEditExtensionDTO != null)
            {
                CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                parentcomment.ObjectId = commentId;
                saveValuesContext.SavedComment = parentcomment;
                if (parentcomment.OtherAffectedComment != null)
                    saveValuesContext.OtherAffectedComments = parentcomment.OtherAffectedComment;
                
                ITaraWebExtensionControlSet tempCommentEditControl = (ITaraWebExtensionControlSet)
                    this.LoadControl(_windowEditExtensionDTO.path.ToString());
                tempCommentEditControl.ID = "tempCommentEditControl";
                tempCommentEditControl.Initialize(
                    _appMgr, _controller, this, _windowEditExtensionDTO.controlElement,
                    "REPLY", parentcomment);
 
                tempCommentEditControl.SaveValues(saveValuesContext);
             }
            ReloadDocument(_editPosition);
        }

        /// <summary>
        /// Stores an author's edit of someone else's comment only through the edit extension;
        /// SaveComment is not called. It uses the editor's own extension when present, else for
        /// replies a temporary control in "EDITREPLY" mode with the parent as the affected comment.
        /// A deleted comment raises SaveFailure.
        /// </summary>
        private void SaveAuthorEdit(string commentText, string paragraphText, string categoryText, CommentCtrl sender)
        {
            if (_windowEditExtensionDTO != null)
            {
                _applyChange = true;
                GetComments();
                CommentDTO commenttoSave = _bsMgr.GetComment(_loginContext, _editPosition);
                if (commenttoSave == null)
                {
                    throw new SaveFailure("Cannot edit this comment as it has been deleted");
                }

                if (sender._commentWindowEdit != null)
                {
                    CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                    saveValuesContext.SavedComment = commenttoSave;
                    sender._commentWindowEdit.SaveValues(saveValuesContext);
                }
                else if (commenttoSave.ParentCommentId != 0)
                {
                    CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                    saveValuesContext.SavedComment = commenttoSave;
                    CommentDTO parentComment = _bsMgr.GetComment(_loginContext, commenttoSave.ParentCommentId);
                    saveValuesContext.OtherAffectedComments = new CommentDTO[] { parentComment };

                    ITaraWebExtensionControlSet tempCommentEditControl = (ITaraWebExtensionControlSet)this.LoadControl(_windowEditExtensionDTO.path.ToString());
                    tempCommentEditControl.ID = "tempCommentEditControl";
                    tempCommentEditControl.Initialize(_appMgr, _controller, this, _windowEditExtensionDTO.controlElement, "EDITREPLY", commenttoSave);                        
                    tempCommentEditControl.SaveValues(saveValuesContext);
                }
            }
            ReloadDocument(_editPosition);
        }

        /// <summary>
        /// Saves an edit of an existing comment. XML and duplicate-image checks return with a
        /// message but no exception, which commentCtrl_Click detects by the message changing. The
        /// update date is read from the cached list before and after the refetch; a change fails
        /// the save only when the thread already has replies.
        /// </summary>
        private void SaveEdit(string commentText, string paragraphText, string categoryText, CommentCtrl sender)
        {
            if (paragraphText.Trim() != "")
            {
                if (!WebUtils.IsValidXMLDocument(paragraphText) && _richEditing)
                {
                    _formLoadMessage = Resources.ShowMarkup.CustomResource7;
                    return;
                }
            }
            if (!ValidateAttachedFileToComment()) throw new SaveFailure(_formLoadMessage);

            DateTime lastUpdate = GetLastUpdateDate(_editPosition);
            GetComments();
            CommentDTO comment = _bsMgr.GetComment(_loginContext, _editPosition);
            if (comment == null)
            {
                throw new SaveFailure(Resources.ShowMarkup.ExMsg1);
            }

            if (comment.OriginalText != null && !WebUtils.IsValidXMLDocument(comment.OriginalText) && _richEditing)
            {
                _formLoadMessage = Resources.ShowMarkup.CustomResource31;
            }
            else if (_richEditing && comment.OriginalText != null && WebUtils.ValidateDuplicateImages(comment.OriginalText, paragraphText))
            {
                _formLoadMessage = Resources.ShowMarkup.CustomResource10;
            }
            else
            {
                DateTime currentUpdate = GetLastUpdateDate(_editPosition);

                if (lastUpdate != currentUpdate)
                {
                    if (HavingReply(_editPosition)) throw new SaveFailure(Resources.ShowMarkup.ExMsg2);
                }
                // Without permission to comment, the stored text stays unchanged.
                if (_allowComments)
                {
                    comment.CommentText = commentText;
                }

                // Notes must keep non-empty text and take the new category; proposed changes also
                // take the new paragraph text, normalized like new proposals in rich mode.
                if (comment.CommentType.Equals("C"))
                {
                    comment.CategoryText = categoryText;
                    comment.ReviewerCategoryText = categoryText;
                    if (Utils.StringIsEmpty(commentText))
                    {
                        throw new SaveFailure(Resources.ShowMarkup.ExMsg3);
                    }
                }
                else if (comment.CommentType.Equals("P"))
                {
                    if (_richEditing)
                    {
                        paragraphText = FixParagraphText(paragraphText);
                        paragraphText = HtmlUtils.FixNonEditableContent(paragraphText, txt_Paragraph_Original.Text);
                        paragraphText = HtmlUtils.CleanupRunningId(paragraphText);
                        txt_Paragraph_Original.Text = HtmlUtils.CleanupRunningId(txt_Paragraph_Original.Text);
                        paragraphText = HtmlUtils.FixBookmarks(paragraphText, txt_Paragraph_Original.Text);
                        paragraphText = HtmlUtils.ConvertToTinyMCEFormat(paragraphText);
                        comment.ParagraphText = paragraphText;
                    }
                    else comment.ParagraphText = paragraphText;
                    comment.CategoryText = categoryText;
                    comment.ReviewerCategoryText = categoryText;
                }
                try
                {
                    if (_attachment)
                    {
                        if (comment.CommentText.Length == 0)
                            comment.CommentText = "Attachment";
                        comment.AttachDocumentId = _attachmentId;
                        comment.AttachFileName = _attachmentName;
                    }
                    // In AUTHOREDIT mode the comment itself is not saved here; only the extension
                    // values are.
                    if (_editType != CommentCtrl.CommentMode.AUTHOREDIT)
                        _bsMgr.SaveComment(_loginContext, comment, true);

                    _applyChange = true;
                    if (_windowEditExtensionDTO != null)
                    {
                        if (sender._commentWindowEdit != null)
                        {
                            CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                            saveValuesContext.SavedComment = comment;
                            sender._commentWindowEdit.SaveValues(saveValuesContext);
                        }
                        else if (comment.ParentCommentId != 0)
                        {
                            CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                            saveValuesContext.SavedComment = comment;
                            CommentDTO parentComment = _bsMgr.GetComment(_loginContext, comment.ParentCommentId);
                            saveValuesContext.OtherAffectedComments = new CommentDTO[] { parentComment };

                            ITaraWebExtensionControlSet tempCommentEditControl = (ITaraWebExtensionControlSet)
                                this.LoadControl(_windowEditExtensionDTO.path.ToString());
                            tempCommentEditControl.ID = "tempCommentEditControl";
                            tempCommentEditControl.Initialize(
                                _appMgr, _controller, this, _windowEditExtensionDTO.controlElement, "EDITREPLY", comment);
                            tempCommentEditControl.SaveValues(saveValuesContext);
                        }
                    }
                }
                catch (TaraUserException e)
                {
                    throw new SaveFailure(e.UserMessage);
                }

                ReloadDocument(_editPosition);
            }
        }

        /// <summary>
        /// Replaces a proposed change by a new one: the old comment is saved with reconcile text
        /// (and status "R" when the user is an author), then a new proposal with the same original
        /// text is saved. Returns the new id; 0 after a check with a message; -1 when the editor's
        /// extension rejects it. Any update of the thread since the page was built fails the
        /// revision.
        /// </summary>
        private int Revise(string commentText, string paragraphText, string categoryText, CommentCtrl sender)
        {
            if (paragraphText.Trim() != "")
            {
                if (!WebUtils.IsValidXMLDocument(paragraphText) && _richEditing)
                {
                    _formLoadMessage = Resources.ShowMarkup.CustomResource7;
                    return 0;
                }
            }
            if (!ValidateAttachedFileToComment()) throw new SaveFailure(_formLoadMessage);

            if (sender._commentWindowEdit != null)
            {
                string valRevise = sender._commentWindowEdit.Validate();
                if (valRevise != null) return -1;
            }
            CommentSaveValuesContext initialSaveValuesContext = null;
            DateTime lastUpdate = GetLastUpdateDate(_editPosition);
            GetComments();
            CommentDTO comment = _bsMgr.GetComment(_loginContext, _editPosition);
            if (comment == null)
            {
                throw new SaveFailure(Resources.ShowMarkup.ExMsg4);
            }

            if (comment.OriginalText != null && !WebUtils.IsValidXMLDocument(comment.OriginalText) && _richEditing)
            {
                _formLoadMessage = Resources.ShowMarkup.CustomResource31;
                return 0;
            }
            else if (_richEditing && comment.OriginalText != null && WebUtils.ValidateDuplicateImages(comment.OriginalText, paragraphText))
            {
                _formLoadMessage = Resources.ShowMarkup.CustomResource10;
                return 0;
            }
            else
            {
                DateTime currentUpdate = GetLastUpdateDate(_editPosition);
                if (lastUpdate != currentUpdate)
                {
                    throw new SaveFailure(Resources.ShowMarkup.ExMsg5);
                }
                if (_controller.IsAuthor)
                {
                    comment.Status = "R";
                }
                // The reconcile text is the review's default reason for "C".
                comment.ReconcileText = _bsMgr.ReviewDefaultReason(_loginContext,
                        "C", _controller.ReviewId);

                try
                {
                    _bsMgr.SaveComment(_loginContext, comment, true);
                    _applyChange = true;
                    if (sender._commentWindowEdit != null)
                    {
                        initialSaveValuesContext = new CommentSaveValuesContext();
                        // The replaced comment is recorded as an affected comment so the extension
                        // receives both comments together.
                        initialSaveValuesContext.OtherAffectedComments = new CommentDTO[] { comment };
                    }
                    // Waits one second between saving the old comment and saving the new one.
                    Thread.Sleep(1000);
                    string tempOriginalText = comment.OriginalText;
                    comment = new CommentDTO();

                    if (_attachment)
                    {
                        if (sender.CommentText.Length == 0)
                            comment.CommentText = "Attachment";
                        comment.AttachDocumentId = _attachmentId;
                        comment.AttachFileName = _attachmentName;
                    }
                    comment.CommentType = "P";
                    comment.ParentCommentId = 0;
                    comment.DocumentId = _documentId;
                    comment.ReviewId = _controller.ReviewId;
                    comment.ParagraphId = _paragraphId;
                    comment.CommentText = commentText;
                    if (_richEditing)
                    {
                        paragraphText = FixParagraphText(paragraphText);
                        paragraphText = HtmlUtils.FixNonEditableContent(paragraphText, txt_Paragraph_Original.Text);
                        paragraphText = HtmlUtils.CleanupRunningId(paragraphText);
                        txt_Paragraph_Original.Text = HtmlUtils.CleanupRunningId(txt_Paragraph_Original.Text);
                        paragraphText = HtmlUtils.FixBookmarks(paragraphText, txt_Paragraph_Original.Text);
                        paragraphText = HtmlUtils.ConvertToTinyMCEFormat(paragraphText);
                        comment.ParagraphText = paragraphText;
                        
                        tempOriginalText = FixParagraphText(tempOriginalText);
                        tempOriginalText = HtmlUtils.ConvertToTinyMCEFormat(tempOriginalText);
                        comment.OriginalText = tempOriginalText;
                    }
                    else
                    {
                        comment.OriginalText = tempOriginalText;
                        comment.ParagraphText = paragraphText;
                    }
                    comment.CategoryText = categoryText;
                    int commentId = _bsMgr.SaveComment(_loginContext, comment, true);
                    _applyChange = true;
                    comment.ObjectId = commentId;
                    if (sender._commentWindowEdit != null)
                    {
                        initialSaveValuesContext.SavedComment = comment;
                        sender._commentWindowEdit.SaveValues(initialSaveValuesContext);
                    }
                    // Only the popup reloads the document from here; other callers handle the
                    // reload.
                    if (_commentLocation == "popup")
                        ReloadDocument(commentId);
                    return commentId;
                }
                catch (TaraUserException e)
                {
                    throw new SaveFailure(e.UserMessage);
                }
            }
        }

        /// <summary>
        /// Normalizes edited paragraph text: removes line breaks, rebuilds paragraph structure
        /// using the controller's non-breaking-space entity, then removes comments.
        /// </summary>
        private string FixParagraphText(string paraText)
        {
            paraText = HtmlUtils.RemoveNewLineFromString(paraText);
            paraText = HtmlUtils.FixParagraphsStructure(paraText, _controller.CurrentNBSPReplacementEntity);
            paraText = HtmlUtils.RemoveComment(paraText);

            return paraText;
        }

        /// <summary>
        /// Deletes a comment when the workgroup permits it. The comment is read first so its
        /// paragraph id can be added to the controller's DeletedParaIds, and the edit extension
        /// gets the deleted comment in "DELETE" mode. Business errors become the page message, and
        /// the list is refetched, rebound and the document reloaded in every case.
        /// </summary>
        private void DeleteComment(int commentId)
        {
            try
            {
                if (_bsMgr.IsPermittedByConfiguration(_loginContext,
                    ObjectType.WORKGROUP, _loginContext.WorkgroupDTO.ObjectId, "DeleteComments"))
                {
                    CommentDTO commentDTO = _bsMgr.GetComment(_loginContext, commentId);
                    _bsMgr.DeleteComment(_loginContext, commentId);
                    // The controller is shared by all requests of the session for this vid, so
                    // changes to its list are made under a lock on it.
                    lock (_controller)
                    {
                        _controller.DeletedParaIds.Add(commentDTO.ParagraphId.ToString());
                    }
                    if (_windowEditExtensionDTO != null)
                    {
                        ITaraWebExtensionControlSet tempCommentEditControl = (ITaraWebExtensionControlSet)
                            this.LoadControl(_windowEditExtensionDTO.path.ToString());
                        tempCommentEditControl.ID = "tempCommentEditControl";
                        tempCommentEditControl.Initialize(_appMgr, _controller, this,
                            _windowEditExtensionDTO.controlElement, "DELETE", commentDTO);

                        CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                        saveValuesContext.SavedComment = commentDTO;
                        tempCommentEditControl.SaveValues(saveValuesContext);
                    }
                }
            }
            catch (TaraUserException e)
            {
                _formLoadMessage = e.UserMessage;
            }

            GetComments();
            BindRepeaterData();
            ReloadDocument(0);
        }

        /// <summary>
        /// With track changes on, recolors the insert and delete highlight spans with the
        /// participant's color and returns the markup; with track changes off it returns the plain
        /// paragraph text. In rich mode, a background color on the text's first div is copied:
        /// "margin:0;background-color:#ff0;x:1" gives "background-color:#ff0", and the markup is
        /// wrapped in a div with that style.
        /// </summary>
        public string getColoredParagraphText(string ObjectId, string ParagraphTextMarkup, string ParagraphText, string subjectId)
        {
            if (_controller.ShowTrackChange)
            {
                string color = _bsMgr.GetParticipantsColor(
                    Convert.ToInt32(subjectId), _controller.ColorMap);

                string markupBegin = "<span class='hilightI' style='color:" + color + "'>";
                string newParagraphTextMarkup =
                    ParagraphTextMarkup.Replace("<span class=\"hilightI\">", markupBegin);
                markupBegin = "<span class='hilightD' style='color:" + color + "'>";
                newParagraphTextMarkup =
                    newParagraphTextMarkup.Replace("<span class=\"hilightD\">", markupBegin);

                if (ParagraphText != null && ParagraphText.Length > 0 &&
                    _richEditing)
                {
                    XmlDocument doc = new XmlDocument();
                    // The text is wrapped in a single root so text with several top-level elements
                    // still loads; it must be well-formed XML.
                    doc.LoadXml("<p_root>" + ParagraphText + "</p_root>");
                    XmlNode docNode = doc.FirstChild;
                    if (docNode.HasChildNodes)
                    {
                        XmlNode firstNode = docNode.FirstChild;
                        if (firstNode.Name.ToLower(CultureInfo.InvariantCulture)
                            == "div" &&
                            firstNode.Attributes["style"] != null &&
                            firstNode.Attributes["style"]
                            .Value.Contains("background-color"))
                        {
                            string bgColor = firstNode.Attributes["style"].
                                Value.Remove(0,
                                firstNode.Attributes["style"].Value.
                                LastIndexOf("background-color"));
                            if (bgColor.IndexOf(";") >= 0)
                            {
                                bgColor = bgColor.Remove(bgColor.IndexOf(";"));
                            }
                            newParagraphTextMarkup = string.Format
                                (@"<div style=""{0};"">{1}</div>", bgColor, newParagraphTextMarkup);
                        }

                    }

                }

                return newParagraphTextMarkup;
            }
            else
                return ParagraphText;

        }

        /// <summary>
        /// Reopens a closed thread. A proposed change cannot be reopened while open changes exist
        /// after an accept. When the paragraph has proposed changes, the current paragraph HTML
        /// must equal the comment's paragraph text after an accept, or its original text after a
        /// reject or withdraw. Comments published to the master are refused. Failures become the
        /// page message, and the list is refetched and rebound either way.
        /// </summary>
        private void ReOpenComment(int commentId)
        {
            try
            {
                CommentDTO comment = _bsMgr.GetComment(_loginContext, commentId);
                if (comment == null)
                {
                    throw new SaveFailure(Resources.ShowMarkup.ExMsg6);
                }
                String oldStatus = comment.Status;
                comment.Status = "O";
                GetComments();
                if (comment.CommentType == "P")
                {
                    if (oldStatus == "A" &&
                        _allParagraphInfo[0].OpenChanges != 0)
                    {
                        throw new SaveFailure(Resources.ShowMarkup.ExMsg10);
                    }
                    string currentHtml = _allParagraphInfo[0].ParagraphHTMLText;
                    if (_allParagraphInfo[0].ProposedChanges != 0 && (
                        (oldStatus == "A" && currentHtml != comment.ParagraphText
                        || (oldStatus == "R" || oldStatus == "W")
                        && currentHtml != comment.OriginalText)))
                    {
                        throw new SaveFailure(Resources.ShowMarkup.ExMsg11);
                    }
                }
                if (comment.PublishToMaster != 0)
                {
                    throw new SaveFailure(Resources.ShowMarkup.ExMsg12);
                }
                try
                {
                    // Update the category to be the original category
                    // used to highlight the comment in the paragraph
                    comment.CategoryText = comment.ReviewerCategoryText;
                    try
                    {
                        cbo_commentCategoryText.Text = comment.CategoryText;
                    }
                    catch (Exception)
                    {
                        //do nothing
                    }
                    _bsMgr.SaveComment(_loginContext, comment, true);
                    _applyChange = true;
                }
                catch (TaraUserException e)
                {
                    throw new SaveFailure(e.UserMessage);
                }
                if (_windowEditExtensionDTO != null)
                {
                    ITaraWebExtensionControlSet tempCommentEditControl = (ITaraWebExtensionControlSet)
                        this.LoadControl(_windowEditExtensionDTO.path.ToString());
                    tempCommentEditControl.ID = "tempCommentEditControl";
                    tempCommentEditControl.Initialize(_appMgr, _controller, this,
                        _windowEditExtensionDTO.controlElement, "REOPEN", comment);

                    CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                    saveValuesContext.SavedComment = comment;
                    tempCommentEditControl.SaveValues(saveValuesContext);
                }
                ReloadDocument(0);
            }
            catch (SaveFailure ex)
            {
                _formLoadMessage = ex.Message;
            }
            GetComments();
            BindRepeaterData();
        }

        /// <summary>
        /// Closes a thread as accepted ("A"), rejected ("R") or withdrawn ("W"); any other mode
        /// throws. The head's update date is compared before and after refetching, and a change
        /// fails the close with a message naming the action. When called without an editor, the
        /// extension receives the comment through a temporary control in a mode such as
        /// "ACCEPT_QUICKACCEPT" or "CLOSE_QUICKACCEPT".
        /// </summary>
        private void CloseComment(int commentId,
                    CommentCtrl.CommentMode commentMode, string reconcileText, string categoryText, CommentCtrl sender)
        {
            string action;
            string editAction;
            switch (commentMode)
            {
                case CommentCtrl.CommentMode.ACCEPT:
                    action = "Accept";
                    editAction = "A";
                    break;
                case CommentCtrl.CommentMode.REJECT:
                    action = "Close";
                    editAction = "R";
                    break;
                case CommentCtrl.CommentMode.WITHDRAW:
                    action = "Withdraw";
                    editAction = "W";
                    break;
                default:
                    throw new Exception();
            }
            DateTime lastUpdateDate = GetLastUpdateDate(commentId);
            GetComments();
            CommentDTO comment = _bsMgr.GetComment(_loginContext, commentId);
            if (commentMode == CommentCtrl.CommentMode.ACCEPT
                || commentMode == CommentCtrl.CommentMode.REJECT)
            {
                // A category from the editor replaces the stored one only for accept and reject.
                if (categoryText != null && comment != null)
                {
                    comment.CategoryText = categoryText;
                }
            }

            if (comment == null)
            {
                throw new SaveFailure(Resources.ShowMarkup.ExMsg7);
            }

            DateTime currentUpdateDate = GetLastUpdateDate(commentId);

            if (lastUpdateDate != currentUpdateDate)
            {
                throw new SaveFailure(Resources.ShowMarkup.ExMsg8 + action + Resources.ShowMarkup.ExMsg9);
            }
            comment.Status = editAction;
            comment.ReconcileText = reconcileText;
            try
            {
                _bsMgr.SaveComment(_loginContext, comment, true);
                _applyChange = true;
                if (_windowEditExtensionDTO != null)
                {
                    if (sender != null)
                    {
                        CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                        saveValuesContext.SavedComment = comment;
                        if (comment.OtherAffectedComment != null)
                            saveValuesContext.OtherAffectedComments = comment.OtherAffectedComment;
                        sender._commentWindowEdit.SaveValues(saveValuesContext);
                    }
                    else
                    {
                        ITaraWebExtensionControlSet tempCommentEditControl = (ITaraWebExtensionControlSet)
                            this.LoadControl(_windowEditExtensionDTO.path.ToString());
                        tempCommentEditControl.ID = "tempCommentEditControl";
                        tempCommentEditControl.Initialize(_appMgr, _controller, this,
                            _windowEditExtensionDTO.controlElement, action.ToUpper(CultureInfo.InvariantCulture) + "_QUICKACCEPT",
                            comment);

                        CommentSaveValuesContext saveValuesContext = new CommentSaveValuesContext();
                        saveValuesContext.SavedComment = comment;
                        if (comment.OtherAffectedComment != null)
                            saveValuesContext.OtherAffectedComments = comment.OtherAffectedComment;
                        tempCommentEditControl.SaveValues(saveValuesContext);
                    }
                }
            }
            catch (TaraUserException e)
            {
                throw new SaveFailure(e.UserMessage);
            }

            ReloadDocument(commentId);
        }

        /// <summary>
        /// Returns the update date of the thread head with the given id, or DateTime.MinValue when
        /// no head matches; an id missing both before and after a refetch therefore passes the date
        /// comparisons.
        /// </summary>
        private DateTime GetLastUpdateDate(int headCommentId)
        {
            foreach (ParagraphCommentDetailsDTO dto in _allParagraphInfo)
            {
                foreach (CommentDTO[] threadCmts in dto.Comments)
                {
                    if (threadCmts[0].ObjectId == headCommentId)
                    {
                        return threadCmts[0].UpdateDate;
                    }
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// True when the matching thread head has children; false when it has none or is not found.
        /// </summary>
        private bool HavingReply(int headCommentId)
        {
            foreach (ParagraphCommentDetailsDTO dto in _allParagraphInfo)
            {
                foreach (CommentDTO[] threadCmts in dto.Comments)
                {
                    if (threadCmts[0].ObjectId == headCommentId)
                    {
                        return threadCmts[0].HasChildren;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Asks the document frame to reload and select the comment, unless auto refresh is -1 or
        /// the paragraph box fails the special-character check. Offline only the comment list is
        /// refreshed. The popup addresses its opener's frames; the script swallows errors when the
        /// frames are absent.
        /// </summary>
        private void ReloadDocument(int commentId)
        {
            if (_controller.AutoRefresh != -1
                && !WebUtils.ValidateSpecialCharacter(txt_ParaText.Text, _richEditing))
            {
                _controller.RefreshCommentList();

                if (!_bsMgr.IsInOfflineMode())
                {
                    if (_controller.CommentLocation == "popup" && !_unsupportedDoc)
                        ClientScript.RegisterClientScriptBlock(GetType(), "clientScript", "<script>try{window.opener.getTopmostFrame('menu').frames['reviewmenu'].document.forms['Form1'].elements['hid_navigateto'].value='" + commentId +
                            "';window.opener.getTopmostFrame('main').frames['body'].loadParagraph();}catch(Ex){}</script>");
                    else
                        ClientScript.RegisterClientScriptBlock(GetType(), "clientScript", "<script>try{getTopmostFrame('menu').frames['reviewmenu'].document.forms['Form1'].elements['hid_navigateto'].value='" + commentId + "';getTopmostFrame('main').frames['body'].loadParagraph();} catch(Ex){}</script>");
                }
            }
        }

        #endregion

        #region Close
        private void CloseWindow()
        {
            // Clears the cached paragraph details and flags the pane to close itself.
            Session["allparagraphinfo" + _vid] = null;
            _closeWindow = true;
        }
        #endregion

        #region Event Handle
        /// <summary>
        /// Saves the main form's note or proposed change. Checks run in order and the first failure
        /// shows its message: attachment format, special characters, footnote or endnote changes
        /// and duplicate images in rich mode, then both length limits. After a save the bookmark
        /// draft source is removed, the list rebound and the document reloaded; a popup then
        /// closes.
        /// </summary>
        protected void lnk_NewOk_Click(object sender, EventArgs e)
        {
            if (!ValidateAttachedFileToComment()) return;
            if (WebUtils.ValidateSpecialCharacter(txt_ParaText.Text, _richEditing))
            {
                lbl_ErrMesgPara.Text = HttpUtility.HtmlEncode(Resources.ShowMarkup.CustomResource10);
                lbl_ErrMesgPara.Visible = true;
                return;
            }
            else if (_richEditing && WebUtils.ValidateFootNotesOrEndNotesParagraph(txt_Paragraph_Original.Text, txt_ParaText.Text))
            {
                lbl_ErrMesgPara.Text = HttpUtility.HtmlEncode(Resources.ShowMarkup.CustomResource10);
                lbl_ErrMesgPara.Visible = true;
                return;
            }
            else if (_richEditing && WebUtils.ValidateDuplicateImages(txt_Paragraph_Original.Text, txt_ParaText.Text))
            {
                lbl_ErrMesgPara.Text = HttpUtility.HtmlEncode(Resources.ShowMarkup.CustomResource10);
                lbl_ErrMesgPara.Visible = true;
                return;
            }
            else if (txt_CommentText.Text.Length > _MaxTextLength)
            {
                lbl_ErrMesgComment.Text = Resources.ShowMarkup.CustomResource11 + _MaxTextLength + Resources.ShowMarkup.CustomResource12;
                lbl_ErrMesgComment.Visible = true;
                return;
            }
            else if (txt_ParaText.Text.Length > _MaxTextLength)
            {
                lbl_ErrMesgPara.Text = Resources.ShowMarkup.CustomResource13 + _MaxTextLength + Resources.ShowMarkup.CustomResource12;
                lbl_ErrMesgPara.Visible = true;
                return;
            }
            int newId = SaveNewComment();
            // -2 leaves the request-validation message; 0 keeps the typed text because
            // _applyChange stays false.
            if (newId == -2)
            {
                return;
            }
            if (newId == 0)
            {
                _applyChange = false;
                return;
            }
            _applyChange = true;
            DeleteConvertedBookmark(_bookmarkId);

            if (newId != -1)
            {
                GetComments();
                BindRepeaterData();
                BindMasterCustomControl();
                ReloadDocument(newId);
            }

            // if the comment dialog is closed before they even drop a comment - then do not close
            if (_controller.CommentLocation == "popup" && newId != -1)
            {
                _showNoCommentSelected = false;
                CloseWindow();
            }
            else if (_controller.CommentLocation == "popup" && newId == -1)
            {
                _showNoCommentSelected = true;
                _closeWindow = true;
            }
            else
                _showNoCommentSelected = true;
        }

        protected void lnk_NewCancel_Click(object sender, EventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// Stores the uploaded stream as a comment attachment and keeps the returned id and file
        /// name for the comment save.
        /// </summary>
        protected void UploadSingleDocument(DocumentDTO documentDto, Stream fileData)
        {
            FileContentDTO tmpContent = new FileContentDTO();
            tmpContent.Data = FileUtils.StreamToByteArray(fileData);
            tmpContent.FileName = documentDto.FileName;
            _attachmentId = BSInterface.SaveCommentAttachment(LoginContext, documentDto, new FileContentDTO[] { tmpContent });
            _attachmentName = documentDto.FileName;
        }

        /// <summary>
        /// Returns false only when the uploaded file's format is not enabled for upload. With no
        /// valid file it clears _attachment and returns true. Only the first posted file is used,
        /// stored under its file name without the path, and it is uploaded before the comment
        /// itself is saved.
        /// </summary>
        protected bool ValidateAttachedFileToComment()
        {
            if (!IsValid || Request.Files.Count <= 0)
            {
                _attachment = false;
                return true;
            }
            else
            {
                HttpPostedFile file = Request.Files[0];
                if (!WebUtils.FileUploaded(file))
                {
                    _attachment = false;
                    return true;
                }

                if (!BSInterface.IsFileFormatEnabledForUpload(_loginContext, file.FileName))
                {
                    _attachment = false;
                    _formLoadMessage = Resources.ShowMarkup.ExMsgFileFormatDeclined;
                    return false;
                }

                DocumentDTO documentDto = new DocumentDTO();
                documentDto.ReviewId = 0;
                documentDto.FileName = Path.GetFileName(file.FileName);
                documentDto.ContentType = file.ContentType;
                UploadSingleDocument(documentDto, Request.Files[0].InputStream);

                _attachment = true;
                return true;
            }
        }

        protected void lnk_NewApply_Click(object sender, EventArgs e)
        {
            ApplyNewCommentProposeChange(false);
        }

        // triggered when accept button is clicked
        private void commentCtrl_Click(CommentCtrl sender, int e)
        {
            // Handles every button of the inline editor. OK saves according to the editor mode and
            // closes it; accept saves the edit or revision and then accepts it, or reopens the
            // editor in accept mode; cancel closes it; delete-attachment removes the file from the
            // edited comment. A SaveFailure becomes the page message and keeps the editor state.
            bool formLoadFailed = false;
            bool showReply = true;

            if (e == CommentCtrl.BUTTON_OK) // save
            {
                try
                {
                    switch (_editType)
                    {
                        case CommentCtrl.CommentMode.REPLY:
                            SaveReply(sender.CommentText);
                            break;
                        case CommentCtrl.CommentMode.EDIT:

                            if (sender._mode == CommentCtrl.CommentMode.EDIT)
                                SaveEdit(sender.CommentText, sender.ParagraphText, sender.CategoryText, sender);
                            else
                                SaveAuthorEdit(sender.CommentText, sender.ParagraphText, sender.CategoryText, sender);

                            break;
                        case CommentCtrl.CommentMode.REVISE:
                            {
                                // A revision with no change in paragraph text, comment text or
                                // category closes the editor without saving.
                                if (WebUtils.PostedStringsEqual(
                                        sender.OriginalParagraphText, sender.ParagraphText)
                                    && WebUtils.PostedStringsEqual(
                                        sender.OriginalCommentText, sender.CommentText)
                                    && WebUtils.PostedStringsEqual(
                                        sender.OriginalCategoryText, sender.CategoryText))
                                {
                                    _applyChange = true;
                                    _editPosition = 0;
                                    BindRepeaterData();
                                }
                                else
                                {
                                    Revise(sender.CommentText, sender.ParagraphText, sender.CategoryText, sender);
                                }
                            }
                            break;
                        case CommentCtrl.CommentMode.ACCEPT:
                        case CommentCtrl.CommentMode.REJECT:
                        case CommentCtrl.CommentMode.WITHDRAW:
                            CloseComment(_editPosition, _editType, sender.CommentText, sender.CategoryText, sender);
                            break;
                    }
                    // Reached only when the save did not throw, so the editor closes only on
                    // success.
                    _editPosition = 0;
                    sender.Visible = false;
                }
                catch (SaveFailure ex)
                {
                    _formLoadMessage = ex.Message;
                    formLoadFailed = true;
                }
                // The list is refetched and rebound after success or failure.
                GetComments();
                BindRepeaterData();
            }
            else if (e == CommentCtrl.BUTTON_ACCEPT)  // save and accept
            {
                try
                {
                    int commentId;
                    if (sender._mode == CommentCtrl.CommentMode.EDIT)
                    {
                        string priorMessage = _formLoadMessage;
                        SaveEdit(sender.CommentText, sender.ParagraphText, sender.CategoryText, sender);
                        commentId = _formLoadMessage == priorMessage ? _editPosition : 0;
                    }
                    else
                        commentId = Revise(sender.CommentText, sender.ParagraphText, sender.CategoryText, sender);
                    // -1 means the extension rejected the revision; returning here skips rebinding
                    // and leaves the editor as it was.
                    if (commentId == -1) return;
                    // 0 means a check failed with a message, so the editor is kept open.
                    if (commentId == 0) throw new SaveFailure(_formLoadMessage);

                    // With quick accept on, the saved comment is accepted at once; otherwise the
                    // editor reopens in accept mode on the saved comment and the main area stays
                    // hidden.
                    if (_controller.QuickAccept == "On" ||
                        _controller.QuickAccept == "Accept Only")
                    {
                        GetComments();
                        CloseComment(commentId, CommentCtrl.CommentMode.ACCEPT,
                            StatusCodes.GetCommentStatusDescription("A"), null, null);
                        _editPosition = 0;
                    }
                    else
                    {
                        _editType = CommentCtrl.CommentMode.ACCEPT;
                        _editPosition = commentId;
                        showReply = false;
                    }

                }
                catch (SaveFailure ex)
                {
                    _formLoadMessage = ex.Message;
                    formLoadFailed = true;
                }
                GetComments();
                BindRepeaterData();
            }

            else if (e == CommentCtrl.BUTTON_CANCEL)  // cancel
            {
                _applyChange = true;
                _editPosition = 0;
                BindRepeaterData();
            }

            else if (e == CommentCtrl.BUTTON_DELETE_ATTACHMENT)  // delete attachment
            {
                // The attachment document is deleted and the comment saved without it; the early
                // return leaves the lists and panels unchanged.
                _bsMgr.DeleteDocument(_loginContext, sender.AttachmentDocumentId);
                _attachment = false;
                _attachmentId = 0;
                _attachmentName = string.Empty;

                CommentDTO commentDto = sender.EditedComment;
                commentDto.AttachDocumentId = 0;
                commentDto.AttachFileName = string.Empty;
                _bsMgr.SaveComment(_loginContext, commentDto, true);
                return;
            }

            // After success the main new-comment area comes back unless the accept editor was
            // reopened.
            if (!formLoadFailed)
            {
                if (showReply)
                {
                    pnl_NewComment_Display.Visible = true;
                    pnl_CommentCategoryText.Visible = true;
                    Tbl_Buttons.Visible = true;
                }
                pnl_NewComment_Edit.Visible = false;
                _topPosition = false;
            }
        }

        /// <summary>
        /// Runs after postback events, so it sees the final paragraph and edit position. It decides
        /// the comment mode, paragraph display mode and proposed-change permission, then sets the
        /// main area, the thread and comment links, quick accept, navigation labels and the
        /// persisted edit state.
        /// </summary>
        protected void ShowMarkup_PreRender(object sender, EventArgs e)
        {
            if (_controller != null)
            {
                _controller.ForceRefreshReviewZoneEnabled();
            }
            // Permission is asked again because navigation or a reset during the events may have
            // changed the paragraph.
            ParagraphPermission permission = _bsMgr.AllowParagraphEdit(_loginContext,
                _controller.ReviewId, _controller.DocumentId, _paragraphId);
            _allowParagraphEdit = permission.AllowEdit;
            _paragraphReadOnly = permission.ReadOnly;
            _hasDuplicateDataSource = permission.HasDuplicateDataSource;
            // Accept-all needs paragraph edit rights, an author, a non-reference review whose
            // status is not "T", and online mode or status "C"; the apply-and-accept buttons
            // follow it.
            lnk_AcceptCloseAll.Visible = _allowParagraphEdit && _controller.IsAuthor
                && !_controller.ReferenceOnly
                && _controller.ReviewDTO.Status != "T"
                && (!_bsMgr.IsInOfflineMode() || _controller.ReviewDTO.Status == "C");
            lnk_NewApplyAccept.Visible = lnk_AcceptCloseAll.Visible;
            lnk_NewApplyAccept_Tablet.Visible = lnk_AcceptCloseAll.Visible;

            // On first load the initialLoad request value decides; every postback counts as
            // initial.
            if (!Page.IsPostBack)
            {
                if (Utils.ParseOptionalString(Request["initialLoad"], "") == "True")
                    _initialLoad = true;
                else _initialLoad = false;
            }
            else _initialLoad = true;

            // Get first comment category in display order as default,
            // then load if configuration.
            String[] commentCategoryTextArray = _bsMgr.GetCommentCategory(_loginContext, _reviewId);


            // With mandatory categorization and no blank category, "<Blank>" is put first and
            // selected, so ["Minor","Major"] becomes ["<Blank>","Minor","Major"] at index 0; an
            // existing blank category is selected instead. Without the rule the first category is
            // selected. The list is rebound on every request.
            if (commentCategoryTextArray.Length != 0)
            {
                if (_controller.ShowMandatoryCategorization)
                {
                    string blankCategory = SharedUtils.GetBlankCategory(commentCategoryTextArray);
                    if (String.IsNullOrEmpty(blankCategory))
                    {
                        String[] tmpCommentCategoryTextArray = new String[commentCategoryTextArray.Length + 1];
                        tmpCommentCategoryTextArray[0] = "<Blank>";
                        Array.Copy(commentCategoryTextArray, 0, tmpCommentCategoryTextArray, 1, commentCategoryTextArray.Length);
                        commentCategoryTextArray = tmpCommentCategoryTextArray;

                        cbo_commentCategoryText.DataSource = commentCategoryTextArray;
                        cbo_commentCategoryText.DataBind();
                        cbo_commentCategoryText.SelectedIndex = 0;

                    }
                    else
                    {
                        cbo_commentCategoryText.DataSource = commentCategoryTextArray;
                        cbo_commentCategoryText.DataBind();
                        cbo_commentCategoryText.SelectedValue = blankCategory;

                    }
                }
                else
                {
                    cbo_commentCategoryText.DataSource = commentCategoryTextArray;
                    cbo_commentCategoryText.DataBind();
                    cbo_commentCategoryText.SelectedValue = commentCategoryTextArray[0];
                }
                

            }

            // if not a reviewer, you cannot comment nor change the text
            if (!(_controller.AllowStandardReviewFeatures
                && !_referenceOnly) || (!_controller.IsReviewer && !_controller.IsCloseOnly))
            {
                _commentMode = CommentMode.DISABLED;
            }

            // if we are closed
            else if (_controller.ReviewDTO.Status.Equals("T"))
            {
                _commentMode = CommentMode.DISABLED;
            }
            else if (_controller.ReviewDTO.Status.Equals("C") && !_controller.IsAuthor)
            {
                _commentMode = CommentMode.DISABLED;
            }

            // handle the reply scenario
            else if (_editPosition != 0 && _commentMode != CommentMode.DISABLED)
            {
                _commentMode = CommentMode.REPLY;
            }
            // if forced to reply (comment disabled in reviewzone)
            else if (_editPosition != 0 && _commentMode == CommentMode.DISABLED)
            {
                _topPosition = true;
            }
            else
            {
                _commentMode = CommentMode.CHANGE;
            }

            // if reviewzone is true and someone is allowed to draft a comment
            // whether as reviewer, authro, owner or viewer (add comment)
            if (_controller.IsReviewZoneEnabled && _paragraphId != null && _paragraphId != "-1")
            {
                if (_controller.CurrentSubjectReviewZoneParaIds.ContainsKey(_paragraphId))
                {
                    ExtendedEditRoleDTO reviewZoneDTO = _controller.CurrentSubjectReviewZoneParaIds[_paragraphId];
                    if (reviewZoneDTO.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) == "hidden" ||
                        reviewZoneDTO.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) == "viewer")
                    {
                        _commentMode = CommentMode.DISABLED;
                        lnk_NewApplyAccept.Visible = false;
                        lnk_NewApplyAccept_Tablet.Visible = lnk_NewApplyAccept.Visible;
                    }
                    if (reviewZoneDTO.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) != "author" && !_controller.IsReviewOwner)
                    {
                        lnk_AcceptCloseAll.Visible = false;
                        lnk_NewApplyAccept.Visible = false;
                        lnk_NewApplyAccept_Tablet.Visible = lnk_NewApplyAccept.Visible;
                    }
                }
                else
                {
                    if (_controller.DefaultReviewZoneRole == "hidden" ||
                        _controller.DefaultReviewZoneRole == "viewer")
                    {
                        _commentMode = CommentMode.DISABLED;
                    }
                    if (_controller.DefaultReviewZoneRole != "author" && !_controller.IsReviewOwner)
                    {
                        lnk_AcceptCloseAll.Visible = false;
                        lnk_NewApplyAccept.Visible = false;
                        lnk_NewApplyAccept_Tablet.Visible = lnk_NewApplyAccept.Visible;
                    }
                }
            }

            // disable if offline view mode in tablet if there is an edit against the
            // current para - only during the offline status
            if (_inlineEditingMode == "True")
            {
                _commentMode = CommentMode.DISABLED;
            }
            lock (_controller)
            {
                if (_bsMgr.IsInOfflineMode() && null != _controller.EditParaIds &&
                    _controller.EditParaIds.Contains(_paragraphId))
                {
                    _commentMode = CommentMode.DISABLED;
                }
            }

            // Null means all paragraphs, "-1" the general paragraph, empty text or PDF image
            // review a paragraph without text; only the remaining case shows editable text.
            ParagraphMode paraMode;
            if (_paragraphId == null)
            {
                paraMode = ParagraphMode.ALL;
            }
            else if (_paragraphId.Equals("-1"))
            {
                paraMode = ParagraphMode.GENERAL;
                lit_paragraphId.Text = "<img border='0' src='../Images/iconGObig.gif' style='vertical-align: middle'>" + Resources.ShowMarkup.CustomResource5;
            }
            else if (Utils.StringIsEmpty(_allParagraphInfo[0].ParagraphText) || _allowPdfAsImageReview)
            {
                paraMode = ParagraphMode.NO_TEXT;
            }
            else
            {
                paraMode = ParagraphMode.TEXT;
                DisplayParagraphInformation();
            }

            bool allowProposedChange;
            // Proposed changes need a real paragraph, no PDF image review, the format adapter's
            // consent for this paragraph, the review setting and paragraph edit rights.
            if (_paragraphId == null || _paragraphId.Equals("-1") || _allowPdfAsImageReview)
            {
                allowProposedChange = false;
            }
            else
            {
                allowProposedChange = (
                   _appMgr.GetFileFormatAdapter(_formatName).AllowProposedChange(_documentId, _paragraphId) && _allowProposedChange
                   && _allowParagraphEdit);
            }

            if (paraMode == ParagraphMode.ALL)
            {
                lit_OtherComments.Text = Resources.ShowMarkup.CustomResource14;
            }
            else if (paraMode == ParagraphMode.GENERAL)
            {
                lit_OtherComments.Text = Resources.ShowMarkup.CustomResource15;
            }
            else
            {
                lit_OtherComments.Text = Resources.ShowMarkup.CustomResource16;
            }

            // The main buttons hide while replying or while an editor occupies the top area.
            Tbl_Buttons.Visible = _commentMode != CommentMode.REPLY && !_topPosition;
            lit_CommentTitle.Text = Resources.ShowMarkup.CustomResource17;
            // The comment box is read-only unless the mode is CHANGE, comments are allowed and the
            // paragraph may be edited.
            txt_CommentText.ReadOnly = !(_commentMode != CommentMode.REPLY
                                         && _commentMode != CommentMode.DISABLED
                                         && _allowComments)
                                       || !_allowParagraphEdit;

            // The disabled reason replaces the comment box text unless an edit was started in this
            // session.
            if ((_commentMode == CommentMode.DISABLED &&
                !_controller.EditRevised) || !_allowComments)
            {
                txt_CommentText.Text = Resources.ShowMarkup.CustomResource18 + _controller.DisallowCommentsReason;
                txt_CommentText.CssClass = "errorlabel";
            }

            lnk_AttachFile.Visible = _commentMode != CommentMode.DISABLED
                                     && _controller.CommentAttachmentEnabled
                                     && !txt_CommentText.ReadOnly
                                     && _allowParagraphEdit;

            // The editable form of the paragraph gets running ids in rich mode and the editor's
            // non-breaking-space form.
            string paraText = string.Empty;
            bool CommentOrProposedChangeExists;
            CommentOrProposedChangeExists = (_allParagraphInfo != null &&
                _allParagraphInfo.Any());

            if (CommentOrProposedChangeExists)
            {
                paraText = _allParagraphInfo[0].ParagraphHTMLText;
                paraText = _richEditing
                               ? HtmlUtils.InjectRunningId(paraText)
                               : paraText;
                paraText = HtmlUtils.TinyMCENbspConversion(paraText, _controller.CurrentNBSPReplacementEntity, false);
            }

            // The editable box is refilled only on first load or after _applyChange, and only when
            // no paragraph error is shown or the box is empty, so a user's unsaved text survives a
            // failed check.
            if (lbl_ErrMesgPara.Text.Trim() == "" || txt_ParaText.Text == "")
            {
                if (!IsPostBack || _applyChange)
                {
                    if (CommentOrProposedChangeExists)
                    {
                        txt_ParaText.Text = paraText;
                    }
                    _applyChange = false;
                }
            }
            // The baseline always tracks the stored paragraph, so proposed changes are measured
            // against the latest text.
            if (CommentOrProposedChangeExists)
            {
                txt_Paragraph_Original.Text = paraText;
            }
            // Editable text shows only for text or no-text paragraphs in CHANGE mode with proposed
            // changes allowed; otherwise the paragraph is shown read-only.
            if (_allowParagraphEdit && allowProposedChange
                && (paraMode == ParagraphMode.NO_TEXT || paraMode == ParagraphMode.TEXT)
                && _commentMode == CommentMode.CHANGE)
            {
                pnl_ShrinkButtons.Visible = true;
                txt_ParaText.Visible = true;
                txt_Paragraph_Original.Visible = true;
                pnl_ParaText.Visible = false;
                pnl_CommentCategoryText.Visible = pnl_NewComment_Display.Visible;
                cbo_commentCategoryText.Enabled = pnl_NewComment_Display.Visible;
                lit_ChangeTitle.Text = Resources.ShowMarkup.CustomResource19;
                //special for excel formula
                DocumentDTO docDTO = _bsMgr.GetDocument(_loginContext, _documentId, _controller.ReviewId);

                // For the listed format names the cell result is fetched: a hidden cell makes both
                // boxes read-only, copies the text into the comment box and hides the save
                // buttons; a non-empty formula value is shown, and an array formula also locks the
                // paragraph text.
                if (docDTO != null &&
                    (docDTO.FormatName.Contains("MSExcel") ||
                    docDTO.FormatName.Contains("MSExcelXlsx") ||
                    docDTO.FormatName.Contains("MSExcelXlsm") ||
                    docDTO.FormatName.Contains("MSExcelXltm") ||
                    docDTO.FormatName.Contains("MSExcelXltx") ||
                    docDTO.FormatName.Contains("MSExcelXlam") ||
                    docDTO.FormatName.Contains("MSExcelXlsb") ||
                    docDTO.FormatName.Contains("MSExcelXlt") ))
                {
                    CellDTO cellDTO = _bsMgr.GetExcelResultText(_loginContext,
                        _documentId, docDTO.ModificationCount, _paragraphId);

                    if (cellDTO != null)
                    {
                        if (cellDTO.IsHidden != null)
                        {
                            if (cellDTO.IsHidden == true)
                            {
                                txt_CommentText.Text = txt_ParaText.Text;
                                txt_CommentText.ReadOnly = true;
                                txt_ParaText.ReadOnly = true;
                                lnk_NewApply.Visible = false;
                                lnk_NewApplyAccept.Visible = false;
                                lnk_NewOk.Visible = false;
                                lnk_AttachFile.Visible = false;
                            }
                            pnl_ExcelFormulaResult.Visible = false;
                        }
                        else if (cellDTO.FormulaValue != null)
                        {
                            if (cellDTO.FormulaValue.Trim() != String.Empty)
                            {
                                lit_ExcelFormulaResult.Text = cellDTO.FormulaValue;
                                pnl_ExcelFormulaResult.Visible = true;
                                if (cellDTO.FormulaType != null && cellDTO.FormulaType == FormulaType.Array)
                                    txt_ParaText.ReadOnly = true;
                            }
                        }
                    }
                    else
                    {
                        pnl_ExcelFormulaResult.Visible = false;
                    }
                }
            }
            else
            {
                pnl_ShrinkButtons.Visible = false;
                txt_ParaText.Visible = false;
                txt_Paragraph_Original.Visible = false;
                pnl_ParaText.Visible = true;
                lit_ChangeTitle.Text = Resources.ShowMarkup.CustomResource20;
                if (paraMode == ParagraphMode.TEXT)
                {
                    lit_ParaText.Text = _allParagraphInfo[0].ParagraphHTMLText;
                }
                else
                {
                    lit_ParaText.Text = Resources.ShowMarkup.CustomResource21;
                }
            }

            // General, all and no-text paragraphs in CHANGE mode show the category panel along
            // with the new-comment display.
            if ((paraMode == ParagraphMode.GENERAL || paraMode == ParagraphMode.ALL
               || paraMode == ParagraphMode.NO_TEXT) && _commentMode == CommentMode.CHANGE && !_topPosition)
            {
                pnl_CommentCategoryText.Visible = pnl_NewComment_Display.Visible;
            }

            cbo_commentCategoryText.Enabled = _allowParagraphEdit
                                              && (allowProposedChange || _allowComments)
                                              && _commentMode == CommentMode.CHANGE;

            // The apply buttons need an enabled mode, comment or proposed-change permission and
            // paragraph edit rights; OK and cancel follow the apply link.
            li_NewApply.Visible = _commentMode != CommentMode.DISABLED
                                  && (_allowComments || allowProposedChange)
                                  && _allowParagraphEdit;
            li_NewApplyAccept.Visible = li_NewApply.Visible;
            li_NewOk.Visible = lnk_NewApply.Visible;

            // Cancel shows outside a popup, or for the unsupported format.
            li_Cancel.Visible = lnk_NewApply.Visible
                                && (_controller.CommentLocation != "popup"
                                    || _unsupportedDoc);

            // REPLY and DISABLED hide proposed-change actions; CHANGE hides the reply and
            // reconcile areas.
            bool hideProposedCommentControls
                = _commentMode == CommentMode.REPLY
                  || _commentMode == CommentMode.DISABLED;

            bool hideCommentControls
                = _commentMode == CommentMode.CHANGE;

            // Each link is forced hidden where its condition holds and otherwise keeps what
            // binding decided.
            foreach (RepeaterItem paragraphItem in rep_Paragraphs.Items)
            {
                Repeater threadRepeater = (Repeater)paragraphItem.FindControl("rep_Threads");

                foreach (RepeaterItem threadItem in threadRepeater.Items)
                {
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_Withdraw"), false,
                        hideProposedCommentControls || _controller.IsCloseOnly);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_ReOpen"), false,
                        hideProposedCommentControls || _controller.IsCloseOnly);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_Accept"), false,
                        hideProposedCommentControls);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_Revise"), false,
                        hideProposedCommentControls || !allowProposedChange);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_Merge"), false,
                        hideProposedCommentControls);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_Reject"), false,
                        hideProposedCommentControls);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_Delete"), false,
                        hideProposedCommentControls || _controller.IsCloseOnly);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_Edit"), false,
                        hideProposedCommentControls || _controller.IsCloseOnly);
                    SetVisibleToValueIfConditionTrue(threadItem.FindControl("lnk_NoReply"), false,
                        hideProposedCommentControls || !_allowReplies);

                    Control reconcilePlaceHolder = threadItem.FindControl("plc_Reconcile");
                    // The reconcile row follows its placeholder's visibility, or is hidden when
                    // the thread has no placeholder.
                    if (reconcilePlaceHolder != null)
                        SetVisibleToValueIfConditionTrue(threadItem.FindControl("cmt_Reconcile"), reconcilePlaceHolder.Visible,
                            hideProposedCommentControls || hideCommentControls);
                    else
                        SetVisibleToValueIfConditionTrue(threadItem.FindControl("cmt_Reconcile"), false,
                            hideProposedCommentControls || hideCommentControls);

                    Repeater commentRepeater = (Repeater)threadItem.FindControl("rep_Comments");
                    foreach (RepeaterItem commentItem in commentRepeater.Items)
                    {
                        bool hideReplyControls = hideProposedCommentControls || !_allowReplies;
                        SetVisibleToValueIfConditionTrue(commentItem.FindControl("lnk_Delete"), false, hideReplyControls);
                        SetVisibleToValueIfConditionTrue(commentItem.FindControl("lnk_Edit"), false, hideReplyControls);
                        SetVisibleToValueIfConditionTrue(commentItem.FindControl("lnk_Reply"), false, hideReplyControls);
                        SetVisibleToValueIfConditionTrue(commentItem.FindControl("cmt_Reply"), true,
                            hideReplyControls || hideCommentControls);
                        SetVisibleToValueIfConditionTrue(commentItem.FindControl("plc_Reply"), true,
                            hideReplyControls || hideCommentControls);
                    }
                }
            }

            // Quick accept shows when configuration allows changing it, online, with commenting
            // enabled and allowed, for the review owner or for an author; when zones apply to a
            // real paragraph the author also needs the "author" zone role there.
            cbo_QuickAccept.Visible = _controller.QuickAcceptConfiguration.AllowChange
                && !_bsMgr.IsInOfflineMode()
                && (_commentMode != CommentMode.DISABLED)
                && _allowComments
                && ((!(_controller.IsReviewZoneEnabled && _paragraphId != null && _paragraphId != "-1") && _controller.IsAuthor)
                    || (_controller.IsReviewZoneEnabled && _paragraphId != null && _paragraphId != "-1" && _controller.IsAuthor
                        && _controller.GetSubjectReviewZoneRole(_paragraphId).ToLower(CultureInfo.InvariantCulture) == "author")
                    || _controller.IsReviewOwner);
            lbl_QuickAccept.Visible = cbo_QuickAccept.Visible;

            // Items are rebuilt on each request and the selection restored from the controller.
            cbo_QuickAccept.Items.Clear();
            foreach (ListItem item in AppManager.QuickAcceptModeWithDesscription)
            {
                cbo_QuickAccept.Items.Add(item);
            }
            cbo_QuickAccept.SelectedValue = _controller.QuickAccept;

            // Comment navigation shows except in all-paragraphs mode, and only for disabled or
            // CHANGE mode or for reviewers.
            span_NavByComments.Visible = paraMode != ParagraphMode.ALL
                && (_commentMode == CommentMode.DISABLED
                    || _commentMode == CommentMode.CHANGE || _controller.IsReviewer);


            // In CHANGE mode the label describes the navigation filter, or the end of the comments
            // after a failed navigation.
            if (_commentMode == CommentMode.CHANGE)
            {
                if (_noMoreComments)
                {
                    lbl_NavByDesc.Text = Resources.ShowMarkup.CustomResource22;
                }
                else if (_controller.CommentSelectMode == ReviewController.CommentMode.ALL)
                {
                    lbl_NavByDesc.Text = Resources.ShowMarkup.CustomResource14;
                }
                else if (_controller.CommentSelectMode == ReviewController.CommentMode.OPEN)
                {
                    lbl_NavByDesc.Text = Resources.ShowMarkup.CustomResource23;
                }
                else if (_controller.CommentSelectMode == ReviewController.CommentMode.CUSTOM)
                {
                    lbl_NavByDesc.Text = Resources.ShowMarkup.CustomResource24;
                }
            }

            if (_reloadDocument || _navigateDocument)
            {
                if (_controller.FileFormatDTO.SupportsDocumentMap)
                {
                    _navigateToDocumentPart = _controller.DocumentMap
                        .GetDocumentPart(_navigateToParagraphId);
                }
            }

            // Saved here, after the events, so the next postback can rebuild the open editor.
            ViewState["editposition"] = _editPosition;
            ViewState["edittype"] = _editType;
            if (_editPosition != 0)
            {
                if (_commentEditControl != null)
                    _commentEditControl.Visible = false;
            }
            //hide if count is 0
            if (commentCategoryTextArray.Length == 0)
            {
                pnl_CommentCategoryText.Visible = false;
            }
            // The first render records the box's row count in the controller; later renders apply
            // the stored height.
            if (_controller.ParagraphTextHeight == 0)
            {
                _controller.ParagraphTextHeight = txt_ParaText.Rows;
            }
            else
            {
                txt_ParaText.Rows = _controller.ParagraphTextHeight;
            }

            // Shrink is offered above 8 rows; a box of 16 rows shrinks to 8, and then the link
            // hides.
            lnk_ShrinkEdit.Visible = _controller.ParagraphTextHeight > 8;

            // Without edit rights the comment box shows an error style and, where known, the
            // reason.
            if (!_allowParagraphEdit)
            {
                txt_CommentText.CssClass = "errorlabel";
                if (_paragraphReadOnly)
                {
                    txt_CommentText.Text = Resources.ReviewMVCJavascript.InlineEditor_CannotEditParagraph;
                }
                else if (_hasDuplicateDataSource)
                {
                    txt_CommentText.Text = Resources.ReviewMVCJavascript.InlineEditor_RepeatedControlInDocument;
                }
            }
        }

        /// <summary>
        /// Sets Visible to value when condition is true and otherwise leaves it unchanged: (value
        /// true, condition true) gives true, (value false, condition true) gives false, and a false
        /// condition keeps the current state.
        /// </summary>
        private void SetVisibleToValueIfConditionTrue(Control control, bool value, bool condition)
        {
            control.Visible = value && condition || control.Visible && !condition;
        }
        #endregion


        #region OnInit
        /// <summary>
        /// Wires the repeater's ItemDataBound and the PreRender handler before the base class runs
        /// its initialization.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rep_Paragraphs.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.rep_Paragraphs_ItemDataBound);
            this.PreRender += new EventHandler(this.ShowMarkup_PreRender);
        }
        #endregion

        #region Navigate by comment
        /// <summary>
        /// Moves to the previous comment matching the navigation filter.
        /// </summary>
        protected void lnk_PrevComment_Click(object sender, EventArgs e)
        {
            NavigateByComment(false);
        }

        /// <summary>
        /// Moves to the next comment matching the navigation filter.
        /// </summary>
        protected void lnk_NextComment_Click(object sender, EventArgs e)
        {
            NavigateByComment(true);
        }

        /// <summary>
        /// Stores the paragraph id being visited into the review controller, thus
        /// known as navigation by paragraph.
        /// </summary>
        /// <param name="ParagraphId"></param>
        private void recordNavigationByParagraphId(string ParagraphId)
        {
            // Null becomes "-1"; the popup and the UNKNOWN format write to the opener's banner
            // frame, other panes to their own frame tree, and errors in the script are swallowed.
            recNavParagraphId = (ParagraphId == null) ? "-1" : ParagraphId;

            string txtNavigatorJS;
            if (_controller.CommentLocation == "popup" || _controller.FileFormatDTO.FormatName.ToString() == "UNKNOWN")
                txtNavigatorJS = "<script>try{window.opener.getTopmostFrame('banner').document.forms['Form1']."
                                + "elements['txtNavigator'].value=" + Utils.QuoteForJavascript(recNavParagraphId) + ";}catch(e){}</script>";
            else
                txtNavigatorJS = "<script>try{getTopmostFrame('banner').document.forms['Form1']."
                                + "elements['txtNavigator'].value=" + Utils.QuoteForJavascript(recNavParagraphId) + ";}catch(e){}</script>";

            ClientScript.RegisterClientScriptBlock(GetType(), "clientScript", txtNavigatorJS);
        }

        /// <summary>
        /// Moves to the next or previous comment by the controller's filter. If the controller has
        /// switched documents, navigation starts with no current paragraph. On a hit the form is
        /// rebuilt for the target paragraph and the document frame is told to navigate; landing on
        /// the general paragraph with edits allowed goes to the edit page.
        /// </summary>
        private void NavigateByComment(bool forward)
        {
            if (_documentId != _controller.DocumentId)
            {
                _documentId = _controller.DocumentId;
                _paragraphId = null;
            }

            ReviewController.NavigationTarget nextTarget = _controller.NavigateByComment(_paragraphId, forward);
            _navigateToParagraphId = nextTarget.ParagraphId;
            _navigateToCommentId = nextTarget.CommentId;
            _noMoreComments = nextTarget.NoMoreComments;

            if (!_noMoreComments)
            {
                recordNavigationByParagraphId(_navigateToParagraphId);
                ResetForm(_controller.DocumentId, _navigateToParagraphId, null);
                _navigateDocument = true;
                _applyChange = true;

                if (_navigateToParagraphId == "-1" && _allowEdit)
                {
                    SetUrl("ShowEdit");
                }
            }
        }

        /// <summary>
        /// Reloads the form for the same paragraph and refills the paragraph box.
        /// </summary>
        protected void lnk_Refresh_Click(object sender, EventArgs e)
        {
            _applyChange = true;
            ResetForm(_controller.DocumentId, _paragraphId, Request["originaltext"]);
        }

        /// <summary>
        /// Stores the track-change choice only while the checkbox is shown.
        /// </summary>
        protected void chk_TrackChanges_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_TrackChanges.Visible)
            {
                _controller.ShowTrackChange = chk_TrackChanges.Checked;
            }
        }
        #endregion

        #region Reference Only
        /// <summary>
        /// Removes the bookmark whose text became the saved comment and clears every copy of its id
        /// and the session draft; an empty id does nothing, and the id must parse as an integer.
        /// </summary>
        private void DeleteConvertedBookmark(string bookmarkId)
        {
            if (!Utils.StringIsEmpty(bookmarkId))
            {
                _bsMgr.DeleteBookmark(_loginContext, int.Parse(bookmarkId));
                _bookmarkId = "";
                ViewState["bookmarkId"] = _bookmarkId;
                Session["commentFromBookmark"] = null;
                _controller.RefreshBookmarkList();
            }
        }
        #endregion

        protected void lnk_ShrinkEdit_Click(object sender, EventArgs e)
        {
            ExpandShrinkParagraphText(false);
        }

        protected void lnk_ExpandEdit_Click(object sender, EventArgs e)
        {
            ExpandShrinkParagraphText(true);
        }

        /// <summary>
        /// Changes the stored box height by 8 rows; _applyChange is cleared so PreRender does not
        /// overwrite the user's unsaved paragraph text.
        /// </summary>
        protected void ExpandShrinkParagraphText(bool expand)
        {
            _applyChange = false;
            if (expand) _controller.ParagraphTextHeight += 8;
            else _controller.ParagraphTextHeight -= 8;
        }

        /// <summary>
        /// Stores the chosen quick accept mode in the controller for this and later requests.
        /// </summary>
        protected void cbo_QuickAccept_SelectedIndexChanged(object sender, EventArgs e)
        {
            _controller.QuickAccept = cbo_QuickAccept.SelectedValue;
        }

        /// <summary>
        /// Builds the description of a markup annotation from its XML: the type comes from
        /// getObjectDesc and is followed by a color swatch. The Colour element is comma-separated,
        /// with elements 1 to 3 as fractions scaled to 0 to 255, so "x,1,0.5,0" gives #FF8000.
        /// Non-head rows are wrapped as table rows; without a color a white bordered box is drawn.
        /// Null, blank or unparsable data returns "".
        /// </summary>
        public string getCommentData(object obj, bool isHeadComment, string paragraphText)
        {
            if (obj == null) return "";
            String mobjCommentData = obj.ToString();
            if (mobjCommentData.Trim() == "") return "";

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(mobjCommentData);
                String type = ((doc["Annotation"]["Type"] == null) ? "" : doc["Annotation"]["Type"].InnerText);
                String subj = ((doc["Annotation"]["Subj"] == null) ? "" : doc["Annotation"]["Subj"].InnerText);
                String Opacity = ((doc["Annotation"]["Opacity"] == null) ? "" : doc["Annotation"]["Opacity"].InnerText);
                String Style = ((doc["Annotation"]["Style"] == null) ? "" : doc["Annotation"]["Style"].InnerText);
                String Intent = ((doc["Annotation"]["Intent"] == null) ? "" : doc["Annotation"]["Intent"].InnerText);
                String Line = ((doc["Annotation"]["Line"] == null) ? "" : doc["Annotation"]["Line"].InnerText);
                String CallOut = ((doc["Annotation"]["CallOut"] == null) ? "" : doc["Annotation"]["CallOut"].InnerText);
                String Name = ((doc["Annotation"]["Name"] == null) ? "" : doc["Annotation"]["Name"].InnerText);

                type = getObjectDesc(type, Style, Intent, Line, CallOut, Name, paragraphText);

                if (doc["Annotation"]["Colour"] != null)
                {
                    string[] tempRGB = doc["Annotation"]["Colour"].InnerText.Split(new[] { ',' });
                    Color color = Color.FromArgb(Convert.ToInt32(Convert.ToDouble(tempRGB[1]) * 255),
                                                 Convert.ToInt32(Convert.ToDouble(tempRGB[2]) * 255),
                                                 Convert.ToInt32(Convert.ToDouble(tempRGB[3]) * 255));

                    string hexCode = ColorTranslator.ToHtml(color).ToString();
                    if (!isHeadComment)
                        return
                            @"<tr><td><table cellspacing='0' cellpadding='0'><tr><td>" + type + @"&nbsp;[</td><td width='15' height='15' style='background-color:" + hexCode + @";'></td><td>]</td></tr></table><td></tr>";
                    return @"<table cellspacing='0' cellpadding='0'><tr><td>" + type + @"&nbsp;[</td><td width='15' height='15' style='background-color:" + hexCode + @";'></td><td>]</td></tr></table>";
                }

                if (!isHeadComment)
                    return
                    @"<tr><td><table><tr><td>" + type + @"[</td><td width='15' height='15' style='border-style:solid;border-color:black;background-color:white;'></td><td>]</td></tr></table><td></tr>";
                return @"<table><tr><td>" + type + @"[</td><td width='15' height='15' style='border-style:solid;border-color:black;background-color:white;'></td><td>]</td></tr></table>";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Maps an annotation type and its style, intent, callout and name to a local resource
        /// label; a StrikeOut with paragraph text counts as a replacement, a Stamp appends its
        /// name, and unknown types are returned unchanged.
        /// </summary>
        protected string getObjectDesc(string objType, string style, string intent, string line,
                                       string callout, string name, string paragraphText)
        {
            switch (objType)
            {
                case @"Line":
                    if (line != "" && intent == "")
                        return GetLocalResourceObject("ObjLine").ToString();
                    if (intent == @"LineArrow")
                        return GetLocalResourceObject("ObjTypeArrow").ToString();
                    if (intent == @"LineDimension")
                        return GetLocalResourceObject("ObjDimension").ToString();
                    return GetLocalResourceObject("ObjPolygonLine").ToString();
                case @"Polygon":
                    if (style == @"C")
                        return GetLocalResourceObject("ObjTypeCloud").ToString();
                    return GetLocalResourceObject("ObjPolygon").ToString();
                case @"FreeText":
                    if (callout != "")
                        return GetLocalResourceObject("ObjTypeCallOut").ToString();
                    return GetLocalResourceObject("ObjTextbox").ToString();
                case @"Square":
                    return GetLocalResourceObject("ObjRectangle").ToString();
                case @"Circle":
                    return GetLocalResourceObject("ObjOval").ToString();
                case @"PolyLine":
                    return GetLocalResourceObject("ObjPolygonLine").ToString();
                case @"Ink":
                    return GetLocalResourceObject("ObjPencil").ToString();
                case @"Text":
                    return GetLocalResourceObject("ObjNoteTool").ToString();
                case @"StrikeOut":
                    return paragraphText != "" ? GetLocalResourceObject("ObjReplace").ToString() : GetLocalResourceObject("ObjCrossout").ToString();
                case @"Underline":
                    return GetLocalResourceObject("ObjUnderLine").ToString();
                case @"Highlight":
                    return GetLocalResourceObject("ObjHighlightText").ToString();
                case @"Caret":
                    return GetLocalResourceObject("ObjInsertText").ToString();
                case @"Stamp":
                    return GetLocalResourceObject("ObjInsertText").ToString() + "-" + name;
                case @"Area":
                    return GetLocalResourceObject("ObjRedactArea").ToString();
                case @"Page":
                    return GetLocalResourceObject("ObjRedactPage").ToString();
                case @"RedactedText":
                    return GetLocalResourceObject("ObjRedactText").ToString();
                default: return objType;
            }
        }

        /// <summary>
        /// Drops the typed text by rebuilding the form for the same paragraph.
        /// </summary>
        protected void lnk_Cancel_Click(object sender, EventArgs e)
        {
            _applyChange = true;
            ResetForm(_controller.DocumentId, _paragraphId, Request["originaltext"]);
        }

        /// <summary>
        /// Labels the current paragraph: the listed format names prefix the section id, cut to 16
        /// characters plus "... " when longer, so a 20-character id shows its first 16 characters.
        /// The general paragraph and null show the general icon and text.
        /// </summary>
        private void DisplayParagraphInformation()
        {
            if (_paragraphId != null && _paragraphId.ToString() != "-1")
            {
                if (_formatName == "MSExcel" ||
                    _formatName == "MSExcelXlsx" ||
                    _formatName == "MSExcelXlsm" ||
                    _formatName == "MSExcelXltm" ||
                    _formatName == "MSExcelXltx" ||
                    _formatName == "MSExcelXlam" ||
                    _formatName == "MSExcelXlsb" ||
                    _formatName == "MSExcelXlt")
                {
                    string sheetId = _controller.DocumentMap.GetSectionId(_paragraphId);
                    if (sheetId.Length > 16)
                    {
                        lit_paragraphId.Text = sheetId.Substring(0, 16) + "... " + _controller.FileFormatAdapter.
                            FormatParagraphIdForDisplay(_paragraphId.ToString(), _allowPdfAsImageReview);
                    }
                    else
                    {
                        lit_paragraphId.Text = sheetId + " " + _controller.FileFormatAdapter.
                            FormatParagraphIdForDisplay(_paragraphId.ToString(), _allowPdfAsImageReview);
                    }
                }
                else
                {
                    lit_paragraphId.Text = _controller.FileFormatAdapter.
                        FormatParagraphIdForDisplay(_paragraphId.ToString(), _allowPdfAsImageReview);
                }
            }
            else
            {
                lit_paragraphId.Text = "<img border ='0' src='../Images/iconGObig.gif' style='vertical-align: middle'>"
                    + Resources.ShowMarkup.CustomResource5;
            }
        }

        /// <summary>
        /// Runs after PreRender: mirrors the main buttons onto the tablet buttons, hides
        /// attachments offline or in tablet mode, and locks the form when the paragraph is no
        /// longer in the document map. The reference-only flag written here is still saved with the
        /// page's ViewState.
        /// </summary>
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            ConfigureAdditionalButtonsForTablet();
            if (_bsMgr.IsInOfflineMode() || _isTabletModeAllowed)
            {
                lnk_AttachFile.Visible = false;
            }

            // revoke Paragraph Level Permissions if not found in the document anymore
            if (_paragraphId != null && _paragraphId != "-1"
                && _controller.WordDocumentMap != null && _controller.WordDocumentMap.FindParagraph(_paragraphId) == null)
            {
                ViewState["referenceOnly"] = true;
                tr_paraHeader.Visible = false;
                pnl_ParaText.Visible = false;
                pnl_txt_ParaText.Visible = false;
                txt_CommentText.Text = Resources.ShowMarkup.CustomResource30;
                txt_CommentText.CssClass = "errorlabel";
                txt_CommentText.ReadOnly = true;
                lnk_NewOK_Tablet.Visible = false;
                lnk_Cancel_Tablet.Visible = false;
                lnk_NewApply_Tablet.Visible = false;
                lnk_NewApplyAccept_Tablet.Visible = false;
                lnk_NewOk.Visible = false;
                lnk_Cancel.Visible = false;
                lnk_NewApply.Visible = false;
                lnk_NewApplyAccept.Visible = false;
                lnk_AttachFile.Visible = false;
            }

            ConfigureControlsForUserTypePermission();
        }

        /// <summary>
        /// Tablet buttons copy the visibility of their desktop counterparts, so this must run after
        /// PreRender has set those.
        /// </summary>
        private void ConfigureAdditionalButtonsForTablet()
        {
            if (_isTabletModeAllowed)
            {
                divTabletButtonLocation.Visible = txt_ParaText.Visible;
                li_NewOk_Tablet.Visible = li_NewOk.Visible;
                lnk_NewOK_Tablet.Visible = lnk_NewOk.Visible;
                lnk_NewCancel_Tablet.Visible = lnk_NewCancel.Visible;
                li_NewApply_Tablet.Visible = li_NewApply.Visible;
                lnk_NewApply_Tablet.Visible = li_NewApply.Visible;
                lnk_NewApplyAccept_Tablet.Visible = lnk_NewApplyAccept.Visible;
                li_Cancel_Tablet.Visible = li_Cancel.Visible;
                lnk_Cancel_Tablet.Visible = lnk_Cancel.Visible;
                lnk_HideCommentFrame_Tablet.Visible = lnk_HideCommentFrame.Visible;
            }
            else
            {
                divTabletButtonLocation.Visible = false;
            }
        }

        /// <summary>
        /// The simplified user type hides attachments, track changes and comment navigation
        /// regardless of earlier settings.
        /// </summary>
        private void ConfigureControlsForUserTypePermission()
        {
            UserTypeRuntimePermissionDTO userTypeRuntimePermissionDTO = _loginContext.UserTypeRuntimePermission;

            if (userTypeRuntimePermissionDTO.CMP_SIMPLIFY)
            {
                lnk_AttachFile.Visible = false;
                chk_TrackChanges.Visible = false;
                span_NavByComments.Visible = false;
            }
        }

        protected void lnk_NewApplyAccept_Click(object sender, EventArgs e)
        {
            ApplyNewCommentProposeChange(true);
        }

        /// <summary>
        /// Saves the main form like lnk_NewOk_Click but keeps the window open. With includeAccept,
        /// the new comment is then accepted at once under quick accept, or the accept editor opens
        /// on it.
        /// </summary>
        protected void ApplyNewCommentProposeChange(bool includeAccept)
        {
            _promptAcceptApply = includeAccept;
            if (!ValidateAttachedFileToComment())
            {
                return;
            }

            if (WebUtils.ValidateSpecialCharacter(txt_ParaText.Text, _richEditing))
            {
                lbl_ErrMesgPara.Text = HttpUtility.HtmlEncode(Resources.ShowMarkup.CustomResource10);
                lbl_ErrMesgPara.Visible = true;
                return;
            }
            else if (_richEditing && WebUtils.ValidateFootNotesOrEndNotesParagraph(txt_Paragraph_Original.Text, txt_ParaText.Text))
            {
                lbl_ErrMesgPara.Text = HttpUtility.HtmlEncode(Resources.ShowMarkup.CustomResource10);
                lbl_ErrMesgPara.Visible = true;
                return;
            }
            else if (_richEditing && WebUtils.ValidateDuplicateImages(txt_Paragraph_Original.Text, txt_ParaText.Text))
            {
                lbl_ErrMesgPara.Text = HttpUtility.HtmlEncode(Resources.ShowMarkup.CustomResource10);
                lbl_ErrMesgPara.Visible = true;
                return;
            }
            else if (txt_CommentText.Text.Length > _MaxTextLength)
            {
                lbl_ErrMesgComment.Text = Resources.ShowMarkup.CustomResource11 + _MaxTextLength + Resources.ShowMarkup.CustomResource12;
                lbl_ErrMesgComment.Visible = true;
                return;
            }
            else if (txt_ParaText.Text.Length > _MaxTextLength)
            {
                lbl_ErrMesgPara.Text = Resources.ShowMarkup.CustomResource13 + _MaxTextLength + Resources.ShowMarkup.CustomResource12;
                lbl_ErrMesgPara.Visible = true;
                return;
            }


            int newId = SaveNewComment();
            if (newId == -2)
            {
                return;
            }
            if (newId == 0)
            {
                _applyChange = false;
                return;
            }
            _applyChange = true;
            DeleteConvertedBookmark(_bookmarkId);

            if (newId != -1)
            {
                GetComments();
                BindRepeaterData();
                BindMasterCustomControl();
                ReloadDocument(newId);

                if (includeAccept && (_controller.QuickAccept == "On" ||
                        _controller.QuickAccept == "Accept Only"))
                {
                    CloseComment(newId, CommentCtrl.CommentMode.ACCEPT,
                            StatusCodes.GetCommentStatusDescription("A"), null, null);
                    _editPosition = 0;
                    GetComments();
                    BindRepeaterData();
                    BindMasterCustomControl();
                    ReloadDocument(newId);
                }
                else if (includeAccept)
                {
                    AddCommentControl(newId, CommentCtrl.CommentMode.ACCEPT);
                }
            }
        }

        /// <summary>
        /// When true, PreRender refills the paragraph box from the stored paragraph and clears the
        /// flag; saves, cancel, refresh and navigation set it, and expand or shrink clears it.
        /// </summary>
        protected bool _applyChange = false;

        /// <summary>
        /// Fills the action tab strip and gives the page of the current tab mode.
        /// </summary>
        private ShowMarkupTabsManager TabsController { get; } = new ShowMarkupTabsManager();

        /// <summary>
        /// Carries a user-facing message from the save routines to the handlers, which show it as
        /// the page message.
        /// </summary>
        private class SaveFailure : Exception
        {
            public SaveFailure(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Page-level comment state, separate from the editor's and the controller's CommentMode
        /// types: DISABLED blocks input, CHANGE allows a new note or change, REPLY means an inline
        /// editor is open.
        /// </summary>
        protected enum CommentMode
        {
            DISABLED,
            CHANGE,
            REPLY
        }

        /// <summary>
        /// How the current paragraph is shown: all paragraphs, the general paragraph, a paragraph
        /// without text, or a paragraph with text.
        /// </summary>
        private enum ParagraphMode
        {
            ALL,
            GENERAL,
            NO_TEXT,
            TEXT
        }
    }
}
