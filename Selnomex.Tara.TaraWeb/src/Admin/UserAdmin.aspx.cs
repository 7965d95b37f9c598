using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using static Selnomex.Tara.BSInterface.Workgroups;
using static Selnomex.Tara.BSInterface.Authentication;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon;
using static Selnomex.Tara.BSInterface.SystemConnector;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Subjects;
using System.Text;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.CommonControls;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.Admin
{
	/// <summary>
	/// Lists and maintains the members of a workgroup.
	/// </summary>
	public class UserAdmin : TaraPage
	{
		#region Variables

		protected WorkgroupMemberDTO[] _workgroupMembers;
		protected int _currentWorkgroup;
		protected bool _deletedSelf;
		protected bool _isLastWorkgroupForCurrentUser;
		protected string _groupDesc;				

		protected WorkgroupDTO _workgroupDTO;

		protected HtmlForm Form1;
		protected Label Label1;
		protected Label lbl_Editing;
		protected DropDownList cbo_Workgroups;
		protected Label lbl_ErrorMessage;
		protected HtmlGenericControl li_Import;
		protected LinkButton cmd_ImportUsers;
		protected HtmlGenericControl li_AddNew;
		protected LinkButton cmd_AddNew;
		protected HtmlGenericControl li_Sync;
		protected LinkButton cmd_Sync;
		protected HtmlGenericControl li_back;
		protected LinkButton lnk_Back;
		protected Label lbl_CurrentMembersOfThe;
		protected Literal lit_CurrentWorkgroup;
		protected HtmlTable tbl_noUsers;
		protected Label Label4;
		protected Label Label5;
		protected HtmlTableCell td_WgRole;
		protected Label lbl_WorkgroupRole;
		protected HtmlTableCell td_ComposeRole;
		protected Label Label8;
		protected HtmlTableCell errorLabel;
		protected Label Label7;
		protected GridView gv_users;
		protected CheckBox chk_ShowInactive;
		protected SystemIsBusy ctl_SystemIsBusy;

		protected string _sortExp = null;
		protected bool _sortDir = false;

        protected string[] EnabledWorkgroupIDs {
            get { return ViewState["EnabledWorkgroupIDs"] as string[]; }
            set { ViewState["EnabledWorkgroupIDs"] = value; }
        }
		#endregion

		#region Event Handlers

		protected override void PageLoadEvent(object sender, System.EventArgs e)        
		{
			li_Import.Visible = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnableUserImport") && _bsMgr.Authorization.IsSysAdmin(_loginContext) && (WebUtils.IsAllowAddUser(_loginContext, _bsMgr) || WebUtils.IsAllowEditAllUsers(_loginContext, _bsMgr));
			WorkgroupDTO[] workGroupsForUser = _bsMgr.Workgroups.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, null, true);
			// Counts every workgroup the signed-in subject belongs to, not only the ones they
			// administer. A non-sysadmin whose count is 1 cannot remove themselves (see the row
			// binding below).
			_isLastWorkgroupForCurrentUser = (workGroupsForUser.Length == 1);

			if (IsPostBack)
			{								
				// On postback the selected workgroup is read from the posted drop-down value
				// before any event handler runs, so the handlers and RefreshMemberList act on the
				// group shown to the user.
				// An empty list (no enabled group) keeps the login workgroup, as on the first load.
				_currentWorkgroup = Utils.ParseOptionalInt(cbo_Workgroups.SelectedValue, _loginContext.WorkgroupId);

				// check for postback controls
				string postBackControl = this.Request[TaraPage.postEventSourceID];
				string argument = this.Request[TaraPage.postEventArgumentID];
				// The delete postback is raised from client script with the subject id as the
				// event argument. An empty or non-numeric argument is ignored without an error.
				if (postBackControl == "pb_DeleteMember")
				{
					if (argument != "")
					{
						int subjectId;
						if (Int32.TryParse(argument, out subjectId))
						{
							DeleteUser(subjectId, _currentWorkgroup);
						}

					}
				}

				// recreate _workgroupMembers from the session
				// no point sorting it every time round!
				_workgroupMembers = (WorkgroupMemberDTO[])Session["_workgroupMembers"];
				
				// get sort info(if available)
				_sortExp = (string) ViewState["sortExpression"];
				// The "descending" entry is absent until a sort has been stored, so a missing
				// value means ascending.
				_sortDir = (ViewState["descending"] != null) && (bool) ViewState["descending"];

				RefreshMemberList(false);
			}
			else 
			{		
                ListWorkgroups();

				// select the current workgroup					
                SetCurrentWorkgroup();
                RefreshMemberList(true);
			}

			li_back.Visible = !String.IsNullOrEmpty(ReturnPath);

            // The enabled set is kept in view state and applied again on every request, including
            // postbacks where the list is not rebound.
            WebUtils.EnableOrDisableItemsByValues(cbo_Workgroups, EnabledWorkgroupIDs);
		}       

        protected void chk_ShowInactive_CheckedChanged(object sender, EventArgs e)
        {
            RefreshMemberList(true);
        }

		#endregion
		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

		}

		protected void gv_users_OnRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
		{
			/* When user deletes a workgroup subscription, a prompt msg will be appeared 
			 * if the subscription to be deleted has any assinged roles */

			// Retrieve the workgroup member id of the row being deleted.
			string strworkgroupmemberid = gv_users.DataKeys[e.RowIndex].Value.ToString();

			// The grid's data key is the workgroup member id, not the subject id. The member is
			// looked up to get the subject for the warnings.
			WorkgroupMemberDTO wgmDTO = _bsMgr.Workgroups.GetWorkgroupMember(_loginContext, int.Parse(strworkgroupmemberid));

			Dictionary<WebUtils.WorkgroupRoleWarningKey, WebUtils.WorkgroupRoleWarning> warnings = WebUtils.GetChangeWorkgroupRoleWarnings(_appMgr, _loginContext, new int[] { wgmDTO.SubjectId }, new int[] { _currentWorkgroup });
			string warningsString = WebUtils.WorkgroupRoleWarningsToString(warnings);
			string jScriptScript = string.Format("var warnings = {0};var subjectId={1};var userName={2};var role={3};",
			                                     warningsString,
			                                     wgmDTO.SubjectId,
			                                     Utils.QuoteForJavascript(wgmDTO.SubjectDTO.FullName, Utils.EncodeContentType.CDATA),
			                                     Utils.QuoteForJavascript(wgmDTO.WorkgroupRole, Utils.EncodeContentType.CDATA));
			// Registered under the fixed key "warnings", so at most one such block is emitted per
			// request. The client-side confirmation reads these variables.
			ClientScript.RegisterClientScriptBlock(GetType(), "warnings", jScriptScript, true);
		}
		
		protected void gv_users_OnRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
		{
			// members of a locked workgroup cannot be removed here
			if (_bsMgr.SystemConnector.IsLockedWorkgroup(_workgroupDTO.ExtSource, _workgroupDTO.ExtRef))
			{
				// Cell 5 holds the delete button. Members of an externally locked group can only
				// change through sync.
				e.Row.Cells[5].Visible = false;
			}
					
			if (_workgroupDTO.IsTaskgroup)
				e.Row.Cells[2].Visible = false;;
			
			if (e.Row.RowType != DataControlRowType.Header && e.Row.RowType != DataControlRowType.Footer)
			{
			    WorkgroupMemberDTOWrapper wrapper = ((WorkgroupMemberDTOWrapper) e.Row.DataItem);
				// Assumes the delete LinkButton is the first control in cell 5. Changing the
				// column layout breaks this cast.
				LinkButton button = (LinkButton)e.Row.Cells[5].Controls[0];

				if (!_bsMgr.Authorization.IsSysAdmin(_loginContext))
				{
                    // Hides delete only on the user's own row, and only when this is their sole
                    // workgroup. Sysadmins always keep the button.
                    button.Visible = !((int.Parse(wrapper.SubjectId) == _loginContext.SubjectId) &&	_isLastWorkgroupForCurrentUser);
				}
                
				// datarow
				RenderUserItem(e, wrapper.Dto.SubjectDTO);
			}
		}

		protected void gv_users_OnSorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e) 
		{
			// work out the sort direction
			string prevSortExpression = (string) ViewState["sortExpression"];
			// This sets the direction for the new sort. With no stored expression it becomes
			// descending. A different column starts ascending, and the same column toggles. Once
			// RefreshMemberList has stored the "FullName" default, the first click on another
			// column therefore gives ascending.
			bool desc = (prevSortExpression == null ? true : (prevSortExpression != e.SortExpression ? false : !(bool) ViewState["descending"]));

			// save the sort direction for next time
			ViewState["sortExpression"] = _sortExp = e.SortExpression;
			ViewState["descending"] = _sortDir = desc;

			// refresh the datagrid
			RefreshMemberList(false);
		}

		protected void gv_users_OnRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) 
		{
			// This is also true when _sortExp is null, so the header tooltips are set on the first
			// render too. AddSortImage then finds no column and adds nothing.
			if (e.Row.RowType == DataControlRowType.Header && string.Empty != _sortExp)
			{
				// it's arrow time
				e.Row.Cells[0].ToolTip = Resources.UserAdmin.CustomResource3;
				e.Row.Cells[2].ToolTip = Resources.UserAdmin.CustomResource6;

				// add the icon to the header cell
				AddSortImage(e.Row);
			}
		}
		#endregion
		#region Event handlers

		protected void cmd_AddNew_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("AddUser.aspx?mode=add&workgroupid=" + _currentWorkgroup);
		}

		protected void cbo_Workgroups_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		    int wgId;
            // A value of zero or below, a non-numeric value, or an empty list means no real
            // workgroup is selected. In that case import is hidden and the member list is left
            // untouched.
            if (int.TryParse(cbo_Workgroups.SelectedValue, out wgId) && wgId > 0)
            {
                var ancestors = _bsMgr.Workgroups.GetWorkgroupAncestors(_loginContext, wgId, false);
                // The breadcrumb shows the ancestor chain of the selected group, built from their
                // names only, with no links.
                var breadcrumbTrailPath = ancestors.Select(a=>new WebUtils.BreadcrumbInputItem {Text = a.WorkgroupName}).ToArray();
                var breadcrumbTrail = WebUtils.GenerateBreadcrumbTrail(null, breadcrumbTrailPath);
                lit_CurrentWorkgroup.Text = breadcrumbTrail;

                RefreshMemberList(true);
            }
            else // no wg selected
            {
                li_Import.Visible = false;
            }
			
		}

		protected void cmd_ImportUsers_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ImportUsers.aspx?workgroup=" + _currentWorkgroup);
		}
		
		protected void lnk_Back_Click(object sender, System.EventArgs e)
		{
			GoBack();
		}
		#endregion
		#region Private methods
		
		/// <summary>
		/// When reloadFromDB is true, members are reloaded with the current inactive filter and the
		/// session cache is replaced. When false, the cached array is sorted and rebound. The
		/// workgroup itself is always fetched again.
		/// </summary>
		private void RefreshMemberList(bool reloadFromDB)
		{
            // Returns before any grid or button work when no group is selected. This keeps the
            // later ExtSource/ExtRef lookups from running without a group.
            if (_currentWorkgroup <= 0)
            {
                cmd_AddNew.Visible = false;
                return; // No wg selected
            }

			cmd_AddNew.Visible = true;
        	_workgroupDTO	= _bsMgr.Workgroups.GetWorkgroup(_loginContext, _currentWorkgroup);			
			if (reloadFromDB) {
				_workgroupMembers = _bsMgr.Workgroups.ListWorkgroupMembers(_loginContext, _currentWorkgroup, chk_ShowInactive.Checked);
    			// save the data to the session
				Session["_workgroupMembers"] = _workgroupMembers;
			} else {
				// recreate _workgroupMembers from the session
				// no point sorting it every time round!
				_workgroupMembers = (WorkgroupMemberDTO[])Session["_workgroupMembers"];
			}
			if (null != _workgroupDTO			)
			{
				_groupDesc = (_workgroupDTO.IsTaskgroup ? Resources.WorkgroupManagement.Taskgroup : Resources.WorkgroupManagement.Workgroup);


				// Display the workgroup name
				// Replace the watermark "%s" with group description
				lbl_WorkgroupRole.Text		= string.Format(this.GetLocalResourceObject("lbl_DisplayMsgResource6.Text").ToString(), _groupDesc); 
				lbl_Editing.Text			= string.Format(this.GetLocalResourceObject ("lbl_DisplayMsgResource2.Text").ToString() , _groupDesc);
				lbl_CurrentMembersOfThe.Text= string.Format(this.GetLocalResourceObject("lbl_DisplayMsgResource3.Text").ToString() , _groupDesc);
				cmd_AddNew.ToolTip			= string.Format(this.GetLocalResourceObject("cmd_AddNewResource1.ToolTip").ToString() , _groupDesc);
				
				// Block the import button for user when current workgroup is task group
				li_Import.Visible = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnableUserImport") &&
					!_workgroupDTO.IsTaskgroup && // import user into taskgroup is not allowed
					(WebUtils.IsAllowAddUser(_loginContext, _bsMgr) || WebUtils.IsAllowEditAllUsers(_loginContext, _bsMgr));

				// Sub-task groups have no wg role or PleaseCompose role
                if (_workgroupDTO.IsTaskgroup)
                {
                    // Column 2 is the workgroup role and column 3 the compose role. Task groups
                    // have neither.
                    gv_users.Columns[2].Visible = false;
                    gv_users.Columns[3].Visible = false;
                }
                else
                {
                    gv_users.Columns[2].Visible = true;
                    // The compose role column appears only when the root is licensed for it.
                    gv_users.Columns[3].Visible = _bsMgr.LicenseFiles.IsPleaseComposeLicensedForRoot();
                }
			}

			if ((_workgroupMembers == null) || (_workgroupMembers.Length == 0) )
			{
				tbl_noUsers.Visible = true;

                if (_workgroupDTO != null && _workgroupDTO.IsTaskgroup)
                {
                    this.td_WgRole.Visible = false;
                    this.td_ComposeRole.Visible = false;
                }
				else
				{
					// Without the compose column the empty-state table has one fewer cell, so the
					// error cell spans 5 columns.
					this.td_ComposeRole.Visible = this._bsMgr.LicenseFiles.IsPleaseComposeLicensedForRoot();
					if (!this.td_ComposeRole.Visible)
						this.errorLabel.ColSpan = 5;
				}
				gv_users.Visible = false;
			}
			else
			{
				tbl_noUsers.Visible = false;
				gv_users.Visible = true;

				WrapperDataSource data = MakeWrapperDataSource(_workgroupMembers, typeof(WorkgroupMemberDTOWrapper));

				// The first bind defaults to FullName ascending and stores it, so later sort
				// clicks toggle against a known expression.
				if ( _sortExp == null ) {
					_sortExp = "FullName";
					ViewState["sortExpression"] = _sortExp;
					ViewState["descending"] = _sortDir;
				}
				data.Sort(_sortExp, _sortDir);

				gv_users.DataSource = data;
				gv_users.DataBind();
			}

			// Add is hidden for groups whose membership is controlled by an external system.
			li_AddNew.Visible = !_bsMgr.SystemConnector.IsLockedWorkgroup(_workgroupDTO.ExtSource, _workgroupDTO.ExtRef);

			// Block the import button for user when current workgroup is task group
			li_Import.Visible = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnableUserImport") &&
			                    li_AddNew.Visible && li_Import.Visible
			                    && (WebUtils.IsAllowAddUser(_loginContext, _bsMgr) ||
			                        WebUtils.IsAllowEditAllUsers(_loginContext, _bsMgr));

			// Sync is offered only to sysadmins, and only for externally locked groups.
			li_Sync.Visible = _bsMgr.Authorization.IsSysAdmin(_loginContext) &&
			                  _bsMgr.SystemConnector.IsLockedWorkgroup(_workgroupDTO.ExtSource, _workgroupDTO.ExtRef);
		}

		/// <summary>
		/// Fills the group picker from all workgroups, so ancestors appear in the tree. Only the
		/// groups the user administers and that pass the task group rules are enabled.
		/// </summary>
		private void ListWorkgroups()
		{
            // Display only workgroup whom user is assigned to be admin
            WorkgroupDTO[] workgroupDTOs = _bsMgr.Workgroups.ListWorkgroupsForSubject(_loginContext,
				_loginContext.SubjectId, "WORKGROUPADMIN", true);

            bool taskGroupsForReviewEnabled = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext,
                    ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "CreateReviewOnlyInTaskgroups");

            // There are three modes. With review-only task groups, only task groups are
            // selectable. With task groups enabled, workgroups come first and then task groups.
            // Otherwise only workgroups are selectable.
            if (_appMgr.TaskGroupsForReviewEnabled(_loginContext) & taskGroupsForReviewEnabled)
            {
                WorkgroupDTO[] taskGroupsFirst;
                ArrayList taskGroupSorted = new ArrayList();
                int tgIndex = 0;

                foreach (WorkgroupDTO wgDTO in workgroupDTOs)
                {
                    if (wgDTO.IsTaskgroup)
                    {
                        // Inserting at the running index is the same as appending, so the order
                        // from the service is kept.
                        taskGroupSorted.Insert(tgIndex, wgDTO);
                        tgIndex = tgIndex + 1;
                    }
                }

                taskGroupsFirst = (WorkgroupDTO[])taskGroupSorted.ToArray(typeof(WorkgroupDTO));
                WrapperDataSource alldata = MakeWrapperDataSource(_bsMgr.Workgroups.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                WrapperDataSource data = MakeWrapperDataSource(taskGroupsFirst, typeof(WorkgroupDTOWrapper));
                WorkgroupDTOWrapper[] dataSource = WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(
                    data.Cast<WorkgroupDTOWrapper>(), alldata.Cast<WorkgroupDTOWrapper>(),
                    WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc,
                    WorkgroupDTOWrapper.GetSortOrder, WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList, false, true, WorkgroupDTOWrapper.SortComparer);

                cbo_Workgroups.DataSource = dataSource;
                EnabledWorkgroupIDs = taskGroupsFirst.Select(w => w.ObjectId.ToString()).ToArray();
            }
            else if (_appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                WorkgroupDTO[] taskGroupsFirst;
                ArrayList arraylistMergedDTOs = new ArrayList();
                int tgIndex = 0;

                foreach (WorkgroupDTO wgDTO in workgroupDTOs)
                {
                    if (!wgDTO.IsTaskgroup)
                    {
                        arraylistMergedDTOs.Insert(tgIndex, wgDTO);
                        tgIndex = tgIndex + 1;
                    }
                }
                // This second pass puts every task group after all plain workgroups.
                foreach (WorkgroupDTO wgDTO in workgroupDTOs)
                {
                    if (wgDTO.IsTaskgroup)
                    {
                        arraylistMergedDTOs.Insert(tgIndex, wgDTO);
                        tgIndex = tgIndex + 1;
                    }
                }

                taskGroupsFirst = (WorkgroupDTO[])arraylistMergedDTOs.ToArray(typeof(WorkgroupDTO));

                WrapperDataSource alldata = MakeWrapperDataSource(_bsMgr.Workgroups.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                WrapperDataSource data = MakeWrapperDataSource(taskGroupsFirst, typeof(WorkgroupDTOWrapper));
                WorkgroupDTOWrapper[] dataSource = WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(
                    data.Cast<WorkgroupDTOWrapper>(), alldata.Cast<WorkgroupDTOWrapper>(),
                    WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc,
                    WorkgroupDTOWrapper.GetSortOrder, WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList, false, true, WorkgroupDTOWrapper.SortComparer);

                cbo_Workgroups.DataSource = dataSource;
                EnabledWorkgroupIDs = taskGroupsFirst.Select(w => w.ObjectId.ToString()).ToArray();
            }
            else
            {
                ArrayList listTG = new ArrayList();
                int tgIndex = 0;

                foreach (WorkgroupDTO wgDTO in workgroupDTOs)
                {
                    if (!wgDTO.IsTaskgroup)
                    {
                        listTG.Insert(tgIndex, wgDTO);
                        tgIndex = tgIndex + 1;
                    }
                }

                WorkgroupDTO[] workgroupAll = (WorkgroupDTO[])listTG.ToArray(typeof(WorkgroupDTO));

                WrapperDataSource alldata = MakeWrapperDataSource(_bsMgr.Workgroups.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                WrapperDataSource data = MakeWrapperDataSource(workgroupAll, typeof(WorkgroupDTOWrapper));
                WorkgroupDTOWrapper[] dataSource = WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(
                    data.Cast<WorkgroupDTOWrapper>(), alldata.Cast<WorkgroupDTOWrapper>(), 
                    WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc,
                    WorkgroupDTOWrapper.GetSortOrder, WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList, false, true, WorkgroupDTOWrapper.SortComparer);

                cbo_Workgroups.DataSource = dataSource;
                EnabledWorkgroupIDs = workgroupAll.Select(w => w.ObjectId.ToString()).ToArray();
            }
            cbo_Workgroups.DataTextField = "WorkgroupTreeDisplayText";
            cbo_Workgroups.DataValueField = "ObjectId";
            cbo_Workgroups.DataBind();
		    // Items outside EnabledWorkgroupIDs stay in the tree as context but cannot be chosen.
		    WebUtils.EnableOrDisableItemsByValues(cbo_Workgroups, EnabledWorkgroupIDs);
		}

        /// <summary>
        /// Prefers the workgroupid query parameter, then the login workgroup. If that group is not
        /// enabled, the first enabled group is used. With no enabled group the login workgroup is
        /// kept.
        /// </summary>
        private void SetCurrentWorkgroup()
		{
            _currentWorkgroup = Utils.ParseOptionalInt(Request["workgroupid"], _loginContext.WorkgroupId);
			try
			{
                if (EnabledWorkgroupIDs.Length > 0 && EnabledWorkgroupIDs.Contains(_currentWorkgroup.ToString()))
                {
                    cbo_Workgroups.SelectedValue = _currentWorkgroup.ToString();
                }
                else
                {
                    cbo_Workgroups.SelectedValue = EnabledWorkgroupIDs[0].ToString();
                }
				_currentWorkgroup = Int32.Parse(cbo_Workgroups.SelectedValue);
			}
			catch (Exception ex) when (ex is System.ArgumentOutOfRangeException || ex is IndexOutOfRangeException)
			{
				_currentWorkgroup = _loginContext.WorkgroupId;
				cbo_Workgroups.SelectedValue = _currentWorkgroup.ToString();
			}
			// Called directly because setting SelectedValue in code raises no change event. This
			// builds the breadcrumb and loads the members.
			cbo_Workgroups_SelectedIndexChanged(this, EventArgs.Empty);
		}
	
		private void RenderUserItem(GridViewRowEventArgs e, SubjectDTO subjectDTO)
		{
			if (e.Row.RowType != DataControlRowType.Header && e.Row.RowType != DataControlRowType.Footer)
            {
                // Reloaded with login sources, because a member with no active login source is
                // flagged after the name.
                SubjectDTO subject = _bsMgr.Subjects.GetSubject(_loginContext, subjectDTO.ObjectId, true);
				StringBuilder builder = new StringBuilder();
				// The name is HTML-encoded because the cell text is rendered as raw markup.
				builder.Append(HttpUtility.HtmlEncode(subjectDTO.FullName));

				bool contains = subject.LoginSources.Any(t => t.Active);
				
				if (!contains)
				{
					builder.Append("&nbsp;<span class=\"errorlabel\" title=\"" + Resources.UserAdmin.CustomResource1 + "\">" +
						Resources.UserAdmin.CustomResource2 + "</span>");
				}

				e.Row.Cells[0].Text = builder.ToString();
			}
		}					

		/// <summary>
		/// The member row is deleted first. What follows then depends on who was removed. Removing
		/// yourself from your login workgroup switches the session to workgroup 0. Removing
		/// yourself from another group leaves the page. Any other removal just reloads the list.
		/// </summary>
		protected void DeleteUser(int subjectid, int workgroupid)
		{
			bool deletingYourSelfFromCurrentWorkgroup = false;
            WorkgroupMemberDTO workgroupMemberDTO = _bsMgr.Workgroups.GetWorkgroupMember(_loginContext, subjectid, workgroupid);
            if (workgroupMemberDTO == null)
            {
                // The member may already be gone, for example after a repeated postback. That case
                // is only logged.
                log.Warn("Attempted to remove subject " + subjectid + " from workgroup " + workgroupid + " failed as the WGM could not be found");
                return;
            }
			// delete the member
			_bsMgr.Workgroups.DeleteWorkgroupMember(_loginContext, workgroupMemberDTO.ObjectId);

			if (workgroupMemberDTO.SubjectId == _loginContext.SubjectId
                && workgroupMemberDTO.WorkgroupId == _loginContext.WorkgroupId)
			{
			    _deletedSelf = true;
			}
            // This is true for removal from any group. It is only acted on when _deletedSelf is
            // false.
            if (workgroupMemberDTO.SubjectId == _loginContext.SubjectId )
                deletingYourSelfFromCurrentWorkgroup = true;

            if ( _deletedSelf )
            {
                // We need to change workgroup.
                _bsMgr.Authentication.ChangeWorkgroup(_loginContext, 0);
            }
            else if ( deletingYourSelfFromCurrentWorkgroup )
            {
                GoBack();
            }
            else
            {
                // Otherwise redraw the page
                RefreshMemberList(true);
            }
		}

		private void GoBack() 
		{ 
			if(!string.IsNullOrEmpty(ReturnPath))
			{			
				// The return path is checked before redirecting to it.
				_appMgr.CheckUriInTaraWeb(this.Request, ReturnPath);				
				Response.Redirect(ReturnPath);
			}
			else
				Response.Redirect("../Main/StartPage.aspx");
		}

		private void AddSortImage(GridViewRow headerRow) 
		{
			// Find the column index using the column name
			int columnIndex = GetSortColumnIndex(_sortExp);

			// if there is no match then exit
			if (columnIndex == -1) return;

			// Create the image
			Image sortImage = new Image();

			// Set the arrow based on the previous sorting direction
			if (_sortDir)
			{
				// requesting descending sort
				sortImage.ImageUrl = "../images/rolldown.png";
				sortImage.ToolTip = Resources.UserAdmin.CustomResource5;
			}
			else
			{	
				// requesting ascending sort
				sortImage.ImageUrl = "../images/rollup.png";
				sortImage.ToolTip = Resources.UserAdmin.CustomResource4;
			}
			// Add the image to the appropriate header cell
			headerRow.Cells[columnIndex].Controls.Add(new LiteralControl("&nbsp;&nbsp;")); //Putting blank spaces between the criteria and the sorting image
			headerRow.Cells[columnIndex].Controls.Add(sortImage);

		}

		private int GetSortColumnIndex(string strCol)
		{
			// Iterate through the Columns collection to determine the index
			// of the column being sorted.
			foreach (DataControlField field in gv_users.Columns) 
			{
				if (field.SortExpression == strCol) 
				{
					// Returns the first column with this sort expression, or -1 when none match.
					return gv_users.Columns.IndexOf(field);
				}
			}

			return -1;
		}
		
		protected void cmd_Sync_Click(object sender, EventArgs e)
		{
		    // The external system is read from a fresh copy of the group, while the sync call
		    // below uses _workgroupDTO loaded during page load.
		    var system = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _currentWorkgroup).ExtSource;
			AbstractExternalSessionData externalData = _loginContext.ExternalSession;
            SystemConnectorDTO systemConnectorDTO = _bsMgr.SystemConnector.GetSystemConnectorDTO(system);
			// The label is shown whether the sync succeeds or fails. Only the text and style
			// change.
			lbl_ErrorMessage.Visible = true;
            try
            {
                // The sync runs inside a sysadmin external session for that system, which is
                // disposed when the block ends.
                using (new ExternalSessionForSysAdmin(_loginContext, _bsMgr, system))
                {                    
                    string[] messages = _bsMgr.SystemConnector.SyncWorkgroups(_loginContext, _workgroupDTO.ExtSource, new int[] { _workgroupDTO.ObjectId }, false, false);
                    // Any message returned by the sync counts as failure. All messages are joined
                    // with "; " into one user message.
                    if (messages.Length > 0)
                    {
                        throw new TaraUserException(TaraUserExceptionCode.ProblemSynchWorkgroup, String.Join("; ", messages));
                    }                    
                }
                lbl_ErrorMessage.Text = Resources.UserAdmin.CustomResource7;
                lbl_ErrorMessage.CssClass = "successlabel";
            }
            catch (TaraUserException ex)
            {
                lbl_ErrorMessage.Text = ex.UserMessage;
                lbl_ErrorMessage.CssClass = "errorlabel";
            }
			// The members are reloaded after every sync attempt, so any changes the sync made are
			// shown.
			RefreshMemberList(true);
        }


        #endregion
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
