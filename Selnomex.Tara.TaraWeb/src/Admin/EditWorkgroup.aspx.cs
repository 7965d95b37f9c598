/*
 * Admin page that creates or edits a workgroup or taskgroup, either as a plain in-application
 * group or as one linked to a group in an external directory. The current step is held in
 * CurrentPageMode. It is read first from view state and otherwise from the pagemode query value.
 * Page load checks access, loads the group and fills the parent picker, click handlers move the
 * mode forward, and EnableControls, run at the form's PreRender, shows the rows for whatever mode
 * the handlers left. For a linked group the flow is: pick a login source, search by name, choose a
 * result (its reference kept in view state under extRef), preview up to MAXMEMBERSDISPLAYED
 * members, then save and synchronise. A successful save, and Cancel outside the linked-group
 * steps, redirect to the return URL checked by IsLocalUrl.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.CommonControls;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Admin
{
    /// <summary>
    /// Page class. State that must survive postbacks lives in view state: the page mode, the
    /// enabled parent ids and the chosen external reference. The protected fields are rebuilt on
    /// every request by PageLoadEvent.
    /// </summary>
    public class EditWorkgroup : TaraPage
    {
        /// <summary>
        /// Group being edited. It is loaded in PageLoadEvent only in edit mode and stays null while
        /// a new group is being made, which the null checks in PageLoadEvent and
        /// grd_Groups_ItemCommand rely on.
        /// </summary>
        protected WorkgroupDTO _workgroup;

        /// <summary>
        /// Id from the workgroupid query value in edit mode. 0 means a new group, which
        /// SaveWorkgroup and the name validator use to choose between creating and updating.
        /// </summary>
        protected int _workgroupId;
        /// <summary>
        /// Parent id, where 0 means a top-level group. It is taken from the query first, then
        /// replaced by the loaded group's parent in edit mode and by the dropdown selection when
        /// the parent picker is shown.
        /// </summary>
        protected int _parentWorkgroupId;

        private const int MAXMEMBERSDISPLAYED = 20;  // Max 20 rows when displaying group membership preview

        /// <summary>
        /// Target of the save and cancel redirects. It is always either a path that passed
        /// IsLocalUrl or the site root.
        /// </summary>
        private string _returnUrl;
        protected PageMode _pageMode;
        protected bool _isTaskgroup;
        protected string _groupDesc;
        // Set on each load when the page edits an existing group rather than making a new one.
        protected bool EditMode;

        protected HtmlForm Form1;
        protected Literal lit_Title;
        protected ValidationSummary Validationsummary2;
        protected Label lbl_ErrorMessage;
        protected Label lbl_LockedWorkgroup;
        protected HtmlTableRow tr_LoginSource;
        protected Label Label1;
        protected DropDownList cbo_LoginSource;
        protected Label lbl_ParentWorkgroupLabel;
        protected Label lbl_ParentWorkgroupName;
        protected DropDownList cbo_ParentWorkgroups;
        protected Label lbl_WorkgroupName;
        protected TextBox txt_WorkgroupName;
        protected Button cmd_FindByGroupName;
        protected HtmlTableRow tr_DescNote;
        protected Label lbl_Note;
        protected TextBox txt_Notes;
        protected HtmlTableRow tr_Locked;
        protected Label Label3;
        protected CheckBox chk_Locked;
        protected Label lbl_Managedby;
        protected HtmlTableRow tr_OpenWorkgroup;
        protected Label lbl_AllMonitorWorkgroup;
        protected CheckBox chk_AllMonitorWorkgroup;
        protected HtmlTableRow tr_SendWelcomeEmailForNewUsers;
        protected Label lbl_SendWelcomeEmails;
        protected CheckBox chk_SendWelcomeEmails;
        protected HtmlTableRow tr_UseQueue;
        protected Label lbl_UseQueue;
        protected CheckBox chk_UseQueue;
        protected Literal lit_SearchInstructions;
        protected Label lbl_WillUseQueue;
        protected Label lbl_NoHits;
        protected HtmlGenericControl div_Groups;
        protected DataGrid grd_Groups;
        protected SystemIsBusy ctl_SystemIsBusy;
        protected Label lbl_TooManyRows;
        protected HtmlGenericControl div_Members;
        protected Repeater rpt_Members;
        protected Label lbl_NoMembersFound;
        protected HtmlGenericControl li_Save;
        protected LinkButton cmd_Save;
        protected LinkButton cmd_Cancel;
        protected RequiredFieldValidator reqval_UserName;
        protected CustomValidator cv_UserName;

        /// <summary>
        /// View state wins once a handler has set a mode. Until then the pagemode query value is
        /// parsed, ignoring case, on every read. Enum.Parse throws when that value is absent or
        /// names no member, so the first request must carry it.
        /// </summary>
        protected PageMode CurrentPageMode
        {
            get
            {
                return ((PageMode?)ViewState["PageMode"]) ?? (PageMode)Enum.Parse(typeof(PageMode),
                    Request["pagemode"], true);
            }
            set { ViewState["PageMode"] = value; }
        }

        /// <summary>
        /// Ids, as strings, of the parent candidates left selectable in the dropdown, kept in view
        /// state across postbacks.
        /// </summary>
        protected string[] EnabledWorkgroupIDs
        {
            get { return ViewState["EnabledWorkgroupIDs"] as string[]; }
            set { ViewState["EnabledWorkgroupIDs"] = value; }
        }
        #region PageCode

        /// <summary>
        /// EDIT and NEWUNLOCKED save directly. A linked group goes through NEWLOCKED (choose a
        /// source and search), NEWLOCKEDGROUPRESULTS (results listed) and NEWLOCKEDSELECTGROUP
        /// (group chosen, save offered). NOTSET has no case in EnableControls, which throws for it.
        /// </summary>
        protected enum PageMode
        {
            NOTSET,
            EDIT,
            NEWUNLOCKED,
            NEWLOCKED,
            NEWLOCKEDGROUPRESULTS,
            NEWLOCKEDSELECTGROUP
        }

        /// <summary>
        /// Runs on every request before the click handlers. It works out the group kind, parent and
        /// return URL, enforces access and fills the form on first load. Access means sysadmin or
        /// admin of the group (of the parent for a new one), plus the taskgroup feature for
        /// taskgroups; a failed check throws TaraUserException.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {

            // Read from the query on every request, with false as the fallback.
            _isTaskgroup = Utils.ParseOptionalBool(Page.Request["isTaskgroup"], false);

            lbl_WorkgroupName.Text = _isTaskgroup ? Resources.WorkgroupManagement.TaskgroupName : Resources.WorkgroupManagement.WorkgroupName;
            _groupDesc = _isTaskgroup ? Resources.WorkgroupManagement.Taskgroup : Resources.WorkgroupManagement.Workgroup;
            // The tooltip's own resource text is used as a format string, with the lower-cased
            // group kind filling its placeholder.
            txt_WorkgroupName.ToolTip = string.Format(txt_WorkgroupName.ToolTip, _groupDesc.ToLower(System.Globalization.CultureInfo.InvariantCulture));

            _parentWorkgroupId = Utils.ParseOptionalInt(Request["ParentWorkgroupID"], 0);
            string returnPath = Request["ReturnPath"];
            // Any return path IsLocalUrl rejects, including a missing one, is replaced by the site
            // root.
            _returnUrl = IsLocalUrl(returnPath) ? returnPath : "~/";

            // The field starts false on each request, so only EDIT mode turns it on.
            if (CurrentPageMode == PageMode.EDIT)
            {
                EditMode = true;
            }

            if (EditMode)
            {
                _workgroupId = Utils.ParseOptionalInt(Request["workgroupid"], 0);
                ValidateIsSysadminOrIsWorkgroupAdmin(LoginContext, _workgroupId);
                ValidateIsTaskgroupAndIsTaskgroupConfigEnabled(_loginContext);

                _workgroup = BSInterface.GetWorkgroup(LoginContext, _workgroupId);
                // The stored parent replaces any ParentWorkgroupID query value, so the parent
                // logic below sees the real parent.
                _parentWorkgroupId = _workgroup.ParentWorkgroupId;
                // Form fields are filled only on the first request, so posted edits are not
                // overwritten by stored values on postback.
                if (!IsPostBack)
                {
                    ViewState["_workgroup"] = _workgroup;
                    txt_WorkgroupName.Text = _workgroup.WorkgroupName;
                    txt_Notes.Text = _workgroup.DescriptionNote;
                    lit_Title.Text = string.Format(Resources.EditWorkgroup.CustomResource1, _groupDesc) + _workgroup.WorkgroupName;

                    chk_AllMonitorWorkgroup.Checked = _workgroup.IsAllMonitor;

                    // A group linked to an external source gets a descriptive label, and
                    // CheckForUnlockedPermission decides whether the Locked row is shown. The
                    // onclick hook lets the browser script checkChange veto a change of the box.
                    if (_bsMgr.IsLockedWorkgroup(_workgroup.ExtSource, _workgroup.ExtRef))
                    {
                        lbl_LockedWorkgroup.Text = RenderLockedGroupLabel(_workgroup.WorkgroupName, _workgroup.ExtSource, _workgroup.ExtRef);
                        CheckForUnlockedPermission();
                        chk_Locked.Attributes["onclick"] = "return checkChange();";
                    }
                }
            }
            else
            {
                // First load of a new group: the results and preview panels start hidden and the
                // login source list is filled.
                if (!IsPostBack)
                {
                    ViewState["_workgroup"] = null;
                    div_Groups.Visible = false;
                    div_Members.Visible = false;

                    // Login Source (Systems)
                    int nSources = WebUtils.RenderSysconList(_bsMgr, _loginContext, cbo_LoginSource, "UnlockedWorkgroups", WebUtils.SysconMode.GROUP, false, null);
                    // Shown only with more than one source and for a non-taskgroup; for example
                    // nSources of 1 keeps the row hidden. EnableControls sets this row again for
                    // NEWUNLOCKED, NEWLOCKED and EDIT.
                    tr_LoginSource.Visible = (nSources > 1) && (!_isTaskgroup);
                }
            }

            // A top-level group has no parent control at all.
            if (_parentWorkgroupId == 0)
            {
                // cannot change parent of top level workgroup
                cbo_ParentWorkgroups.Visible = false;
                lbl_ParentWorkgroupName.Visible = false;

                // Creating a top-level group checks admin rights against id 0 instead of a real
                // parent.
                if (!EditMode)
                {
                    ValidateIsSysadminOrIsWorkgroupAdmin(LoginContext, _parentWorkgroupId);
                }
            }
            else
            {
                // The ?? true defaults make a missing _workgroup count as a taskgroup and as
                // locked. The dropdown is therefore offered only for a loaded, unlocked, non-task
                // workgroup and only to a sysadmin; everyone else sees the parent name as fixed
                // text.
                if (EditMode && (!(_workgroup?.IsTaskgroup ?? true)) && (!(_workgroup?.IsLocked() ?? true)) &&
                    (BSInterface.IsSysAdmin(LoginContext)))
                {
                    // Editing an unlocked workgroup i.e. changing parent is allowed
                    PopulateParentWorkgroupDropDownList();
                }
                else
                {
                    DisplayParentWorkgroupLabel();
                }

                // Edit mode has passed its checks above, so only new groups go on to be checked
                // against their parent.
                if (EditMode)
                {
                    return;
                }

                ValidateIsSysadminOrIsWorkgroupAdmin(LoginContext, _parentWorkgroupId);
                ValidateIsTaskgroupAndIsTaskgroupConfigEnabled(_loginContext);
            }
        }

        /// <summary>
        /// Accepts a return path only if it has no control characters and is either relative or an
        /// absolute http or https URI whose host matches this request's host, ignoring case.
        /// Leading whitespace is ignored for the tests.
        /// </summary>
        private bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || url.Any(char.IsControl)) return false;
            string trimmed = url.TrimStart();
            // Paths starting with two slashes or a backslash are rejected before parsing, since
            // browsers can read them as pointing to another host.
            if (trimmed.StartsWith("//") || trimmed.StartsWith("/\\") || trimmed.StartsWith("\\")) return false;
            Uri absolute;
            if (Uri.TryCreate(trimmed, UriKind.Absolute, out absolute))
            {
                return (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps) &&
                    string.Equals(absolute.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
            }
            Uri relative;
            // Anything left that parses as a relative URI counts as local, for example a page path
            // under this site.
            return Uri.TryCreate(trimmed, UriKind.Relative, out relative);
        }

        /// <summary>
        /// Shows the parent by name as read-only text and hides the dropdown.
        /// </summary>
        private void DisplayParentWorkgroupLabel()
        {
            // display the parent label
            var parentWorkgroup = _bsMgr.GetWorkgroup(_loginContext, _parentWorkgroupId);
            lbl_ParentWorkgroupName.Text = parentWorkgroup.WorkgroupName;
            cbo_ParentWorkgroups.Visible = false;
            lbl_ParentWorkgroupName.Visible = true;
        }

        /// <summary>
        /// Passes if the user is a sysadmin or an admin of the given group. Otherwise it throws
        /// TaraUserException with UNAUTHORIZED_ACTION and a message containing the user's subject
        /// id.
        /// </summary>
        private void ValidateIsSysadminOrIsWorkgroupAdmin(LoginContext loginContext, int workgroupId)
        {
            if (!(BSInterface.IsSysAdmin(loginContext) ||
                BSInterface.IsWorkgroupAdmin(loginContext, workgroupId)))
            {
                throw new TaraUserException(TaraUserExceptionCode.UNAUTHORIZED_ACTION, Resources.EditWorkgroup.ExMsg1,
                    Resources.EditWorkgroup.ExMsg2 + LoginContext.SubjectId + Resources.EditWorkgroup.ExMsg3);
            }
        }

        /// <summary>
        /// Applies only to taskgroups, throwing the same unauthorised error when taskgroups for
        /// review are turned off. Plain workgroups always pass.
        /// </summary>
        private void ValidateIsTaskgroupAndIsTaskgroupConfigEnabled(LoginContext loginContext)
        {
            if ((_isTaskgroup) && !AppManager.TaskGroupsForReviewEnabled(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.UNAUTHORIZED_ACTION, Resources.EditWorkgroup.ExMsg1,
                    Resources.EditWorkgroup.ExMsg2 + LoginContext.SubjectId + Resources.EditWorkgroup.ExMsg3);
            }
        }

        /// <summary>
        /// Builds the parent dropdown as a tree from the groups the user may administer, set within
        /// all groups. It then disables entries that may not become the parent and selects the
        /// current parent.
        /// </summary>
        private void PopulateParentWorkgroupDropDownList()
        {
            var authorisedWorkgroupDtos = _bsMgr.ListWorkgroupsForSubject(_loginContext,
                _loginContext.SubjectId, null, true);

            // All workgroups are loaded as well; the edit-mode descendant check below searches
            // this list.
            var allWorkgroupDtos = _bsMgr.ListAllWorkgroups(_loginContext);
            var dsAuth = MakeWrapperDataSource(authorisedWorkgroupDtos, typeof (WorkgroupDTOWrapper));
            var ds = MakeWrapperDataSource(allWorkgroupDtos, typeof(WorkgroupDTOWrapper));

            var arrayList =
                WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(
                    dsAuth.Cast<WorkgroupDTOWrapper>(),
                    ds.Cast<WorkgroupDTOWrapper>(),
                    WorkgroupDTOWrapper.GetIDFunc,
                    WorkgroupDTOWrapper.GetTextFunc,
                    WorkgroupDTOWrapper.GetParentIDFunc,
                    WorkgroupDTOWrapper.GetSortOrder,
                    WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                    false,
                    true,
                    WorkgroupDTOWrapper.SortComparer);

            cbo_ParentWorkgroups.DataSource = arrayList;

            if (EditMode)
            {
                // If we're editing then a parent cannot be a child group or a child right down the tree
                // also can't be a taskgroup or a locked group.  This also means a locked workgroup cannot be moved at all.
                EnabledWorkgroupIDs = (from w in authorisedWorkgroupDtos 
                                       where (!w.IsTaskgroup) &&
                                          (!w.IsLocked()) && 
                                          (_workgroup == null || _workgroup.LicenseId == w.LicenseId) && 
                                               (!WorkgroupManager.IsMyDescendant(allWorkgroupDtos, _workgroupId, w.ObjectId))
                                 select w.ObjectId.ToString()).ToArray();
            }
            else
            {
                // For a new group, any authorised non-task group may be its parent.
                EnabledWorkgroupIDs = (from w in authorisedWorkgroupDtos 
                                       where !w.IsTaskgroup
                                           select w.ObjectId.ToString()).ToArray();
            }

            // When the list already holds a selection, such as the one posted back on save, that
            // value becomes the parent id before rebinding, so SaveWorkgroup later stores the
            // chosen parent. On first load the list is empty and the stored parent stays.
            if (!string.IsNullOrEmpty(cbo_ParentWorkgroups.SelectedValue))
            {
                _parentWorkgroupId = int.Parse(cbo_ParentWorkgroups.SelectedValue);
            }

            cbo_ParentWorkgroups.DataTextField = "WorkgroupTreeDisplayText";
            cbo_ParentWorkgroups.DataValueField = "ObjectId";
            cbo_ParentWorkgroups.DataBind();

            // Disabling comes after DataBind because binding recreates the items, and the
            // selection is then set back to the parent id.
            WebUtils.EnableOrDisableItemsByValues(cbo_ParentWorkgroups, EnabledWorkgroupIDs);
            cbo_ParentWorkgroups.SelectedValue = _parentWorkgroupId.ToString();
            lbl_ParentWorkgroupName.Visible = false;
            cbo_ParentWorkgroups.Visible = true;
        }

        #region PageCode

        /// <summary>
        /// Called from Form_PreRender, after load and the click handlers, so it reflects the mode
        /// they left. The last two modes switch on one row each; all other visibility in those
        /// modes stays as the handlers set it.
        /// </summary>
        protected void EnableControls()
        {
            switch (CurrentPageMode)
            {
                case PageMode.NEWUNLOCKED:

                    // Show the Attributes of the unlocked Group Form
                    tr_LoginSource.Visible = false;
                    div_Members.Visible = false;
                    tr_DescNote.Visible = (!_isTaskgroup);
                    tr_OpenWorkgroup.Visible = (!_isTaskgroup);
                    div_Groups.Visible = false;
                    div_Members.Visible = false;
                    cmd_FindByGroupName.Visible = false;
                    lit_SearchInstructions.Visible = false;
                    tr_LoginSource.Visible = false;
                    li_Save.Visible = true;
                    tr_DescNote.Visible = (!_isTaskgroup);
                    tr_OpenWorkgroup.Visible = (!_isTaskgroup);
                    tr_UseQueue.Visible = false;
                    lbl_TooManyRows.Visible = false;

                    break;

                case PageMode.NEWLOCKED:

                    // Displays to the right of a selected sysadmine console e.g. LDAP directing
                    tr_LoginSource.Visible = true;
                    div_Members.Visible = false;
                    div_Groups.Visible = false;
                    // Entering the search step clears the name box each time.
                    txt_WorkgroupName.Text = "";

                    tr_SendWelcomeEmailForNewUsers.Visible = false;
                    tr_UseQueue.Visible = false;
                    tr_LoginSource.Visible = true;
                    lbl_TooManyRows.Visible = false;

                    // If not an unlocked workgroup
                    tr_DescNote.Visible = false;
                    tr_OpenWorkgroup.Visible = false;

                    cmd_FindByGroupName.Visible = true;
                    li_Save.Visible = false;
                    break;

                case PageMode.EDIT:

                    // Show the Attributes of the unlocked Group Form
                    div_Groups.Visible = false;
                    div_Members.Visible = false;
                    tr_LoginSource.Visible = false;
                    tr_DescNote.Visible = (!_isTaskgroup);
                    tr_OpenWorkgroup.Visible = (!_isTaskgroup);
                    tr_LoginSource.Visible = false;
                    tr_UseQueue.Visible = false;
                    lbl_TooManyRows.Visible = false;

                    break;

                case PageMode.NEWLOCKEDGROUPRESULTS:
                    tr_UseQueue.Visible = true;
                    break;

                case PageMode.NEWLOCKEDSELECTGROUP:
                    tr_SendWelcomeEmailForNewUsers.Visible = true;
                    break;

                default:
                    // NOTSET, or any mode without a case, ends the request with an exception.
                    throw new NotImplementedException("Page mode was" + _pageMode + " and this is not valid");

            }
        }


        /// <summary>
        /// Wired to the form's PreRender in InitializeComponent.
        /// </summary>
        public void Form_PreRender(Object sender, EventArgs e)
        {
            EnableControls();
        }

        /// <summary>
        /// Event handlers are attached before base.OnInit runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.cv_UserName.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.cv_UserName_ServerValidate);
            this.grd_Groups.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_Groups_ItemCommand);
            this.grd_Groups.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grd_Groups_ItemDataBound);
            this.Form1.PreRender += new System.EventHandler(this.Form_PreRender);

        }
#endregion

        //check if name textbox is null
        private bool IsWorkgroupNameIsValid()
        {
            // Whitespace-only names fail, and the error text is the field label followed by the
            // resource text.
            if (!string.IsNullOrWhiteSpace(txt_WorkgroupName.Text.Trim())) return true;
            lbl_ErrorMessage.Visible = true;
            lbl_ErrorMessage.Text = _isTaskgroup ? Resources.WorkgroupManagement.TaskgroupName : Resources.WorkgroupManagement.WorkgroupName;
            lbl_ErrorMessage.Text += Resources.EditWorkgroup.CustomResource12;
            lbl_ErrorMessage.CssClass = "errorlabel";
            return false;
        }


        /// <summary>
        /// Save an external workgroup = save a workgroup if it doesn't exist and sync it up and down
        /// </summary>
        private void SaveExternalWorkgroup()
        {
            // Collect the attributes that make up a new group - many are uninteresting and will not be displayed
            var newWorkgroupDto = new WorkgroupDTO	{	ObjectId = 0,
                                                        LicenseId = _loginContext.LicenseFileDTO.ObjectId,
                                                        WorkgroupName = txt_WorkgroupName.Text,
                                                        IsTaskgroup = _isTaskgroup,
                                                        DescriptionNote = txt_Notes.Text,
                                                        IsPublic = false,
                                                        IsAllMonitor = chk_AllMonitorWorkgroup.Checked,
                                                        ExtSource = cbo_LoginSource.SelectedValue,
                                                        ExtRef = (string)ViewState["extRef"] };

            //if none in parent wg dropdown, default would be top level
            newWorkgroupDto.ParentWorkgroupId = _parentWorkgroupId;

            // The DTO above takes ExtRef from the view state value stored when a search result was
            // chosen. Its parent is the current parent id, with 0 meaning top level.
            lbl_ErrorMessage.Visible = true;
            li_Save.Visible = false;

            // ensure user can't click again before finish, prevent duplicate save req
            cmd_Save.OnClientClick = "";

            // -1 marks "not created yet", so the cleanup below deletes only when the save returned
            // an id.
            int newWorkgroupId = -1;
            try /* Save the Workgroup attributes TaraWorkgroup */
            {
                newWorkgroupId = BSInterface.SaveWorkgroup(LoginContext, newWorkgroupDto);
                // The welcome-email setting is written as soon as the group exists, before
                // synchronising.
                SetWorkgroupConfigForNeverSendWelcomeEmail(newWorkgroupId);

                // An external session for the chosen source stays open for the sync and is
                // disposed afterwards.
                using (var ctx = new ExternalSessionForSysAdmin(_loginContext, _bsMgr, newWorkgroupDto.ExtSource))
                {
                    // Syncs only the new group, passing the queue choice through. Any returned
                    // reference counts as a failure, and they are joined with <br> into the
                    // message.
                    string[] badObjectRefs = _bsMgr.SyncWorkgroups(_loginContext, 
                        newWorkgroupDto.ExtSource, new int[] {newWorkgroupId}, false, chk_UseQueue.Checked);
                    if (badObjectRefs.Length > 0)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.EXTSYS_SYNC_FAILED, String.Join("<br>", badObjectRefs), null);
                    }
                }

                // Response.Redirect ends the request, so nothing else runs on success. Only
                // TaraUserException is caught below.
                Response.Redirect(_returnUrl);
            }
            catch (TaraUserException ex)
            {
                if (ex.ExceptionCode == TaraUserExceptionCode.ARGUMENT_DUPLICATE)
                {
                    lbl_ErrorMessage.Text = Resources.EditWorkgroup.CustomResource7;
                }
                else if (ex.ExceptionCode == TaraUserExceptionCode.EXTSYS_SYNC_FAILED)
                {
                    // A failed sync deletes the group just created. An id of -1 means the save
                    // itself failed and there is nothing to delete.
                    if (newWorkgroupId != -1)
                    {
                        _bsMgr.DeleteWorkgroup(_loginContext, newWorkgroupId, true);
                    }

                    lbl_ErrorMessage.Text = ex.UserMessage;
                }
                else
                {
                    lbl_ErrorMessage.Text = ex.UserMessage;
                }
                lbl_ErrorMessage.CssClass = "errorlabel";
            }
        }

        /// <summary>
        /// Set the workgroup config information for the screen that says sysadmin sends welcome welcome emails
        /// </summary>
        /// <param name="workgroupId">The workgroup ID to set the config information for</param>
        private void SetWorkgroupConfigForNeverSendWelcomeEmail(int workgroupId)
        {
            // IntParam1 of 1 in NeverSendWelcomeEmailForSyscon means never send. The wanted value
            // is the opposite of the welcome-email box, and a write happens only on change.
            // Example: stored 0 with the box unticked gives old false and new true, so 1 is saved;
            // stored 0 with the box ticked writes nothing.
            var configDto = _bsMgr.GetConfiguration(_loginContext, Configs.ObjectType.WORKGROUP,
                workgroupId, "NeverSendWelcomeEmailForSyscon");

            bool oldNeverSendWelcomeEmail = configDto.IntParam1 == 1;
            bool newNeverSendWelcomeEmail = !chk_SendWelcomeEmails.Checked;
            if (oldNeverSendWelcomeEmail != newNeverSendWelcomeEmail)
            {
                // The record id is cleared and RefObjectId pointed at this workgroup before
                // saving.
                configDto.ObjectId = 0;
                configDto.RefObjectId = workgroupId;
                configDto.IntParam1 = newNeverSendWelcomeEmail ? 1 : 0;
                _bsMgr.SetSingleConfiguration(_loginContext, configDto);
            }
        }

        /// <summary>
        /// A new group starts from an empty DTO. An existing one is reloaded from the service by
        /// the id of the group loaded in PageLoadEvent, so fields not on the form keep their stored
        /// values.
        /// </summary>
        private void SaveWorkgroup()
        {
            _workgroup = _workgroupId == 0 ? new WorkgroupDTO() : BSInterface.GetWorkgroup(LoginContext, _workgroup.ObjectId);
            // The parent is overwritten only when nonzero; a top-level group keeps the DTO's own
            // value.
            if (_parentWorkgroupId != 0)
            {
                _workgroup.ParentWorkgroupId = _parentWorkgroupId;
            }

            // Trimmed values are written back so the form shows what was sent if the save fails.
            txt_WorkgroupName.Text = txt_WorkgroupName.Text.Trim();
            txt_Notes.Text = txt_Notes.Text.Trim();
            _workgroup.WorkgroupName = txt_WorkgroupName.Text;
            _workgroup.DescriptionNote = txt_Notes.Text;
            _workgroup.IsAllMonitor = chk_AllMonitorWorkgroup.Checked;

            // Unticking a visible Locked box clears ExtRef, detaching the group from its external
            // source. When the box is hidden, ExtRef is left as stored.
            if (chk_Locked.Visible)
            {
                if (!chk_Locked.Checked)
                {
                    _workgroup.ExtRef = null;
                }
            }

            // The taskgroup flag is written only while the feature is on; otherwise the loaded
            // value, or the new DTO's default, stays.
            if (AppManager.TaskGroupsForReviewEnabled(_loginContext))
            {
                _workgroup.IsTaskgroup = _isTaskgroup;
            }

            lbl_ErrorMessage.Visible = true;

            try
            {
                _workgroupId = BSInterface.SaveWorkgroup(LoginContext, _workgroup);
                // On success the redirect ends the request. On TaraUserException the message is
                // shown and the form stays.
                Response.Redirect(_returnUrl);
            }
            catch (TaraUserException ex)
            {
                lbl_ErrorMessage.Text = ex.UserMessage;
                lbl_ErrorMessage.CssClass = "errorlabel";
            }
        }

        private void CheckForUnlockedPermission()
        {
            try
            {
                // The permission is read from configuration on the root workgroup. When permitted,
                // the Locked box is shown ticked; when not, both row and box are hidden.
                if (_bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "UnlockedWorkgroups"))
                {
                    tr_Locked.Visible = true;
                    chk_Locked.Checked = true;
                    lbl_LockedWorkgroup.Visible = true;
                }
                else
                {
                    tr_Locked.Visible = false;
                    chk_Locked.Visible = false;
                    lbl_LockedWorkgroup.Visible = true;
                }
            }
            catch
            {
                // Any exception from the check is treated the same as permission granted.
                tr_Locked.Visible = true;
                chk_Locked.Checked = true;
                lbl_LockedWorkgroup.Visible = true;
            }
        }

        /// <summary>
        /// Builds the text from a formatted prefix, the name, a separator resource and the printed
        /// source. DisplayIcons then turns it, with the user's own external reference, into the
        /// returned label.
        /// </summary>
        private string RenderLockedGroupLabel(string workgroupName, string extSource, string workgroupExtRef)
        {

            StringBuilder retval = new StringBuilder();

            retval
                .Append(string.Format(Resources.EditWorkgroup.CustomResource2, _groupDesc))
                .Append(workgroupName)
                .Append(Resources.EditWorkgroup.CustomResource10)
                .Append(_bsMgr.PrettyPrintExtSource(extSource, workgroupExtRef));

            return _bsMgr.DisplayIcons("workgroup", retval.ToString(),
                extSource, workgroupExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);
        }


        /// <summary>
        /// IsValid includes cv_UserName's duplicate-name check. NEWLOCKEDSELECTGROUP saves a linked
        /// group; every other mode saves an in-application group.
        /// </summary>
        protected void cmd_Save_Click(Object sender, EventArgs e)
        {
            if (!IsValid || !IsWorkgroupNameIsValid()) return;

            if (CurrentPageMode == PageMode.NEWLOCKEDSELECTGROUP)
            {
                SaveExternalWorkgroup();
            }
            else
            {
                SaveWorkgroup();
            }
        }

        /// <summary>
        /// In the two linked-group steps, Cancel returns to the search step without leaving the
        /// page; otherwise it redirects.
        /// </summary>
        protected void cmd_Cancel_Click(Object sender, EventArgs e)
        {
            switch (CurrentPageMode)
            {

                case PageMode.NEWLOCKEDSELECTGROUP:
                    CurrentPageMode = PageMode.NEWLOCKED;
                    break;

                case PageMode.NEWLOCKEDGROUPRESULTS:
                    CurrentPageMode = PageMode.NEWLOCKED;
                    break;

                default:
                    Response.Redirect(_returnUrl);
                    break;
            }
        }
        #region cv_UserName_ServerValidate

        /// <summary>
        /// Rejects a name already used by a sibling under the same parent, ignoring case and
        /// surrounding spaces; when editing, the group itself is excluded. Example: a sibling named
        /// "Sales " under parent 5 and a new group under 5 named "sales" give a count of 1, so the
        /// name is invalid.
        /// </summary>
        private void cv_UserName_ServerValidate(object source, ServerValidateEventArgs args)
        {
            //set the error message
            cv_UserName.ErrorMessage = string.Format(GetLocalResourceObject("cv_UserNameResource1.ErrorMessage").ToString(), 
                _groupDesc, _groupDesc.ToLower(System.Globalization.CultureInfo.InvariantCulture));

            //get all the workgroups
            var allWorkgroupDtos = BSInterface.ListAllWorkgroups(_loginContext);
            
            int wgCount;
            //work group id condition checker
            if (_workgroupId > 0)
            {
                wgCount = (from w in allWorkgroupDtos
                    where w.ParentWorkgroupId == _parentWorkgroupId && w.WorkgroupName.ToLower(System.Globalization.CultureInfo.InvariantCulture).Trim() ==
                                            txt_WorkgroupName.Text.ToLower(System.Globalization.CultureInfo.InvariantCulture).Trim() && !(w.ObjectId == _workgroup.ObjectId)
                    select w).Count();
            }
            else
            {
                wgCount = (from w in allWorkgroupDtos where _workgroupId == 0 && w.ParentWorkgroupId == _parentWorkgroupId &&
                                    w.WorkgroupName.ToLower(System.Globalization.CultureInfo.InvariantCulture).Trim() ==
                                    txt_WorkgroupName.Text.ToLower(System.Globalization.CultureInfo.InvariantCulture).Trim()
                                    select w).Count();
            }

            if (wgCount > 0)
            {
                args.IsValid = false;
                // The error label is hidden so only the validator's message shows.
                lbl_ErrorMessage.Visible = false;
            }
            else args.IsValid = true;
        }
        #endregion

        /// <summary>
        /// Changing the source sends the page back to the search step.
        /// </summary>
        public void cbo_LoginSource_SelectedIndexChanged(Object sender, EventArgs e)
        {
            CurrentPageMode = PageMode.NEWLOCKED;
        }

        /// <summary>
        /// Searches the chosen source within an external session, adding a trailing * unless the
        /// text already has one. For example "fin" becomes "fin*" while "f*n" is sent unchanged.
        /// </summary>
        protected void cmd_FindByGroupName_Click(Object sender, EventArgs e)
        {
            string extSource = cbo_LoginSource.SelectedValue;
            using (new ExternalSessionForSysAdmin(_loginContext, _bsMgr, extSource))
            {
                string query = txt_WorkgroupName.Text.Trim();
                if (query.IndexOf('*') == -1) query += "*";
                ExternalGroupDTO[] extGroups = _bsMgr.FindExternalGroups(_loginContext, extSource, query);
                // With hits, the grid is bound and the mode moves to results. With none, the
                // no-hits text and instructions show and the mode is unchanged.
                if (extGroups.Length > 0)
                {
                    div_Groups.Visible = true;
                    lbl_NoHits.Visible = false;
                    // The text is set even though the label is hidden here.
                    lbl_NoHits.Text = Resources.EditWorkgroup.CustomResource8;

                    var exCtxt = new ExternalGroupWrapper.ExternalGroupWrapperContext(_loginContext, _appMgr, extSource);

                    var ds = new WrapperDataSource(extGroups, typeof(ExternalGroupWrapper), exCtxt);
                    grd_Groups.DataSource = ds;
                    grd_Groups.DataBind();

                    lit_SearchInstructions.Visible = false;
                    CurrentPageMode = PageMode.NEWLOCKEDGROUPRESULTS;
                }
                else
                {
                    // No groups found
                    lbl_NoHits.Visible = true;
                    lit_SearchInstructions.Visible = true;
                }
            }
        }

        /// <summary>
        /// Runs when a result row is clicked. CommandArgument carries the external reference, which
        /// is kept in view state for SaveExternalWorkgroup.
        /// </summary>
        public void grd_Groups_ItemCommand(Object source, DataGridCommandEventArgs e)
        {
            lbl_NoHits.Visible = false;
            lit_SearchInstructions.Visible = false;

            // Process clicking a group in groups matched datagrid
            string extSource = cbo_LoginSource.SelectedValue;

            using (new ExternalSessionForSysAdmin(_loginContext, _bsMgr, extSource))
            {
                string extRef = (string)e.CommandArgument;
                ViewState["extRef"] = extRef;

                // Get the full name of the group selected
                ExternalGroupDTO extGroup = _bsMgr.GetExternalGroupFromExtRef(_loginContext, extSource, extRef);
                string groupName = _bsMgr.FormatExternalGroupNameForDisplay(_loginContext, extGroup.Name, extSource);
                // With taskgroups enabled, the flag takes the loaded group's value, or false when
                // no group is loaded, as for a new group.
                if (AppManager.TaskGroupsForReviewEnabled(_loginContext))
                {
                    _isTaskgroup = _workgroup?.IsTaskgroup ?? false;
                }

                div_Groups.Visible = false;  // Hide the groupname selector
                cmd_FindByGroupName.Visible = false;
                lit_SearchInstructions.Visible = false;
                tr_LoginSource.Visible = false;  // Hide the sysadmin console selector
                tr_DescNote.Visible = (!_isTaskgroup);
                tr_OpenWorkgroup.Visible = (!_isTaskgroup);
                tr_SendWelcomeEmailForNewUsers.Visible = (!_isTaskgroup);
                txt_WorkgroupName.Text = groupName;
                tr_Locked.Visible = false; // Locked/unlocked makes no logical sense for a locked workgroup..
                lbl_LockedWorkgroup.Visible = true;
                // A ticked Locked box gives the full linked label; otherwise the resource text for
                // an unlinked group is shown.
                lbl_LockedWorkgroup.Text = chk_Locked.Checked ? RenderLockedGroupLabel(groupName, extSource, extRef) : string.Format(Resources.EditWorkgroup.CustomResource11, _groupDesc);

                // The welcome box starts ticked unless the parent is configured never to send;
                // SetWorkgroupConfigForNeverSendWelcomeEmail later stores the opposite of the box.
                chk_SendWelcomeEmails.Checked = !BSInterface.IsPermittedByConfiguration(
                    _loginContext, Configs.ObjectType.WORKGROUP,
                    _parentWorkgroupId, "NeverSendWelcomeEmailForSyscon");

                // With queued syncing ticked, the member preview is skipped. The page mode is then
                // moved to NEWLOCKEDSELECTGROUP and Save is shown again.
                if (chk_UseQueue.Checked)
                {
                    div_Members.Visible = false;
                    CurrentPageMode = PageMode.NEWLOCKEDSELECTGROUP;
                    li_Save.Visible = true;
                    cmd_Save.OnClientClick = "systemIsBusy(); return true;";
                    return;
                }

                div_Members.Visible = true;  // Show preview of first n group members while we're there

                div_Members.Visible = true;

                // Preview the membership of the groupe we just selected
                lbl_ErrorMessage.Visible = false;

                var syncResults = _bsMgr.ListExternalGroupMembers(_loginContext, extSource, new [] { extRef});

                // On failures the errors replace the preview, the mode stays at results and Save
                // stays hidden.
                if (syncResults.SyncFailures.Length > 0)
                {
                    // Sync error - display error message instead of preview
                    div_Members.Visible = false;
                    lbl_ErrorMessage.Visible = true;
                    lbl_ErrorMessage.Text = string.Join("<br>",syncResults.SyncFailures);
                }
                else
                {
                    txt_WorkgroupName.Text = groupName;
                    CurrentPageMode = PageMode.NEWLOCKEDSELECTGROUP;

                    li_Save.Visible = true;
                    cmd_Save.OnClientClick = "systemIsBusy(); return true;";

                    // Display the first n group members
                    var dsCols = new DataTable();
                    dsCols.Columns.Add(
                        new DataColumn {
                            ColumnName = "FullName",
                            DataType = typeof(System.String),
                            ReadOnly = true});
                    dsCols.Columns.Add(
                        new DataColumn {
                            ColumnName = "MailAddress",
                            DataType = typeof(System.String),
                            ReadOnly = true});
                    dsCols.Columns.Add(
                        new DataColumn
                        {
                            ColumnName = "Role",
                            DataType = typeof(System.String),
                            ReadOnly = true
                        });

                    // Example: 35 users make the notice report 35 and 20, and the loop below adds
                    // only 20 rows.
                    if (syncResults.Users.Length > MAXMEMBERSDISPLAYED)
                    {
                        lbl_TooManyRows.Visible = true;
                        lbl_TooManyRows.Text = string.Format(Resources.EditWorkgroup.CustomResource13, syncResults.Users.Length, MAXMEMBERSDISPLAYED);
                    }
                    else
                    {
                        lbl_TooManyRows.Visible = false;
                    }

                    for (int i = 0; i < syncResults.Users.Length; i ++)
                    {
                        SyncDataExternalUserDTO dto = syncResults.Users[i];
                        var dr = dsCols.NewRow();
                        dr["FullName"] = dto.FullName;
                        dr["MailAddress"] = dto.MailAddress;
                        dr["Role"] = dto.Role;
                        dsCols.Rows.Add(dr);

                        // Breaking after index 19 caps the table at MAXMEMBERSDISPLAYED rows.
                        if (i == MAXMEMBERSDISPLAYED - 1)  // Only show the first n members - this will give an idea if the group syncs or not
                        {
                            break;
                        }
                    }

                    // Bound even when empty; the check below then swaps the preview for the
                    // no-members label while Save stays offered.
                    rpt_Members.DataSource = dsCols;
                    rpt_Members.DataBind();

                    // Show the 'There are no users in this group' message
                    if (!syncResults.Users.Any())
                    {
                        div_Members.Visible = false;
                        lbl_NoMembersFound.Visible = true;
                    }
                    else
                    {
                        div_Members.Visible = true;
                        lbl_NoMembersFound.Visible = false;
                    }
                }
            }
        }


        /// <summary>
        /// For every row other than header and footer, the first cell is replaced by DisplayIcons
        /// markup built from the wrapper's display name and reference. It runs during the DataBind
        /// in cmd_FindByGroupName_Click.
        /// </summary>
        private void grd_Groups_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            string extSource = cbo_LoginSource.SelectedValue;

            switch (e.Item.ItemType)
            {

                case ListItemType.Header:
                case ListItemType.Footer:
                    break;

                default:

                    // Modify display data in column 0

                    ExternalGroupWrapper egr = (ExternalGroupWrapper)e.Item.DataItem;

                    e.Item.Cells[0].Text = _bsMgr.DisplayIcons("workgroup", egr.DisplayName, extSource, egr.WorkgroupExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);

                    break;
            }
        }

        #endregion
    }
}
