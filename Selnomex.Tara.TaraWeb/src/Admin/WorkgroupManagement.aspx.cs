/*
 * Drives the administrator page that lists the child workgroups and taskgroups of one selected
 * workgroup and offers actions on it. On the first load the page works out which workgroup to show
 * from the request, caches the subject's visible workgroups in Session, and keeps the selected ID,
 * the parent ID and the return path in ViewState. Every load then checks admin rights, sets
 * control visibility, binds both grids, builds the breadcrumb and decides which action buttons
 * appear, in an order where later steps read values set by earlier ones. Action handlers redirect
 * to other admin pages with a return path built back to this page. Deletion goes through the
 * business interface; when reviews are attached, a sysadmin gets a jQuery confirm dialog that
 * posts to the static ConfirmDelete web method, which deletes, refreshes the cached list and
 * returns the parent ID for navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using log4net;
using System.Reflection;
using DTOs = Selnomex.Tara.BSInterface.DTOs;
using Configs = Selnomex.Tara.BSInterface.Configs;

namespace Selnomex.Tara.TaraWeb.Admin
{
    /// <summary>
    /// Relies on _bsMgr and _loginContext from TaraPage for every service call and permission
    /// check.
    /// </summary>
    public class WorkgroupManagement : TaraPage
    {
        // have to store these values in ViewState for back-and-forth from Edit Workgroup page
        protected int? WorkgroupID
        {
            // The cast yields null until a value has been stored, so callers that use .Value rely
            // on PageLoadEvent having set WorkgroupID on the first request.
            get { return (int?)ViewState["WorkgroupID"]; }
            set { ViewState["WorkgroupID"] = value; }
        }
        /// <summary>
        /// Set on every load by LoadBreadcrumbTrail from the ancestor list; null or zero means
        /// there is no parent, which hides the Back button and skips the redirect after a delete.
        /// </summary>
        protected int? ParentWorkgroupID
        {
            get { return (int?)ViewState["ParentWorkgroupID"]; }
            set { ViewState["ParentWorkgroupID"] = value; }
        }
        /// <summary>
        /// Filled from the ReturnPath request value on the first load only, and stored under the
        /// ViewState key ReturnPath.
        /// </summary>
        protected string ReturnUrl
        {
            get { return (string)ViewState["ReturnPath"]; }
            set { ViewState["ReturnPath"] = value; }
        }
        
        
        /// <summary>
        /// All workgroups and taskgroups visible to the current subject. It is loaded on the first
        /// request and shared through Session["_workgroups"] with later postbacks and with
        /// ConfirmDelete, which overwrites it after a delete.
        /// </summary>
        protected DTOs.WorkgroupDTO[] _workgroups;
        protected bool _isOnlyWorkgroupAdmin;
        /// <summary>
        /// Filled by WorkgroupManagementValidation, so any read before that call in PageLoadEvent
        /// sees false.
        /// </summary>
        protected bool _isSysAdmin = false;
        /// <summary>
        /// Fallback selection when the resolved workgroup is not in the visible list.
        /// </summary>
        protected const int RootWorkgroupID = 1;
        protected bool _hasExternalGroups;

        protected Code.TagBlock.StyleTag StyleTag1;
        protected Code.TagBlock.StyleTag StyleTag2;
        protected Code.TagBlock.ScriptTag ScriptTag1;
        protected Code.TagBlock.ScriptTag ScriptTag2;
        protected HtmlForm Form1;
        protected Label Label1;
        protected ValidationSummary ValidationSummary1;
        protected Literal litBreadcrumbTrail;
        protected Label lbl_Success;
        protected Label lbl_NoAdminPermission;
        protected Label Label2;
        protected DataGrid grd_workgroups;
        protected Panel pnl_WorkgroupManagement;
        protected LinkButton cmd_WorkgroupReviewTypes;
        protected LinkButton cmd_WorkgroupSettings;
        protected LinkButton cmd_WorkgroupMetrics;
        protected LinkButton cmd_WorkgroupEdit;
        protected HyperLink hplCopyEmail;
        protected LinkButton cmd_WorkgroupLicense;
        protected LinkButton cmd_WorkgroupDelete;
        protected HiddenField hdnMsgConfirmDeleteWorkgroup;
        protected HiddenField hdnMsgConfirmDeleteTaskgroup;
        protected HtmlGenericControl li_AddNew;
        protected LinkButton cmd_AddNew;
        protected HtmlGenericControl li_Members;
        protected LinkButton cmd_WorkgroupMembers;
        protected HtmlGenericControl li_Back;
        protected LinkButton cmd_WorkgroupBack;
        protected Label lbl_TaskgroupSuccess;
        protected HtmlGenericControl div_taskgroup;
        protected Label Label4;
        protected DataGrid grd_taskgroups;
        protected HtmlGenericControl ul_taskgroup;
        protected HtmlGenericControl li_AddNewTaskgroup;
        protected LinkButton cmd_AddNewTaskgroup;
        protected CommonControls.SystemIsBusy ctl_SystemIsBusy;
        
        /// <summary>
        /// Template for string.Format. Doubled braces become literal JavaScript braces. {0} is the
        /// dialog title, already quoted as a JavaScript string. {1} is the session ID, {2} the
        /// workgroup ID, and {3} the URL prefix that the returned parent ID is appended to. The
        /// progress bar only animates, adding 3 every 50 ms and wrapping with modulo 95, until the
        /// AJAX call to ConfirmDelete returns. A positive result closes the dialog and navigates;
        /// an error shows its text and re-enables both buttons.
        /// </summary>
        const string jqConfirm = @"<script language=""JavaScript"">
var timeoutRef;
function startProgressBar()
{{
    var currValue = $('#progressbar').progressbar('value');
    currValue = currValue % 95;
    $('#progressbar').progressbar('value', currValue+3);
    timeoutRef = setTimeout(startProgressBar, 50);
}}

function stopProgressBar()
{{
    if(timeoutRef)
    {{
        clearTimeout(timeoutRef);
    }}
}}

function callConfirmDelete() {{
    jQuery.ajax({{
        url: 'WorkgroupManagement.aspx/ConfirmDelete',
        type: 'POST',
        dataType: 'json',
        data: JSON.stringify({{
            'sessionId': '{1}&{2}'
        }}),
        contentType: 'application/json; charset=utf-8',
        success: function(data) {{
            stopProgressBar();
            if(data.d > 0) {{
                $('#ConfirmDelete').dialog('close');
                location.href = '{3}' + data.d;  // take us back to the previous group
            }}
        }},
        error: function(xhr, status, error) {{
            $('#ConfirmDelete').text(error);
            $('#progressbar').hide();
            $('#ConfirmDeleteButton').button('option', 'disabled', false);
            $('#CancelDeleteButton').button('option', 'disabled', false);
        }}
    }})
}}

$(function() {{
    $('#ConfirmDelete').dialog({{
        open: function() {{
            // force cancel as the default button
            $('#CancelDeleteButton').focus(); 
        }},
        resizable: false,
        height: 'auto',
        width: 400,
        modal: true,
        title: {0},
        closeText: '',
        buttons: [
            {{
                id   : 'ConfirmDeleteButton',
                text : 'Delete',
                click: function() {{
                    try {{
                      $('#ConfirmDeleteButton').button('option', 'disabled', true);
                      $('#CancelDeleteButton').button('option', 'disabled', true);
                    }} catch(err) {{ }}
                    $('#progressbar').progressbar({{
                        value: 0
                    }});
                    startProgressBar();
                    callConfirmDelete();
                }}
            }},
            {{
                id   : 'CancelDeleteButton',
                text : 'Cancel',
                click: function() {{
                    $(this).dialog('close');
                }}
            }}
        ]
    }})
}});
</script>"; 


        /// <summary>
        /// Runs the load steps in a fixed order. Validation sets _isSysAdmin before display,
        /// binding and button logic use it, and LoadBreadcrumbTrail sets ParentWorkgroupID before
        /// RefreshActionButtons reads it to decide on the Back button.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DefaultDisplay();

            // The visible list is fetched only on the first request; postbacks reuse the Session
            // copy, so the grids bind against the same data the user saw.
            if (!IsPostBack)
            {
                _workgroups = _bsMgr.ListWorkgroupsVisibleForSubject(_loginContext);
                Session["_workgroups"] = _workgroups;
            }
            else
            {
                _workgroups = (DTOs.WorkgroupDTO[])Session["_workgroups"];
            }

            if (!IsPostBack)
            {
                // Resolution example: WorkgroupID=42 in the request, where 42 is a visible
                // taskgroup whose parent is 7, selects 7. A missing, non-numeric or non-visible
                // value falls back to the subject's own workgroup, and if that is not visible
                // either, to RootWorkgroupID.
                int workgroupID;
                string strId = Request["WorkgroupID"];
                if (!int.TryParse(strId, out workgroupID) || _workgroups.FirstOrDefault(w => w.ObjectId == workgroupID) == null)
                {
                    workgroupID = _loginContext.WorkgroupId;
                }

                // this may be a taskgroup ID, so if it is, look up the parent workgroup
                DTOs.WorkgroupDTO wg = _workgroups.FirstOrDefault(w => w.ObjectId == workgroupID);
                if (wg != null)
                {
                    if (wg.IsTaskgroup)
                    {
                        WorkgroupID = wg.ParentWorkgroupId;
                    }
                    else
                    {
                        WorkgroupID = wg.ObjectId;
                    }
                }
                else
                {
                    WorkgroupID = RootWorkgroupID;
                }
                
                // The metrics link needs both admin rights on the selected workgroup and the
                // ReviewMetrics configuration with its first integer parameter true; this is
                // evaluated only on the first load.
                cmd_WorkgroupMetrics.Visible =
                    _bsMgr.IsSysadminOrWorkgroupAdmin(_loginContext, WorkgroupID.Value)
                    && _bsMgr.GetConfiguration(_loginContext, Configs.ObjectType.WORKGROUP, WorkgroupID.Value, "ReviewMetrics").IsIntParam1True;

                ReturnUrl = Request["ReturnPath"];
            }  // if !IsPostBack

            WorkgroupManagementValidation();
            WorkgroupManagementDisplayMode();
            BindWorkgroupDatagrid();
            LoadBreadcrumbTrail();
            RefreshActionButtons();

            // Recomputed on every load from the group system connectors; true when any of them
            // uses external groups.
            _hasExternalGroups = CanGroupsBeAddedFromExternalSystems();
        }

        private void DefaultDisplay()
        {
            lbl_Success.Visible = false;
            lbl_NoAdminPermission.Visible = false;
        }

        /// <summary>
        /// Returns true only when every listed action button and the Add Taskgroup button are
        /// hidden, so the no-permission label shows when the user has nothing to act on.
        /// </summary>
        private bool ShowNoPermissionWarningMsg()
        {
            if (!(!cmd_WorkgroupReviewTypes.Visible
               && !cmd_WorkgroupSettings.Visible
               && !hplCopyEmail.Visible
               && !cmd_WorkgroupMembers.Visible
               && !cmd_WorkgroupLicense.Visible
               && !cmd_WorkgroupEdit.Visible
               && !cmd_WorkgroupDelete.Visible
               && !cmd_AddNew.Visible)
               || cmd_AddNewTaskgroup.Visible)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

          // if he is a SysAdmin or he is a Workgroup Admin of the selected Workgroup
          // give him the right to see pages
        private bool StandardPermission()
        {
            // && binds tighter than ||, so a sysadmin passes without a selected workgroup; anyone
            // else needs both a selected workgroup and admin rights on it.
            if (_isSysAdmin || WorkgroupID.HasValue && _bsMgr.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool WorkgroupLicenseURLPermission()
        {
            // Shows the License button when the user is a sysadmin, a workgroup admin or a master
            // license admin for the selected workgroup, and one of the two license pages is
            // reachable; cmd_WorkgroupLicense_Click tries those pages in the same order.
            if (_isSysAdmin || WorkgroupID.HasValue && _bsMgr.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value) || (WorkgroupID.HasValue && _bsMgr.IsMasterLicenseAdminForWorkgroup(_loginContext, WorkgroupID.Value)))
            {
                if(WorkgroupLicense_AccessLicenseManagement() || WorkgroupLicense_AccessCreateMasterLicense())
                {
                    return true;
                }
            }
            return false;
        }

        // the user is main owner's admin ONLY
        // the workgroup must have a license
        private bool WorkgroupLicense_AccessLicenseManagement()
        {
            // Requires WorkgroupID to have a value. A master license admin for the workgroup
            // always gets access; a workgroup admin gets access only when the workgroup's license
            // file is owned by this same workgroup.
            bool lookInOwnerWrokgroup = false;

            // does the selected workgroup have a license in it
            DTOs.WorkgroupDTO wkgRecord = _bsMgr.GetWorkgroup(_loginContext, WorkgroupID.Value);            
            DTOs.LicenseFileDTO licenseDTO = _bsMgr.GetLicenseFile(_loginContext, wkgRecord.LicenseId);
            // A null license file, or one whose WorkgroupId differs from the selection, leaves the
            // flag false.
            if (licenseDTO != null && licenseDTO.WorkgroupId == WorkgroupID.Value)
            {
                lookInOwnerWrokgroup = true;            
            }

            // check the main owner's admin admin license admin
            if (_bsMgr.IsMasterLicenseAdminForWorkgroup(_loginContext, WorkgroupID.Value))
            {
                return true;
            }

            // check if there is a license at the selected workgroup            
            if (_bsMgr.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value))
            {
                if (lookInOwnerWrokgroup)
                {
                    return true;
                }
            }   
            return false;
        }

        private bool WorkgroupLicense_AccessCreateMasterLicense()
        {
            // Allowed only for a workgroup admin whose workgroup may create a master license, has
            // no license of its own, and contains no sub-workgroups, no reviews and no users whose
            // home workgroup it is. All lookups run before the admin check, so each call makes
            // several service calls even for non-admins.
            bool isSelectedWorkgroupHasLicense = false;

            // is the selected work group 
            // 1 - selected workgroup owners?
            // 2 - does it contain subworkgroup?
            // 3 - does it contain review?
            // 4 - does it contain user home workgroup?
            DTOs.WorkgroupDTO wkgRecord = _bsMgr.GetWorkgroup(_loginContext, WorkgroupID.Value);
            DTOs.LicenseFileDTO licenseDTO = _bsMgr.GetLicenseFile(_loginContext, wkgRecord.LicenseId);
            if (licenseDTO != null && licenseDTO.WorkgroupId == WorkgroupID.Value)
            {
                isSelectedWorkgroupHasLicense = true;
            }
            bool isContainSubWorkgroup = IsContainSubWorkgroup();
            bool isContainReview = IsContainReview();
            bool isContainUserHomeWorkgroup = IsContainUserHomeWorkgroup();            

            if (WorkgroupID.HasValue && _bsMgr.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value) 
                                     && _bsMgr.CanCreateMasterLicense(_loginContext, WorkgroupID.Value)
                                     && !isSelectedWorkgroupHasLicense
                                     && !isContainSubWorkgroup
                                     && !isContainReview
                                     && !isContainUserHomeWorkgroup)
            {
                return true;
            }
            return false;
        }

        private bool IsContainSubWorkgroup()
        {
            return _bsMgr.IsContainSubWorkgroup(_loginContext, WorkgroupID.Value);
        }

        private bool IsContainReview()
        {            
            DTOs.ListReviewDTO listReviewInputDTO = new DTOs.ListReviewDTO();
            listReviewInputDTO.WorkgroupId = WorkgroupID.Value;                
            // Any review listed for the workgroup counts; an empty array means none.
            return _bsMgr.ListReviews(_loginContext, listReviewInputDTO).Length == 0 ? false : true;
        }

        private bool IsContainUserHomeWorkgroup()
        {            
            // True when at least one subject has this workgroup as home workgroup.
            return _bsMgr.GetListOfSubjectsByHomeWorkgroupId(_loginContext, WorkgroupID.Value).Count > 0 ? true : false;
        }

        #region Control Event Methods
        #region Action Buttons
        protected void cmd_WorkgroupReviewTypes_Click(object sender, EventArgs e)
        {
            // Each action handler builds its target URL with GenerateUrlWithReturnPath, so the
            // target page can return to the currently selected workgroup.
            string url = GenerateUrlWithReturnPath("ReviewTypeManagement.aspx", null, false, WorkgroupID.Value);
            Response.Redirect(url);
        }

        protected void cmd_WorkgroupSettings_Click(object sender, EventArgs e)
        {
            // The workgroup ID travels as refobjectid, so workgroupID is passed as null to avoid a
            // second workgroupid value; isTaskGroup false still adds isTaskgroup=False.
            string url = GenerateUrlWithReturnPath("ConfigurationSettings.aspx", string.Format("mode=list&obj=workgroup&refobjectid={0}", WorkgroupID.Value), false, null);
            Response.Redirect(url);
        }

        protected void cmd_WorkgroupEdit_Click(object sender, EventArgs e)
        {
            string url = GenerateUrlWithReturnPath("EditWorkgroup.aspx", "pagemode=edit", false, WorkgroupID.Value);
            Response.Redirect(url);
        }

        protected void cmd_WorkgroupMetrics_Click(object sender, EventArgs e)
        {
            // Goes straight to the MVC metrics page, without a return path.
            Response.Redirect(string.Format("~/AdminMVC/ReviewMetrics/Index?workgroupId={0}", WorkgroupID.Value));
        }

        protected void cmd_WorkgroupDelete_Click(object sender, EventArgs e)
        {
            // Response.Redirect without the endResponse argument ends the request, so the first
            // redirect that fires below stops the remaining steps.
            if (DeleteWorkgroup(WorkgroupID.Value))
            {
                // If the delete left the logged-in subject with WorkgroupId 0, the session is
                // ended and the user is sent to the no-workgroup page.
                if (_loginContext.SubjectDTO.WorkgroupId == 0)
                {
                    UserLoginSession.Logout(SessionBase, true, true);
                    Response.Redirect(this.ResolveUrl("~/Public/NoWorkgroup.aspx"));
                }

                // Lifted comparison: a null ParentWorkgroupID compares as false, so the page
                // re-renders instead of redirecting.
                if (ParentWorkgroupID > 0)
                {
                    // HACK: Passing Hard Coded string "WorkgroupManagement.aspx" due to it is in Admin Folder. Can not use this.ResolveUrl
                    string url = GenerateUrlWithReturnPath("WorkgroupManagement.aspx", null, null, ParentWorkgroupID);
                    Response.Redirect(url);
                }
            }
        }

        protected void cmd_WorkgroupLicense_Click(object sender, EventArgs e)
        {
            // Checked in the same order as WorkgroupLicenseURLPermission, so license management
            // wins when both apply; if neither applies, the click does nothing.
            if (WorkgroupLicense_AccessLicenseManagement())
            {
                // Concatenating the nullable WorkgroupID adds an empty string when it is null.
                Response.Redirect("LicenseManagement.aspx?workgroupid=" + WorkgroupID);
            }
            else if (WorkgroupLicense_AccessCreateMasterLicense())
            {
                Response.Redirect("MasterLicenseManagement.aspx?workgroupid=" + WorkgroupID + "&mode=add");
            }
        }
        #endregion

        protected void cmd_AddNew_Click(object sender, EventArgs e)
        {
            string url;
            // string.Compare with ignoreCase true matches the posted event argument to
            // LOCKEDWORKGROUP regardless of case; any other value, including none, opens the
            // unlocked new-workgroup mode.
            if (string.Compare(Request[postEventArgumentID], LOCKEDWORKGROUP, true) == 0)
            {
                url = GenerateUrlWithReturnPath("EditWorkgroup.aspx", string.Format("parentworkgroupid={0}&pagemode=NEWLOCKED", WorkgroupID), false, null);
                
            }
            else
            {
                url = GenerateUrlWithReturnPath("EditWorkgroup.aspx", string.Format("parentworkgroupid={0}&pagemode=NEWUNLOCKED", WorkgroupID), false, null);
            }
            Response.Redirect(url);
        }

        protected void cmd_WorkgroupMembers_Click(object sender, EventArgs e)
        {
            string url = GenerateUrlWithReturnPath("UserAdmin.aspx", null, null, WorkgroupID.Value);
            Response.Redirect(url);
        }

        protected void cmd_WorkgroupBack_Click(object sender, EventArgs e)
        {
            // Navigates to the parent workgroup's management page, whose return path points back
            // to the current selection.
            if (ParentWorkgroupID > 0)
            {
                // HACK: Passing Hard Coded string "WorkgroupManagement.aspx" due to it is in Admin Folder. Can not use this.ResolveUrl
                string url = GenerateUrlWithReturnPath("WorkgroupManagement.aspx", null, null, ParentWorkgroupID);
                Response.Redirect(url);
            }
        }
        #endregion

        #region Taskgroup management and control event methods
        protected void cmd_AddNewTaskgroup_Click(object sender, EventArgs e)
        {
            // Passing true adds isTaskgroup=True to the query alongside the selected workgroup as
            // parentworkgroupid.
            string url = GenerateUrlWithReturnPath("EditWorkgroup.aspx", string.Format("parentworkgroupid={0}&pagemode=NEWUNLOCKED", WorkgroupID), true, null);
            Response.Redirect(url);
        }

        void grd_taskgroups_EditCommand(object source,DataGridCommandEventArgs e)
        {
            // The row's workgroup ID comes from the hidden label that grd_taskgroups_ItemDataBound
            // filled.
            Label workgroupID = (Label)grd_taskgroups.Items[e.Item.ItemIndex].FindControl("hdnWorkgroupId");
            int wkrgId = System.Convert.ToInt32(workgroupID.Text);
            DTOs.WorkgroupDTO workgroupRecord = _bsMgr.GetWorkgroup(_loginContext, wkrgId);

            // The return path here is URL-encoded and points at the taskgroup's parent as fetched
            // from the service, not at the ViewState WorkgroupID.
            Response.Redirect("EditWorkgroup.aspx?pagemode=edit&isTaskgroup=true&workgroupid=" + wkrgId + "&returnpath=" + Server.UrlEncode("WorkgroupManagement.aspx?workgroupid=" + workgroupRecord.ParentWorkgroupId)); 
        }

        protected void btnDeleteWorkgroup_OnCommand(object source, CommandEventArgs e)
           {
                // The command argument is the row's ObjectId, set in grd_taskgroups_ItemDataBound;
                // Convert.ToInt32 throws on a non-numeric value.
                int workgroupID = System.Convert.ToInt32(e.CommandArgument.ToString());
                DTOs.WorkgroupDTO wkrgobj = _bsMgr.GetWorkgroup(_loginContext, workgroupID);                
                // The kind of group is read before deleting so the success message can be chosen
                // afterwards; a null lookup counts as not a taskgroup.
                var isTaskgroup = (wkrgobj != null && wkrgobj.IsTaskgroup) ? true : false;

                var isworkgroupDeleted = DeleteWorkgroup(workgroupID);
                // Only a deleted taskgroup shows a success message here; a deleted workgroup just
                // gets the rebound grid from DeleteWorkgroup.
                if (isworkgroupDeleted && isTaskgroup)
                {
                    ShowTaskgroupManagementSuccessMsg(true , GetLocalResourceObject("DeleteTaskgroupSuccess").ToString());
                }
           }

        #endregion

        #region Datagrid Event Methods
        private void grd_workgroups_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Without that license for the current user, column 3 (the public flag) is hidden on
            // every row, the header included.
            if(!_bsMgr.IsPleaseComposeLicensedForCurrentUser(_loginContext))
            {
                e.Item.Cells[3].Visible = false;
            }

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                WorkgroupDTOWrapper dataItemWrapper = (WorkgroupDTOWrapper) e.Item.DataItem;
                // Cell 1 holds the workgroup name and is replaced with the service's icon markup,
                // built from the row's external source and reference and the logged-in subject's
                // external reference.
                e.Item.Cells[1].Text = _bsMgr.DisplayIcons("workgroup", e.Item.Cells[1].Text, dataItemWrapper.Dto.ExtSource,
                                                       dataItemWrapper.Dto.ExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);


                if (dataItemWrapper.IsPublic) {
                  e.Item.Cells[3].Text = "Y";
                }
                else {
                  e.Item.Cells[3].Text = string.Empty;
                }

                if (dataItemWrapper.IsAllMonitor) {
                  e.Item.Cells[4].Text = "Y";
                }
                else {
                  e.Item.Cells[4].Text = string.Empty;
                }

                // For all monitor and public, we want to display a blank instead of "false"
           }

            // Column 5 is shown only to sysadmins, and this is applied to every row type so header
            // and data cells stay aligned.
            e.Item.Cells[5].Visible = _isSysAdmin;
        }

        private void grd_taskgroups_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                var rowIso = (WorkgroupDTOWrapper)e.Item.DataItem;
                // Cell 6 holds a hidden label and cell 4 the delete button; both receive the row's
                // ObjectId so EditCommand and the delete command can find the workgroup again.
                Label hdn = (Label)e.Item.Cells[6].FindControl("hdnWorkgroupId");
                LinkButton del = (LinkButton)e.Item.Cells[4].FindControl("btnDeleteWorkgroup");
                e.Item.Cells[0].Text = _bsMgr.DisplayIcons("workgroup", e.Item.Cells[0].Text, rowIso.Dto.ExtSource, rowIso.Dto.ExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);
                HyperLink hplNavigate = (HyperLink)e.Item.FindControl("hplCopyEmail");
                hplNavigate.NavigateUrl = "#";
                // Opens the copy-email popup for this taskgroup; NavigateUrl "#" keeps the link
                // itself from navigating.
                hplNavigate.Attributes.Add("onclick", string.Format("Javascript:openPopupWindow('../CommonControls/CopyEmail.aspx?workgroupId={0}', 600);", ((WorkgroupDTOWrapper)e.Item.DataItem).ObjectId));

                // Rows whose status cell (5) contains False are hidden but still bound, so the
                // indexes in grd_taskgroups.Items stay aligned with the rows.
                string status = e.Item.Cells[5].Text;
                if (status.Contains("False"))
                {
                    e.Item.Visible = false;
                }
                hdn.Text = rowIso.ObjectId;
                del.CommandArgument = rowIso.ObjectId.ToString();
             }
        }
        #endregion

        #region Utility methods
        protected void RefreshActionButtons()
        {
            // Back is hidden for a null, zero or negative parent ID and is never made visible
            // here, so otherwise it keeps its markup state.
            if (ParentWorkgroupID == null || ParentWorkgroupID<=0) {
              cmd_WorkgroupBack.Visible = false;
            }

            // Disable the Review Types button based on the config settings
            bool disableReviewTypes = _bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.WORKGROUP,
                                                                                WorkgroupID.Value, "DisableReviewTypes");

            cmd_WorkgroupReviewTypes.Visible = StandardPermission() && !disableReviewTypes;
            // Sysadmins always see Settings; a workgroup admin sees it only when
            // DisableConfigurationsForWorkgroupAdmin is not permitted by configuration for this
            // workgroup.
            cmd_WorkgroupSettings.Visible = _isSysAdmin || (WorkgroupID != null) && _bsMgr.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value) &&
                                            !_bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.WORKGROUP,
                                                                                       WorkgroupID.Value, "DisableConfigurationsForWorkgroupAdmin");
            hplCopyEmail.Visible                = StandardPermission();
            cmd_WorkgroupMembers.Visible        = StandardPermission();
            cmd_WorkgroupLicense.Visible        = WorkgroupLicenseURLPermission();

            // The admin branch leaves cmd_WorkgroupDelete as WorkgroupManagementDisplayMode set it
            // from CheckIfWorkgroupCanBeDeleted; non-admins always lose it.
            if (_isSysAdmin || (WorkgroupID != null && _bsMgr.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value)))
            {
                cmd_WorkgroupEdit.Visible = true;
                cmd_AddNew.Visible = true;
                cmd_AddNewTaskgroup.Visible = true;
            }
            else
            {
                cmd_WorkgroupEdit.Visible   = false;
                cmd_WorkgroupDelete.Visible = false;
                cmd_AddNew.Visible          = false;
                cmd_AddNewTaskgroup.Visible = false;
            }

            // Must run after all the visibilities above, because ShowNoPermissionWarningMsg reads
            // them.
            lbl_NoAdminPermission.Visible = ShowNoPermissionWarningMsg();
        }

        protected void LoadBreadcrumbTrail()
        {
            if (WorkgroupID.HasValue)
            {
                DTOs.WorkgroupDTO[] workgroupAncestors = _bsMgr.GetWorkgroupAncestors(_loginContext, WorkgroupID.Value, true);

                var breadcrumbInputItems = workgroupAncestors.Select(a => new WebUtils.BreadcrumbInputItem
                {
                    Text = a.WorkgroupName,
                    Url = GenerateUrlWithReturnPath("WorkgroupManagement.aspx", null, null, a.ObjectId)
                }).ToArray();

                // The parent is the ParentWorkgroupId of the last ancestor entry; an empty array
                // gives 0 from LastOrDefault, which hides Back.
                ParentWorkgroupID = workgroupAncestors.Select(a => a.ParentWorkgroupId).LastOrDefault();

                string breadcrumb = WebUtils.GenerateBreadcrumbTrail(null, breadcrumbInputItems);
                // For WorkgroupID 7 the generated trail is followed by " (ID:7)".
                litBreadcrumbTrail.Text = breadcrumb + string.Format(" (ID:{0})", WorkgroupID.Value);
            }
        }

        protected int? GetSelectedWorkgroupID()
        {
            // SelectedIndex is -1 when no row is selected, which gives null; otherwise the grid's
            // data key is parsed, which throws if it is not numeric.
            if (grd_workgroups.SelectedIndex >= 0) return int.Parse(grd_workgroups.DataKeys[grd_workgroups.SelectedIndex].ToString());
            return null;
        }

        /// <summary>
        /// Every URL ends with returnpath=WorkgroupManagement.aspx?workgroupid= followed by the
        /// ViewState WorkgroupID, not the workgroupID argument. Example: ("EditWorkgroup.aspx",
        /// "pagemode=edit", false, 7) with WorkgroupID 7 gives
        /// EditWorkgroup.aspx?pagemode=edit&amp;&amp;isTaskgroup=False&amp;workgroupid=7&amp;returnpath=WorkgroupManagement.aspx?workgroupid=7.
        /// The double ampersand comes from the &amp; appended to the query string plus the join
        /// separator.
        /// </summary>
        protected string GenerateUrlWithReturnPath(string baseUrl, string queryString, bool? isTaskGroup, int? workgroupID)
        {
            var urlValues = new List<string>();
            if (!queryString.IsNullOrWhiteSpace()) urlValues.Add(string.Format("{0}&", queryString));
            // A null flag adds nothing; true and false are written as True and False.
            if (isTaskGroup != null) urlValues.Add(string.Format("isTaskgroup={0}", isTaskGroup));
            if (workgroupID != null) urlValues.Add(string.Format("workgroupid={0}", workgroupID));
            urlValues.Add(string.Format("returnpath=WorkgroupManagement.aspx?workgroupid={0}", this.WorkgroupID));

            return string.Format("{0}?{1}", baseUrl, string.Join("&", urlValues.ToArray()));
        }

        private void WorkgroupManagementValidation()
        {
            DTOs.WorkgroupDTO[] workgroups;
            // Lists the workgroups where the subject holds the WORKGROUPADMIN role; together with
            // the general admin check, this decides access to the page.
            workgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", true);
            // Throws a not-permitted user error unless the subject is a workgroup admin or holds
            // that role in at least one workgroup; the message includes the subject ID.
            if (!_bsMgr.IsWorkgroupAdmin(_loginContext) && workgroups.Length == 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.NotPermitted, Resources.WorkgroupManagement.ExMsg1, Resources.WorkgroupManagement.ExMsg2 + _loginContext.SubjectId + Resources.WorkgroupManagement.ExMsg3);
            }

            _isOnlyWorkgroupAdmin = _bsMgr.IsWorkgroupAdmin(_loginContext);
            _isSysAdmin = _bsMgr.IsSysAdmin(_loginContext);
        }
        private void WorkgroupManagementDisplayMode()
        {
            // With taskgroups disabled, all taskgroup UI is hidden, and BindWorkgroupDatagrid also
            // skips binding that grid.
            if (AppManager.TaskGroupsForReviewEnabled(_loginContext) == false)
            {
                li_AddNewTaskgroup.Visible = false;
                ul_taskgroup.Visible = false;
                div_taskgroup.Visible = false;
            }

            // Sets the Delete button from the service; RefreshActionButtons runs later and hides
            // it again for non-admins.
            cmd_WorkgroupDelete.Visible = _bsMgr.CheckIfWorkgroupCanBeDeleted(_loginContext, WorkgroupID.Value);
            hplCopyEmail.NavigateUrl = "#";
            hplCopyEmail.Attributes.Add("onclick", string.Format("javascript:openPopupWindow('../CommonControls/CopyEmail.aspx?workgroupId={0}', 600);", WorkgroupID.Value));
        }

        private bool CanGroupsBeAddedFromExternalSystems()
        {
            return WebUtils.GetSysconList(_bsMgr, _loginContext, WebUtils.SysconMode.GROUP, false).Any(s => s.UsesExternalGroups);
        }

        private void BindWorkgroupDatagrid()
        {
            // Only direct children of the selected workgroup are shown, split into workgroups and
            // taskgroups. Taskgroups also require sysadmin rights or admin rights on their parent,
            // which is checked through the service for each candidate.
            var workgroups = _workgroups.Where(w => !w.IsTaskgroup && w.ParentWorkgroupId == WorkgroupID).OrderBy(w => w.WorkgroupName).ToArray();
            var taskgroups = _workgroups.Where(w => w.IsTaskgroup && w.ParentWorkgroupId == WorkgroupID && (_isSysAdmin || _bsMgr.IsWorkgroupAdmin(_loginContext, w.ParentWorkgroupId))).OrderBy(w => w.WorkgroupName).ToArray();

            var wrapper = MakeWrapperDataSource(workgroups, typeof(WorkgroupDTOWrapper));
            foreach (WorkgroupDTOWrapper workgroup in wrapper.Cast<WorkgroupDTOWrapper>())
            {
                // Counts each child's own non-taskgroup children in the cached list; for a child 9
                // with children 11 and 12 the value is 2.
                workgroup.TotalSubWorkgroups = _workgroups.Count(w => !w.IsTaskgroup && w.ParentWorkgroupId == workgroup.Dto.ObjectId);
            }

            var wrapperTeams = MakeWrapperDataSource(taskgroups, typeof(WorkgroupDTOWrapper));

            var bindingData = WebUtils.GenerateTreeDataSource(wrapper.Cast<WorkgroupDTOWrapper>(), new WorkgroupDTOWrapper[0], WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc, WorkgroupDTOWrapper.GetSortOrder, WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList, displayFullPath: true, showHidden: false, sortComparer: WorkgroupDTOWrapper.SortComparer);
            grd_workgroups.DataSource = bindingData;
            grd_workgroups.DataBind();

            if (AppManager.TaskGroupsForReviewEnabled(_loginContext))
            {
                var teamBindingData = WebUtils.GenerateTreeDataSource(wrapperTeams.Cast<WorkgroupDTOWrapper>(), new WorkgroupDTOWrapper[0], WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc, WorkgroupDTOWrapper.GetSortOrder, WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList, displayFullPath: true, showHidden: false, sortComparer: WorkgroupDTOWrapper.SortComparer);
                grd_taskgroups.DataSource = teamBindingData;
                grd_taskgroups.DataBind();
            }
        }
        
        // returns true when workgroup is deleted successfully
        private bool DeleteWorkgroup(int workgroupid)
        {
            // Stays false whenever a TaraUserException is handled below, and becomes true once the
            // try block completes, whether or not the permission check let the service call run.
            bool workgroupDeleted = false;

            try
            {
                // allow sysadmin to delete the workgroup even if he/she is not a workgroup admin
                if (_bsMgr.IsWorkgroupAdmin(_loginContext) || _isSysAdmin)
                {
                    DeleteWorkgroup(_bsMgr, _loginContext, workgroupid, false);
                }

                workgroupDeleted = true;
            }
            catch (TaraUserException tuex)
            {
            
                // Known blocking conditions become a client-side information dialog. Reviews still
                // attached bring up the confirm dialog for sysadmins only. Any other code is
                // rethrown.
                switch ((TaraUserExceptionCode)tuex.ExceptionCode)
                {
                    case TaraUserExceptionCode.AssociatedBulkProcessExists:
                    case TaraUserExceptionCode.AssociatedSystemConnectorExists:
                    case TaraUserExceptionCode.HomeWorkgroupWithUsersCannotBeDeleted:
                    case TaraUserExceptionCode.WorkgroupAdminLicenseNotFound:
                    case TaraUserExceptionCode.StandardUserLicenseNotFound:
                    case TaraUserExceptionCode.MemberLicenseNotFound:
                    case TaraUserExceptionCode.WorkgroupDeleteInternallyUsed:
                    case TaraUserExceptionCode.WorkgroupHasUserButNoLicense:

                        // using javascript instead of server-side validator up above, because the other error handling is all
                        // based on this same approach. It works faster this way, too.
                        ClientScript.RegisterClientScriptBlock(GetType(), "error", "<script language=\"javascript\">if (PRModalDialog != null) { PRModalDialog.ShowInformationDialog(" + Utils.QuoteForJavascript(tuex.Message, Utils.EncodeContentType.CDATA) + "); }</script> ");
                        break;

                    case TaraUserExceptionCode.AssociatedReviewsExist:                  
                        // we pop  confirm pattern to get go-ahead to delete 
 
                        if (_isSysAdmin)
                        {
                            // The hidden div carries the service's additional detail and the
                            // progress bar element that jqConfirm's scripts look up by ID.
                            ClientScript.RegisterClientScriptBlock(GetType(), "ConfirmDelete", "<div id=\"ConfirmDelete\" style=\"display:none\"><div id=\"ConfirmDeleteMessage\">" + tuex.AdditionalInfo + "</div><div id=\"progressbar\"></div></div>");
                            // Fills jqConfirm with the quoted user message as title, the session
                            // ID and workgroup ID that ConfirmDelete checks, and the URL prefix
                            // used to navigate to the returned parent.
                            ClientScript.RegisterClientScriptBlock(GetType(), "ConfirmDeleteJs", string.Format(jqConfirm, Utils.QuoteForJavascript(tuex.UserMessage, Utils.EncodeContentType.CDATA), Session.SessionID, workgroupid, "WorkgroupManagement.aspx?WorkgroupId="));
                        }
                        // Non-sysadmins get no dialog in this case, and the method returns false.
                        break;

                    default:
                        throw;

                }
            }
 
            // reset grid data in the event of an error
            lbl_Success.Visible = false;
 
            // refresh our session data
            _workgroups = _bsMgr.ListWorkgroupsVisibleForSubject(_loginContext);
            // After any handled outcome, the list and its Session copy are reloaded and the grid
            // is rebound, so the page shows the current state.
            Session["_workgroups"] = _workgroups;
            BindWorkgroupDatagrid();

            return workgroupDeleted;
        }

          // wrapping the deletion logic above in a static/shared method so that it can be called via AJAX
        // easier than trying to create a web service just for this one little operation
        private static void DeleteWorkgroup(BSInterface.BSInterface _bsMgr, LoginContext loginContext, int workgroupId, bool confirmedDelete)
        {
            // The page-side path passes false and handles AssociatedReviewsExist; ConfirmDelete
            // passes true after the dialog's Delete button is clicked.
            _bsMgr.DeleteWorkgroup(loginContext, workgroupId, confirmedDelete);
        }

        //Workgroup Manager Module - Delete Success Msg
        private void ShowTaskgroupManagementSuccessMsg(bool show , string msg)
        {
            // Called with true only after a taskgroup delete; false clears both visibility and
            // text.
            if (show)
            {
                lbl_TaskgroupSuccess.Visible = true;
                lbl_TaskgroupSuccess.Text = msg;
            }
            else
            {
                lbl_TaskgroupSuccess.Visible = false;
                lbl_TaskgroupSuccess.Text = string.Empty;
            }
        }
        #endregion

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///    Required method for Designer support - do not modify
        ///    the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            grd_workgroups.ItemDataBound += new DataGridItemEventHandler(grd_workgroups_ItemDataBound);
            grd_taskgroups.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_taskgroups_EditCommand);
            grd_taskgroups.ItemDataBound += new DataGridItemEventHandler(grd_taskgroups_ItemDataBound);
        }
        #endregion
        /// <summary>
        /// Compared, ignoring case, with the posted event argument in cmd_AddNew_Click.
        /// </summary>
        public readonly string LOCKEDWORKGROUP = "lockedworkgroup";
        public readonly string UNLOCKEDWORKGROUP = "unlockedworkgroup";


        /// <summary>
        /// Page method called by jqConfirm's AJAX POST, with EnableSession so the session can be
        /// compared and reused. The argument packs the session ID and workgroup ID as
        /// "{1}&amp;{2}"; for example "abc&amp;42" splits into "abc" and 42.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static int ConfirmDelete(string sessionId)
        {
            try
            {
                var keys = sessionId.Split('&');
                var id = keys[0];
                var wId = int.Parse(keys[1]);

                // Deletion proceeds only when the posted session ID equals the current session's
                // ID. Otherwise -1 is returned, and the client's success handler does nothing
                // because it acts only on values above 0.
                if (id == HttpContext.Current.Session.SessionID)
                {
                    var serverSession = HttpContext.Current.Session["UserLoginSession"] as UserLoginSession;
                    var loggedInUserSession = serverSession.LoginContext;
                    var appManager = AppManager.GetInstance(HttpContext.Current.Application);

                    // The parent ID is read before deleting so it can be returned for the client
                    // to navigate to.
                    var parent = appManager.BSInterface.GetWorkgroup(loggedInUserSession, wId).ParentWorkgroupId;
                    DeleteWorkgroup(appManager.BSInterface, loggedInUserSession, wId, true);
                    // Replacing the Session list means the next postback on this page binds
                    // without the deleted workgroup.
                    HttpContext.Current.Session["_workgroups"] = appManager.BSInterface.ListWorkgroupsVisibleForSubject(loggedInUserSession);
                    return parent;
                }
            }
            catch (Exception ex)
            {
                ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                // Only the text after the first & (the workgroup part) is logged; a null argument
                // logs an empty suffix. The exception is then rethrown, so the client's error
                // handler shows it.
                int separator = sessionId == null ? -1 : sessionId.IndexOf('&');
                log.Error("Error deleting workgroup for parameter : " + (separator >= 0 ? sessionId.Substring(separator + 1) : string.Empty), ex);
                throw;
            }

            return -1;
        }
    }
}
