/*
 * Shows one review or template with its details, participants or phases and documents, and lets
 * permitted users change it: delete documents or the whole review, transfer ownership, put it on
 * hold or start it. PageLoadEvent sets the permission flags and parses the review id and mode,
 * then GetReviewDetails loads the review and binds the grids. Binding fires the row handlers,
 * which read those flags plus DocumentCount and _totalMasterReviewDocument, so both must be set
 * before DataBind. On the first request the owner dropdown is bound after GetReviewDetails, and
 * its DataBound handler can replace confirm prompts set earlier. Postback handlers run after
 * PageLoadEvent has already reloaded and rebound everything.
 */
using System;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;

namespace Selnomex.Tara.TaraWeb.Main
{
    public class EditReview : TaraPage
    {
        #region Protected members

        protected HyperLink LnkCloseout;
        protected HyperLink LnkEnterReview;
        /// <summary>
        /// Candidate new owners bound into cbo_Users on the first request; each item's value is the
        /// member's SubjectId.
        /// </summary>
        protected WorkgroupMemberDTO[] WorkgroupMembers;
        /// <summary>
        /// Starts as EDIT and is replaced from the "mode" query value in PageLoadEvent; a TEMPLATE
        /// request is stored as NEW.
        /// </summary>
        protected WizardMode.Mode Mode = WizardMode.Mode.EDIT;
        protected int ReviewId;
        protected ReviewDTO Review;
        /// <summary>
        /// Number of data rows bound into grd_Files. It is counted by grd_Files_ItemDataBound, so
        /// it must be reset to zero before each binding.
        /// </summary>
        protected int DocumentCount;
        protected bool IsSysAdmin;
        protected bool IsWgAdmin;
        /// <summary>
        /// Set from the review's OwnerId in GetReviewDetails; grants edit rights in the row
        /// handlers and shows the password link.
        /// </summary>
        protected bool IsOwner;
        protected bool SearchMode;
        protected int OwnerId;
        /// <summary>
        /// Root workgroup configuration flag; it lets a system admin who is not the owner keep the
        /// per-document preview and delete buttons.
        /// </summary>
        protected bool EnterAnyReview;
        protected bool IsSubReview;
        /// <summary>
        /// When true, the participant grid shows the Capacity column instead of MailAddress, and
        /// capacity cells are HTML-encoded.
        /// </summary>
        protected bool IsCapacityEnabled;
        protected bool IsTemplate;

        #endregion Protected members

        #region Private members

        /// <summary>
        /// Count of bound review documents whose IsClone is true, recomputed right before each
        /// grd_Files.DataBind. When it is 1 or less, the delete button on a clone row is disabled,
        /// so the last such document cannot be removed.
        /// </summary>
        private int _totalMasterReviewDocument=0;

        #endregion

        #region Controls

        protected HtmlForm Form1;
        protected Literal lit_BigHeader;
        protected Label lbl_Warning;
        protected Label Label2;
        protected HyperLink lnk_EditDetails;
        protected Label Label1;
        protected Literal lbl_Title;
        protected Label Label3;
        protected Literal lbl_Description;
        protected HtmlTableRow StatusTR;
        protected Label Label4;
        protected Literal lbl_Status;
        protected HtmlTableRow EndDateTR;
        protected Label Label5;
        protected Literal lbl_EndDate;
        protected HtmlTableRow OwnershipTR;
        protected Label Label6;
        protected DropDownList cbo_Users;
        protected LinkButton lnk_TrxOwner;
        protected Label lbl_TransferNotAllowed;
        protected HtmlTableRow tr_Linking;
        protected Label Label10;
        protected Literal lit_LinkedDocs;
        protected Literal lit_LinkedReviews;
        protected Literal lit_LinkedReviewName;
        protected Panel pnl_Participants;
        protected Label Label7;
        protected HyperLink lnk_EditParticipants;
        protected DataGrid grd_Participants;
        protected Panel pnl_Phases;
        protected Label Label8;
        protected HyperLink lnk_EditPhases;
        protected DataGrid grd_Phases;
        protected Label Label9;
        protected LinkButton lnk_Refresh;
        protected HyperLink lnk_EditDocuments;
        protected DataGrid grd_Files;
        protected LinkButton lnk_DeleteReview;
        protected HyperLink lnk_Options;
        protected HyperLink lnk_ShowPassword;
        protected HtmlGenericControl pnl_HoldButton;
        protected LinkButton lnk_OnHold;
        protected HtmlGenericControl pnl_StartButton;
        protected LinkButton lnk_StartNow;
        protected HtmlGenericControl pnl_EditMode;
        protected HyperLink lnk_Back;
        protected HtmlGenericControl pnl_PreviousButton;
        protected HyperLink lnk_Previous;
        protected HtmlGenericControl pnl_CompleteButton;
        protected HyperLink lnk_CompleteButton;

        #endregion Controls

        #region Event handlers

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Reset before GetReviewDetails binds grd_Files, because the row handler increments it
            // once per data row.
            DocumentCount = 0;

            DisallowOEM();

            // Defaults to false when the parameter is absent; the value is passed on in the Back
            // link and the inbox redirect.
            SearchMode = Utils.ParseOptionalBool(Request["searchmode"], false);

            IsSysAdmin = _bsMgr.IsSysAdmin(_loginContext);

