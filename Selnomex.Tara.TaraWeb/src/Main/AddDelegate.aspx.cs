/*
 * Lets a manager delegator add delegates to a review, edit a participant's notes and remove
 * participants on one page. Each request parses the review id, adds the name column to the grid
 * and wires the grid and delegate-control events. It then checks access, which needs both the
 * workgroup DELEGATOR permission and the ManagerDelegator flag on the caller's own participant
 * record. Adding, saving notes and deleting each call the business manager, then notify the
 * review's flow and rebind the grid. Binding each row sets flags that decide which optional
 * columns show. A visible message label keeps the OK and Back actions from redirecting.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Main
{
public class AddDelegate : Selnomex.Tara.TaraWeb.Code.TaraPage
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected int _reviewId;
    protected string _searchText;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ul_AddUsers;
    protected System.Web.UI.WebControls.DataGrid grd_Participants;
    protected System.Web.UI.WebControls.Panel pnl_Edit;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label lbl_FullName;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label lbl_MailAddress;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Label lbl_ParticipantRole;
    protected System.Web.UI.WebControls.Label Label6;
    protected System.Web.UI.WebControls.TextBox txt_Description;
    protected System.Web.UI.WebControls.Button cmd_Update;
    protected System.Web.UI.WebControls.Button cmd_Cancel;
    protected Selnomex.Tara.TaraWeb.CommonControls.AddDelegateCtrl AddDelegateCtrl;
    protected System.Web.UI.HtmlControls.HtmlGenericControl pnl_OK;
    protected System.Web.UI.WebControls.LinkButton cmd_OK;
    protected System.Web.UI.HtmlControls.HtmlGenericControl li_Back;
    protected System.Web.UI.WebControls.LinkButton cmd_Back;
    /// <summary>
    /// Set by grd_Participants_ItemDataBound when any bound row has a non-blank description, and
    /// read after DataBind to show the notes column. Nothing sets it back to false during a
    /// request, so once true it stays true for later binds in the same request.
    /// </summary>
    private bool _anyNotes = false;
    /// <summary>
    /// Set during row binding when managerial delegation is licensed and any row is a manager
    /// delegator; it controls whether the manager delegator label column is visible.
    /// </summary>
    private bool _anyAU = false;
    /// <summary>
    /// Result of the access check made in PageLoadEvent. Postback event handlers run after page
    /// load, so the add, update, edit and delete paths can read it and skip their work when it is
    /// false.
    /// </summary>
    private bool _hasAccess = false;
    protected Selnomex.Tara.BSInterface.DTOs.ReviewDTO _review;
    /// <summary>
    /// Read during row binding to decide whether the capacity cell is HTML-encoded.
    /// </summary>
    private bool _isCapacityEnabled;

    protected override void PageLoadEvent(object sender, System.EventArgs e)
    {
        // The grid events are attached in code, so they must be wired again on every request
        // before postback events are raised.
        InitializeDataGridEventHandlers();

        // int.Parse throws when the reviewid parameter is missing or not numeric, so the page
        // cannot load without it.
        _reviewId = int.Parse(Request["reviewid"]);
        _review = _bsMgr.GetReview(_loginContext, _reviewId);
        var currentParticipant = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);
        // Runs on every request and before any binding, so the column indexes used later in row
        // binding already count the inserted name column.
        ConfigureParticipantTable(currentParticipant);
        Selnomex.Tara.BSInterface.DTOs.ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
        Selnomex.Tara.BSInterface.IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(reviewDTO.ReviewFlow);
        AddDelegateCtrl.AddParticipantText = reviewFlow.GetParticipantsDefaultRole(_loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.REVIEW, _reviewId);
        // Attached on every request so that the control's added-participant event reaches
        // AddParticipants during postbacks.
        AddDelegateCtrl.Event_AddedParticipant += HandleAddedParticipant;

        if (!IsPostBack)
        {
            DisallowOEM();
        }

        // The access check runs on every request, including postbacks.
        _hasAccess = IsUserHasAccessToThisPage();
        if (!_hasAccess)
        {
            DisplayNoAccessMessage();
            // Returning here skips the delegate control setup and the grid binding, leaving only
            // the no-access message.
            return;
        }

        if (!IsPostBack)
        {
            // The delegate control is configured only on the first load.
            InitializeDelegateControl(_reviewId);
        }


        // The grid is bound on every request that passes the access check.
        RefreshParticipantList();
    }
    private void InitializeDataGridEventHandlers()
    {
        this.grd_Participants.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_Participants_DeleteCommand);
        this.grd_Participants.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_Participants_EditCommand);
    }
    private bool IsUserHasAccessToThisPage()
    {
        bool hasApprovePermission = this._bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "DELEGATOR");

        var currentParticipant = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);
        bool isManagerDelegator = currentParticipant.ManagerDelegator;

        return (hasApprovePermission && isManagerDelegator);
    }

    private void DisplayNoAccessMessage()
    {
        this.lblMessage.Text = this.GetLocalResourceObject("NoAccessToThisPage").ToString();
        this.lblMessage.Visible = true;
        this.pnl_Edit.Visible = false;
        this.AddDelegateCtrl.Visible = false;
    }

    #region AddParticipants
    /// <summary>
    /// Hands the participant selected in AddDelegateCtrl to ProcessManagerialDelegation, then
    /// notifies the review flow. Errors are shown in lblMessage with text chosen by exception type:
    /// the user message for TaraUserException, the raw message for TaraException, and a localized
    /// generic text otherwise. A visible label also stops ReturnToPreviousPage from redirecting.
    /// </summary>
    private void AddParticipants()
    {
        if (!_hasAccess)
            return;
        try
        {
            _bsMgr.ProcessManagerialDelegation(_loginContext, AddDelegateCtrl.SelectedParticipantDTO, _reviewId);

            TriggerParticipantsUpdatedEvent();
        }
        catch (TaraUserException ex)
        {
            log.Debug(ex.Message, ex);
            this.lblMessage.CssClass = "errorlabel";
            this.lblMessage.Text = ex.UserMessage;
            this.lblMessage.Visible = true;
        }
        catch (TaraException ex)
        {
            log.Debug(ex.Message, ex);
            this.lblMessage.CssClass = "errorlabel";
            this.lblMessage.Text = ex.Message;
            this.lblMessage.Visible = true;
        }
        catch (Exception ex)
        {
            log.Debug(ex.Message, ex);
            this.lblMessage.CssClass = "errorlabel";
            this.lblMessage.Text = this.GetLocalResourceObject("failDelegateMessage").ToString();
            this.lblMessage.Visible = true;
        }
        finally
        {
            // Runs on success and on failure alike, so the grid shows the current participants and
            // the control is cleared either way.
            RefreshParticipantList();
            AddDelegateCtrl.ResetControl();
        }
    }

    /// <summary>
    /// Looks up the review's flow by its ReviewFlow value and tells it that the participant list
    /// changed; this is called after each successful add, save and delete.
    /// </summary>
    private void TriggerParticipantsUpdatedEvent()
    {
        Selnomex.Tara.BSInterface.DTOs.ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
        Selnomex.Tara.BSInterface.IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(reviewDTO.ReviewFlow);
        reviewFlow.OnParticipantsUpdated(_reviewId);
    }
    #endregion
    #region ReturnToPreviousPage
    /// <summary>
    /// Redirects to ManageReview only when lblMessage is hidden, so an error shown by an earlier
    /// step in the same request keeps the user on this page.
    /// </summary>
    private void ReturnToPreviousPage()
    {
        if (!this.lblMessage.Visible)
        {
            Response.Redirect("ManageReview.aspx?reviewid=" + this._reviewId.ToString());
        }
    }
    #endregion
    #region InitializeDelegateControl
    private void InitializeDelegateControl(int reviewId)
    {
        this.AddDelegateCtrl.ReviewId = reviewId;
        string[] MinimumPermission = { "DOREVIEW" };
        // The permission list is handed to the control as its minimum permission, and both
        // properties are set before PageLoad is called on it.
        this.AddDelegateCtrl.MinimumPermission = MinimumPermission;
        this.AddDelegateCtrl.PageLoad();
    }
    #endregion
    #region RefreshParticipantList
    private void RefreshParticipantList()
    {
        Selnomex.Tara.BSInterface.DTOs.ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, _reviewId, true);
        // Each row is wrapped in ParticipantDTOWrapper, the type that
        // grd_Participants_ItemDataBound casts DataItem back to.
        this.grd_Participants.DataSource = MakeWrapperDataSource(participants, typeof(Code.DTOWrappers.ParticipantDTOWrapper));
        this.grd_Participants.DataBind();

        // The _anyNotes and _anyAU flags are set during ItemDataBound, so these column
        // visibilities must be applied after DataBind. Indexes 3 (notes) and 7 (manager delegator
        // label) count the inserted name column at position 0; 6 is the delete column.
        grd_Participants.Columns[3].Visible = _anyNotes;
        grd_Participants.Columns[7].Visible = _anyAU;
    }
    #endregion

    #region ConfigureParticipantTable
    /// <summary>
    /// Chooses the data field for the name column: FullNameAndSubteam when Utils.ShowSubteamNames
    /// allows subteam names, and FullName otherwise, with a localized header and footer.
    /// </summary>
    private void ConfigureParticipantTable(Selnomex.Tara.BSInterface.DTOs.ParticipantDTO currentParticipant)
    {
        string header = this.GetLocalResourceObject("grd_Participants_TitleResource1.HeaderText") as string;
        string footer = this.GetLocalResourceObject("grd_Participants_TitleResource1.FooterText") as string;
        if (Utils.ShowSubteamNames(_bsMgr, _loginContext, _review, currentParticipant))
        {
            grd_Participants.Columns.AddAt(0, new BoundColumn { DataField = "FullNameAndSubteam", HeaderText = header, FooterText = footer });
        }
        else
        {
            grd_Participants.Columns.AddAt(0, new BoundColumn { DataField = "FullName", HeaderText = header, FooterText = footer });
        }
        // Stored in a field because row binding also needs it, not only the column choice below.
        _isCapacityEnabled = _bsMgr.IsCapacityEnabled(_loginContext, _review.ObjectId);
        ConfigureCapacityForParticipantTable(grd_Participants, _isCapacityEnabled);
    }

    /// <summary>
    /// Shows exactly one of the MailAddress and Capacity bound columns. First throws
    /// InvalidOperationException when the grid lacks a bound column with either data field, so any
    /// grid passed here must declare both.
    /// </summary>
    internal static void ConfigureCapacityForParticipantTable(System.Web.UI.WebControls.DataGrid grid, bool isCapacityEnabled)
    {
        var boundColumns = grid.Columns.Cast<DataGridColumn>().Where(c => c is BoundColumn).Cast<BoundColumn>().ToArray();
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
    #endregion

    #region HandleAddedParticipant
    private void HandleAddedParticipant(object sender, System.EventArgs e)
    {
        AddParticipants();
    }
    #endregion
    #region EndEdit
    /// <summary>
    /// Hides the edit panel and shows the add control again, rebinding the grid so that a saved
    /// note appears in it.
    /// </summary>
    private void EndEdit() 
    {
        this.pnl_Edit.Visible = false;
        RefreshParticipantList();
        this.AddDelegateCtrl.Visible = true;
        this.AddDelegateCtrl.ResetControl();
    }
    #endregion
    #region BeginEdit
    /// <summary>
    /// Shows the edit panel in place of the add control; the control is reset before it is hidden.
    /// </summary>
    private void BeginEdit()
    {
        this.pnl_Edit.Visible = true;
        RefreshParticipantList();
        this.AddDelegateCtrl.ResetControl();
        this.AddDelegateCtrl.Visible = false;
    }
    #endregion
    #region UpdateEdit
    /// <summary>
    /// Saves the edited notes for the participant whose id EditCommand stored in ViewState. It does
    /// nothing unless the edit panel is open and access passed, which lets cmd_OK_Click call it
    /// unconditionally. On error the message is shown and the panel stays open, because EndEdit is
    /// skipped.
    /// </summary>
    private void UpdateEdit()
    {
        if (this.pnl_Edit.Visible && _hasAccess)
        {
            try
            {
                Selnomex.Tara.BSInterface.DTOs.ParticipantDTO participantDTO;
                // ViewState carries the id across the postback between opening the editor and
                // saving it.
                int participantId = int.Parse(this.ViewState["participantIdForEdit"].ToString());
                participantDTO = _bsMgr.GetParticipant(_loginContext, participantId, false);
                // Surrounding whitespace is trimmed before saving.
                participantDTO.Description = this.txt_Description.Text.Trim();
                _bsMgr.SaveParticipant(_loginContext, participantDTO);
                TriggerParticipantsUpdatedEvent();
                EndEdit();
            }
            catch (TaraUserException ex)
            {
                log.Debug(ex.Message, ex);
                this.lblMessage.CssClass = "errorlabel";
                this.lblMessage.Text = ex.UserMessage;
                this.lblMessage.Visible = true;
            }
            catch (TaraException ex)
            {
                log.Debug(ex.Message, ex);
                this.lblMessage.CssClass = "errorlabel";
                this.lblMessage.Text = ex.Message;
                this.lblMessage.Visible = true;
            }
            catch (Exception ex)
            {
                log.Debug(ex.Message, ex);
                this.lblMessage.CssClass = "errorlabel";
                this.lblMessage.Text = this.GetLocalResourceObject("failDelegateMessage").ToString();
                this.lblMessage.Visible = true;
            }
        }
    }
    #endregion
    /// <summary>
    /// Runs once for each bound row, before RefreshParticipantList reads the flags it sets. Header
    /// and footer rows carry no data item, so they are skipped.
    /// </summary>
    protected void grd_Participants_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
    {
        if (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Header &&
                        e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Footer)
        {
            Selnomex.Tara.TaraWeb.Code.DTOWrappers.ParticipantDTOWrapper participantDTO = (Selnomex.Tara.TaraWeb.Code.DTOWrappers.ParticipantDTOWrapper)e.Item.DataItem;

            System.Web.UI.WebControls.Label lblAddDelegateValue = ((System.Web.UI.WebControls.Label)e.Item.FindControl("lblAddDelegateUserValue"));
            System.Web.UI.WebControls.Label lblNotesValue = ((System.Web.UI.WebControls.Label)e.Item.FindControl("lblNotesValue"));
            // Cell positions count the name column inserted at index 0: cell 5 holds the edit link
            // and cell 6 holds the delete link.
            System.Web.UI.WebControls.LinkButton ibtn_Delete = (System.Web.UI.WebControls.LinkButton)e.Item.Cells[6].Controls[0];
            System.Web.UI.WebControls.LinkButton ibtn_Edit = (System.Web.UI.WebControls.LinkButton)e.Item.Cells[5].Controls[0];

            string disableDeleteMessage = null;
            // The self check runs first, so a user who is both the current subject and the review
            // owner gets the self message.
            if (participantDTO.Dto.SubjectId == _loginContext.SubjectId)
            {
                disableDeleteMessage = Resources.NewReview3.CustomResource11; // Cannot remove self
            }
            else if (participantDTO.Dto.SubjectId == _review.OwnerId)
            {
                disableDeleteMessage = Resources.NewReview3.CustomResource12; // Cannot remove Review Owner
            }

            string deleteOrWarnMessage;
            // For a protected row, the script shows an alert and returns false, which cancels the
            // postback. Otherwise the confirm result decides whether the delete posts back. The
            // message text is quoted for JavaScript in both cases.
            if (disableDeleteMessage != null)
            {
                deleteOrWarnMessage = "showAlert(" + Utils.QuoteForJavascript(disableDeleteMessage, Utils.EncodeContentType.None) + "); return false; ";
            }
            else
            {
                deleteOrWarnMessage = "return showConfirm(this, " + Utils.QuoteForJavascript(Resources.NewReview3.JavascriptMsg1 + participantDTO.FullName + "?", Utils.EncodeContentType.None) + ");";
            }
            ibtn_Delete.Attributes["onclick"] = deleteOrWarnMessage;

            // A nonzero DelegatedBy marks a delegated participant; a link whose title holds the
            // delegated-by text is appended to the name cell.
            if (participantDTO.Dto.DelegatedBy != 0)
            {
                string delegatedByText = _bsMgr.GetDelegatedByText(_loginContext, participantDTO.Dto.DelegatedBy);
                e.Item.Cells[0].Text = String.Format("{0} <a href=\"#\" title={1}>{2}</a>", e.Item.Cells[0].Text, Utils.QuoteForJavascript(delegatedByText, Utils.EncodeContentType.PCDATA), this.GetLocalResourceObject("hpl_DelegatedDenotation.Text").ToString());
            }

            // Null, empty and whitespace-only descriptions all count as no notes.
            if (participantDTO.Dto.Description != null && participantDTO.Dto.Description.Trim() != String.Empty)
            {
                lblNotesValue.Text = this.GetLocalResourceObject("Yes").ToString();
                _anyNotes = true;
                lblNotesValue.ToolTip = participantDTO.Dto.Description;
            }

            // Only rows whose DelegatedBy equals the current subject keep their edit and delete
            // links, so rows added by others cannot be changed here.
            if (participantDTO.Dto.DelegatedBy != this._loginContext.SubjectId)
            {
                ibtn_Edit.Visible = false;
                ibtn_Delete.Visible = false;
            }

            // The label is filled only when the feature is licensed for the current user.
            // Otherwise every row gets an empty label and _anyAU stays false, which hides the
            // column.
            if (this._bsMgr.IsManagerialDelegationFeatureLicensedForCurrentUser(this._loginContext))
            {
                if (participantDTO.ManagerDelegator)
                {
                    _anyAU = true;
                    lblAddDelegateValue.Text = this.GetLocalResourceObject("IsDelegateUser").ToString();
                }
                else
                    lblAddDelegateValue.Text = string.Empty;
            }
            else
            {
                lblAddDelegateValue.Text = string.Empty;
            }

            if (_isCapacityEnabled)
            {
                // Content that is blank after decoding, such as &nbsp;, is left unencoded.
                var decodedCapacity = Server.HtmlDecode(e.Item.Cells[2].Text);
                if (!string.IsNullOrWhiteSpace(decodedCapacity)) //html encode if not null;
                {
                    e.Item.Cells[2].Text = Server.HtmlEncode(e.Item.Cells[2].Text);
                }
            }
        }
    }
    #region cmd_OK_Click
    /// <summary>
    /// Finishes the page in order: the control builds its participant list, the selection is added,
    /// any open notes edit is saved, and the page redirects only if none of those steps showed an
    /// error.
    /// </summary>
    protected void cmd_OK_Click(object sender, System.EventArgs e)
    {
        
        AddDelegateCtrl.PopulateListOfParticipants();
        AddParticipants();
        UpdateEdit();
        ReturnToPreviousPage();
        
    }
    #endregion
    #region grd_Participants_DeleteCommand
    /// <summary>
    /// Parses the row's data key as the participant id and closes any open edit before deleting.
    /// Only TaraUserException is caught and shown; other exceptions leave the handler. The grid is
    /// rebound after a successful delete or after a caught TaraUserException.
    /// </summary>
    private void grd_Participants_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        if (!_hasAccess)
            return;
        Selnomex.Tara.BSInterface.DTOs.ParticipantDTO participantDTO;
        int participantId = int.Parse((String)grd_Participants.DataKeys[e.Item.ItemIndex]);

        participantDTO = _bsMgr.GetParticipant(_loginContext, participantId, false);
        if (participantDTO != null && participantDTO.ObjectId == participantId)
        {
            EndEdit();
        }
        try
        {
            if (participantDTO != null)
            {
                _bsMgr.DeleteParticipant(_loginContext, participantId);

                TriggerParticipantsUpdatedEvent();

			}
		}
		catch (TaraUserException ex)
		{
			this.lblMessage.Text = ex.UserMessage;
			this.lblMessage.Visible = true;
					}

        RefreshParticipantList();
    }
    #endregion
    #region grd_Participants_EditCommand
    /// <summary>
    /// Fills the edit panel from the participant and its subject record, then stores the id for
    /// UpdateEdit. When the participant is not found, a localized failure message is shown instead.
    /// </summary>
    private void grd_Participants_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        if (!_hasAccess)
            return;
        Selnomex.Tara.BSInterface.DTOs.ParticipantDTO participantDTO;
        int participantId = int.Parse((String)grd_Participants.DataKeys[e.Item.ItemIndex]);

        participantDTO = _bsMgr.GetParticipant(_loginContext, participantId, false);
        if (participantDTO != null)
        {
            participantDTO.SubjectDTO = _bsMgr.GetSubject(_loginContext, participantDTO.SubjectId);

            this.lbl_FullName.Text = participantDTO.SubjectDTO.FullName;
            this.lbl_MailAddress.Text = participantDTO.SubjectDTO.MailAddress;
            this.lbl_ParticipantRole.Text = participantDTO.Role;
            this.txt_Description.Text = participantDTO.Description;
            this.ViewState["participantIdForEdit"] = participantId;
            BeginEdit();
        }
        else
        {
            this.lblMessage.CssClass = "errorlabel";
            this.lblMessage.Text = this.GetLocalResourceObject("failEditMessage").ToString();
            this.lblMessage.Visible = true;
        }
    }
    #endregion
    #region cmd_Update_Click
    protected void cmd_Update_Click(object sender, System.EventArgs e)
    {
        UpdateEdit();
    }
    #endregion
    #region cmd_Cancel_Click
    protected void cmd_Cancel_Click(object sender, System.EventArgs e)
    {
        EndEdit();
    }
    #endregion

    #region cmd_Back_Click
    protected void cmd_Back_Click(object sender, System.EventArgs e)
    {
        ReturnToPreviousPage();
    }
    #endregion
}
}
