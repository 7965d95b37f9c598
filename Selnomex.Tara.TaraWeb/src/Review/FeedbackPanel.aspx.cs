/*
 * Code-behind for an ASP.NET Web Forms page where the current user gives feedback on one paragraph
 * of a review document, either by choosing a rating option from a grid or by writing bullet-point
 * text that others can reply to and like or dislike. All handlers share one ReviewController,
 * which is fetched from Session with the "vid" query value; it carries the review, document and
 * paragraph ids plus the permission flags. OnInit picks and binds one of three panels. Button and
 * repeater-command handlers change data through RatingFeedback, BulletFeedback, FeedbackReply and
 * the comment-like service, then rebind and ask the viewing frame to reload the paragraph.
 * OnPreRender runs last and sets which action buttons are visible, based on what those handlers
 * left behind.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using Selnomex.Tara.TaraWeb.Review.BusinessObjects;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Feedback;
using static Selnomex.Tara.BSInterface.CommentsLike;

namespace Selnomex.Tara.TaraWeb.Review
{
    public partial class FeedbackPanel : TaraPage
    {
        /// <summary>
        /// Key under which ReviewController.Get finds this review's controller in Session; empty
        /// string when the "vid" query value is absent.
        /// </summary>
        protected String _vid;
        /// <summary>
        /// Paragraph id from the "paragraphid" query value, defaulting to "-1"; on a first GET it
        /// is copied into the controller, and the rest of the page reads the controller's copy.
        /// </summary>
        protected String _paragraphId;
        /// <summary>
        /// Filled in DetermineToShowCloseButton from Comments.AllowParagraphEdit; being protected,
        /// it can be reached from the page markup. When false, the bullet text box is disabled and
        /// every action button is hidden.
        /// </summary>
        protected bool _allowParagraphEdit;
        /// <summary>
        /// Compared with controller.CommentLocation. In popup mode the page shows extra close and
        /// OK buttons, and the refresh script reaches the main frame through window.opener instead
        /// of the current window.
        /// </summary>
        private const string COMMENT_LOCATION_POPUP = "popup";

        /// <summary>
        /// Selects and binds the panel during Init on every request, postbacks included, because
        /// there is no IsPostBack check. The rating grid and bullet repeater therefore exist before
        /// postback events are handled.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // OnLoad is called here, ahead of the normal Load stage, because GetController(_vid)
            // on the next line depends on _vid, which PageLoadEvent assigns. The framework still
            // calls OnLoad again at the Load stage, so whatever it does runs twice per request.
            OnLoad(e);
            ReviewController controller = GetController(_vid);
            // Only documents whose type is "FB" get a feedback panel; any other document type
            // falls through to the not-supported panel.
            if (controller.DocumentDTO.DocumentType == "FB")
            {
                // The feedback type configured for this paragraph decides which panel is shown;
                // its GroupType is matched below.
                FeedbackTypeDTO feedbackType = _bsMgr.Feedback.GetFeedbackType(_loginContext, controller.DocumentId, controller.paragraphId);
                lblParagraphTitle.Text = _bsMgr.Documents.GetTitleText(_loginContext, controller.DocumentId, controller.paragraphId);
                switch (feedbackType.GroupType)
                {
                    case FeedbackTypeList.Rating:
                        DisplayCorrectPanel(this.pnlRating);
                        break;
                    case FeedbackTypeList.Bullet:
                        DisplayCorrectPanel(this.pnlBullet);
                        break;
                    // Any group type other than Rating or Bullet gets the not-supported panel, and
                    // nothing is bound for it.
                    default:
                        DisplayCorrectPanel(this.pnlNotSupported);
                        break;
                }
            }
            else
            {
                DisplayCorrectPanel(this.pnlNotSupported);
            }
        }

        /// <summary>
        /// Reads the query values into the fields and, on the first GET only, aligns the controller
        /// with the requested paragraph and selects the feedback tab on the master page.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _vid = Utils.ParseOptionalString(Request["vid"], string.Empty);
            _paragraphId = Utils.ParseOptionalString(Request["paragraphid"], "-1");
            DisableNewWizardBrand = true;
            if (!IsPostBack)
            {
                ReviewController controller = GetController(_vid);
                // The assignment happens whenever the stored id is empty or differs from the query
                // value. On a first GET the controller therefore always ends up holding the
                // paragraph named in the URL.
                if (string.IsNullOrEmpty(controller.paragraphId) || controller.paragraphId != _paragraphId)
                {
                    controller.paragraphId = _paragraphId;
                }
                ((GeneralPanel)this.Master).SelectFeedbackTab(controller);
            }
        }

        /// <summary>
        /// Runs after all postback handlers, so the button visibility computed here reflects the
        /// state they left behind, such as the hidden edit id and whether the text box is enabled.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            ReviewController controller = GetController(_vid);
            DetermineToShowCloseButton(controller);
            base.OnPreRender(e);
        }

        /// <summary>
        /// Called by nearly every method, each time looking the controller up again in Session by
        /// vid instead of caching it.
        /// </summary>
        private ReviewController GetController(string vid)
        {
            AppManager appMgr = AppManager.GetInstance(Application);
            ReviewController controller = ReviewController.Get(Session, vid);
            if (controller == null)
            {
                // Response.Redirect with one argument ends the response, so callers do not go on
                // to use a null controller.
                Response.Redirect(appMgr.Logging.GetErrorRedirectUrl(Logging.ErrorType.NO_REVIEW_CONTROLLER));
            }
            return controller;
        }

        /// <summary>
        /// Builds the grid rows as pairs of (option, isSelected). If the user already has a rating,
        /// only the options joined to it by name are listed, each marked true. For example, with
        /// options A, B and C and a saved choice of B, the grid shows just B, checked. With no
        /// saved rating, every option is listed unchecked.
        /// </summary>
        private void PopulateRatingPanel(ReviewController controller)
        {
            List<RatingFeedback> ratingFeedbackList = RatingFeedback.GetAllInParagraphForSubject(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId, this._loginContext.SubjectDTO);
            List<FeedbackOptionDTO> feedbackOptionList = _bsMgr.Feedback.GetFeedbackOptionList(_loginContext, controller.DocumentId, controller.paragraphId);

            if (ratingFeedbackList.Any())
            {
                // An inner join on option Name. Options the user did not choose are dropped, and a
                // saved rating whose option name no longer matches any option produces no row at
                // all.
                this.grdRatingItem.DataSource = feedbackOptionList.Join(ratingFeedbackList,
                    options => options.Name,
                    selected => selected.SelectedOption.Name,
                    (options, selected) => new KeyValuePair<FeedbackOptionDTO, bool>(options, true))
                    .ToList();
            }
            else
            {
                this.grdRatingItem.DataSource = _bsMgr.Feedback.GetFeedbackOptionList(_loginContext, controller.DocumentId, controller.paragraphId)
                    .Select(o => new KeyValuePair<FeedbackOptionDTO, bool>(o, false))
                    .ToList();
            }
            // Binding raises the grid's DataBinding event, handled by grdRatingItem_DataBinding
            // (which sets panel and button state), and then RowDataBound once per row.
            this.grdRatingItem.DataBind();
        }

        /// <summary>
        /// Resets the bullet editor to "new entry" mode, applies the client-side length limit, and
        /// rebinds the list of all users' bullets for the paragraph. Cancel, item commands and
        /// successful saves all call it, and doing so clears any edit in progress.
        /// </summary>
        private void PopulateBulletPanel(ReviewController controller)
        {
            // Clearing the hidden id leaves edit or revise mode. DetermineToShowCloseButton and
            // the item binders test its length to decide which buttons to show.
            this.hdnBulletFeedbackId.Value = string.Empty;
            this.txtBulletFeedback.Text = string.Empty;
            FeedbackTypeDTO ftd = _bsMgr.Feedback.GetFeedbackType(_loginContext, controller.DocumentId, controller.paragraphId);
            // A MaxLength of 0 or less adds no limit. With MaxLength 500, the emitted handler is
            // "if (this.value.length >= 500) { return false; }", which blocks further keypresses
            // once 500 characters are typed.
            if (ftd.MaxLength > 0)
            {
                this.txtBulletFeedback.Attributes.Add("onkeypress", string.Format("if (this.value.length >= {0}) {{ return false; }}", ftd.MaxLength));
            }
            // Raises txtBulletFeedback_DataBinding, which applies the read-only rules and clears
            // the text and hidden id again.
            this.txtBulletFeedback.DataBind();

            // Unlike the rating panel's per-subject query, this list holds every user's bullets
            // for the paragraph, and the repeater's item binder decides per item which actions the
            // current user gets.
            List<BulletFeedback> bulletFeedbackList = BulletFeedback.GetAllInDocumentByParagraph(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId);
            this.rptOtherBulletPoint.DataSource = bulletFeedbackList;
            this.rptOtherBulletPoint.DataBind();
        }

        /// <summary>
        /// Sets the final visibility of the OK, Close, Apply, Apply-change and Cancel buttons in
        /// three passes: a hidden baseline, then popup or non-popup mode, then a permission pass
        /// that can hide everything. The order matters because the later passes overwrite the
        /// earlier ones.
        /// </summary>
        private void DetermineToShowCloseButton(ReviewController controller)
        {
            this.btnCloseRatingSelection.Visible = false;
            this.btnCloseRatingSelectionDup.Visible = false;
            this.btnOKRatingSelection.Visible = false;
            this.btnCloseBulletFeedback.Visible = false;
            this.btnOKBulletFeedback.Visible = false;
            // The Apply button starts out visible exactly when the text box is still enabled,
            // which txtBulletFeedback_DataBinding may have turned off.
            this.btnApplyBulletFeedback.Visible = this.txtBulletFeedback.Enabled;
            this.btnApplyChangeBulletFeedback.Visible = false;
            
            // Popup mode only applies when the file format is not "Default"; otherwise the else
            // branch runs even when the location is "popup".
            if (controller.CommentLocation == COMMENT_LOCATION_POPUP && controller.FileFormatDTO.FormatName != "Default")
            {
                this.btnApplyBulletFeedback.ToolTip = String.Format("{0}{1}", GetLocalResourceObject("btnApplyBulletFeedback.ToolTip"), GetLocalResourceObject("msgLeaveWindowOpen"));
                this.btnApplyRatingSelection.ToolTip = String.Format("{0}{1}", GetLocalResourceObject("btnApplyRatingSelection.ToolTip"), GetLocalResourceObject("msgLeaveWindowOpen"));
                this.btnCloseRatingSelection.Visible = true;
                this.btnCloseRatingSelectionDup.Visible = true;
                // The OK buttons mirror their Apply buttons, so OK (save and close) is only
                // offered where saving is offered. For ratings, Apply visibility was set in
                // grdRatingItem_DataBinding.
                this.btnOKRatingSelection.Visible = this.btnApplyRatingSelection.Visible;
                this.btnCloseBulletFeedback.Visible = true;
                this.btnOKBulletFeedback.Visible = this.btnApplyBulletFeedback.Visible;

                // An empty hidden id means a new bullet is being written. A value such as
                // "edit:42" means an existing bullet is loaded, so Cancel and Apply-change replace
                // OK, Close and Apply.
                if (this.hdnBulletFeedbackId.Value.Length == 0)
                {
                    this.btnCancelBulletFeedback.Visible = false;
                }
                else
                {
                    this.btnCancelBulletFeedback.Visible = this.txtBulletFeedback.Enabled;
                    this.btnOKBulletFeedback.Visible = false;
                    this.btnCloseBulletFeedback.Visible = false;
                    this.btnApplyBulletFeedback.Visible = false;
                    this.btnApplyChangeBulletFeedback.Visible = this.txtBulletFeedback.Enabled;
                }
            }
            else
            {
                // Outside popup mode only the Apply and Apply-change swap applies when an existing
                // bullet is being edited; no close or cancel buttons are shown.
                if (this.hdnBulletFeedbackId.Value.Length > 0)
                {
                    this.btnApplyBulletFeedback.Visible = false;
                    this.btnApplyChangeBulletFeedback.Visible = this.txtBulletFeedback.Enabled;
                }
            }

            _allowParagraphEdit = this._bsMgr.Comments.AllowParagraphEdit(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId).AllowEdit;
            bool allowStandardReview = controller.AllowStandardReviewFeatures;
            this.txtBulletFeedback.CssClass = string.Empty;
            // When standard review features are off, the text box shows a fixed message styled as
            // an error instead of feedback text, and the rating grid is disabled.
            if (!allowStandardReview)
            {
                this.txtBulletFeedback.Text = Resources.ShowMarkup.CannotAddMarkingsInPreviewMode;
                this.txtBulletFeedback.CssClass = "errorlabel";
                this.grdRatingItem.Enabled = false;
            }
            if (!_allowParagraphEdit || !allowStandardReview)
            {
                // The text box is disabled first, so the lines below that copy
                // txtBulletFeedback.Enabled all receive false; moving this line down would leave
                // Cancel and Apply-change visible.
                this.txtBulletFeedback.Enabled = false;
                this.btnCancelBulletFeedback.Visible = this.txtBulletFeedback.Enabled;
                this.btnOKBulletFeedback.Visible = false;
                this.btnCloseBulletFeedback.Visible = false;
                this.btnApplyBulletFeedback.Visible = false;
                this.btnApplyChangeBulletFeedback.Visible = this.txtBulletFeedback.Enabled;
                this.btnCloseRatingSelection.Visible = false;
                this.btnCloseRatingSelectionDup.Visible = false;
                this.btnOKRatingSelection.Visible = false;
                this.btnApplyRatingSelection.Visible = false;
            }
        }

        /// <summary>
        /// Shows exactly one of the rating, bullet and not-supported panels by comparing control
        /// IDs, and keeps each reference panel in step with its main panel. It then repopulates
        /// only the visible one. It is called from OnInit and after successful saves or clears.
        /// </summary>
        private void DisplayCorrectPanel(Panel panel)
        {
            ReviewController controller = GetController(_vid);
            pnlRating.Visible = panel.ID == pnlRating.ID;
            pnlRatingReference.Visible = pnlRating.Visible;
            pnlBullet.Visible = panel.ID == pnlBullet.ID;
            pnlBulletReference.Visible = pnlBullet.Visible;
            pnlNotSupported.Visible = panel.ID == pnlNotSupported.ID;

            if (pnlRating.Visible)
            {
                PopulateRatingPanel(controller);
            }

            if (pnlBullet.Visible)
            {
                PopulateBulletPanel(controller);
            }
        }

        /// <summary>
        /// Only acts when the controller's AutoRefresh is above 0. It registers a startup script
        /// that calls loadParagraph in the 'body' frame of the 'main' frame, through window.opener
        /// in popup mode. The try/catch in the script ignores the error when that frame is not
        /// present.
        /// </summary>
        private void RefreshViewingContent()
        {
            ReviewController controller = GetController(_vid);
            if (controller.AutoRefresh > 0)
            {
                // Both branches use the key "clientScript", so even if several handlers call this
                // in one request, the script is registered only once.
                if (controller.CommentLocation == COMMENT_LOCATION_POPUP)
                    this.ClientScript.RegisterStartupScript(this.GetType(), "clientScript",
                        "<script>try{window.opener.getTopmostFrame('main').frames['body'].loadParagraph();}" +
                        "catch(Ex){}</script>");
                else
                    this.ClientScript.RegisterStartupScript(this.GetType(), "clientScript",
                        "<script>try{getTopmostFrame('main').frames['body'].loadParagraph();} catch(Ex){}</script>");
            }
        }

        #region RatingMethodEvents
        /// <summary>
        /// Sets the rating panel's edit state from the current user's own ratings and binds the
        /// list of everyone's ratings. It starts from an editable default, then locks the grid when
        /// the user already has a rating, and finally applies the read-only rules, which override
        /// both.
        /// </summary>
        protected void grdRatingItem_DataBinding(object sender, EventArgs e)
        {
            ReviewController controller = GetController(_vid);
            List<RatingFeedback> ratings = RatingFeedback.GetAllInDocumentByParagraph(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId);
            List<RatingFeedback> ratingFeedbackList = RatingFeedback.GetAllInParagraphForSubject(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId, this._loginContext.SubjectDTO);
            this.pnlRatingDisplay.Visible = false;
            this.pnlRatingEdit.Visible = !this.pnlRatingDisplay.Visible;
            this.grdRatingItem.Enabled = true;
            this.lblEditNote.Visible = true;
            this.btnApplyRatingSelection.Visible = true;
            if (ratingFeedbackList.Any())
            {
                // The display panel appears only when every one of the user's ratings has status
                // "O". If any has another status, for example "A", the edit panel shows instead,
                // with the grid disabled and Apply hidden.
                this.pnlRatingDisplay.Visible = !ratingFeedbackList.Any(r => r.ReconcileStatus != "O");
                this.pnlRatingEdit.Visible = !this.pnlRatingDisplay.Visible;
                this.btnApplyRatingSelection.Visible = false;
                this.lblEditNote.Visible = false;
                this.grdRatingItem.Enabled = false;
                // Decides whether the Clear button and its note are shown. Online, isAfterSync is
                // true, so the first item shows them and the loop ends. Offline, each item is
                // tested in turn, and the loop stops at the first one with isAfterSync true. If
                // none qualifies, the last item's false stays.
                foreach (var selectedOption in ratingFeedbackList)
                {
                    bool isAfterSync = true;
                    if (this._bsMgr.ServerInfo.IsInOfflineMode())
                    {
                        // Offline, only ratings whose ObjectId is greater than the integer in the
                        // setting Tara.Offline.Client.NextId count as isAfterSync. int.Parse
                        // throws if that setting is missing or not a whole number.
                        isAfterSync = (selectedOption.ObjectId > int.Parse(this._appMgr.ServerConfig.GetConfig("Tara.Offline.Client.NextId")));
                    }
                    this.btnClearRatingSelection.Visible = isAfterSync;
                    this.lblClearNote.Visible = isAfterSync;
                    if (isAfterSync)
                        break;
                }
            }
            this.rptOtherSelection.DataSource = ratings;
            this.rptOtherSelection.DataBind();
            // Read-only when the review status is "C" and the user is not the author, when the
            // status is "T", when a non-author lacks AllowComments, or when
            // RatingFeedback.CanFeedback refuses this paragraph.
            bool readOnly = (
                (controller.ReviewDTO.Status == "C" && !controller.IsAuthor)
                || (controller.ReviewDTO.Status == "T")
                || (!controller.IsAuthor && !controller.AllowComments)
                || !RatingFeedback.CanFeedback(_loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId));
            // This read-only block runs after the saved-rating branch, so it hides the display
            // panel even when that branch had shown it. The edit panel is then visible but
            // disabled, with no Apply button.
            if (readOnly)
            {
                this.pnlRatingDisplay.Visible = false;
                this.pnlRatingEdit.Visible = !this.pnlRatingDisplay.Visible;
                this.btnApplyRatingSelection.Visible = false;
                this.lblEditNote.Visible = false;
                this.grdRatingItem.Enabled = false;
            }
        }
        /// <summary>
        /// Fills one grid row from its (option, isSelected) pair; header and footer rows are
        /// skipped.
        /// </summary>
        protected void grdRatingItem_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                KeyValuePair<FeedbackOptionDTO, bool> row = (KeyValuePair<FeedbackOptionDTO, bool>)e.Row.DataItem;
                FeedbackOptionDTO feedbackOptionDTO = row.Key;
                Label lblTitle = (Label)e.Row.FindControl("lblTitle");
                Label lblDescription = (Label)e.Row.FindControl("lblDescription");
                HiddenField hdnRatingOptionName = (HiddenField)e.Row.FindControl("hdnRatingOptionName");
                RadioButton rbtSelect = (RadioButton)e.Row.FindControl("rbtRatingSelection");
                lblTitle.Text = feedbackOptionDTO.Title;
                lblDescription.Text = feedbackOptionDTO.Description;
                hdnRatingOptionName.Value = feedbackOptionDTO.Name;
                if(!string.IsNullOrEmpty(feedbackOptionDTO.Color))
                {
                    // Cells are addressed by position: cell 1 is the colour swatch and cell 3 the
                    // description. Reordering the grid's columns in the markup would break this.
                    // An option without a colour has its swatch cell hidden.
                    e.Row.Cells[1].Style.Add("background-color", feedbackOptionDTO.Color);
                }
                else
                {
                    e.Row.Cells[1].Visible = false;
                }
                if(string.IsNullOrEmpty(feedbackOptionDTO.Description))
                {
                    e.Row.Cells[3].Visible = false;
                }
                // Only pairs built from the user's saved rating carry true, so those rows render
                // with their radio button already checked.
                if (row.Value)
                {
                    rbtSelect.Checked = true;
                }
            }
        }
        protected void btnCloseRatingSelection_Click(object sender, EventArgs e)
        {
            // Closes the browser window on the client. The bullet Close handler registers the same
            // "CloseWindow" key, so only one close script is emitted per request.
            ClientScript.RegisterStartupScript(this.GetType(), "CloseWindow", "window.close();", true);
        }
        /// <summary>
        /// Deletes every rating the current user has on this paragraph, then rebinds the panel and
        /// refreshes the viewer.
        /// </summary>
        protected void btnClearRatingSelection_Click(object sender, EventArgs e)
        {
            ReviewController controller = GetController(_vid);
            var ratingFeedbackList = RatingFeedback.GetAllInParagraphForSubject(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId, this._loginContext.SubjectDTO);
            foreach (var ratingFeedback in ratingFeedbackList)
            {
                RatingFeedback selection = RatingFeedback.Populate(_loginContext, ratingFeedback.ObjectId);
                selection.Delete();
                // Each item's rule messages are appended with +=, and the "<br />" separator only
                // joins messages within one item. Messages from consecutive items therefore run
                // together with nothing between them.
                lblErrorMessage.Text += string.Join("<br />", selection.BusinessRuleErrorMsg.ToArray());
            }
            DisplayCorrectPanel(this.pnlRating);
            RefreshViewingContent();
        }
        /// <summary>
        /// Saves the first checked radio button's option as a new rating. The break below ends the
        /// loop at the first checked row, whether or not its option name was usable.
        /// </summary>
        protected void btnApplyRatingSelection_Click(object sender, EventArgs e)
        {
            foreach (GridViewRow row in this.grdRatingItem.Rows)
            {
                RadioButton rbtSelect = (RadioButton)row.FindControl("rbtRatingSelection");
                if (rbtSelect.Checked)
                {
                    HiddenField hdnRatingOptionName = (HiddenField)row.FindControl("hdnRatingOptionName");
                    if (hdnRatingOptionName != null && hdnRatingOptionName.Value != null && hdnRatingOptionName.Value != string.Empty)
                    {
                        ReviewController controller = GetController(_vid);
                        FeedbackTypeDTO feedbackType = _bsMgr.Feedback.GetFeedbackType(_loginContext, controller.DocumentId, controller.paragraphId);
                        RatingFeedback ratingFeedback = new RatingFeedback(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId, feedbackType.Name);
                        // Matches by Name within the feedback type's Ratings. SingleOrDefault
                        // gives null when no option matches and throws if two options share the
                        // name.
                        ratingFeedback.SelectedOption = feedbackType.Ratings.SingleOrDefault(o => o.Name == hdnRatingOptionName.Value);
                        // When CanSave fails, only the rule messages are shown; the panel is not
                        // rebound and the viewer is not refreshed.
                        if (ratingFeedback.CanSave())
                        {
                            try
                            {
                                ratingFeedback.Save();
                            }
                            catch (TaraUserException ex)
                            {
                                // Rewraps user exceptions so the message says "feedback" instead
                                // of "comment". The Replace is case-sensitive, so "Comment" is
                                // left as it is. The same pattern is used in every handler that
                                // saves.
                                throw new TaraUserException(ex.ExceptionCode, ex.UserMessage.Replace("comment", "feedback"), ex.AdditionalInfo);
                            }
                            DisplayCorrectPanel(this.pnlRating);
                            RefreshViewingContent();
                        }
                        else
                        {
                            lblErrorMessage.Text = string.Join("<br />", ratingFeedback.BusinessRuleErrorMsg.ToArray());
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Renders one entry in the list of all users' ratings: who chose which option, when, the
        /// reconcile actions, and any reconcile message.
        /// </summary>
        protected void rptOtherSelection_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                RatingFeedback q = (RatingFeedback)e.Item.DataItem;
                Label lblSubjectName = (Label)e.Item.FindControl("lblSubjectName");
                Label lblSelectedValue = (Label)e.Item.FindControl("lblSelectedValue");
                Label lblCreateDate = (Label)e.Item.FindControl("lblCreateDate");
                Label lblReconcileMessage = (Label)e.Item.FindControl("lblReconcileMessage");
                HtmlTableCell tdAuthorAction = (HtmlTableCell)e.Item.FindControl("tdAuthorAction");
                HtmlTableCell tdColor = (HtmlTableCell)e.Item.FindControl("tdColor");
                HtmlTableCell tdDetail = (HtmlTableCell)e.Item.FindControl("tdDetail");
                lblSubjectName.Text = q.SubjectDTO.FullName;
                lblSelectedValue.Text = q.SelectedOption.Name;
                lblCreateDate.Text = _appMgr.FormatDateForDisplay(_loginContext, q.CreateDateTime, true);
                if(!string.IsNullOrEmpty(q.SelectedOption.Color))
                {
                    tdColor.Style.Add("background-color", q.SelectedOption.Color);
                }
                else
                {
                    tdColor.Visible = false;
                    tdDetail.ColSpan -= 1;
                }
                LinkButton lnkAccept = (LinkButton)e.Item.FindControl("lnkAcceptRatingSelection");
                LinkButton lnkReject = (LinkButton)e.Item.FindControl("lnkRejectRatingSelection");
                LinkButton lnkReopen = (LinkButton)e.Item.FindControl("lnkReopenRatingSelection");
                LinkButton lnkUndoIgnore = (LinkButton)e.Item.FindControl("lnkUndoIgnore");
                ReviewController controller = GetController(_vid);
                // The author-action cell is shown only to the author while the status is not "T",
                // and offline it is shown only when the status is "C". For example, an author
                // working offline on a review with status "C" keeps the cell, because the second
                // clause is false.
                if (!(controller.IsAuthor && controller.ReviewDTO.Status != "T") ||
                    (this._bsMgr.ServerInfo.IsInOfflineMode() && !(controller.ReviewDTO.Status == "C")))
                {
                    tdAuthorAction.Visible = false;
                    tdDetail.ColSpan -= 1;
                }
                // Which links appear depends on the item's ReconcileStatus: Reopen for "A" (online
                // only), Accept and Reject for "O", and Undo-ignore for "I" when CanFeedback
                // allows it and the page is online.
                lnkReopen.Visible = q.ReconcileStatus == "A" && !this._bsMgr.ServerInfo.IsInOfflineMode();
                lnkAccept.Visible = q.ReconcileStatus == "O";
                lnkReject.Visible = q.ReconcileStatus == "O";
                lnkReject.Visible = q.ReconcileStatus == "O";
                lnkUndoIgnore.Visible = q.ReconcileStatus == "I" 
                    && RatingFeedback.CanFeedback(_loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId)
                    && !this._bsMgr.ServerInfo.IsInOfflineMode();
                // Each link carries the rating's ObjectId, which rptOtherSelection_ItemCommand
                // parses back into an integer.
                lnkReopen.CommandArgument = q.ObjectId.ToString();
                lnkAccept.CommandArgument = q.ObjectId.ToString();
                lnkReject.CommandArgument = q.ObjectId.ToString();
                lnkUndoIgnore.CommandArgument = q.ObjectId.ToString();

                if (q.ReconcileStatus == "A")
                {
                    // The localized template receives the reconciler's full name as {0} and the
                    // formatted update time as {1}; the "I" branch below uses the same arguments
                    // with a different template.
                    lblReconcileMessage.Text = string.Format(this.GetLocalResourceObject("lblReconcileMessage.Accepted").ToString(), 
                        q.ReconcileSubjectDTO.FullName, _appMgr.FormatDateForDisplay(_loginContext, q.UpdateDateTime, true));
                }
                else if (q.ReconcileStatus == "I")
                {
                    lblReconcileMessage.Text = string.Format(this.GetLocalResourceObject("lblReconcileMessage.Ignored").ToString(), 
                        q.ReconcileSubjectDTO.FullName, _appMgr.FormatDateForDisplay(_loginContext, q.UpdateDateTime, true));
                }
            }
        }
        /// <summary>
        /// Handles the accept, ignore, reopen and undo-ignore links in the ratings list. A
        /// non-numeric argument does nothing at all. Any numeric id ends with the rating panel
        /// rebound and the viewer refreshed, even when the command name matches no case.
        /// </summary>
        protected void rptOtherSelection_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            int feedbackId;
            ReviewController controller = GetController(_vid);
            if (int.TryParse(e.CommandArgument.ToString(), out feedbackId))
            {
                RatingFeedback ratingFeedback = RatingFeedback.Populate(_loginContext, feedbackId);
                // A rating that Populate cannot find comes back with ObjectId 0 or less; its rule
                // messages are appended to any existing error text instead of running a command.
                if (ratingFeedback.ObjectId > 0)
                {
                    try
                    {
                        switch (e.CommandName)
                        {
                            case "AcceptRating":
                                ratingFeedback.Accept();
                                break;
                            case "IgnoreRating":
                                ratingFeedback.Ignore();
                                break;
                            case "ReopenRating":
                                ratingFeedback.Reopen();
                                break;
                            // Undoing an ignore is carried out by calling Reopen, the same call
                            // used for "ReopenRating".
                            case "UndoIgnoreRating":
                                ratingFeedback.Reopen();
                                break;
                        }
                    }
                    catch (TaraUserException ex)
                    {
                        throw new TaraUserException(ex.ExceptionCode, ex.UserMessage.Replace("comment", "feedback"), ex.AdditionalInfo);
                    }
                }
                else
                {
                    lblErrorMessage.Text = string.Format("{0}{1}", lblErrorMessage.Text, string.Join("<br />", ratingFeedback.BusinessRuleErrorMsg.ToArray()));
                }
                // Rebinds only the rating panel, not through DisplayCorrectPanel, so panel
                // visibility stays as OnInit set it.
                PopulateRatingPanel(controller);
                RefreshViewingContent();
            }
        }
        /// <summary>
        /// Saves the selection, then registers the window-close script. The close script is
        /// registered whether or not the save went through.
        /// </summary>
        protected void btnOKRatingSelection_Click(object sender, EventArgs e)
        {
            btnApplyRatingSelection_Click(sender, e);
            btnCloseBulletFeedback_Click(sender, e);
        }
        #endregion

        #region BulletMethodEvents
        /// <summary>
        /// Applies the bullet read-only rules to the text box and always empties the text and the
        /// hidden edit id. Any DataBind on the text box therefore discards an edit in progress,
        /// which is why the Edit and Revise commands never rebind it.
        /// </summary>
        protected void txtBulletFeedback_DataBinding(object sender, EventArgs e)
        {
            ReviewController controller = GetController(_vid);
            // Same four conditions as the rating grid, except that the last check is
            // BulletFeedback.CanFeedback.
            bool readOnly = (
                (controller.ReviewDTO.Status == "C" && !controller.IsAuthor)
                || (controller.ReviewDTO.Status == "T")
                || (!controller.IsAuthor && !controller.AllowComments)
                || !BulletFeedback.CanFeedback(_loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId));
            if (readOnly)
            {
                this.txtBulletFeedback.Enabled = false;
                this.btnApplyBulletFeedback.Visible = false;
                this.btnCancelBulletFeedback.Visible = false;
            }
            this.txtBulletFeedback.Text = string.Empty;
            this.hdnBulletFeedbackId.Value = string.Empty;
        }
        protected void btnCloseBulletFeedback_Click(object sender, EventArgs e)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "CloseWindow", "window.close();", true);
        }
        /// <summary>
        /// Saves the text box as a bullet. With no edit id, a new bullet is created. With "edit:ID"
        /// the existing bullet is updated in place. With "revise:ID", the original is rejected and
        /// a new bullet is created, but only if the text changed and the original's status is "O".
        /// </summary>
        protected void btnApplyBulletFeedback_Click(object sender, EventArgs e)
        {
            ReviewController controller = GetController(_vid);
            FeedbackTypeDTO ftd = _bsMgr.Feedback.GetFeedbackType(_loginContext, controller.DocumentId, controller.paragraphId);
            BulletFeedback bf = new BulletFeedback(this._loginContext, controller.ReviewId, controller.DocumentId, controller.paragraphId, ftd.Name);
            // The watermark text is removed from the box's content, so text that equals the
            // watermark becomes empty.
            string bulletText = this.txtBulletFeedback.Text.Replace(this.hdnWatermarkText.Value, string.Empty);

            if(bulletText.Length > 0 && this.hdnBulletFeedbackId.Value != null)
            {
                // Expects exactly "kind:number", as written by rptOtherBulletPoint_ItemCommand.
                // Values with more or fewer parts, or a non-numeric id, fall back to creating a
                // new bullet.
                string[] bulletFeedbackIds = this.hdnBulletFeedbackId.Value.Split(':');
                int bulletFeedbackId;
                if (bulletFeedbackIds.Length == 2 && int.TryParse(bulletFeedbackIds[1], out bulletFeedbackId))
                {
                    BulletFeedback previousBf = BulletFeedback.Populate(_loginContext, bulletFeedbackId);
                    // Worked case: with "revise:42", changed text and bullet 42 at "O", bullet 42
                    // is rejected and a new bullet is saved. With "revise:42" and unchanged text,
                    // or with "edit:42", bullet 42 itself is updated.
                    if (bulletFeedbackIds[0].ToUpper(CultureInfo.InvariantCulture) == "REVISE" &&
                        previousBf.BulletText.CompareTo(bulletText) != 0 && previousBf.ReconcileStatus == "O")
                    {
                        previousBf.ReconcileText = GetLocalResourceObject("msgReviseReconcile").ToString();
                        try
                        {
                            // The rejection is committed before the new bullet's CanSave check. If
                            // that check then fails, the original stays rejected and nothing
                            // replaces it.
                            previousBf.Reject();
                        }
                        catch (TaraUserException ex)
                        {
                            throw new TaraUserException(ex.ExceptionCode, ex.UserMessage.Replace("comment", "feedback"), ex.AdditionalInfo);
                        }
                    }
                    else
                    {
                        bf = previousBf;
                    }
                }
            }
            
            // Empty text is still assigned and passed on; whether it may be saved is left to
            // CanSave.
            bf.BulletText = bulletText;
            if (bf.CanSave())
            {
                try 
                {
                    bf.Save();
                }
                catch (TaraUserException ex)
                {
                    throw new TaraUserException(ex.ExceptionCode, ex.UserMessage.Replace("comment", "feedback"), ex.AdditionalInfo);
                }
                // Rebinding through DisplayCorrectPanel runs PopulateBulletPanel, which also
                // clears the hidden edit id and the text box.
                DisplayCorrectPanel(this.pnlBullet);
                RefreshViewingContent();
            }
            else
            {
                lblErrorMessage.Text = string.Join("<br />", bf.BusinessRuleErrorMsg.ToArray());
            }
        }
        /// <summary>
        /// Leaves edit or revise mode by letting PopulateBulletPanel clear the text and the hidden
        /// id and rebind the list.
        /// </summary>
        protected void btnCancelBulletFeedback_Click(object sender, EventArgs e)
        {
            ReviewController controller = GetController(_vid);
            PopulateBulletPanel(controller);
        }
        /// <summary>
        /// Renders one bullet: its title and text, the action links the current user may use,
        /// reconcile messages, nested replies, and the like and dislike controls with the lists of
        /// who reacted.
        /// </summary>
        protected void rptOtherBulletPoint_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                BulletFeedback q = (BulletFeedback)e.Item.DataItem;
                Label lblBulletPointTitle = (Label)e.Item.FindControl("lblBulletPointTitle");
                Label lblBulletFeedbackText = (Label)e.Item.FindControl("lblBulletFeedbackText");
                Label lblReconcileMessage = (Label)e.Item.FindControl("lblReconcileMessage");
                // The label's markup text is a format template, filled with the feedback number as
                // {0}, the author as {1} and the created time as {2}.
                lblBulletPointTitle.Text = string.Format(lblBulletPointTitle.Text, q.FeedbackNumber.ToString(), q.SubjectDTO.FullName, _appMgr.FormatDateForDisplay(_loginContext, q.CreateDateTime, true));
                // The text is HTML-encoded before CRLF pairs become "<br />", so user text cannot
                // inject markup while line breaks still render.
                lblBulletFeedbackText.Text = HttpUtility.HtmlEncode(q.BulletText).Replace("\r\n", "<br />");
                Panel pnlAuthorAction = (Panel)e.Item.FindControl("pnlAuthorAction");
                Panel pnlReply = (Panel)e.Item.FindControl("pnlReply");
                LinkButton lnkDelete = (LinkButton)e.Item.FindControl("lnkDeleteBulletFeedback");
                LinkButton lnkWithdraw = (LinkButton)e.Item.FindControl("lnkWithdrawBulletFeedback");
                LinkButton lnkAccept = (LinkButton)e.Item.FindControl("lnkAcceptBulletFeedback");
                LinkButton lnkReject = (LinkButton)e.Item.FindControl("lnkRejectBulletFeedback");
                LinkButton lnkEdit = (LinkButton)e.Item.FindControl("lnkEditBulletFeedback");
                LinkButton lnkRevise = (LinkButton)e.Item.FindControl("lnkReviseBulletFeedback");
                LinkButton lnkReply = (LinkButton)e.Item.FindControl("lnkReplyBulletFeedback");
                LinkButton lnkReopen = (LinkButton)e.Item.FindControl("lnkReopenBulletFeedback");
                ImageButton lnkDown = (ImageButton)e.Item.FindControl("lnkSequenceDownBulletFeedback");
                ImageButton lnkUp = (ImageButton)e.Item.FindControl("lnkSequenceUpBulletFeedback");
                Button btnApplyReply = (Button)e.Item.FindControl("btnApplyReply");
                ReviewController controller = GetController(_vid);
                // Author actions are shown to the author while the status is not "T", and offline
                // only when the review status is "C".
                pnlAuthorAction.Visible = (controller.IsAuthor && controller.ReviewDTO.Status != "T")
                    && (!this._bsMgr.ServerInfo.IsInOfflineMode() || controller.ReviewDTO.Status == "C");
                // The reply panel starts hidden through CSS and not through Visible, so it is
                // still rendered and the Reply link's client script, formatted below with its
                // ClientID, can reveal it.
                pnlReply.Style.Add("display", "none");
                // readOnly governs replying and uses AllowReplies; readOnly2 governs the user's
                // own bullets and likes and uses AllowComments. Both share the status "C" and "T"
                // rules.
                bool readOnly = (
                    (controller.ReviewDTO.Status == "C" && !controller.IsAuthor)
                    || (controller.ReviewDTO.Status == "T")
                    || (!controller.IsAuthor && !controller.AllowReplies));
                bool readOnly2 = (
                    (controller.ReviewDTO.Status == "C" && !controller.IsAuthor)
                    || (controller.ReviewDTO.Status == "T")
                    || (!controller.IsAuthor && !controller.AllowComments));
                bool sync = true;
                if (this._bsMgr.ServerInfo.IsInOfflineMode())
                {
                    sync = (q.ObjectId > int.Parse(this._appMgr.ServerConfig.GetConfig("Tara.Offline.Client.NextId")));
                }
                FeedbackTypeDTO ftd = _bsMgr.Feedback.GetFeedbackType(_loginContext, controller.DocumentId, controller.paragraphId);
                // The user's own bullets with status "O" and no replies can be edited or deleted;
                // once they have replies, only Withdraw (online) is offered. For example, an own
                // bullet with two replies shows Withdraw and Revise but not Edit or Delete.
                lnkEdit.Visible = q.ReconcileStatus == "O" && q.SubjectDTO.ObjectId == _loginContext.SubjectId && q.Replies.Count == 0 && !readOnly2 && sync;
                lnkDelete.Visible = q.ReconcileStatus == "O" && q.SubjectDTO.ObjectId == _loginContext.SubjectId && q.Replies.Count == 0 && !readOnly2 && sync;
                lnkWithdraw.Visible = q.ReconcileStatus == "O" && q.SubjectDTO.ObjectId == _loginContext.SubjectId && q.Replies.Count > 0 && !readOnly2 && !this._bsMgr.ServerInfo.IsInOfflineMode();
                lnkReply.Visible = q.ReconcileStatus == "O" && ftd.AllowReply && q.SubjectDTO.ObjectId != _loginContext.SubjectId && !readOnly;
                lnkReopen.Visible = q.ReconcileStatus != "O" && !this._bsMgr.ServerInfo.IsInOfflineMode();
                lnkAccept.Visible = q.ReconcileStatus == "O";
                lnkReject.Visible = q.ReconcileStatus == "O";
                // Revise is offered on a bullet with status "O" that belongs to someone else, or
                // that has replies.
                lnkRevise.Visible = (q.ReconcileStatus == "O" && q.SubjectDTO.ObjectId != _loginContext.SubjectId)
                    || (q.ReconcileStatus == "O" && q.Replies.Count > 0);
                lnkUp.Visible = e.Item.ItemIndex != 0 && !this._bsMgr.ServerInfo.IsInOfflineMode();
                // Down is hidden on the last item. The repeater's DataSource must still be the
                // List<BulletFeedback> it was bound with, which holds during DataBind.
                lnkDown.Visible = e.Item.ItemIndex < ((List<BulletFeedback>)((Repeater)sender).DataSource).Count - 1 && !this._bsMgr.ServerInfo.IsInOfflineMode();
                lnkDelete.CommandArgument = q.ObjectId.ToString();
                lnkWithdraw.CommandArgument = q.ObjectId.ToString();
                lnkAccept.CommandArgument = q.ObjectId.ToString();
                lnkReject.CommandArgument = q.ObjectId.ToString();
                lnkEdit.CommandArgument = q.ObjectId.ToString();
                lnkRevise.CommandArgument = q.ObjectId.ToString();
                lnkReopen.CommandArgument = q.ObjectId.ToString();
                btnApplyReply.CommandArgument = q.ObjectId.ToString();
                lnkDown.CommandArgument = q.ObjectId.ToString();
                lnkUp.CommandArgument = q.ObjectId.ToString();
                lnkReply.OnClientClick = string.Format(lnkReply.OnClientClick, pnlReply.ClientID);
                if (q.ReconcileStatus == "A")
                {
                    lblReconcileMessage.Text = string.Format(this.GetLocalResourceObject("lblReconcileMessage.Accepted").ToString(),
                        q.ReconcileSubjectDTO.FullName, _appMgr.FormatDateForDisplay(_loginContext, q.UpdateDateTime, true));
                }
                else if (q.ReconcileStatus == "R")
                {
                    lblReconcileMessage.Text = string.Format(this.GetLocalResourceObject("lblReconcileMessage.Rejected").ToString(),
                        q.ReconcileSubjectDTO.FullName, _appMgr.FormatDateForDisplay(_loginContext, q.UpdateDateTime, true));
                }
                else if (q.ReconcileStatus == "W")
                {
                    lblReconcileMessage.Text = string.Format(this.GetLocalResourceObject("lblReconcileMessage.Withdrawn").ToString(),
                        q.ReconcileSubjectDTO.FullName, _appMgr.FormatDateForDisplay(_loginContext, q.UpdateDateTime, true));
                }
                // Any ReconcileText is appended, encoded, after a "<br />". For an item with
                // status "O", whose message is not set above, the label therefore starts with that
                // line break.
                if (q.ReconcileText.Length > 0)
                {
                    lblReconcileMessage.Text = string.Format("{0}<br />{1}", lblReconcileMessage.Text, HttpUtility.HtmlEncode(q.ReconcileText));
                }
                // While a bullet is being edited or revised, every item's action buttons are
                // hidden. This is why the Edit and Revise commands rebind the repeater after
                // setting the hidden id.
                if (this.hdnBulletFeedbackId.Value.Length > 0)
                {
                    Panel pnlActionButton = (Panel)e.Item.FindControl("pnlActionButton");
                    pnlActionButton.Visible = false;
                }
                Repeater rptReplies = (Repeater)e.Item.FindControl("rptReplies");
                rptReplies.Visible = ftd.AllowReply;
                // The nested reply repeater is bound only when the feedback type allows replies
                // and this bullet has at least one reply.
                if (ftd.AllowReply)
                {
                    List<FeedbackReply> replies = q.Replies;
                    if (replies.Count > 0)
                    {
                        rptReplies.DataSource = replies;
                        rptReplies.DataBind();
                    }
                }
                ImageButton imgLike = (ImageButton)e.Item.FindControl("imgLike");
                ImageButton imgDislike = (ImageButton)e.Item.FindControl("imgDislike");
                imgLike.Visible = ftd.EnableLike && q.SubjectDTO.ObjectId != _loginContext.SubjectId && !readOnly2;
                imgDislike.Visible = ftd.EnableLike && q.SubjectDTO.ObjectId != _loginContext.SubjectId && !readOnly2;
                // The current user's saved reaction picks the images: "L" shows the pressed like
                // image, "D" the pressed dislike image, and "N" or anything else the plain pair.
                // Both buttons get the saved value as CommandName so the command handlers can
                // toggle from it. With no saved record, the CommandName from the markup is kept.
                if (ftd.EnableLike && q.SubjectDTO.ObjectId != _loginContext.SubjectId)
                {
                    string likeImagePath = "../images/like.png";
                    string dislikeImagePath = "../images/dislike.png";
                    CommentLikeDTO commentLike = _bsMgr.CommentsLike.GetCommentLikeBySubject(_loginContext, q.ObjectId, _loginContext.SubjectId);
                    if (commentLike != null)
                    {
                        switch (commentLike.Likes)
                        {
                            case "L":
                                likeImagePath = "../images/like_depressed.png";
                                dislikeImagePath = "../images/dislike.png";
                                break;
                            case "D":
                                likeImagePath = "../images/like.png";
                                dislikeImagePath = "../images/dislike_depressed.png";
                                break;
                            case "N":
                                likeImagePath = "../images/like.png";
                                dislikeImagePath = "../images/dislike.png";
                                break;
                            default:
                                break;
                        }
                        imgLike.CommandName = commentLike.Likes;
                        imgDislike.CommandName = commentLike.Likes;
                    }
                    imgLike.ImageUrl = likeImagePath;
                    imgDislike.ImageUrl = dislikeImagePath;
                    imgLike.CommandArgument = q.ObjectId.ToString();
                    imgDislike.CommandArgument = q.ObjectId.ToString();
                }
                if (ftd.EnableLike)
                {
                    Panel pnlWhoHasLikedDisliked = (Panel)e.Item.FindControl("pnlWhoHasLikedDisliked");
                    Literal lblUserLike = (Literal)e.Item.FindControl("lblUserLike");
                    Literal lblUserDislike = (Literal)e.Item.FindControl("lblUserDislike");
                    ImageButton imgLike2 = (ImageButton)e.Item.FindControl("imgLike2");
                    ImageButton imgDislike2 = (ImageButton)e.Item.FindControl("imgDislike2");
                    List<string> listUserLike = new List<string>();
                    List<string> listUserDislike = new List<string>();
                    CommentDTO comment = _bsMgr.Comments.GetCommentWithCommentLikes(_loginContext, q.ObjectId);
                    if (comment != null)
                    {
                        // The like buttons are disabled when the comment's status is not "O".
                        // imgLike2 and imgDislike2 are always disabled and only sit beside the
                        // name lists.
                        bool isOpenComment = comment.Status == "O";
                        if(!isOpenComment)
                        {
                            imgLike.Enabled = false;
                            imgDislike.Enabled = false;
                            imgLike.Attributes.CssStyle[HtmlTextWriterStyle.Cursor] = "default";
                            imgDislike.Attributes.CssStyle[HtmlTextWriterStyle.Cursor] = "default";
                        }
                        imgLike2.Enabled = false;
                        imgDislike2.Enabled = false;
                        imgLike2.Attributes.CssStyle[HtmlTextWriterStyle.Cursor] = "default";
                        imgDislike2.Attributes.CssStyle[HtmlTextWriterStyle.Cursor] = "default";
                        listUserLike.AddRange(comment.AgreeList.Select(s => s.FullName));
                        listUserDislike.AddRange(comment.DisagreeList.Select(s => s.FullName));
                    }
                    // The panel of who reacted shows when either list has a name, and each icon
                    // becomes visible inside its own loop only when that list is not empty.
                    pnlWhoHasLikedDisliked.Visible = listUserLike.Any() || listUserDislike.Any();
                    if(pnlWhoHasLikedDisliked.Visible)
                    {
                        listUserLike.Sort();
                        lblUserLike.Text = "<i>";
                        // Names are sorted, the current user's name (matched by FullName) is
                        // bolded, and "; " separates entries. ["Ann","Bob","Cy"] gives "Ann; Bob;
                        // Cy". Because the test compares First and Last by value, ["Ann","Ann"]
                        // gets no separator and renders "AnnAnn".
                        for (int i = 0; i < listUserLike.Count; i++)
                        {
                            imgLike2.Visible = true;
                            if(listUserLike[i] == _loginContext.SubjectDTO.FullName)
                            {
                                lblUserLike.Text += "<b>";
                                lblUserLike.Text += listUserLike[i];
                                lblUserLike.Text += "</b>";
                            }
                            else
                            {
                                lblUserLike.Text += listUserLike[i];
                            }
                            if (listUserLike.First() != listUserLike.Last() && (listUserLike.Count - 1) != i)
                            {
                                lblUserLike.Text += "; ";
                            }
                        }
                        lblUserLike.Text += "</i>";
                        // A line break goes between the like and dislike lists only when both have
                        // names.
                        if(listUserLike.Any() && listUserDislike.Any())
                        {
                            lblUserLike.Text += "<br />";
                        }
                        listUserDislike.Sort();
                        lblUserDislike.Text = "<i>";
                        for (int i = 0; i < listUserDislike.Count; i++)
                        {
                            imgDislike2.Visible = true;
                            if (listUserDislike[i] == _loginContext.SubjectDTO.FullName)
                            {
                                lblUserDislike.Text += "<b>";
                                lblUserDislike.Text += listUserDislike[i];
                                lblUserDislike.Text += "</b>";
                            }
                            else
                            {
                                lblUserDislike.Text += listUserDislike[i];
                            }
                            if (listUserDislike.First() != listUserDislike.Last() && (listUserDislike.Count - 1) != i)
                            {
                                lblUserDislike.Text += "; ";
                            }
                        }
                        lblUserDislike.Text += "</i>";
                    }
                }
            }
        }
        /// <summary>
        /// Handles the actions on bullets. Most commands act, then rebuild the bullet panel and
        /// refresh the viewer. Edit and Revise return early so that PopulateBulletPanel does not
        /// clear the edit state they just set, and a failed reply also returns early so that its
        /// message stays visible.
        /// </summary>
        protected void rptOtherBulletPoint_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            int feedbackId;
            ReviewController controller = GetController(_vid);
            if (int.TryParse(e.CommandArgument.ToString(), out feedbackId))
            {
                BulletFeedback bulletFeedback = BulletFeedback.Populate(_loginContext, feedbackId);
                // A bullet that Populate cannot find has ObjectId 0 or less; its rule messages are
                // appended instead of running a command.
                if (bulletFeedback.ObjectId > 0)
                {
                    try
                    {
                        switch (e.CommandName)
                        {
                            case "AcceptBullet":
                                bulletFeedback.Accept();
                                break;
                            case "RejectBullet":
                                bulletFeedback.Reject();
                                break;
                            case "DeleteBullet":
                                bulletFeedback.Delete();
                                break;
                            case "ReopenBullet":
                                bulletFeedback.Reopen();
                                break;
                            case "WithdrawBullet":
                                bulletFeedback.Withdraw();
                                break;
                            case "ReplyBullet":
                                // Reads the reply box inside this repeater item. Empty text saves
                                // nothing, but the panel is still rebuilt.
                                TextBox txtItemReply = (TextBox)e.Item.FindControl("txtItemReply");
                                if (txtItemReply.Text.Length > 0)
                                {
                                    FeedbackReply feedbackReply = new FeedbackReply(this._loginContext, bulletFeedback, txtItemReply.Text);
                                    try
                                    {
                                        feedbackReply.Save();
                                    }
                                    catch (Exception)
                                    {
                                        Label lblErrorMessage = (Label)e.Item.FindControl("lblErrorMessage");
                                        Panel pnlReply = (Panel)e.Item.FindControl("pnlReply");
                                        lblErrorMessage.Text = GetLocalResourceObject("err_ReplyItemNoLongerValid").ToString();
                                        pnlReply.Style.Add("display", "");
                                        return;
                                    }
                                }
                                break;
                            case "EditBullet":
                                // The "edit:ID" and "revise:ID" values are the format
                                // btnApplyBulletFeedback_Click splits on ':'. Rebinding the
                                // repeater hides every item's action buttons while editing.
                                this.hdnBulletFeedbackId.Value = string.Format("edit:{0}", bulletFeedback.ObjectId.ToString());
                                this.txtBulletFeedback.Text = bulletFeedback.BulletText;
                                rptOtherBulletPoint.DataBind();
                                return;
                            case "ReviseBullet":
                                this.hdnBulletFeedbackId.Value = string.Format("revise:{0}", bulletFeedback.ObjectId.ToString());
                                this.txtBulletFeedback.Text = bulletFeedback.BulletText;
                                rptOtherBulletPoint.DataBind();
                                return;
                            case "SequenceUpBullet":
                                bulletFeedback.SequenceUp();
                                break;
                            case "SequenceDownBullet":
                                bulletFeedback.SequenceDown();
                                break;
                        }
                    }
                    catch (TaraUserException ex)
                    {
                        throw new TaraUserException(ex.ExceptionCode, ex.UserMessage.Replace("comment", "feedback"), ex.AdditionalInfo);
                    }
                }
                else
                {
                    lblErrorMessage.Text = string.Format("{0}{1}", lblErrorMessage.Text, string.Join("<br />", bulletFeedback.BusinessRuleErrorMsg.ToArray()));
                }
                PopulateBulletPanel(controller);
                RefreshViewingContent();
            }
        }
        /// <summary>
        /// The error label is cleared first so that any text in it afterwards comes from this save.
        /// The window closes only when Apply left it empty.
        /// </summary>
        protected void btnOKBulletFeedback_Click(object sender, EventArgs e)
        {
            lblErrorMessage.Text = string.Empty;
            btnApplyBulletFeedback_Click(sender, e);
            if (lblErrorMessage.Text.Length == 0)
                btnCloseBulletFeedback_Click(sender, e);
        }
        /// <summary>
        /// Renders one reply and, recursively, its own replies. Permissions follow the bullet rules
        /// but use only readOnly, which is based on AllowReplies.
        /// </summary>
        protected void rptReplies_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                FeedbackReply q = (FeedbackReply)e.Item.DataItem;
                Label lblReplyTitle = (Label)e.Item.FindControl("lblReplyTitle");
                Label lblReplyText = (Label)e.Item.FindControl("lblReplyText");
                lblReplyTitle.Text = string.Format(lblReplyTitle.Text, q.SubjectDTO.FullName, _appMgr.FormatDateForDisplay(_loginContext, q.UpdateDateTime, true));
                lblReplyText.Text = HttpUtility.HtmlEncode(q.CommentText).Replace("\r\n", "<br />");
                Panel pnlReply = (Panel)e.Item.FindControl("pnlReply");
                LinkButton lnkDelete = (LinkButton)e.Item.FindControl("lnkDeleteBulletFeedback");
                LinkButton lnkEdit = (LinkButton)e.Item.FindControl("lnkEditBulletFeedback");
                LinkButton lnkReply = (LinkButton)e.Item.FindControl("lnkReplyBulletFeedback");
                Button btnApplyReply = (Button)e.Item.FindControl("btnApplyReply");
                pnlReply.Style.Add("display", "none");
                ReviewController controller = GetController(_vid);
                bool readOnly = (
                    (controller.ReviewDTO.Status == "C" && !controller.IsAuthor)
                    || (controller.ReviewDTO.Status == "T")
                    || (!controller.IsAuthor && !controller.AllowReplies));
                bool sync = true;
                if (this._bsMgr.ServerInfo.IsInOfflineMode())
                {
                    sync = (q.ObjectId > int.Parse(this._appMgr.ServerConfig.GetConfig("Tara.Offline.Client.NextId")));
                }
                lnkEdit.Visible = q.ReconcileStatus == "O" && q.SubjectDTO.ObjectId == _loginContext.SubjectId && !readOnly && sync;
                lnkDelete.Visible = q.ReconcileStatus == "O" && q.SubjectDTO.ObjectId == _loginContext.SubjectId && !readOnly && sync;
                lnkReply.Visible = q.ReconcileStatus == "O" && q.SubjectDTO.ObjectId != _loginContext.SubjectId && !readOnly;
                lnkDelete.CommandArgument = q.ObjectId.ToString();
                lnkEdit.CommandArgument = q.ObjectId.ToString();
                lnkReply.CommandArgument = q.ObjectId.ToString();
                btnApplyReply.CommandArgument = q.ObjectId.ToString();
                // Reply and Edit both reveal the same pnlReply input. hdnReplyIsEdit, read in
                // rptReplies_ItemCommand, tells an edit from a new reply.
                lnkReply.OnClientClick = string.Format(lnkReply.OnClientClick, pnlReply.ClientID);
                lnkEdit.OnClientClick = string.Format(lnkEdit.OnClientClick, pnlReply.ClientID);
                if (this.hdnBulletFeedbackId.Value.Length > 0)
                {
                    Panel pnlActionButton = (Panel)e.Item.FindControl("pnlActionButton");
                    pnlActionButton.Visible = false;
                }
                List<FeedbackReply> replies = q.Replies;
                if (replies.Count > 0)
                {
                    // A child repeater is built at runtime from this repeater's ItemTemplate, with
                    // an ID that includes the item index so that sibling IDs do not clash. ASP.NET
                    // raises events only for controls that exist when the postback is processed;
                    // OnInit rebinds the bullet panel on every request, which recreates these
                    // repeaters.
                    Repeater rptReplies = new Repeater();
                    rptReplies.ID = string.Format("rptReplies{0}", e.Item.ItemIndex);
                    rptReplies.ItemDataBound += new RepeaterItemEventHandler(rptReplies_ItemDataBound);
                    rptReplies.ItemTemplate = ((Repeater)sender).ItemTemplate;
                    PlaceHolder phrReplies = (PlaceHolder)e.Item.FindControl("phrReplies");
                    phrReplies.Controls.Add(rptReplies);
                    rptReplies.DataSource = replies;
                    rptReplies.DataBind();
                    rptReplies.ItemCommand += new RepeaterCommandEventHandler(rptReplies_ItemCommand);
                    // A reply that has replies of its own can no longer be edited or deleted.
                    lnkDelete.Visible = false;
                    lnkEdit.Visible = false;
                }
            }
        }
        /// <summary>
        /// Deletes a reply, edits it, or adds a reply to it, based on the command and the hidden
        /// edit flag. Then it rebuilds the bullet panel and refreshes the viewer; a non-numeric
        /// argument does nothing.
        /// </summary>
        protected void rptReplies_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            int replyId;
            ReviewController controller = GetController(_vid);
            if (int.TryParse(e.CommandArgument.ToString(), out replyId))
            {
                FeedbackReply feedbackReply = FeedbackReply.Populate(_loginContext, replyId);
                try
                {
                    switch (e.CommandName)
                    {
                        case "DeleteReply":
                            feedbackReply.Delete();
                            break;
                        case "ReplyReply":
                            TextBox txtItemReply = (TextBox)e.Item.FindControl("txtItemReply");
                            if (!string.IsNullOrEmpty(txtItemReply.Text))
                            {
                                HiddenField hdnReplyIsEdit = (HiddenField)e.Item.FindControl("hdnReplyIsEdit");
                                // A non-empty flag means the text replaces this reply's own text;
                                // the flag is cleared before saving. Otherwise a new reply is
                                // created under this reply.
                                if (!string.IsNullOrEmpty(hdnReplyIsEdit.Value))
                                {
                                    FeedbackReply feedbackReply2 = FeedbackReply.Populate(_loginContext, replyId);
                                    feedbackReply2.CommentText = txtItemReply.Text;
                                    hdnReplyIsEdit.Value = string.Empty;
                                    feedbackReply2.Save();
                                }
                                else
                                {
                                    FeedbackReply feedbackReply2 = new FeedbackReply(this._loginContext, feedbackReply, txtItemReply.Text);
                                    feedbackReply2.Save();
                                }
                                
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch (TaraUserException ex)
                {
                    throw new TaraUserException(ex.ExceptionCode, ex.UserMessage.Replace("comment", "feedback"), ex.AdditionalInfo);
                }
                PopulateBulletPanel(controller);
                RefreshViewingContent();
            }
        }
        /// <summary>
        /// CommandName carries the user's saved reaction. Clicking Like toggles "L" to "N" and
        /// turns any other value into "L"; for example, a saved "D" becomes "L". A CommandArgument
        /// that does not parse gives comment id 0, which SaveCommentLike ignores.
        /// </summary>
        protected void imgLike_OnCommand(object sender, CommandEventArgs e)
        {
            string likes = Utils.ParseOptionalString(e.CommandName, string.Empty);
            likes = likes == "L" ? "N" : "L"; //Set likes when click (If not like (N), set to like (L))
            int commentId = Utils.ParseOptionalInt(e.CommandArgument, 0);
            int subjectId = this._loginContext.SubjectId;
            SaveCommentLike(commentId, subjectId, likes);
        }
        /// <summary>
        /// The mirror of imgLike_OnCommand: "D" becomes "N", and any other value becomes "D".
        /// </summary>
        protected void imgDislike_OnCommand(object sender, CommandEventArgs e)
        {
            string likes = Utils.ParseOptionalString(e.CommandName, string.Empty);
            likes = likes == "D" ? "N" : "D"; //Set dislikes when click (If not dislike (N), set to dislike (D))
            int commentId = Utils.ParseOptionalInt(e.CommandArgument, 0);
            int subjectId = this._loginContext.SubjectId;
            SaveCommentLike(commentId, subjectId, likes);
        }
        /// <summary>
        /// Saves the user's reaction to a comment, reusing the existing record's ObjectId when one
        /// is found for this subject. Otherwise ObjectId is left at 0, the same value this page
        /// treats elsewhere as not-yet-stored. Comment id 0 is ignored.
        /// </summary>
        protected void SaveCommentLike(int commentId, int subjectId, string likes)
        {
            bool commentLikeExist = false;
            if (commentId != 0)
            {
                CommentLikeDTO commenLike = new CommentLikeDTO();
                CommentLikeDTO comment = this._bsMgr.CommentsLike.GetCommentLikeBySubject(_loginContext, commentId, subjectId);
                // The SubjectId check guards against a returned record that belongs to a different
                // subject; such a record is not reused.
                if(comment != null && comment.SubjectId == subjectId)
                {
                    commentLikeExist = true;
                    commenLike.ObjectId = comment.ObjectId;
                }
                if (!commentLikeExist)
                {
                    commenLike.ObjectId = 0;
                }
                commenLike.CommentId = commentId;
                commenLike.SubjectId = subjectId;
                commenLike.Likes = likes;
                try
                {
                    this._bsMgr.CommentsLike.SaveCommentLike(_loginContext, commenLike);
                }
                catch (TaraUserException ex)
                {
                    throw new TaraUserException(ex.ExceptionCode, ex.UserMessage.Replace("comment", "feedback"), ex.AdditionalInfo);
                }
            }
        }
        #endregion
    }
}