            IsWgAdmin = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup",
                _loginContext.WorkgroupRole, "WORKGROUPADMIN");

            // Checked against the root workgroup rather than the review's own workgroup.
            EnterAnyReview = _bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID,
                "EnterAnyReview");

            // Is the viewer allowed to be here
            if (!_bsMgr.HasRequiredPermission(_loginContext, "Workgroup",
                _loginContext.WorkgroupRole, "CREATEREVIEW"))
            {
                IsOwner = false;
                if (!IsSysAdmin && !IsWgAdmin)
                {
                    // Only a system or workgroup admin may continue without CREATEREVIEW; anyone
                    // else gets an error whose detail text includes their subject id.
                    throw new TaraUserException(TaraUserExceptionCode.NegativeFlow,
                        Resources.EditReview.ExMsg1,
                        Resources.EditReview.ExMsg2 + _loginContext.SubjectId);
                }
            }

            //Get ReviewId
            ReviewId = int.Parse(Request["reviewid"]);
            // A missing or unknown mode falls back to EDIT.
            Mode = WizardMode.Parse(Request["mode"], WizardMode.Mode.EDIT);
            //Template mode is shown as the new review wizard step.
            if (Mode == WizardMode.Mode.TEMPLATE) { Mode = WizardMode.Mode.NEW; }

            StatusWarnings.ResetDocPreparationWarning(Context);

            // Must run before ListWorkgroupUsers, which reads Review.WorkgroupId and OwnerId set
            // here.
            GetReviewDetails();

            if (!IsPostBack)
            {
                // Bound only on the first request, so on a postback the user's selection survives
                // until lnk_TrxOwner_Command reads SelectedValue.
                ListWorkgroupUsers();
            }

            //Setup linking
            lnk_EditDetails.NavigateUrl = string.Format("NewReview.aspx?reviewid={0}&mode={1}", ReviewId, WizardMode.ToString(Mode));
            string UploadDoc = "DocumentUploader.aspx";
            lnk_EditDocuments.NavigateUrl = string.Format(UploadDoc + "?reviewid={0}&mode={1}", ReviewId, WizardMode.ToString(Mode));
            lnk_EditParticipants.NavigateUrl = string.Format("NewReview3AddParticipant.aspx?reviewid={0}&mode={1}", ReviewId, WizardMode.ToString(Mode));

            // The Back link carries the search mode but not the wizard mode.
            lnk_Back.NavigateUrl = string.Format("ManageReview.aspx?reviewid={0}&searchmode={1}", ReviewId, SearchMode);

            lnk_Options.NavigateUrl = string.Format("NewReview4WithSubteam.aspx?reviewid={0}&mode={1}", ReviewId, WizardMode.ToString(Mode));
            lnk_EditPhases.NavigateUrl = string.Format("NewReview5.aspx?reviewid={0}&mode={1}", ReviewId, WizardMode.ToString(Mode));
            lnk_CompleteButton.NavigateUrl = String.Format("NewReview6.aspx?reviewid={0}&mode={1}", ReviewId, WizardMode.ToString(Mode));
            // Complete and Previous appear only for a template in NEW mode, which includes a
            // request that came in as TEMPLATE.
            pnl_CompleteButton.Visible = (Mode == WizardMode.Mode.NEW) && IsTemplate;
            // The enum value goes straight into string.Format, so the query holds the enum member
            // name, not WizardMode.ToString's output.
            lnk_Previous.NavigateUrl = String.Format("NewReview4WithSubteam.aspx?reviewid={0}&mode={1}", ReviewId, WizardMode.Mode.TEMPLATE);
            pnl_PreviousButton.Visible = (Mode == WizardMode.Mode.NEW) && IsTemplate;

            // Keep the buttons for an owner who is a workgroup member and for non-admins; hide them for other admins
            bool isParticipant = _bsMgr.SubjectInWorkgroup(_loginContext, _loginContext.SubjectDTO, _loginContext.WorkgroupId);
            // Example: a system admin who does not own the review returns false here, so all nine
            // controls below are hidden, overriding the visibility GetReviewDetails chose. A plain
            // author with neither admin role returns early and keeps them.
            if ((IsOwner && isParticipant) || (!IsSysAdmin && !IsWgAdmin)) return;
            lnk_EditDetails.Visible = false;
            lnk_EditParticipants.Visible = false;
            lnk_EditPhases.Visible = false;
            lnk_EditDocuments.Visible = false;
            lnk_Refresh.Visible = false;
            lnk_DeleteReview.Visible = false;
            lnk_Options.Visible = false;
            pnl_HoldButton.Visible = false;
            pnl_StartButton.Visible = false;
        }

        /// <summary>
        /// Outside the new wizard this goes to the inbox in edit mode and to the start page
        /// otherwise.
        /// </summary>
        protected void lnk_DeleteReview_Click(object sender, EventArgs e)
        {
            // The review is deleted before any redirect, so it is gone whichever page the user
            // lands on.
            _bsMgr.DeleteReview(_loginContext, ReviewId);
            // Note use the IsNewWizard flash store to decide weather to return to INBOX or STARTPAGE within the
            // context of the AJAX wizard. We need this because the user may have deleted a review from the wizard
            // and gottern confused about the behavior of clicking the review title hyperlink.
            if (IsNewWizard())
            {
                Response.Redirect("ReturnToIntegration.aspx");
            }
            else
            {
                // In NEW mode (including a TEMPLATE request) the user goes to the start page
                // instead of the inbox.
                string redirectPage = (Mode == WizardMode.Mode.EDIT) ? "Inbox.aspx" : "StartPage.aspx";
                Response.Redirect(redirectPage);
            }
        }

        /// <summary>
        /// Runs after postback handlers, so footers are processed on grids as they were last bound,
        /// including a rebind after a document delete.
        /// </summary>
        protected void EditReview_PreRender(object sender, EventArgs e)
        {
            WebUtils.ProcessFooter(grd_Files, null);
            WebUtils.ProcessFooter(grd_Participants, null);
            WebUtils.ProcessFooter(grd_Phases, null);
        }


        protected void lnk_OnHold_Click(object sender, EventArgs e)
        {
            // Hold is saved directly as a status value; start goes through WebUtils.StartReview
            // inside UpdateReviewStatus.
            UpdateReviewStatus("H");
        }

        protected void lnk_StartNow_Click(object sender, EventArgs e)
        {
            UpdateReviewStatus("S");
        }

        private void grd_Files_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer rows have no data item and are skipped; only data rows are counted
            // in DocumentCount.
            if (e.Item.ItemType == ListItemType.Header || e.Item.ItemType == ListItemType.Footer) return;
            //Get the data object from the item
            ReviewDocumentDTOWrapper reviewDocumentWrapper = (ReviewDocumentDTOWrapper)e.Item.DataItem;
            //Get the datagrid label control
            Label lblDocType = (Label)e.Item.FindControl("lblDocumentType");
            //Get the datagrid textbox control containing the primary key
            string documentId = e.Item.Cells[5].Text;
            //Get the current file name
            Label lblFileName = (Label)e.Item.FindControl("lblFileName");
            // The encoded file name is the input to DisplayIcons, so markup in the name cannot
            // reach the output as raw HTML by this path.
            lblFileName.Text = System.Web.HttpUtility.HtmlEncode(reviewDocumentWrapper.FileName);
            // The encoded file name is passed to DisplayIcons and the label then shows the markup it
            // returns instead.
            string ds = _bsMgr.DisplayIcons("document", lblFileName.Text, reviewDocumentWrapper.ExtSource, reviewDocumentWrapper.ExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);
            lblFileName.Text = ds;
            Image ImgFormatImage = (Image)e.Item.FindControl("ImgFormatName");
            // The icon path is built from the document's FormatName, e.g. a FormatName of "pdf"
            // gives "../Images/FileFormat/pdf.gif".
            ImgFormatImage.ImageUrl = "../Images/FileFormat/" + reviewDocumentWrapper.DocumentDTO.FormatName + ".gif";
            //Setup the preview button. The preview text may be changed if the review document is
            //incomplete.
            HyperLink lnkPreview = (HyperLink)e.Item.Cells[4].Controls[0];
            SetupPreviewButton(lnkPreview, documentId, reviewDocumentWrapper);

            //Check if it is a FeedBack doc or a reference one
            if (reviewDocumentWrapper.Dto.ReferenceOnly || (reviewDocumentWrapper.Dto.DocumentDTO.DocumentType != null && reviewDocumentWrapper.Dto.DocumentDTO.DocumentType == "FB"))
            {
                // The type column is switched on by the first reference or feedback row and stays
                // on; other rows get empty text in it.
                grd_Files.Columns[2].Visible = true;//Make document type column visible

                // A reference-only document shows "ref" even when its document type is also "FB".
                if (reviewDocumentWrapper.Dto.ReferenceOnly)
                    lblDocType.Text = "ref";
                else if (!reviewDocumentWrapper.Dto.ReferenceOnly && reviewDocumentWrapper.Dto.DocumentDTO.DocumentType == "FB")
                    lblDocType.Text = "FDBK";
            }
            else { lblDocType.Text = string.Empty; }

            string deleteConfirmation;
            string messageTemplate = Review.IsTemplate
                ? Resources.EditReview.DeleteDocumentFromTemplateConfirmation
                : Resources.EditReview.DeleteDocumentFromReviewConfirmation;

            // Apostrophes in the file name are backslash-escaped before the name goes into the
            // message, which is then quoted again for JavaScript.
            deleteConfirmation = string.Format(messageTemplate, reviewDocumentWrapper.FileName.Replace("'", @"\'"));
            LinkButton deleteButton = (LinkButton)e.Item.FindControl("lnk_deletefile");
            // The same rule hides the preview button in SetupPreviewButton, so a user without edit
            // rights gets neither preview nor delete.
            if (IsNotWorkgroupAuthorOrAdmin(IsOwner, IsSysAdmin, IsWgAdmin, EnterAnyReview))
            {
                deleteButton.Visible = false;
            }
            else
            {
                // Allow new review and reference files to be deleted
                if (reviewDocumentWrapper.DocumentDTO.IsClone)
                {
                    // Example: with one clone document and two others, the clone row's button is
                    // disabled with a tooltip, while the two other rows get a confirm prompt.
                    if (_totalMasterReviewDocument <= 1 )
                    {
                        deleteButton.Enabled = false;
                        deleteButton.CssClass = "disabledLinkedButton";
                        deleteButton.ToolTip = this.GetLocalResourceObject("DeleteLastDocument")?.ToString();
                    }
                    else
                    {
                        deleteButton.OnClientClick = "return showConfirm(this, " + Utils.QuoteForJavascript(deleteConfirmation) + ");";
                    }
                }
                else
                {
                    deleteButton.OnClientClick = "return showConfirm(this, " + Utils.QuoteForJavascript(deleteConfirmation) + ");";
                }
            }
            // Counts every data row, including rows whose delete button is hidden.
            DocumentCount++;
        }

        private void SetupPreviewButton(HyperLink previewButton, string documentId, ReviewDocumentDTOWrapper wr)
        {
            string preparationStatus = wr.PreparationStatus;
            // Only status "C" gets a real preview link. "F" picks one message and any other status
            // picks another, shown in a dialog instead of navigating.
            if (!preparationStatus.Equals("C"))
            {
                string progressResource = preparationStatus.Equals("F")
                    ? Resources.EditReview.CustomResource6
                    : Resources.EditReview.CustomResource7;

                // The script shows the dialog only when PRModalDialog exists and then returns
                // false; with the void URL below, the link never navigates either way.
                previewButton.Attributes["onclick"] =
                        "if (PRModalDialog != null) { " +
                        "PRModalDialog.ShowInformationDialog(" +
                                Utils.QuoteForJavascript(
                                    Resources.EditReview.CustomResource12 + progressResource) +
                        "); " +
                        "return false; }";
                previewButton.NavigateUrl = "javascript:void(0);";
            }
            else
            {
                previewButton.NavigateUrl =
                    $"Default.aspx?action=loaddocumentandquit&reviewid={ReviewId}&documentid={documentId}";
                // Opens the preview in a browser window named "preview", so repeated previews
                // reuse one window.
                previewButton.Target = "preview";
            }

            previewButton.Text = Resources.EditReview.CustomResource13;

            if (IsNotWorkgroupAuthorOrAdmin(IsOwner, IsSysAdmin, IsWgAdmin, EnterAnyReview))
            {
                previewButton.Visible = false;
            }
        }

        private void grd_Participants_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Cell indexes below assume the name column that ConfigureParticipantTable inserts at
            // position 0.
            if (e.Item.ItemType == ListItemType.Header || e.Item.ItemType == ListItemType.Footer) return;
            //Get the data object from the item
            ParticipantDTOWrapper f = (ParticipantDTOWrapper)e.Item.DataItem;

            // Setup a denotation mark next to the name of a delegate.
            if (f.Dto.DelegatedBy != 0)
            {
                // A nonzero DelegatedBy marks the participant as a delegate; the link's title
                // holds the delegator text, quoted for PCDATA.
                e.Item.Cells[0].Text = string.Format("{0} <a href=\"#\" title={1}>{2}</a>",
                                       e.Item.Cells[0].Text,
                                       Utils.QuoteForJavascript(_bsMgr.GetDelegatedByText(_loginContext, f.Dto.DelegatedBy), Utils.EncodeContentType.PCDATA),
                                       GetLocalResourceObject("hpl_DelegatedDenotation.Text"));
            }

            // Setup a denotation mark next to the name of a manager delegator
            if (f.Dto.ManagerDelegator)
            {
                // Manager delegators get the marker appended to the fourth cell, with its title
                // and text from local resources.
                e.Item.Cells[3].Text = string.Format("{0} (<a href=\"#\" title={1}>{2}</a>)",
                                                     e.Item.Cells[3].Text,
                                                     Utils.QuoteForJavascript(GetLocalResourceObject("hpl_ManagerDelegatorDenotation.Title").ToString(), Utils.EncodeContentType.PCDATA),
                                                     GetLocalResourceObject("hpl_ManagerDelegatorDenotation.Text"));
            }
            // The capacity text in the third cell is encoded only when capacity is shown;
            // otherwise that cell is left as bound.
            if (!IsCapacityEnabled) return;
            // Decoding first makes an encoded blank such as &nbsp; count as empty, so only real
            // text is encoded.
            string s = Server.HtmlDecode(e.Item.Cells[2].Text);
            if (!string.IsNullOrWhiteSpace(s))
            {
                e.Item.Cells[2].Text = Server.HtmlEncode(e.Item.Cells[2].Text);
            }
        }

        /// <summary>
        /// Empty on purpose in effect: the postback itself makes PageLoadEvent reload the review
        /// and rebind the grids, which shows updated document states.
        /// </summary>
        protected void lnk_Refresh_Click(object sender, EventArgs e)
        {
        }

        protected void cbo_Users_DataBound(object sender, EventArgs e)
        {
            // The right is checked before the review is read; without it the ownership row is
            // hidden below.
            bool canTakeControl = _bsMgr.HasTakeControlOfReviewRight(_loginContext, ReviewId);
            ReviewDTO review;

            review = _bsMgr.GetReview(_loginContext, ReviewId);

            //Only show ownership transfer option if it has been enabled
            if ((cbo_Users.Items.Count <= 0 || Mode == WizardMode.Mode.NEW || IsSubReview) || !canTakeControl)
            {
                OwnershipTR.Visible = false;
                return;
            }

            // A template hides the row, but the checks below still run and can still change the
            // row's controls.
            OwnershipTR.Visible = !review.IsTemplate;
            
            //Disable Ownership transfer when review has some checked out documents
            DocumentDTO[] finishedReviewDocuments =
                _bsMgr.ListDocuments(_loginContext, ReviewId, true, true);
            // Any stops at the first checked-out document, so not every document is queried when
            // an early one is checked out.
            bool hasCheckedoutDocuments = finishedReviewDocuments.Any(doc => _bsMgr.IsDocumentCheckedOut(_loginContext, doc.ExtSource, doc.ExtRef));
            if (hasCheckedoutDocuments)
            {
                // When NoTransferIfCheckout is set for the review, transfer is blocked outright
                // while any document is checked out.
                bool noTrxOwnerIfCheckout =
                    _bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.REVIEW,
                        ReviewId,
                        "NoTransferIfCheckout");
                //If NoOwnershipIfCheckOut is set to true disable Change Owner hyperlink button
                if (noTrxOwnerIfCheckout)
                {
                    cbo_Users.Visible = false;
                    lnk_TrxOwner.Visible = false;
                    lbl_TransferNotAllowed.Visible = true;
                    lbl_TransferNotAllowed.Text = Resources.EditReview.CustomResource10;
                }
                else
                {
                    //For CancelCheckOutOnTransfer focus the user to click the button she still wants change
                    bool doCancelCheckOut =
                        _bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.REVIEW, ReviewId,
                            "CancelCheckOutOnTransfer");
                    // These prompts overwrite the default transfer confirmation set in
                    // GetReviewDetails, because this handler runs later during ListWorkgroupUsers.
                    if (doCancelCheckOut)
                    {
                        SystemConnectorDTO session =
                            _bsMgr.GetSystemConnectorDTO(_loginContext.AuthenticatingSystemConnector);
                        if (session.ChangeOwnerNoUnlock)
                        {
                            lnk_TrxOwner.Attributes["onclick"] = "return showConfirm(this, " +
                                                                 Utils.QuoteForJavascript(
                                                                     Resources.EditReview.ChangeOwnerNoUnlockPrompt) +
                                                                 ");";
                        }
                        else
                        {
                            // This is a document that uses the admin (service) account to capture snapshots for OEM legacy
                            // preparation - no need to ask the user for confirmation if we have one of those.

                            bool usesServiceAccount = finishedReviewDocuments.Any(doc => _bsMgr.UsesSuperUserForCheckout(_loginContext, doc.ExtSource));
                            // When any document uses the superuser for checkout, no new prompt is
                            // set and the earlier default confirmation from GetReviewDetails stays
                            // on the button.
                            if (!usesServiceAccount)
                            {
                                lnk_TrxOwner.Attributes["onclick"] = "return showConfirm(this, " +
                                                                     Utils.QuoteForJavascript(
                                                                         Resources.EditReview.CustomResource11) +
                                                                     ");";
                            }
                        }
                    }
                }
            }

            // Disable transfer of ownership when review has more than one phase because the parent review contains 
            // the documents - and the user may have started only one phase.
            if (!_bsMgr.IsOtherThanPhase1InMultiPhase(_loginContext, ReviewId)) return;
            cbo_Users.Visible = false;
            lnk_TrxOwner.Visible = false;
            lbl_TransferNotAllowed.Visible = true;
            lbl_TransferNotAllowed.Text = Resources.EditReview.CustomResource18;
        }

        protected void lnk_TrxOwner_Command(object sender, CommandEventArgs e)
        {
            try
            {
                // The selected value is the new owner's SubjectId from the dropdown's
                // DataValueField.
                int subjectId = int.Parse(cbo_Users.SelectedValue);
                _bsMgr.ChangeReviewOwner(_loginContext, ReviewId, subjectId);
                

                // Note use the IsNewWizard flash store to decide weather to return to inbox or launch window page within 
                // the context of the AJAX wizard. We need this because the user have transfered the review ownership
                // and gottern confused about the behavior of clicking the review title hyperlink.
                if (IsNewWizard())
                {
                    Response.Redirect("ReturnToIntegration.aspx");
                }
                else
                {
                    Response.Redirect("Inbox.aspx?searchmode=" + SearchMode);
                }
            }
            catch (TaraUserException ex)
            {
                lbl_Warning.Visible = true;
                lbl_Warning.Text = ex.UserMessage;
            }
        }

        protected void grd_Files_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        protected void grd_Files_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // The grid's data keys hold strings, so the review document id is parsed from text.
            int rdid = int.Parse((string)grd_Files.DataKeys[e.Item.ItemIndex]);
            _bsMgr.DeleteReviewDocument(_loginContext, ReviewId, rdid);
            _bsMgr.SaveAutoLink(_loginContext, ReviewId, 0);
            ReviewDocumentDTO[] reviewDocuments = _bsMgr.ListReviewDocuments(_loginContext, ReviewId, true, true);

            // The counter and the clone count are reset before DataBind, because
            // grd_Files_ItemDataBound reads and updates them while the rows are rebuilt.
            DocumentCount = 0;
            grd_Files.DataSource = MakeWrapperDataSource(reviewDocuments, typeof(ReviewDocumentDTOWrapper));
            _totalMasterReviewDocument = reviewDocuments.Count(rd => rd.IsClone);
            grd_Files.DataBind();

            //If there are less than 2 docs hide the documents' list box
            if (DocumentCount <= 1)
                grd_Files.Columns[6].Visible = false;

            // Recomputed from the fresh list, so Refresh disappears if the deleted document was
            // the last one still being prepared.
            ShowRefreshButton(reviewDocuments);
        }

        #endregion Event handlers

        #region Web Form Designer generated code

        /// <summary>
        /// Handlers are attached before base.OnInit, so they are in place before any binding in
        /// PageLoadEvent.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            grd_Participants.ItemDataBound += grd_Participants_ItemDataBound;
            grd_Files.ItemDataBound += grd_Files_ItemDataBound;
            PreRender += EditReview_PreRender;
        }

        #endregion Web Form Designer generated code

        #region Internal methods

        /// <summary>
        /// Returns true when the user lacks edit rights on documents. The owner is never
        /// restricted. Otherwise a workgroup admin who is not a system admin is restricted, and so
        /// is a system admin without EnterAnyReview. Example: a non-owner system admin with
        /// EnterAnyReview gets false, and a non-owner user with neither admin role also gets false.
        /// </summary>
        internal bool IsNotWorkgroupAuthorOrAdmin(bool isAuthor, bool isSysAdmin, bool isWgAdmin, bool enterAnyReview)
        {
            if (isAuthor) return false;
            return (!isSysAdmin & isWgAdmin) || (isSysAdmin && !enterAnyReview);
        }

        #endregion

        #region Private methods

        private void ListWorkgroupUsers()
        {
            // Lists members of the review's workgroup, passing the current OwnerId and the AUTHOR
            // role, as candidates for a new owner.
            WorkgroupMembers = _bsMgr.ListWorkgroupMembers(_loginContext, Review.WorkgroupId, OwnerId,
               "Workgroup", "AUTHOR", false);

            cbo_Users.DataSource = MakeWrapperDataSource(WorkgroupMembers, typeof(WorkgroupMemberDTOWrapper));
            cbo_Users.DataTextField = "FullName";
            cbo_Users.DataValueField = "SubjectId";
            // Binding here fires cbo_Users_DataBound, which decides whether the ownership row is
            // shown.
            cbo_Users.DataBind();
        }

        private void GetReviewDetails()
        {
            // Everything below reads this DTO; IsOwner and the other flags must be set before any
            // grid is bound, since the row handlers depend on them.
            Review = _bsMgr.GetReview(_loginContext, ReviewId);
            IsOwner = _loginContext.SubjectId == Review.OwnerId;
            OwnerId = Review.OwnerId;
            IsSubReview = (Review.SubReviewParentId != 0);
            IsCapacityEnabled = _bsMgr.IsCapacityEnabled(_loginContext, ReviewId);
            IsTemplate = Review.IsTemplate;
            //Get Review Heading Info
            lbl_Description.Text = Server.HtmlEncode(Review.Description);
            lbl_Title.Text = Server.HtmlEncode(Review.Title);
            lbl_EndDate.Text = _appMgr.FormatDateForDisplay(_loginContext, Review.EndDate, true);
            lbl_Status.Text = _appMgr.StatusCodes.GetStatusCodeDesc("R", Review.Status);
            RenderTitles(Review.Title);
            // Templates have no status or end date rows.
            StatusTR.Visible = !IsTemplate;
            EndDateTR.Visible = !IsTemplate;
            //Setup linked tr to display to user.
            int autoLinkObjectId = _bsMgr.GetAutoLink(_loginContext, ReviewId);
            // A nonzero auto-link object id means the review is linked; zero hides the linking
            // row.
            tr_Linking.Visible = autoLinkObjectId != 0;
            if (autoLinkObjectId != 0)
            {
                // Example: a review with no parent (ParentReviewId -1) and auto-link id equal to
                // its own id links to documents. A child review links to documents when the linked
                // object's child reviews include it; otherwise the linked object is shown as a
                // review by name.
                bool linkToDocuments = (Review.ParentReviewId == -1) // Review without a parent
                    ? autoLinkObjectId == ReviewId //link at parent level, so link to documents
                    : WebUtils.ListChildReviews(_bsMgr, _loginContext, autoLinkObjectId).Any(childReview => childReview.ObjectId == ReviewId);
                lit_LinkedDocs.Visible = linkToDocuments;
                lit_LinkedReviews.Visible = !linkToDocuments;
                if (!linkToDocuments)  //link to the master review, so we need to display it's name
                {
                    try
                    {
                        // A TaraUserException while loading the linked review is swallowed,
                        // leaving the linked review name empty.
                        ReviewDTO linkedReview = _bsMgr.GetReview(_loginContext, autoLinkObjectId);
                        if (linkedReview != null)
                        {
                            lit_LinkedReviewName.Text = Server.HtmlEncode(linkedReview.Title);
                        }
                    }
                    catch (TaraUserException)
                    {
                    }
                }
            }

            IReviewFlowUi reviewFlow = _appMgr.GetReviewFlow(Review.ReviewFlow);
            ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, ReviewId, true);
            ReviewDocumentDTO[] documents = _bsMgr.ListReviewDocuments(_loginContext, ReviewId, true, true);

            // Compound reviews show the phases panel instead of participants; which grid gets
            // bound is chosen separately by the review flow's IsMultiphase.
            pnl_Participants.Visible = !Review.IsCompound;
            pnl_Phases.Visible = Review.IsCompound;

            ReviewDTO[] childReviews = null;
            if (reviewFlow.IsMultiphase)
            {
                childReviews = WebUtils.ListChildReviews(_bsMgr, _loginContext, ReviewId);
                grd_Phases.DataSource = MakeWrapperDataSource(childReviews, typeof(ReviewDTOWrapper));
                grd_Phases.DataBind();
            }
            else
            {
                //Get the current participant
                ParticipantDTO currentParticipant = participants.FirstOrDefault(p => p.SubjectId == _loginContext.SubjectId);
                
                // Inserts the name column at position 0 before binding, which shifts the other
                // columns the participant row handler reads by index.
                ConfigureParticipantTable(currentParticipant);
                grd_Participants.DataSource = MakeWrapperDataSource(participants, typeof(ParticipantDTOWrapper));
                grd_Participants.DataBind();
            }

            grd_Files.DataSource = MakeWrapperDataSource(documents, typeof(ReviewDocumentDTOWrapper));
            // Counted before DataBind, because the file row handler reads it to decide whether a
            // clone can be deleted.
            _totalMasterReviewDocument = documents.Count(rd => rd.IsClone);

            grd_Files.DataBind();

            bool addDocAfterStartConfig = _bsMgr.IsPermittedByConfiguration(_loginContext,
                Configs.ObjectType.REVIEW, ReviewId, "AllowAddDocumentAfterStart");
            //If there are less than 2 docs hide the documents' list box
            if (!addDocAfterStartConfig)
            {
                grd_Files.Columns[6].Visible = false;
            }
            else
            {
                // With adding after start allowed, column 6 shows only for two or more documents
                // and a status other than "C" or "T". Example: three documents with status "N"
                // make it visible.
                if ((DocumentCount <= 1) || (Review.Status == "C") || (Review.Status == "T"))
                    grd_Files.Columns[6].Visible = false;
                else
                    grd_Files.Columns[6].Visible = true;
            }

            ShowRefreshButton(documents);
            ShowPreviewButton();

            //Set query params with current review info
            lnk_EditDetails.NavigateUrl = "NewReview.aspx?reviewid=" + ReviewId;
            lnk_EditDocuments.NavigateUrl = "DocumentUploader.aspx?reviewid=" + ReviewId;
            lnk_EditParticipants.NavigateUrl = "NewReview3AddParticipant.aspx?reviewid=" + ReviewId;

            // A LinkButton is enabled by default, so this default confirmation is set unless
            // cbo_Users_DataBound later replaces it.
            if (lnk_TrxOwner.Enabled)
            {
                string popupMessage = Resources.EditReview.CustomResource3;
                lnk_TrxOwner.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(popupMessage) + ");";
            }

            string deleteConfirmationMessage = IsTemplate ? Resources.EditReview.ConfirmDeleteTemplate : Resources.EditReview.ConfirmDeleteReview;
            // The confirm text is the resource message followed by the review title and a question
            // mark.
            lnk_DeleteReview.Attributes["onclick"] = "return showConfirm(this, " + Utils.QuoteForJavascript(
                deleteConfirmationMessage + Review.Title + "?") + ");";

            //Check if any of the documents failed preparation
            bool signFailed = documents.Any(reviewDocument => reviewDocument.DocumentDTO.ConvertStatus.Equals("F"));
            bool reviewsFailedDocumentsIsAllowed = _bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.REVIEW, ReviewId, "ReviewFailedDocument");
            // Despite its name, this flag means the Start button may be offered. It needs status
            // "N" or "H", at least one document and participant, no failed document unless
            // ReviewFailedDocument allows it, and for a multiphase flow at least one child review.
            bool reviewStarted = (Review.Status.Equals("N") || Review.Status.Equals("H"));
            if (((signFailed && !reviewsFailedDocumentsIsAllowed) || (!documents.Any())) || (!participants.Any()))
            {
                reviewStarted = false;
            }
            if (childReviews != null && !childReviews.Any())
            {
                reviewStarted = false;
            }
            // Documents are editable while the status is "N" or "H"; after that, only when
            // AllowAddDocumentAfterStart is set.
            if (Review.Status.Equals("N") || Review.Status.Equals("H"))
            {
                lnk_EditDocuments.Visible = true;//Make Edit Files link visible
            }
            else
            {
                if (addDocAfterStartConfig)
                {
                    lnk_EditDocuments.Visible = true;//Make Edit Files link visible
                }
                else
                {
                    lnk_EditDocuments.Visible = false;//Hiding Edit Files link
                }
            }

            pnl_EditMode.Visible = (Mode == WizardMode.Mode.EDIT);
            pnl_HoldButton.Visible = (Mode == WizardMode.Mode.NEW) && !IsTemplate;
            // Example: status "H" with two documents, one failed and ReviewFailedDocument off,
            // leaves reviewStarted false, so only Hold is shown in NEW mode.
            pnl_StartButton.Visible = (reviewStarted) && (Mode == WizardMode.Mode.NEW) && !IsTemplate;
            //Note signFailed will always be false if no documents were uploaded
            if (((Mode == WizardMode.Mode.NEW) && signFailed))
            {
                // The warning wording depends on whether failed documents may still be reviewed.
                lbl_Warning.Text = reviewsFailedDocumentsIsAllowed ? Resources.EditReview.CustomResource15 : Resources.EditReview.CustomResource5;
                lbl_Warning.Visible = true;
            }

            lnk_ShowPassword.NavigateUrl = "javascript:openUrlWindow(" + Review.ObjectId + ");";
            // Shown only to the owner or an admin, and only when the review has a non-empty
            // decrypted password.
            lnk_ShowPassword.Visible = ((IsOwner || IsSysAdmin || IsWgAdmin) &&
                                        (!string.IsNullOrEmpty(_bsMgr.GetDecryptedWordProtectionPassword(_loginContext, Review.ObjectId))));
        }

        private void RenderTitles(string title)
        {
            // Called after Mode is parsed, so a TEMPLATE request arrives here as NEW and gets the
            // step 5 header without the title.
            if (Mode == WizardMode.Mode.EDIT)
            {
                lit_BigHeader.Text = IsTemplate
                    ? Resources.EditReview.EditTemplateDetailsHeader + Server.HtmlEncode(title)
                    : Resources.EditReview.EditReviewDetailsHeader + Server.HtmlEncode(title);
            }
            else
            {
                lit_BigHeader.Text = IsTemplate 
                    ? Resources.EditReview.NewTemplateStep5Header
                    : Resources.EditReview.NewReviewStep5Header;
            }

            Label2.Text = IsTemplate
                ? Resources.EditReview.TemplateDetailsHeader
                : Resources.EditReview.ReviewDetailsHeader;

            lnk_EditDetails.ToolTip = IsTemplate
                ? Resources.EditReview.EditDetailsLinkTemplateTooltip
                : Resources.EditReview.EditDetailsLinkReviewTooltip;
            lnk_DeleteReview.Text = IsTemplate
                ? Resources.EditReview.DeleteTemplateLinkText
                : Resources.EditReview.DeleteReviewLinkText;
            lnk_DeleteReview.ToolTip = IsTemplate
                ? Resources.EditReview.DeleteTemplateLinkTooltip
                : Resources.EditReview.DeleteReviewLinkTooltip;
        }

        private void ShowPreviewButton()
        {
            // Column 4 holds the preview links; the review flow's ManageReview setting decides
            // whether the column shows at all.
            grd_Files.Columns[4].Visible = AppManager.GetReviewFlow(Review.ReviewFlow).ManageReview.ShowPreviewButton;
        }

        private void ShowRefreshButton(ReviewDocumentDTO[] reviewDocuments)
        {
            // Refresh shows while any document has ConvertStatus "Q", "P" or "N"; an empty list
            // hides it.
            bool showRefresh = reviewDocuments.Any(reviewDocument => reviewDocument.DocumentDTO.ConvertStatus.Equals("Q") || reviewDocument.DocumentDTO.ConvertStatus.Equals("P") || reviewDocument.DocumentDTO.ConvertStatus.Equals("N"));
            lnk_Refresh.Visible = showRefresh;
        }

        private void ConfigureParticipantTable(ParticipantDTO currentParticipant)
        {
            string customResource1 = GetLocalResourceObject("grd_Participants_TitleResource1.HeaderText") as string;
            string customResource2 = GetLocalResourceObject("grd_Participants_TitleResource1.FooterText") as string;

            // The name column binds FullNameAndSubteam when subteam names are shown for this
            // participant, and FullName otherwise.
            if (Utils.ShowSubteamNames(_bsMgr, _loginContext, Review, currentParticipant))
            {
                grd_Participants.Columns.AddAt(0, new BoundColumn { DataField = "FullNameAndSubteam", HeaderText = customResource1, FooterText = customResource2 });
            }
            else
            {
                grd_Participants.Columns.AddAt(0, new BoundColumn { DataField = "FullName", HeaderText = customResource1, FooterText = customResource2 });
            }

            ConfigureCapacityForParticipantTable(grd_Participants, IsCapacityEnabled);
        }

        /// <summary>
        /// Requires bound columns with DataField Capacity and MailAddress; First throws if either
        /// is absent. Exactly one of the two is made visible.
        /// </summary>
        internal static void ConfigureCapacityForParticipantTable(DataGrid grid, bool isCapacityEnabled)
        {
            var boundColumns =
                grid.Columns.Cast<DataGridColumn>()
                    .Where(c => c is BoundColumn)
                    .Cast<BoundColumn>()
                    .ToArray();

            var capacityColumn = boundColumns.First(c => c.DataField == "Capacity");
            var mailColumn = boundColumns.First(c => c.DataField == "MailAddress");

            if (isCapacityEnabled)
            {
                mailColumn.Visible = false;
                capacityColumn.Visible = true;
            }
            else
            {
                mailColumn.Visible = true;
                capacityColumn.Visible = false;
            }
        }

        private void UpdateReviewStatus(string status)
        {
            try
            {
                // Status "S" goes through WebUtils.StartReview; any other status is written onto a
                // freshly loaded review and saved.
                if (status == "S")
                {
                    WebUtils.StartReview(_bsMgr, _loginContext, ReviewId);
                }
                else
                {
                    ReviewDTO review = _bsMgr.GetReview(_loginContext, ReviewId);
                    review.Status = status;
                    _bsMgr.SaveReview(_loginContext, review);
                } 
                // Redirects only after the status change succeeds; a TaraUserException skips it
                // and shows its message on this page.
                Response.Redirect("NewReview6.aspx?reviewid=" + ReviewId);
            }
            catch (TaraUserException ex)
            {
                lbl_Warning.Visible = true;
                lbl_Warning.Text =  ex.UserMessage;
            }
        }

        #endregion
    }
}
