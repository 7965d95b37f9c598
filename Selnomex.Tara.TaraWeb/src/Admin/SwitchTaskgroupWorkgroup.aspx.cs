/*
 * Lets a user with review-creation permission move a review into another workgroup or taskgroup:
 * one picked from a tree drop-down, one found through a taskgroup search grid, or a taskgroup
 * created on the spot. PageLoadEvent runs on every request and loads the review and its current
 * workgroup. On first load only, it also fills the drop-down and stores the selectable IDs in view
 * state, so each later postback can re-apply the same enabled set. cmd_OK_Click picks the path
 * from the checked radio button and checks that the review's type belongs to the target's ancestor
 * hierarchy. It then saves the review and calls ProcessTaskgroupTransfer, which deletes an emptied
 * source taskgroup and enrols participants in a destination taskgroup. On success it switches the
 * user's current workgroup and emits script that reloads the opener window and closes this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Drawing;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Resources;
using Image = System.Web.UI.WebControls.Image;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class SwitchTaskgroupWorkgroup : TaraPage
    {
        /// <summary>
        /// Parsed from the "reviewid" request value on every load; int.Parse throws if the value is
        /// missing or not a number, so the page cannot run without it.
        /// </summary>
        protected int ReviewId;  
        /// <summary>
        /// Loaded from the service on every request after ReviewId. cmd_OK_Click changes its
        /// WorkgroupId in memory before validating and saving, so after a failed check it holds the
        /// target ID for the rest of that request.
        /// </summary>
        protected ReviewDTO  ReviewDto;
        /// <summary>
        /// Sort column and direction for the taskgroup grid, restored from view state on postbacks
        /// and updated by gv_ListTaskgroups_OnSorting. SortDir true means descending, which selects
        /// the roll-down image in AddSortImage.
        /// </summary>
        protected string SortExp;
        protected bool SortDir;
        /// <summary>
        /// Reset to null on each grid search and set to the no-taskgroup resource text when the
        /// search returns nothing.
        /// </summary>
        protected string TaskgroupWarning;
        /// <summary>
        /// Set to script that reloads the opener window and closes this one after a successful
        /// move; not read within this class.
        /// </summary>
        public string JavascriptBlock;
        public string JavascriptBlock1;
        /// <summary>
        /// Holds the JavaScript-quoted prompt naming the first review participant who is not a
        /// member of the target workgroup, set by CheckUserExistForWorkgroupTransfer. Cleared once
        /// the user has confirmed removal.
        /// </summary>
        public string JavascriptPrompt;
        /// <summary>
        /// Script call chosen by cmd_OK_Click: either the client function that asks about removing
        /// participants, or the reload-and-close script after removal. Emptied when every
        /// participant already belongs to the target.
        /// </summary>
        public string PromtJavascript;

        /// <summary>
        /// True only when a review is loaded and its SubReviewParentId is non-zero; false while
        /// ReviewDto is still null.
        /// </summary>
        protected bool IsSubReview
        {
            get { return (ReviewDto != null) && (ReviewDto.SubReviewParentId != 0); }
        }

        /// <summary>
        /// The review's source workgroup, loaded in PageLoadEvent before any click handler runs.
        /// ProcessTaskgroupTransfer therefore still sees the source after ReviewDto.WorkgroupId has
        /// been changed to the target.
        /// </summary>
        protected WorkgroupDTO WorkgroupDto; //To test whether this workgroup is taskgroup or not.
        /// <summary>
        /// Target ID recorded by each successful path and passed to ChangeWorkgroup, so the user's
        /// logon workgroup follows the moved review.
        /// </summary>
        protected int ChangedToWorkgroupId;
        /// <summary>
        /// Set true after a successful move; not read within this class.
        /// </summary>
        protected bool ReloadTop;

        /// <summary>
        /// String IDs of the drop-down entries the user may pick. Computed only on first load and
        /// kept in view state, so postbacks re-apply the same set without repeating the permission
        /// queries. Null until the first load has built it.
        /// </summary>
        protected string[] EnabledWorkgroupIDs
        {
            get { return ViewState["EnabledWorkgroupIDs"] as string[]; }
            set { ViewState["EnabledWorkgroupIDs"] = value; }
        }

        /// <summary>
        /// Guards permissions, loads the review and its source workgroup, and adjusts the layout to
        /// whether taskgroups are enabled for reviews. On first load only, it builds the workgroup
        /// drop-down. Order matters: ReviewDto must be loaded before the drop-down preselects the
        /// review's workgroup and before WorkgroupDto is fetched.
        /// </summary>
        protected override void PageLoadEvent(Object sender, EventArgs e)
        {
            DisallowOEM();

            // Hidden at the start of every request so a message from an earlier postback is not
            // shown again; each handler makes it visible when it sets new text.
            lbl_Success.Visible = false;

            // Only users whose current workgroup role grants CREATEREVIEW on workgroups may use
            // the page. The exception puts the subject ID in its detail text.
            if(!_bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoPermission, Resources.NewReview3.ExMsg1, 
                    Resources.NewReview3.ExMsg2 + _loginContext.SubjectId);
            }

            if (!_bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoPermission, Resources.NewReview3.ExMsg1,
                    Resources.NewReview3.ExMsg2 + _loginContext.SubjectId);
            }

            ReviewId = int.Parse(Request["reviewid"]);

            // With taskgroups disabled for reviews, only the drop-down path is left. The
            // existing-taskgroup row, the new-taskgroup row, the drop-down radio button and the
            // help text are hidden, and cmd_OK_Click treats the drop-down as chosen without a
            // radio button.
            if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                //Disable this part, since workgroup/taskgroup is disabled, change the content of this page accordingly.
                tr_ExistingWorkgroup.Visible = false;
                tr_NewTaskgroup.Visible = false;
                rdo_WorkgroupUserIn.Visible = false;
                div_HelpText.Visible = false;

                lbl_ChangeWorkgroup.Visible = true;
                lit_BigHeader.Text = GetLocalResourceObject("lit_BigHeaderResource2.Text").ToString(); // "Change Workgroup For Review";
            }
            else
            {
                lbl_ChangeWorkgroup.Visible = false;
                lit_BigHeader.Text = GetLocalResourceObject("lit_BigHeaderResource1.Text").ToString(); // "Move/Copy Review Into A Workgroup/Taskgroup";
            }

            ReviewDto = _bsMgr.GetReview(_loginContext, ReviewId);

            // On postback, restore the sort state and hide the search grid; it is shown again only
            // when cmd_Go_Click or a sort rebinds it.
            if (IsPostBack)
            {
                SortExp = (string)ViewState["sortExpression"];
                SortDir = (bool?)ViewState["descending"] ?? false;

                gv_ListTaskgroups.Visible = false;
                div_ListTaskGroup.Visible = false;
            }
            else
            {
                // Starts the participant-removal confirmation at "N"; cmd_OK_Click deletes
                // non-member participants only when this hidden field reads "Y".
                RemoveUserFromReview.Value = "N";
                
                //We need to show all the taskgroups which user belong to the review type workgroup, it might not be user's default workgroup or subject role in taskgroup
                WorkgroupDTO[] wgs = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, null, true);

                //Scenario: User is in Taskgroup T1, the review not belong to T1, the review is original from parent workgroup WG1, and user is admin of WG1, he will be able to copy/move the review to T1, but if the taskgroup module is not enabled, he should only be able to move the review to taskgroup which he is a member.
                bool DisplayAllWorkgroupFtaskgroup = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "CreateReviewOnlyInTaskgroups");

                // There are three ways to build the selectable list from wgs. With taskgroups
                // enabled and CreateReviewOnlyInTaskgroups permitted at the root workgroup, the
                // list holds only taskgroups. With taskgroups enabled otherwise, it holds authored
                // workgroups followed by taskgroups. With taskgroups disabled, it holds only
                // authored workgroups. The single & evaluates both conditions.
                if ((_appMgr.TaskGroupsForReviewEnabled(_loginContext)) & (DisplayAllWorkgroupFtaskgroup))
                {
                    //Original situation when module enabled
                    //Generate a new list contains taskgroups only
                    ArrayList taskgroupList = new ArrayList();
                    int tli = 0;

                    foreach (WorkgroupDTO wg in wgs.Where(wg => wg.IsTaskgroup))
                    {
                        // Inserting at the running index appends, so the taskgroups keep the order
                        // in which wgs returned them.
                        taskgroupList.Insert(tli, wg);
                        tli++;
                    }

                    WorkgroupDTO[] taskgroupArray = (WorkgroupDTO[])taskgroupList.ToArray(typeof(WorkgroupDTO));
                    WrapperDataSource innerListWds = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                    WrapperDataSource outerListWds = MakeWrapperDataSource(taskgroupArray, typeof(WorkgroupDTOWrapper));

                    // The outer list holds the selectable entries and the inner list holds all
                    // workgroups, so ancestors still appear in the tree. The drop-down
                    // display-text setter prepares the text bound below through
                    // WorkgroupTreeDisplayText.
                    var list = WebUtils.GenerateTreeDataSource(outerListWds.Cast<WorkgroupDTOWrapper>(), innerListWds.Cast<WorkgroupDTOWrapper>(),
                                                               WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc,
                                                               WorkgroupDTOWrapper.GetParentIDFunc,
                                                               WorkgroupDTOWrapper.GetSortOrder,
                                                               WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                                                               false, true, WorkgroupDTOWrapper.SortComparer);
                    cbo_Workgroup.DataSource = list;

                    // Only the outer-list IDs go into the enabled set; tree entries that come from
                    // the inner list alone are not in it.
                    EnabledWorkgroupIDs = taskgroupArray.Select(w => w.ObjectId.ToString()).ToArray();
                }
                else if (_appMgr.TaskGroupsForReviewEnabled(_loginContext))
                {
                    //Generate a new list contains taskgroups only
                    ArrayList taskgroupList = new ArrayList();
                    int tli = 0;

                    //If user is a impersonatd admin we want to show taskgroups he is a member of.
                    foreach (WorkgroupDTO wg in wgs.Where(wg => !wg.IsTaskgroup && _bsMgr.IsAuthorForWorkgroup(_loginContext, wg.ObjectId)))
                    {
                        // Authored non-taskgroup workgroups are added first, so they come before
                        // the taskgroups in the outer list.
                        taskgroupList.Insert(tli, wg);
                        tli++;
                    }

                    //We only want to show the taskgroups that the logon user has access to
                    foreach (WorkgroupDTO wg in wgs.Where(wg => wg.IsTaskgroup))
                    {
                        taskgroupList.Insert(tli, wg);
                        tli++;
                    }

                    WorkgroupDTO[] taskgroupArray = (WorkgroupDTO[])taskgroupList.ToArray(typeof(WorkgroupDTO));
                    WrapperDataSource innerListWds = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                    WrapperDataSource outerListWds = MakeWrapperDataSource(taskgroupArray, typeof(WorkgroupDTOWrapper));

                    var list = WebUtils.GenerateTreeDataSource(outerListWds.Cast<WorkgroupDTOWrapper>(), innerListWds.Cast<WorkgroupDTOWrapper>(),
                                                               WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc,
                                                               WorkgroupDTOWrapper.GetParentIDFunc,
                                                               WorkgroupDTOWrapper.GetSortOrder,
                                                               WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                                                               false, true, WorkgroupDTOWrapper.SortComparer);
                    cbo_Workgroup.DataSource = list;

                    EnabledWorkgroupIDs = taskgroupArray.Select(w => w.ObjectId.ToString()).ToArray();
                }
                else
                {
                    //Need to block some workgroup.
                    ArrayList taskgroupList = new ArrayList();
                    int tli = 0;

                    //If user is a impersonatd admin we want to show taskgroups he is a member of.
                    foreach (WorkgroupDTO wg in wgs.Where(wg => !wg.IsTaskgroup && _bsMgr.IsAuthorForWorkgroup(_loginContext, wg.ObjectId)))
                    {
                        // Only non-taskgroup workgroups the user authors are collected here;
                        // taskgroups are left out entirely when the module is disabled.
                        taskgroupList.Insert(tli, wg);
                        tli++;
                    }

                    WorkgroupDTO[] taskgroupArray = (WorkgroupDTO[])taskgroupList.ToArray(typeof(WorkgroupDTO));
                    WrapperDataSource innerListWds = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                    WrapperDataSource outerListWds = MakeWrapperDataSource(taskgroupArray, typeof(WorkgroupDTOWrapper));

                    var list = WebUtils.GenerateTreeDataSource(outerListWds.Cast<WorkgroupDTOWrapper>(), innerListWds.Cast<WorkgroupDTOWrapper>(),
                                                               WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc,
                                                               WorkgroupDTOWrapper.GetParentIDFunc,
                                                               WorkgroupDTOWrapper.GetSortOrder,
                                                               WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                                                               false, true, WorkgroupDTOWrapper.SortComparer);
                    cbo_Workgroup.DataSource = list;

                    EnabledWorkgroupIDs = taskgroupArray.Select(w => w.ObjectId.ToString()).ToArray(); 
                }

                cbo_Workgroup.DataTextField = "WorkgroupTreeDisplayText";
                cbo_Workgroup.DataValueField = "ObjectId";
                // Binding must come before the enabled set is applied and before SelectedValue is
                // set, because both act on the bound items.
                cbo_Workgroup.DataBind();

                //"Disable/enable don't need for admin.
                //So task group to see others needs to be disabled and the  current parent workgroup need to be disabled.
                WebUtils.EnableOrDisableItemsByValues(cbo_Workgroup, EnabledWorkgroupIDs);
                // Preselects the review's current workgroup. Setting SelectedValue to a value not
                // among the bound items throws ArgumentOutOfRangeException, so the review's
                // workgroup must appear in the tree.
                cbo_Workgroup.SelectedValue = ReviewDto.WorkgroupId.ToString();
            }

            //Disable/enable don't need for admin.
            //So task group to see others needs to be disabled and the  current parent workgroup need to be disabled.
            if (ReviewDto != null)
            {
                // Source workgroup used for the log text and by ProcessTaskgroupTransfer; fetched
                // on postbacks too, before any click handler changes ReviewDto.
                WorkgroupDto = _bsMgr.GetWorkgroup(_loginContext, ReviewDto.WorkgroupId);
            }

            // Runs on every request and reapplies the stored enabled set; on postbacks
            // EnabledWorkgroupIDs comes from view state.
            WebUtils.EnableOrDisableItemsByValues(cbo_Workgroup, EnabledWorkgroupIDs);
        }

        /// <summary>
        /// Fills the search grid with taskgroups matching txtSearchText, or shows the no-taskgroup
        /// table when none match. Called from cmd_Go_Click and from sorting, so every sort reruns
        /// the search with the text currently in the box.
        /// </summary>
        private void SetTaskgroupList()
        {
            //Display error message if there are no taskgroups.
            TaskgroupWarning = null;

            //Expect search text don't include any wildcard, I need to add it any way - on both side
            string searchText = WebUtils.AddWildcard(txtSearchText.Text);

            List<WorkgroupDTO> taskgroups = new List<WorkgroupDTO>(_bsMgr.SearchAllTaskgroups(_loginContext, searchText));

            // An empty result hides the grid and its container and shows the warning table, with
            // TaskgroupWarning as its text.
            if (taskgroups.Count == 0)
            {
                TaskgroupWarning = Resources.SwitchTaskgroupWorkgroup.CustomResource1;

                tbl_NoTaskgroup.Visible = true;
                lit_NoTaskgroup.Text = TaskgroupWarning;
                gv_ListTaskgroups.Visible = false;
                div_ListTaskGroup.Visible = false;
                ViewState["javascriptBlock"] = null; // don't dispaly
            }
            else
            {
                tbl_NoTaskgroup.Visible = false;
                gv_ListTaskgroups.Visible = true;
                div_ListTaskGroup.Visible = true;

                //using wrapper databasedwb
                WrapperDataSource innerListWds = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                WrapperDataSource outerListWds = MakeWrapperDataSource(taskgroups, typeof(WorkgroupDTOWrapper));

                // Unlike the drop-down, the grid tree uses the standard display-text setter and
                // the opposite pair of boolean flags. The matching taskgroups are the outer list
                // and all workgroups the inner one.
                var list = WebUtils.GenerateTreeDataSource(outerListWds.Cast<WorkgroupDTOWrapper>(), innerListWds.Cast < WorkgroupDTOWrapper>(),
                                                           WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc,
                                                           WorkgroupDTOWrapper.GetParentIDFunc,
                                                           WorkgroupDTOWrapper.GetSortOrder,
                                                           WorkgroupDTOWrapper.SetTreeDisplayTextFunc_Standard,
                                                           true, false, WorkgroupDTOWrapper.SortComparer);

                gv_ListTaskgroups.DataSource = list;
                gv_ListTaskgroups.DataBind();               
            }
        }

        /// <summary>
        /// For each data row that is a taskgroup, looks up whether the current user already belongs
        /// to it, and hides the row if so. For other rows, the link in the second cell gets a
        /// client onclick that calls selectedTaskgroup and returns false, so clicking selects
        /// without a postback. For ID 42 the script is
        /// selectedTaskgroup('42','img_Choosed_42');return false;.
        /// </summary>
        protected void gv_ListTaskgroups_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                WorkgroupDTOWrapper dto = (WorkgroupDTOWrapper) e.Row.DataItem;
                bool isMember = false;

                if (dto?.IsTaskgroup ?? false)
                {
                    //Admin role dependent on Org for formal audit, for informal audit - only higher level role in the taskgroup can assign other user into the taskgroup.
                    //Since we already check taskgroup audit module for formal enabled or not, we don't need to check user is member of group.
                    //So we decided it's the best for admin's impersonate
                    WorkgroupMemberDTO wfg = _bsMgr.GetWorkgroupMember(_loginContext, _loginContext.SubjectId, Int32.Parse(dto.ObjectId));

                    if (wfg != null)
                    {
                        isMember = true;
                    }

                    // Relies on the second column's template placing the LinkButton at control
                    // index 1; changing that template's markup breaks this cast.
                    LinkButton link_WorkgroupMemberText = (LinkButton)e.Row.Cells[1].Controls[1];

                    if (!isMember)
                    {
                        string script =
                            "selectedTaskgroup('" + dto.ObjectId + "','img_Choosed_" + dto.ObjectId + "');return false;";

                        link_WorkgroupMemberText.Attributes["onclick"] = script;
                    }
                    else
                    {
                        e.Row.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Runs both for rows built during binding and for rows rebuilt from view state on
        /// postback, when DataItem is null. Header rows get a tooltip and a sort image. Data rows
        /// are hidden when they are not taskgroups or the user is already a member.
        /// </summary>
        protected void gv_ListTaskgroups_OnRowCreated(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // make sure we have already done a sort    
                if (string.Empty != SortExp)
                {
                    e.Row.Cells[0].ToolTip = Resources.SwitchTaskgroupWorkgroup.CustomResource13;// "Sort by taskgroup";
                    AddSortImage(e.Row);
                }
            }
            else if (e.Row.RowType == DataControlRowType.DataRow)
            {
                WorkgroupDTOWrapper dto = (WorkgroupDTOWrapper) e.Row.DataItem;
                bool isMember = false;

                if (dto?.IsTaskgroup ?? false)
                {
                    WorkgroupMemberDTO wfg = _bsMgr.GetWorkgroupMember(_loginContext, _loginContext.SubjectId,
                                                               Int32.Parse(dto.ObjectId));

                    if (wfg != null)
                    {
                        isMember = true;
                    }
                }

                //Hide if it's not taskgroup or there are records already exist in Workgroup_Member.
                if (dto != null && !dto.IsTaskgroup || isMember)
                {
                    // The condition above groups as (dto non-null and not a taskgroup) or
                    // isMember, because && binds tighter than ||. Plain workgroup rows and
                    // taskgroups the user belongs to are hidden, while rows rebuilt without a
                    // DataItem stay visible.
                    e.Row.Visible = false;
                }
            }
        }

        /// <summary>
        /// Works out the new direction from the stored state. The first sort ever is descending,
        /// switching to another column starts ascending, and sorting the same column again flips
        /// the stored direction. Example: sort Name (descending), Name again (ascending), then
        /// another column (ascending).
        /// </summary>
        protected void gv_ListTaskgroups_OnSorting(Object sender, GridViewSortEventArgs e)
        {
            string sortExpression = (string)ViewState["sortExpression"];

            // The cast of ViewState["descending"] runs only when a sort expression is stored, and
            // both keys are always written together below.
            bool descendent

               = (sortExpression == null ? true
                  : sortExpression != e.SortExpression ? false
                                                     : !(bool)ViewState["descending"]);


            ViewState["sortExpression"] = SortExp = e.SortExpression; 
            ViewState["descending"] = SortDir = descendent;

            SetTaskgroupList();
        }

        /// <summary>
        /// Appends two non-breaking spaces and an arrow image to the header cell of the sorted
        /// column. Does nothing when no column's SortExpression equals SortExp.
        /// </summary>
        private void AddSortImage(GridViewRow headerRow)
        {
            int colIndex = GetSortColumnIndex(SortExp);
            if (-1 == colIndex)
                return;

            Image sortImage = new Image();

            if (SortDir)
            {
                sortImage.ImageUrl = "../images/rolldown.png";
                sortImage.ToolTip = Resources.SwitchTaskgroupWorkgroup.CustomResource15;// "Sorted in descending order";
            }
            else
            {
                sortImage.ImageUrl = "../images/rollup.png";
                sortImage.ToolTip = Resources.SwitchTaskgroupWorkgroup.CustomResource14;// "Sorted in ascending order";
            }

            headerRow.Cells[colIndex].Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
            headerRow.Cells[colIndex].Controls.Add(sortImage);
        }

        /// <summary>
        /// Perform a lookup for the column with the specified sorting expression
        /// </summary>
        private int GetSortColumnIndex(string strCol)
        {
            // Iterate through the Columns collection to determine the index
            // of the column being sorted.
            foreach (DataControlField field in gv_ListTaskgroups.Columns.Cast<DataControlField>().Where(field => field.SortExpression == strCol))
            {
                // Returns at the first column whose SortExpression equals strCol, so duplicates
                // resolve to the lowest index. No match gives -1, which AddSortImage treats as no
                // sorted column.
                return gv_ListTaskgroups.Columns.IndexOf(field);
            }
            return -1;
        }

        /// <summary>
        /// A search implies the existing-taskgroup path, so its radio button is checked before the
        /// grid is filled.
        /// </summary>
        protected void cmd_Go_Click(Object sender, EventArgs e)
        {
            rdo_ExistingWorkgroup.Checked = true;
            SetTaskgroupList();
        }

        /// <summary>
        /// Makes every review participant who has no membership record in workgroupId a member with
        /// an empty role. Nobody is added when the workgroup cannot be loaded. The workgroup lookup
        /// is repeated for each participant.
        /// </summary>
        protected void AutoAddNewWorkgroupMember(int workgroupId)
        {
            ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, ReviewId, true);

            foreach (var participant in participants)
            {
                WorkgroupMemberDTO wgm = _bsMgr.GetWorkgroupMember(_loginContext, participant.SubjectId, workgroupId);
                WorkgroupDTO workgroupDto = _bsMgr.GetWorkgroup(_loginContext, workgroupId);

                if (wgm == null && workgroupDto != null)
                {
                    //add user into this taskgroup.

                    WorkgroupMemberDTO wgm1 = new WorkgroupMemberDTO
                                                  {
                                                      WorkgroupId = workgroupId,
                                                      SubjectId = participant.SubjectId,
                                                      WorkgroupRole = string.Empty
                                                  };

                    BSInterface.SaveWorkgroupMember(LoginContext, wgm1);
                }
            }
        }

        /// <summary>
        /// Creates a taskgroup named by txtNewTaskgroup and moves the review into it. msg2 returns
        /// "Empty" for a blank name, the taskgroup scope text plus the new name after the new group
        /// is read back, and an empty string otherwise. cmd_OK_Click uses msg2 as newScope and
        /// tests it for "Empty". Returns true only when SaveReview returns a positive ID.
        /// </summary>
        protected bool SaveNewTaskgroup(out string msg2)
        {
            //Check empty string
            if (txtNewTaskgroup.Text.Trim() == string.Empty)
            {
                msg2 = "Empty";

                return false;
            }

            WorkgroupDTO parentWkgrp = _bsMgr.GetWorkgroup(_loginContext, ReviewDto.WorkgroupId);
            WorkgroupDTO workgroupDto;

            // Duplicate names are checked among the children of the nearest workgroup level. When
            // the review already sits in a taskgroup, that taskgroup's parent is searched;
            // otherwise the review's own workgroup is searched.
            if (parentWkgrp.IsTaskgroup)
            {
                workgroupDto = _bsMgr.GetChildTaskgroupByName(_loginContext, parentWkgrp.ParentWorkgroupId,
                                                              txtNewTaskgroup.Text.Trim());
            }
            else
            {
                workgroupDto = _bsMgr.GetChildTaskgroupByName(_loginContext, ReviewDto.WorkgroupId, txtNewTaskgroup.Text.Trim());
            }

            if (workgroupDto != null)
            {
                // Both names are trimmed and case is ignored, so " Alpha " and "alpha" count as
                // the same. The name saved below is the untrimmed text.
                if (String.Compare(workgroupDto.WorkgroupName.Trim(), txtNewTaskgroup.Text.Trim(),true, CultureInfo.InvariantCulture) == 0)
                {
                    msg2 = string.Empty;
                    lbl_Success.Visible = true;
                    lbl_Success.Text = Resources.SwitchTaskgroupWorkgroup.CustomResource8;// "This taskgroup name entered by you already exists";
                    lbl_Success.CssClass = "errorlabel";
                    lbl_Success.ForeColor = Color.Red;
                    return false;
                }
            }

            // The new taskgroup's parent is the first non-taskgroup in the reversed ancestor list
            // of the review's workgroup. FirstOrDefault yields 0 when the list is empty or holds
            // only taskgroups.
            WorkgroupDTO[] workgroupAncestors = BSInterface.GetWorkgroupAncestors(_loginContext, ReviewDto.WorkgroupId, true);

            //Select parent workgroup id from workgroup where isTaskgroup = false
            int parentWkgrpId = workgroupAncestors.AsEnumerable().Reverse().Where(ancestor => !ancestor.IsTaskgroup).Select(ancestor => ancestor.ObjectId).FirstOrDefault();
            
            // -1 means no taskgroup has been created yet, so the catch block deletes only when
            // SaveWorkgroup has returned an ID.
            int id = -1;

            //ideally it shouldn't return anything
            msg2 = string.Empty;

            WorkgroupDTO wkg = new WorkgroupDTO
                                   {
                                       ObjectId = 0,
                                       LicenseId = _loginContext.LicenseFileDTO.ObjectId,
                                       WorkgroupName = txtNewTaskgroup.Text,
                                       IsTaskgroup = true,
                                       ParentWorkgroupId = parentWkgrpId,
                                   };

            bool success = false;

            try
            {
                // The returned ID is read back through GetWorkgroup. A null result skips the move,
                // and the method returns false with msg2 empty.
                id = BSInterface.SaveWorkgroup(LoginContext, wkg);

                workgroupDto = _bsMgr.GetWorkgroup(_loginContext, id);

                if (workgroupDto != null)
                {
                    msg2 = Resources.SwitchTaskgroupWorkgroup.CustomResource5 + Resources.Code.RSpacer + workgroupDto.WorkgroupName;

                    ReviewDto.WorkgroupId = workgroupDto.ObjectId;
                    ValidateReviewTypeId(ReviewDto.WorkgroupId, ReviewDto.ReviewTypeId);

                    int tempid = _bsMgr.SaveReview(_loginContext, ReviewDto);
                    // Assigned even if SaveReview returned zero; it is read only after a success.
                    ChangedToWorkgroupId = id;

                    if (tempid > 0)
                        success = true;

                    // The new group is always created as a taskgroup, so this cleans up the source
                    // and enrols the participants in the new group.
                    if(workgroupDto.IsTaskgroup)
                    {
                        //From default review to a new taskgroup (which taskgroup is it?), I prefer to leave it as it is.

                        ProcessTaskgroupTransfer(true, id);
                    }

                }
            }
            catch (TaraUserException tue)
            {
                // Only TaskgroupAlreadyUsed removes the taskgroup created above, and only once
                // SaveWorkgroup has returned an ID. Other user exceptions just show their message,
                // and exceptions of other types are not caught here.
                if (tue.ExceptionCode == TaraUserExceptionCode.TaskgroupAlreadyUsed)
                {
                    if (id != -1)
                    {
                        //Since we already check admin
                        _bsMgr.DeleteWorkgroup(_loginContext, id, true);
                    }
                    //Cannot recreate this taskgroup, because it has been used!
                    lbl_Success.Text = tue.UserMessage;
                }
                else
                {
                    lbl_Success.Text = tue.UserMessage;
                }

                lbl_Success.Visible = true;
                lbl_Success.CssClass = "errorlabel";

                msg2 = string.Empty;
                return false;
            }

            return success;
        }

        /// <summary>
        /// Runs after the review has been saved in its new group. If the source group
        /// (WorkgroupDto) is a taskgroup with no matching reviews left, it is deleted. Then, when
        /// the destination is a taskgroup, review participants are added to it. WorkgroupDto must
        /// be non-null, which PageLoadEvent ensures whenever a review was found.
        /// </summary>
        protected void ProcessTaskgroupTransfer(bool newDestinationIsTaskgroup, int newWorkgroupId)
        {
            if (WorkgroupDto.IsTaskgroup)
            {
                //Check whether there are still reviews in this taskgroup
                ListReviewDTO listReviewDto = new ListReviewDTO { ParentReviewId = -1, ReviewType = "Review", WorkgroupId = WorkgroupDto.ObjectId };
                // ParentReviewId -1 and ReviewType "Review" define which reviews count as still
                // using the source taskgroup.
                ReviewDTO[] reviews = _bsMgr.ListReviews(_loginContext, listReviewDto);

                if (reviews.Length == 0)
                {
                    _bsMgr.DeleteWorkgroup(_loginContext, WorkgroupDto.ObjectId, true);
                }
            }

            if (newDestinationIsTaskgroup)
            {
                AutoAddNewWorkgroupMember(newWorkgroupId);
            }
        }

        /// <summary>
        /// Returns false at the first participant who has no membership in workgroupId, leaving
        /// JavascriptPrompt holding the prompt text with that person's full name. Later
        /// participants are not checked. Returns true, and empties PromtJavascript, when all
        /// participants are members or there are none.
        /// </summary>
        protected bool CheckUserExistForWorkgroupTransfer(int workgroupId)
        {
            ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, ReviewId, true);

            foreach (var participant in participants)
            {
                WorkgroupMemberDTO wgm = _bsMgr.GetWorkgroupMember(_loginContext, participant.SubjectId, workgroupId);

                if (wgm == null)
                {
                    //Yes, remove review participants is required

                    JavascriptPrompt = Utils.QuoteForJavascript(
                        String.Format(Resources.SwitchTaskgroupWorkgroup.JavascriptMsg1, participant.SubjectDTO.FullName));
                    
                    return false;
                }
            }

            PromtJavascript = "";
            return true;
        }

        /// <summary>
        /// Removes from the review every participant who has no membership record in workgroupId;
        /// members keep their participation. Called only once the hidden confirmation field reads
        /// "Y".
        /// </summary>
        protected void DeleteUserFromReview(int workgroupId)
        {
            ParticipantDTO[] participants = _bsMgr.ListParticipants(_loginContext, ReviewId, true);

            foreach (var participant in participants)
            {
                WorkgroupMemberDTO wgm = _bsMgr.GetWorkgroupMember(_loginContext, participant.SubjectId, workgroupId);

                if (wgm == null)
                {
                    _bsMgr.DeleteParticipant(_loginContext, participant.ObjectId);
                }
            }
        }

        /// <summary>
        /// The button text is compared with the OK resource because, after a success, the button is
        /// relabelled CLOSE and closes the window on the client. A move needs a checked radio
        /// button unless taskgroups are disabled. Each path validates the target, saves the review
        /// and runs ProcessTaskgroupTransfer; any path that sets success leads to the shared
        /// success handling at the end.
        /// </summary>
        protected void cmd_OK_Click(Object sender, EventArgs e)
        {
            //Reset success checking
            lbl_Success.Visible = false;


            if (ReviewDto != null && cmd_OK.Text == Resources.SwitchTaskgroupWorkgroup.OK)
            {
                //If the project only have default workgroup, we have to disable the rdo_WorkgroupUserIn's checked, and let the admin to freely choose whatever he desired.
                if (((rdo_WorkgroupUserIn.Checked) || (rdo_ExistingWorkgroup.Checked) || (rdo_NewTaskgroup.Checked)) || (!_appMgr.TaskGroupsForReviewEnabled(_loginContext)))
                {
                    lbl_Success.Visible = true;

                    string originScope = string.Empty;
                    string newScope = string.Empty;

                    //Get the original Workgroup/Taskgroup name in saving log scentence.
                    if (WorkgroupDto != null)
                    {
                        // originScope is taken from the source before the move: the plain
                        // taskgroup text for a taskgroup, or the workgroup text plus its name
                        // otherwise.
                        originScope = WorkgroupDto.IsTaskgroup
                                   ? Resources.SwitchTaskgroupWorkgroup.CustomResource5// "taskgroup"
                                   : Resources.SwitchTaskgroupWorkgroup.CustomResource6 + Resources.Code.RSpacer + WorkgroupDto.WorkgroupName;// "workgroup " + 
                    }

                    WorkgroupDTO destWorkgroupDto;

                    bool success = false;
                    int tempId = 0;

                    //If the project don't have any workgroups, by default the taskgroup function is disabled, the radio button should not display, 
                    //but anyway add a defense measure to double test the button checked or not.
                    if ((rdo_WorkgroupUserIn.Checked || !_appMgr.TaskGroupsForReviewEnabled(_loginContext))
                        && cbo_Workgroup.Items.Count > 0
                        && Int32.Parse(cbo_Workgroup.SelectedValue) > 0)
                    {
                        //Select existing taskgroup
                        if (Utils.ParseOptionalInt(cbo_Workgroup.SelectedValue, 0) != ReviewDto.WorkgroupId)
                        {
                            destWorkgroupDto = _bsMgr.GetWorkgroup(_loginContext, Utils.ParseOptionalInt(cbo_Workgroup.SelectedValue, 0));

                            if (destWorkgroupDto != null)
                            {
                                try
                                {
                                    // Moving into a plain workgroup requires every participant to
                                    // be a member. If some are not and the field still reads "N",
                                    // the review type is validated first, so an invalid target
                                    // shows its error instead of the prompt.
                                    // removeParticipantFromReview() is then set as the script, and
                                    // the handler returns without saving.
                                    if (!destWorkgroupDto.IsTaskgroup)
                                    {
                                        if (!CheckUserExistForWorkgroupTransfer(destWorkgroupDto.ObjectId) && RemoveUserFromReview.Value == "N")
                                        {
                                            //Pop a windows to ask person to confirm.
                                            ValidateReviewTypeId(destWorkgroupDto.ObjectId, ReviewDto.ReviewTypeId);

                                            PromtJavascript = "removeParticipantFromReview();";
                                            return;
                                        }
                                        // After confirmation ("Y"), non-members are removed from
                                        // the review before the save, and the script reloads the
                                        // opener and closes this window.
                                        if (RemoveUserFromReview.Value == "Y")
                                        {
                                            JavascriptPrompt = string.Empty;
                                            PromtJavascript = "window.opener.location = window.opener.location;cancelAndClose();";
                                            DeleteUserFromReview(destWorkgroupDto.ObjectId);
                                        }
                                    }

                                    newScope = destWorkgroupDto.IsTaskgroup
                                                   ? Resources.SwitchTaskgroupWorkgroup.CustomResource5 // "taskgroup "
                                                   : Resources.SwitchTaskgroupWorkgroup.CustomResource6 + Resources.Code.RSpacer + destWorkgroupDto.WorkgroupName; // "workgroup " + 

                                    // WorkgroupId changes in memory before validation, so a failed
                                    // check leaves ReviewDto pointing at the target only for the
                                    // rest of this request.
                                    ReviewDto.WorkgroupId = destWorkgroupDto.ObjectId;
                                    ValidateReviewTypeId(ReviewDto.WorkgroupId, ReviewDto.ReviewTypeId);

                                    tempId = _bsMgr.SaveReview(_loginContext, ReviewDto);
                                    ProcessTaskgroupTransfer(destWorkgroupDto.IsTaskgroup, destWorkgroupDto.ObjectId);
                                }
                                catch (Exception ex)
                                {
                                    // Any exception becomes a red error label showing the
                                    // exception source and message. For the review-type error, its
                                    // user message is shown instead. tempId stays 0 when
                                    // validation or SaveReview throws.
                                    string msg = ex.Source + Resources.Code.RSpacer + ex.Message;
                                    var tue = ex as TaraUserException;

                                    if ((tue != null) && (tue.ExceptionCode == TaraUserExceptionCode.CannotMoveReviewDueToReviewType))
                                    {
                                        msg = tue.UserMessage;
                                    }
                                    lbl_Success.Visible = true;
                                    lbl_Success.Text = msg;
                                    lbl_Success.CssClass = "errorlabel";
                                    lbl_Success.ForeColor = Color.Red;
                                }

                                // Success depends only on SaveReview having returned a positive
                                // ID, since tempId is assigned before ProcessTaskgroupTransfer
                                // runs.
                                if (tempId > 0)
                                {
                                    success = true;
                                    ChangedToWorkgroupId = Utils.ParseOptionalInt(cbo_Workgroup.SelectedValue, 0);
                                }
                            }
                        }
                        else
                        {
                            lbl_Success.Visible = true;
                            lbl_Success.Text = Resources.SwitchTaskgroupWorkgroup.CustomResource7;// "You are moving the review to the same Workgroup!";
                            lbl_Success.CssClass = "errorlabel";
                            lbl_Success.ForeColor =  Color.Red;
                        }
                    }
                    else if (rdo_ExistingWorkgroup.Checked && (txtSelectedTaskgroupId.Value.Trim() != ""))
                    {
                        //rdo_ExistingWorkgroup
                        destWorkgroupDto = _bsMgr.GetWorkgroup(_loginContext, Utils.ParseOptionalInt(txtSelectedTaskgroupId.Value, 0));

                        // Grid path: the target ID comes from the txtSelectedTaskgroupId hidden
                        // field, parsed with 0 as the fallback. No participant membership check
                        // runs on this path; for taskgroup targets, ProcessTaskgroupTransfer
                        // enrols participants afterwards.
                        if (destWorkgroupDto != null)
                        {
                            if (Utils.ParseOptionalInt(txtSelectedTaskgroupId.Value, 0) != ReviewDto.WorkgroupId)
                            {
                                newScope = destWorkgroupDto.IsTaskgroup
                                               ? Resources.SwitchTaskgroupWorkgroup.CustomResource5// "taskgroup "
                                               : Resources.SwitchTaskgroupWorkgroup.CustomResource6 + Resources.Code.RSpacer + destWorkgroupDto.WorkgroupName;// "workgroup " + 

                                ReviewDto.WorkgroupId = destWorkgroupDto.ObjectId;

                                try
                                {
                                    ValidateReviewTypeId(ReviewDto.WorkgroupId, ReviewDto.ReviewTypeId);

                                    tempId = _bsMgr.SaveReview(_loginContext, ReviewDto);
                                    ProcessTaskgroupTransfer(destWorkgroupDto.IsTaskgroup, destWorkgroupDto.ObjectId);
                                }
                                catch (Exception ex)
                                {
                                    string msg = ex.Source + Resources.Code.RSpacer + ex.Message;
                                    var tue = ex as TaraUserException;

                                    if ((tue != null) && (tue.ExceptionCode == TaraUserExceptionCode.CannotMoveReviewDueToReviewType))
                                    {
                                        msg = tue.UserMessage;
                                    }
                                    lbl_Success.Visible = true;
                                    lbl_Success.Text = msg;
                                    lbl_Success.CssClass = "errorlabel";
                                    lbl_Success.ForeColor = Color.Red;
                                }

                                if (tempId > 0)
                                {
                                    success = true;
                                    ChangedToWorkgroupId = Utils.ParseOptionalInt(txtSelectedTaskgroupId.Value, 0);
                                }
                            }
                            else
                            {
                                lbl_Success.Visible = true;
                                lbl_Success.Text = Resources.SwitchTaskgroupWorkgroup.CustomResource7;// "You are moving the review to the same Workgroup!";
                                lbl_Success.CssClass = "errorlabel";
                                lbl_Success.ForeColor = Color.Red;
                            }
                        }
                    }
                    else if (rdo_NewTaskgroup.Checked)
                    {
                        // SaveNewTaskgroup does its own save and transfer and returns, through
                        // newScope, either the scope text or "Empty" for a blank name.
                        success = SaveNewTaskgroup(out newScope);
                    }

                    // On success the label shows the source and target scopes, OK becomes a
                    // client-side Close, and Cancel is hidden. The user's current workgroup
                    // switches to ChangedToWorkgroupId, and JavascriptBlock reloads the opener and
                    // closes this window.
                    if (success)
                    {
                        //dropdown list <-> do not require
                        lbl_Success.Text = string.Format(Resources.SwitchTaskgroupWorkgroup.CustomResource4, originScope, newScope);// "This review has been copied succesfully from " + originScope + " to " + newScope;
                        lbl_Success.CssClass = "successlabel";
                        lbl_Success.ForeColor = Color.Green;

                        cmd_OK.Text = Resources.SwitchTaskgroupWorkgroup.CLOSE;
                        cmd_OK.Attributes["onclick"] = "window.close(); return false;";
                        
                        li_Cancel.Visible = false;
                        ReloadTop = true;

                        //Change user logon workgroup.
                        _bsMgr.ChangeWorkgroup(_loginContext, ChangedToWorkgroupId);

                        JavascriptBlock = "window.opener.location = window.opener.location;cancelAndClose();";
                    }
                    else if (rdo_NewTaskgroup.Checked && newScope == "Empty")
                    {
                        // Reached when the new-taskgroup path returned the "Empty" sentinel for a
                        // blank name.
                        lbl_Success.Visible = true;
                        lbl_Success.Text = Resources.SwitchTaskgroupWorkgroup.CustomResource12;// "Please enter a new taskgroup!";
                        lbl_Success.CssClass = "errorlabel";
                        lbl_Success.ForeColor = Color.Red;
                    }
                    else if ((rdo_WorkgroupUserIn.Checked || !_appMgr.TaskGroupsForReviewEnabled(_loginContext))
                             && cbo_Workgroup.Items.Count > 0
                             && Int32.Parse(cbo_Workgroup.SelectedValue) < 0)
                    {
                        //First is combo-box is empty.
                        //Second if the user enter alphabet into taskgroup selection list.
                        lbl_Success.Visible = true;
                        // A negative selected value in the drop-down gets the invalid-taskgroup
                        // message.
                        lbl_Success.Text = Resources.SwitchTaskgroupWorkgroup.CustomResource16;// "Please select a valid Taskgroup!";
                        lbl_Success.CssClass = "errorlabel";
                        lbl_Success.ForeColor = Color.Red;
                    }
                }
                else
                {
                    // Taskgroups are enabled but no radio button is checked.
                    lbl_Success.Visible = true;
                    lbl_Success.Text = Resources.SwitchTaskgroupWorkgroup.CustomResource3;// "Please select a radio button";
                    lbl_Success.CssClass = "errorlabel";
                    lbl_Success.ForeColor = Color.Red;
                }
            }
            else
            {
                // Either no review was loaded or the button no longer shows the OK text.
                lbl_Success.Visible = true;
                lbl_Success.Text = Resources.SwitchTaskgroupWorkgroup.CustomResource2;// "No review is selected";
                lbl_Success.CssClass = "errorlabel";
                lbl_Success.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// True when reviewTypeId is among the review types that ListAllAncestorReviewTypes returns
        /// for newWorkgroupId with its flag set to true. Example: types 3 and 7 with reviewTypeId 7
        /// gives true; reviewTypeId 5 gives false, as does an empty list. Static, so callers pass
        /// the service manager and login context explicitly.
        /// </summary>
        internal static bool IsReviewTypeIdApplicableToNewWorkgroup(BSInterface.BSInterface bsMgr, LoginContext loginContext, int newWorkgroupId, int reviewTypeId)
        {
            var newWorkgroupParentHierarchyReviewTypeDTOs = bsMgr.ListAllAncestorReviewTypes(loginContext, newWorkgroupId, true).ToArray();

            return newWorkgroupParentHierarchyReviewTypeDTOs.Any(rt => rt.ObjectId == reviewTypeId);
        }

        /// <summary>
        /// Turns a false result into a CannotMoveReviewDueToReviewType exception carrying a user
        /// message, which cmd_OK_Click's catch blocks display unchanged.
        /// </summary>
        private void ValidateReviewTypeId(int newWorkgroupId, int reviewTypeId)
        {
            if (!IsReviewTypeIdApplicableToNewWorkgroup(_bsMgr, _loginContext, newWorkgroupId, reviewTypeId))
            {
                throw new TaraUserException(TaraUserExceptionCode.CannotMoveReviewDueToReviewType, Resources.SwitchTaskgroupWorkgroup.CannotMoveToTargetWorkgroupTaskgroup, null);
            }
        }
    }
}
