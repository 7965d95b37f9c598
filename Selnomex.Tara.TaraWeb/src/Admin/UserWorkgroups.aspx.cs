/*
 * Lets a workgroup administrator or system admin edit the workgroups and role strings of the
 * subject named by the "subjectid" request value. On every request, PageLoadEvent checks that the
 * current user administers a workgroup or is sysadmin. It then reads the subject's stored role for
 * each workgroup, builds the dropdown role lists from licensing, and loads the workgroups the
 * current user administers. ItemDataBound splits each stored role such as
 * "Sales-Monitor-Delegator" into a dropdown value and the Monitor and Delegator check boxes, and
 * cmd_Save_Click rebuilds the string and deletes, creates or updates members. The fields set in
 * PageLoadEvent are read by the later handlers, so they must be filled first.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Admin
{
	public partial class UserWorkgroups : TaraPage
	{
		/// <summary>
		/// Subject's stored role string per workgroup id, suffixes included; only workgroups where
		/// a member record exists get an entry.
		/// </summary>
		protected Dictionary<int, string> _selleTraRoleList;
		/// <summary>
		/// _selleTraRealRoles plus the blank role; only rows offering this list let the user clear
		/// a role and so remove the membership.
		/// </summary>
		private List<PermissionSet> _allRoles;
		private List<PermissionSet> _selleTraRealRoles;
		/// <summary>
		/// Workgroups the logged-in user administers, keyed by id; both ItemDataBound and
		/// cmd_Save_Click index rows into it.
		/// </summary>
		protected Dictionary<int, WorkgroupDTO> _workgroupList;
		protected bool _closeWindow;
		protected int _subjectId;
		protected string _subjectName;
		protected bool _deletedSelf;
		protected bool _updatedSelf;
		/// <summary>
		/// When true, the blank role is withheld so the subject cannot be removed from their only
		/// administered workgroup through the dropdown.
		/// </summary>
		private bool _isLastWorkgroupForCurrentUser;
		protected bool _reloadParentOnExit;

		protected string _roleMonitor = "Monitor";
		protected string _roleMonitorOnly = "Monitor Only";
		protected string _roleAdminOnly = "Admin Only";
		protected string _roleAdminMonitor = "Admin-Monitor";

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			CheckPermissions();
			// An absent "parentReload" value defaults to true.
			_reloadParentOnExit = Utils.ParseOptionalBool(Request["parentReload"], true);

			// RetrieveSubjectRolesList sets _subjectId, which FilterSelleTraRoleValues and the
			// licence check below depend on.
			RetrieveSubjectRolesList();
			FilterSelleTraRoleValues();
			ListAvailableWorkgroupWithPermission();

			// Example: subject holds a role only in workgroup 7, and the user administers only
			// workgroup 7, so the flag is true; a second membership on either side makes it false.
			_isLastWorkgroupForCurrentUser = _selleTraRoleList.Count == 1 && _workgroupList.Count == 1 && _selleTraRoleList.Keys.First() == _workgroupList.Keys.First();

			// The grid is bound only on the first request; on postback its rows come back from
			// view state, and cmd_Save_Click reads them.
			if (!IsPostBack)
			{
				WrapperDataSource unassignedWorkgroupDs = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof (WorkgroupDTOWrapper));
				WrapperDataSource assignedWorkgroupDs = MakeWrapperDataSource(_workgroupList.Values, typeof (WorkgroupDTOWrapper));

				WorkgroupDTOWrapper[] treeWorkdgroups = WebUtils.GenerateTreeDataSource(assignedWorkgroupDs.Cast<WorkgroupDTOWrapper>(), unassignedWorkgroupDs.Cast<WorkgroupDTOWrapper>(), WorkgroupDTOWrapper.GetIDFunc,
																								 WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc, WorkgroupDTOWrapper.GetSortOrder, 
																								 WorkgroupDTOWrapper.SetTreeDisplayTextFunc_Standard, true, false, null);

				grd_workgroups.DataSource = treeWorkdgroups;
				grd_workgroups.DataBind();
			}

			if (!(_bsMgr.IsManagerialDelegationFeatureLicensedForUser(_loginContext, _subjectId)))
			{
				// Column 4 holds chk_Delegator; once it is hidden, the check box reports Visible
				// as false in cmd_Save_Click, so no "-Delegator" suffix is saved.
				grd_workgroups.Columns[4].Visible = false;
			}
		}

		/// <summary>
		/// Counts data rows from 1 for the client "rownumber" attribute ("pr1", "pr2", ...).
		/// </summary>
		private int rowNumber = 1;

		protected void grd_workgroups_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
                WorkgroupDTOWrapper wrapper = e.Item.DataItem as WorkgroupDTOWrapper;
				DropDownList cbo_WorkgroupRoles = (DropDownList) e.Item.FindControl("cbo_SelleTraRoles");
				CheckBox chk_Monitor = (CheckBox) e.Item.FindControl("chk_Monitor");
				CheckBox chk_Delegator = (CheckBox) e.Item.FindControl("chk_Delegator");
				WorkgroupDTO wGroup = _workgroupList[wrapper.Dto.ObjectId];
				List<PermissionSet> listOfPermissions;

				bool isLockedWorkgroup = _bsMgr.IsLockedWorkgroup(wGroup.ExtSource, wGroup.ExtRef);

				// Locked workgroups stay editable only for a sysadmin when the subject is already
				// a member, and then without the blank role; otherwise the row is hidden.
				if (isLockedWorkgroup)
				{
					// Allow the system admin to edit locked workgroups if the edited user is already in the workgroup.
					if (_bsMgr.GetWorkgroupMember(_loginContext, _subjectId, wGroup.ObjectId) != null && _bsMgr.IsSysAdmin(_loginContext))
					{
						listOfPermissions = _selleTraRealRoles;
					}
					else
					{
						listOfPermissions = _allRoles;
						cbo_WorkgroupRoles.Enabled = false;
						e.Item.Visible = false;
					}
				}
				else
				{
					if (_isLastWorkgroupForCurrentUser)
					{
						listOfPermissions = _selleTraRealRoles;
					}
					else
					{
						listOfPermissions = _allRoles;
					}
				}

				cbo_WorkgroupRoles.DataSource = listOfPermissions;
				cbo_WorkgroupRoles.DataBind();

				// Example: "Sales-Monitor-Delegator" ticks Delegator and drops the last 10
				// characters to give "Sales-Monitor". The Monitor branch then drops 8 more to give
				// "Sales".
				if (_selleTraRoleList.ContainsKey(wGroup.ObjectId))
				{
					string roleName = _selleTraRoleList[wGroup.ObjectId];
					if (roleName.Contains("Delegator"))
				    {
				        chk_Delegator.Checked = true;
                        roleName = roleName.Substring(0, roleName.Length - ("Delegator".Length + 1));
				    }

				    // The exact test must come first: trimming "Monitor Only" as a suffix would
				    // leave "Moni".
				    if (roleName == "Monitor Only")
				    {
				        chk_Monitor.Checked = true;
				        cbo_WorkgroupRoles.SelectedValue = "Monitor Only";
				    }
                    else if (roleName.Contains("Monitor"))
					{
						chk_Monitor.Checked = true;
					    string prRole = roleName.Substring(0, roleName.Length - ("Monitor".Length + 1));
					    // A stored "Admin-Monitor" trims to "Admin", which the dropdown lists as
					    // "Admin Only".
					    if (prRole == "Admin")
					        cbo_WorkgroupRoles.SelectedValue = "Admin Only";
					    else 
						    cbo_WorkgroupRoles.SelectedValue = prRole;
                    }
					else
					{
                        chk_Monitor.Checked = false;
					    bool isKnown = false;
					    foreach (ListItem item in cbo_WorkgroupRoles.Items)
					    {
					        if (item.Value == roleName)
					        {
					            isKnown = true;
					            break;
					        }
					    }
						// A role missing from the list is added at the top with a "*" prefix, so
						// the current value can still be selected and shown.
						if (!isKnown && !Utils.StringIsEmpty(roleName))
						{
							cbo_WorkgroupRoles.Items.Insert(0, new ListItem(String.Format("*{0}", roleName), roleName));
						}
					    cbo_WorkgroupRoles.SelectedValue = roleName;
					}
				}
				else
				{
					// No entry means the subject is not a member, so the blank choice is selected.
					cbo_WorkgroupRoles.SelectedValue = String.Empty;
				}

				cbo_WorkgroupRoles.Attributes.Add("rownumber", "pr" + rowNumber.ToString());
				// The index and check states are captured as bound, so the client script receives
				// the row's starting values.
				cbo_WorkgroupRoles.Attributes["onchange"] = "return confirmChangePRRole('cbo','" + cbo_WorkgroupRoles.ClientID + "'," + wGroup.ObjectId + "," + cbo_WorkgroupRoles.SelectedIndex + ",'" + chk_Monitor.ClientID + "'," + chk_Monitor.Checked.ToString().ToLower(CultureInfo.InvariantCulture) + ", " + rowNumber + ",'" + chk_Delegator.ClientID + "'," + chk_Delegator.Checked.ToString().ToLower(CultureInfo.InvariantCulture) + ")";
				chk_Monitor.Attributes["onclick"] = "return confirmChangePRRole('chk','" + cbo_WorkgroupRoles.ClientID + "'," + wGroup.ObjectId + "," + cbo_WorkgroupRoles.SelectedIndex + ",'" + chk_Monitor.ClientID + "'," + chk_Monitor.Checked.ToString().ToLower(CultureInfo.InvariantCulture) + ")";
                // The delegator box is validated on the client against the same row's dropdown.
                chk_Delegator.Attributes["onclick"] = "return validateDelegator('" + chk_Delegator.ClientID + "', '" + cbo_WorkgroupRoles.ClientID + "');";
		        rowNumber++;
			}
			else
				e.Item.CssClass = "fieldlabel";
		}

		protected void cmd_Save_Click(object sender, EventArgs e)
		{
			// Shown before any work so a TaraUserException message is visible.
			lbl_ErrorMessage.Visible = true;
			try
			{
				foreach (DataGridItem item in grd_workgroups.Items)
				{
					// Cell 0 carries the workgroup id that keys _workgroupList.
					int id = int.Parse(item.Cells[0].Text);
					DropDownList cbo_SelleTraRoles = (DropDownList) item.Cells[2].FindControl("cbo_SelleTraRoles");
					CheckBox chk_Monitor = (CheckBox) item.Cells[3].FindControl("chk_Monitor");
					CheckBox chk_Delegator = (CheckBox)item.Cells[4].FindControl("chk_Delegator");

					WorkgroupDTO wGroup = _workgroupList[id];
					WorkgroupMemberDTO workgroupMember = _bsMgr.GetWorkgroupMember(_loginContext, _subjectId, wGroup.ObjectId);

					// Matches the binding rule: these rows were hidden and must not be treated as
					// cleared.
					if (_bsMgr.IsLockedWorkgroup(wGroup.ExtSource, wGroup.ExtRef) && workgroupMember == null)
					{
						// must have been hidden because I didn't have permission to change.
						continue;
					}

					// Fetched fresh per row; when set, the monitor suffix is added even with the
					// box unchecked.
					bool isAllMonitorRole = _bsMgr.GetWorkgroup(_loginContext, wGroup.ObjectId).IsAllMonitor;
					// Blank role with Monitor unchecked on a visible row means remove; nothing
					// happens if no member record exists.
					if (cbo_SelleTraRoles.SelectedValue == String.Empty && !chk_Monitor.Checked && item.Visible)
					{
						if (workgroupMember != null)
						{
							_bsMgr.DeleteWorkgroupMember(_loginContext, workgroupMember.ObjectId);

							// Removing the logged-in user from their current workgroup triggers
							// the logout path below.
							if (_subjectId == _loginContext.SubjectId && wGroup.ObjectId == _loginContext.WorkgroupId)
							{
								_deletedSelf = true;
							}
						}
					}
					else
					{
						if (workgroupMember == null)
						{
							workgroupMember = new WorkgroupMemberDTO();
							workgroupMember.WorkgroupId = wGroup.ObjectId;
							workgroupMember.SubjectId = _subjectId;
						}

					    string newRole = cbo_SelleTraRoles.SelectedValue;
                        if (chk_Monitor.Checked)
                        {
                            // Monitor checked with a blank role becomes "Monitor Only". Only
                            // "Monitor Only" and named roles get a monitor form.
                            if (newRole.Length == 0)
                            {
                                newRole = "Monitor Only";
                            }
                            else
                            {
                                if (newRole == "Monitor Only")
                                {
                                    newRole = "Monitor Only";
                                }
                                else
                                {
                                    // Example: "Admin Only" becomes "Admin-Monitor" and "Sales"
                                    // becomes "Sales-Monitor", the forms ItemDataBound parses
                                    // back.
                                    if (newRole == "Admin Only")
                                        newRole = "Admin-Monitor";
                                    else
                                        newRole = newRole + "-Monitor";
                                }
                            }
                        }   
							else 
							{
								if (isAllMonitorRole)
								{
									if (newRole == "Admin Only")
										newRole = "Admin-Monitor";
									else
									if (newRole == "")
										newRole = "Monitor Only";
									else
										newRole = newRole + "-Monitor";
								}
							}
                        
						// Appended last, giving "X-Monitor-Delegator", the order in which
						// ItemDataBound strips suffixes.
						if (chk_Delegator.Visible && chk_Delegator.Checked)
					    {
							newRole += "-Delegator";
					    }

					    // Saves only on change, so untouched rows make no write; a new member is
					    // saved whenever the role differs from the new DTO's value.
					    if (workgroupMember.WorkgroupRole != newRole)
					    {
					        // Set for a role change in any workgroup when the subject is the
					        // logged-in user.
					        if (workgroupMember.WorkgroupRole != newRole && _subjectId == _loginContext.SubjectId)
					        {
					            _updatedSelf = true;
					        }
					        workgroupMember.WorkgroupRole = newRole;
					        _bsMgr.SaveWorkgroupMember(_loginContext, workgroupMember);
					    }
					}
				}

				if (_updatedSelf)
				{
					// Re-enters the current workgroup after the user's own role changed.
					_bsMgr.ChangeWorkgroup(_loginContext, _loginContext.WorkgroupId);
				}

				if (_deletedSelf)
				{
					// Clears the current workgroup; if the subject still has none afterwards, the
					// session is ended and the user is sent to the no-workgroup page.
					_bsMgr.ChangeWorkgroup(_loginContext, 0);
					if (_loginContext.SubjectDTO.WorkgroupId == 0)
					{
                        UserLoginSession.Logout(SessionBase, true, true);
				        Response.Redirect(ResolveUrl("~/Public/NoWorkgroup.aspx"));
						
					}
				}
				// Reached only when every row saved without a TaraUserException; other exception
				// types propagate.
				_closeWindow = true;
			}
			catch (TaraUserException tEx)
			{
				lbl_ErrorMessage.Visible = true;
				lbl_ErrorMessage.Text = tEx.UserMessage;
			}
		}

		private void Page_PreRender()
		{
			// Warnings cover the subject's existing memberships and reach the client as a global
			// "warnings" variable.
			Dictionary<WebUtils.WorkgroupRoleWarningKey, WebUtils.WorkgroupRoleWarning> warnings = WebUtils.GetChangeWorkgroupRoleWarnings(_appMgr, _loginContext, new[] { _subjectId }, _selleTraRoleList.Keys);
			string warningString = WebUtils.WorkgroupRoleWarningsToString(warnings);

			ClientScript.RegisterClientScriptBlock(GetType(), "warnings", "var warnings = " + warningString + ";", true);
		}

		private void CheckPermissions()
		{
			// Checks the logged-in user's own admin rights, not the subject's.
			var wGroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", true, _appMgr.TaskGroupsForReviewEnabled(_loginContext));
			if (!_bsMgr.IsSysAdmin(_loginContext) && wGroups.Length == 0)
			{
				throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions, Resources.UserWorkgroups.ExMsg1, Resources.UserWorkgroups.ExMsg2 + _loginContext.SubjectId + Resources.UserWorkgroups.ExMsg3);
			}
		}

		private void RetrieveSubjectRolesList()
		{
			_selleTraRoleList = new Dictionary<int, string>();

			// A missing or unparsable "subjectid" becomes 0.
			_subjectId = Utils.ParseOptionalInt(Request["subjectid"], 0);
			_subjectName = _bsMgr.GetSubject(_loginContext, _subjectId, true).FullName;
			
            // Lists every workgroup of the subject, then makes one member lookup per workgroup to
            // read its role.
            WorkgroupDTO[] wGroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _subjectId, null, true, _appMgr.TaskGroupsForReviewEnabled(_loginContext));

            foreach (WorkgroupDTO wGroup in wGroups)
			{
				WorkgroupMemberDTO wMember = _bsMgr.GetWorkgroupMember(_loginContext, _subjectId, wGroup.ObjectId);
				if (wMember != null)
				{
					_selleTraRoleList[wGroup.ObjectId] = wMember.WorkgroupRole;
				}
			}
		}

		private void FilterSelleTraRoleValues()
		{

			grd_workgroups.Columns[2].Visible = true;

			if (_bsMgr.IsSelleTraLicensedForUser(_loginContext, _subjectId))
			{
				grd_workgroups.Columns[3].Visible = true;

				var subject = _bsMgr.GetSubject(_loginContext, _subjectId, true);
				var workgroup = _bsMgr.GetWorkgroup(_loginContext, subject.HomeWorkgroupId);
				var systemRole = subject.SystemRole;

				// A non-sysadmin system role caps the offered roles at that role's level;
				// sysadmins and empty system roles take the non-monitor, non-delegator list.
				if (systemRole != null && systemRole.Trim() != String.Empty && systemRole.Trim() != "SYSADMIN")						// don't filter for sysadmins, they can see everything.
			    {
			        _selleTraRealRoles = _appMgr.PermissionSets.ExtractRoleUnderMaximumRoleForWorkgroup(_loginContext, workgroup, _appMgr.PermissionSets.GetWorkgroupRole(systemRole));
			    } 
			    else 
			    {
                    _selleTraRealRoles = _appMgr.PermissionSets.ListNonMonitorNonDelegatorSelleTraWorkGroupRolesForWorkgroup(_loginContext, workgroup);
                }

                // "Monitor Only" is offered in both lists.
                _selleTraRealRoles.Add(_appMgr.PermissionSets.MonitorOnlyRole);

				// A copy, so adding the blank role leaves _selleTraRealRoles without it.
				_allRoles = new List<PermissionSet>(_selleTraRealRoles);
				_allRoles.Add(_appMgr.PermissionSets.BlankRole);

			}
			else
			{
				// Unlicensed subjects get no monitor column and only "Admin Only" or blank.
				grd_workgroups.Columns[3].Visible = false;
				_allRoles = new List<PermissionSet>();
				_allRoles.Add(_appMgr.PermissionSets.AdminOnlyRole);
				_allRoles.Add(_appMgr.PermissionSets.BlankRole);
				_selleTraRealRoles = new List<PermissionSet> { _appMgr.PermissionSets.AdminOnlyRole };
			}
		}

		private void ListAvailableWorkgroupWithPermission()
		{
            WorkgroupDTO[] wGroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", true, _appMgr.TaskGroupsForReviewEnabled(_loginContext));
            // ToDictionary throws if two workgroups share an ObjectId.
            _workgroupList = wGroups.ToDictionary(w => w.ObjectId);
		}
	}
}
