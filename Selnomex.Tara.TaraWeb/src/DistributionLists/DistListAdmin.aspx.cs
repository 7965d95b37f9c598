/*
 * Lets a user manage distribution lists for one workgroup at a time, chosen from a dropdown. On
 * first load, the workgroup comes from the workgroupid query value or the login context, and
 * ListWorkgroups fills the dropdown. On postback, it comes from the dropdown selection. Every load
 * then checks the user's role in that workgroup and throws unless one of four permissions applies;
 * RebindGrids then fills two DistListCtrl instances, personal and shared, showing each only when
 * the role allows. The controls' events come back here: new and edit redirect to NewDistList.aspx
 * with the list type and workgroup, and delete removes the list and rebinds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Linq;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.TagBlock;

using Resources;
using Utils = Selnomex.Tara.Common.Utils;

using DistributionLists_DistListCommon = Resources.DistListCommon;

using WorkgroupMethods = Selnomex.Tara.BSInterface.Workgroups.Methods;
using AuthorizationMethods = Selnomex.Tara.BSInterface.Authorization.Methods;
using DistListMethods = Selnomex.Tara.BSInterface.DistLists.Methods;

namespace Selnomex.Tara.TaraWeb.DistributionLists
{
    public class DistListAdmin : TaraPage
    {
        //***********************
        // THESE ARE THE VIEWSTATE HANDLERS
        //***********************

        protected string[] EnabledWorkgroupIDs
        {
            // Holds the IDs of the workgroups the user may pick, as strings so they match the
            // dropdown's ObjectId item values. It is kept in view state so it survives postbacks,
            // where ListWorkgroups does not run.
            get { return ViewState["EnabledWorkgroupIDs"] as string[]; }
            set { ViewState["EnabledWorkgroupIDs"] = value; }
        }

        protected Selnomex.Tara.TaraWeb.Code.TagBlock.ScriptTag ScriptTag1;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected DistListCtrl ctl_PersonalLists;
        protected DistListCtrl ctl_SharedLists;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList cbo_Workgroups;

        /// <summary>
        /// Lists last fetched by RebindGrids for the personal and shared grids.
        /// </summary>
        protected DistListDTO[] _personalLists = null;
        protected DistListDTO[] _sharedLists = null;

        /// <summary>
        /// Workgroup whose lists are shown. It is set at the start of each PageLoadEvent and then
        /// used by every later method, including the redirect URLs.
        /// </summary>
        protected int _currentWorkgroup;

        protected override void PageLoadEvent(object sender, System.EventArgs e)
        {
            // On postback the dropdown selection decides the workgroup, and a value of zero or
            // less falls back to the login context's workgroup. int.Parse throws if the selected
            // value is not numeric.
            if (IsPostBack)
            {
                //Retrieve the current workgroup id from the workgroup list
                if (int.Parse(cbo_Workgroups.SelectedValue) > 0)
                {
                    _currentWorkgroup = int.Parse(cbo_Workgroups.SelectedValue);
                }
                else
                {
                    _currentWorkgroup = _loginContext.WorkgroupId;
                }

                _personalLists = (DistListDTO[])this.Session["_personalLists"];
                _sharedLists = (DistListDTO[])this.Session["_sharedLists"];
            }
            else
            {

                // On first load an optional workgroupid query value wins, e.g. ?workgroupid=42
                // shows workgroup 42, while an absent or empty value uses the login context's
                // workgroup. ListWorkgroups needs _currentWorkgroup already set so it can select
                // it in the dropdown.
                if (Utils.ParseOptionalString(Request["workgroupid"], "") != "") _currentWorkgroup = int.Parse(Request["workgroupid"]);
                else _currentWorkgroup = _loginContext.WorkgroupId;

                // Fill the list of workgroups
                ListWorkgroups();

                Session["_personalLists"] = _personalLists;
                Session["_sharedLists"] = _sharedLists;
            }

            // check for permissions to admin distribution lists

            String roleid = ((WorkgroupMethods)_bsMgr).GetWorkgroupRoleForSubject(_loginContext, _loginContext.SubjectId, _currentWorkgroup);
            // Access requires a system administrator, or a workgroup role granting CREATEREVIEW,
            // WORKGROUPADMIN or DELEGATOR in the current workgroup. Otherwise the page throws
            // before any list is loaded, and the message names the subject and the CREATEREVIEW
            // permission only.
            if (!((AuthorizationMethods)_bsMgr).IsSysAdmin(_loginContext) && // system administrators are always allowed
                !((AuthorizationMethods)_bsMgr).HasRequiredPermission(_loginContext, "Workgroup", roleid, "CREATEREVIEW") && // review creators can edit personal lists
                !((AuthorizationMethods)_bsMgr).HasRequiredPermission(_loginContext, "Workgroup", roleid, "WORKGROUPADMIN") && //Workgroup administrator
                !((AuthorizationMethods)_bsMgr).HasRequiredPermission(_loginContext, "Workgroup", roleid, "DELEGATOR"))  //Delegator
            {
                throw new TaraUserException(TaraUserExceptionCode.NoPermissionToViewPage, DistListCommon.CustomResource10,
                    DistListCommon.CustomResource11 + _loginContext.SubjectId + DistListCommon.CustomResource12 + "CREATEREVIEW");
            }

            // Runs on every load, postbacks included, so the DistListCtrl instances hold their
            // arrays before their grid commands look rows up in them.
            RebindGrids();

            // Reapplied on each load because on postback ListWorkgroups does not run and the
            // enabled set comes only from view state.
            WebUtils.EnableOrDisableItemsByValues(this.cbo_Workgroups, EnabledWorkgroupIDs);
        }


        /// <summary>
        /// Recomputes the role flags for _currentWorkgroup and refetches both list sets. Personal
        /// lists are shown to review authors and delegators. Shared lists go to system
        /// administrators, workgroup administrators, and authors or delegators only when the
        /// workgroup is a taskgroup. For example, a delegator in an ordinary workgroup sees
        /// personal lists only, while the same delegator in a taskgroup sees both grids.
        /// </summary>
        private void RebindGrids()
        {
            String roleid = ((WorkgroupMethods)_bsMgr).GetWorkgroupRoleForSubject(_loginContext, _loginContext.SubjectId, _currentWorkgroup);
            bool isAuthor = ((AuthorizationMethods)_bsMgr).HasRequiredPermission(_loginContext, "Workgroup", roleid, "CREATEREVIEW"); //Review Author
            bool isTaskgroup = ((WorkgroupMethods)_bsMgr).GetWorkgroup(_loginContext, _currentWorkgroup).IsTaskgroup;
            bool isDelegator = ((AuthorizationMethods)_bsMgr).HasRequiredPermission(_loginContext, "Workgroup", roleid, "DELEGATOR");
            bool isWorkgroupAdmin = ((AuthorizationMethods)_bsMgr).HasRequiredPermission(_loginContext, "Workgroup", roleid, "WORKGROUPADMIN");

            if (!isAuthor && !isDelegator)
            {
                ctl_PersonalLists.Visible = false;
            }
            else
            {
                // The three-argument call passes the subject ID and returns that subject's own
                // lists; the two-argument call below returns the workgroup's shared lists.
                _personalLists = ((DistListMethods)_bsMgr).ListDistLists(_loginContext, _currentWorkgroup, _loginContext.SubjectId);
                ctl_PersonalLists.DistributionLists = _personalLists;
                ctl_PersonalLists.Title = DistributionLists_DistListCommon.CustomResource1;
                ctl_PersonalLists.Visible = true;
            }

            if (!((AuthorizationMethods)_bsMgr).IsSysAdmin(_loginContext) &&
                 !isWorkgroupAdmin &&
                 !(isAuthor && isTaskgroup) &&
                 !(isDelegator && isTaskgroup))
            {
                ctl_SharedLists.Visible = false;
            }
            else
            {
                _sharedLists = ((DistListMethods)_bsMgr).ListDistLists(_loginContext, _currentWorkgroup);
                ctl_SharedLists.DistributionLists = _sharedLists;
                ctl_SharedLists.Title = DistributionLists_DistListCommon.CustomResource2;
                ctl_SharedLists.Visible = true;
            }

        }

        /// <summary>
        /// Builds the dropdown from the workgroups where the subject holds CREATEREVIEW,
        /// WORKGROUPADMIN or DELEGATOR, merged without duplicate ObjectIds, with regular workgroups
        /// first. Taskgroups are appended after them only when the application enables taskgroups
        /// for reviews; otherwise they are left out of the permitted set. The full workgroup set is
        /// passed alongside the permitted one to build tree-shaped items, and the permitted IDs are
        /// stored in EnabledWorkgroupIDs.
        /// </summary>
        private void ListWorkgroups()
        {
            // Get the List of Workgroups where user is administrator, author or delegator.
            //   usually best to display them as a tree.

            WorkgroupDTO[] workgroupsAuthor = ((WorkgroupMethods)_bsMgr).ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "CREATEREVIEW", false);
            WorkgroupDTO[] workgroupsDelegatorRead = ((WorkgroupMethods)_bsMgr).ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "DELEGATOR", false);
            // Each AddRange below keeps only entries whose ObjectId is not yet in the list as it
            // stood before that AddRange, so a workgroup reached through several roles appears
            // once. E.g. author of {1,2}, admin of {2,3} and delegator of {3,4} give 1,2,3,4.
            WorkgroupDTO[] workgroupsAdmin = ((WorkgroupMethods)_bsMgr).ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", false);

            //Merging 3 Workgroups dto array to get all unique workgroups where user has permissions              
            List<WorkgroupDTO> workgroups = new List<WorkgroupDTO>(workgroupsAuthor);

            //Attaching Workgroups where the user is administrator and NOT already in the workgroups List.
            workgroups.AddRange(new List<WorkgroupDTO>(workgroupsAdmin)
                    .FindAll(adminWorkgroup => workgroups.Find(authorWorkgroup => adminWorkgroup.ObjectId == authorWorkgroup.ObjectId) == null));

            //Attaching Workgroups where the user is delegator and NOT already in the workgroups List 
            workgroups.AddRange(new List<WorkgroupDTO>(workgroupsDelegatorRead)
                    .FindAll(delegatorWorkgroup => workgroups.Find(authorWorkgroup => delegatorWorkgroup.ObjectId == authorWorkgroup.ObjectId) == null));

            if (_appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                // Make sure the taskgroups are displayed after regular groups.
                ArrayList workgroupOrderedList = new ArrayList();
                // Inserting at j while j counts up is an append, so regular workgroups keep their
                // merged order and taskgroups follow in theirs; e.g. [T1, W1, T2, W2] becomes [W1,
                // W2, T1, T2].
                int j = 0;

                foreach (WorkgroupDTO workgroup in workgroups)
                {
                    if (!workgroup.IsTaskgroup)
                    {
                        workgroupOrderedList.Insert(j, workgroup);
                        j++;
                    }
                }

                foreach (WorkgroupDTO workgroup in workgroups)
                {
                    if (workgroup.IsTaskgroup)
                    {
                        workgroupOrderedList.Insert(j, workgroup);
                        j++;
                    }
                }
                // END make sure the taskgroups are displayed after regular groups

                WorkgroupDTO[] workgroupDTOArray = (WorkgroupDTO[])workgroupOrderedList.ToArray(typeof(WorkgroupDTO));

                // Both the full workgroup list and the permitted subset are wrapped, and
                // GenerateTreeDataSource receives both together with the wrapper's accessor
                // delegates and comparer to build the dropdown items.
                WrapperDataSource allWorkgroups = MakeWrapperDataSource(((WorkgroupMethods)_bsMgr).ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                WrapperDataSource enabledWorkgroups = MakeWrapperDataSource(workgroupDTOArray, typeof(WorkgroupDTOWrapper));
                WorkgroupDTOWrapper[] wrapperDataSource = WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(enabledWorkgroups.Cast<WorkgroupDTOWrapper>(), allWorkgroups.Cast<WorkgroupDTOWrapper>(), WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc, WorkgroupDTOWrapper.GetSortOrder, WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList, false, true, WorkgroupDTOWrapper.SortComparer);

                this.cbo_Workgroups.DataSource = wrapperDataSource;
                this.EnabledWorkgroupIDs = workgroupDTOArray.Select(w => w.ObjectId.ToString()).ToArray();
            }
            else
            {
                // Leave out the taskgroups.
                ArrayList workgroupOrderedList = new ArrayList();
                // Same ordering pass as above, but only non-taskgroups are kept, so no taskgroup
                // is placed in the permitted set or in EnabledWorkgroupIDs.
                int j = 0;

                foreach (WorkgroupDTO workgroup in workgroups)
                {
                    if (!workgroup.IsTaskgroup)
                    {
                        workgroupOrderedList.Insert(j, workgroup);
                        j++;
                    }
                }

                WorkgroupDTO[] workgroupDTOArray = (WorkgroupDTO[])workgroupOrderedList.ToArray(typeof(WorkgroupDTO));
                WrapperDataSource allWorkgroups = MakeWrapperDataSource(((WorkgroupMethods)_bsMgr).ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
                WrapperDataSource enabledWorkgroups = MakeWrapperDataSource(workgroupDTOArray, typeof(WorkgroupDTOWrapper));
                WorkgroupDTOWrapper[] wrapperDataSource = WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(enabledWorkgroups.Cast<WorkgroupDTOWrapper>(), allWorkgroups.Cast<WorkgroupDTOWrapper>(), WorkgroupDTOWrapper.GetIDFunc, WorkgroupDTOWrapper.GetTextFunc, WorkgroupDTOWrapper.GetParentIDFunc, WorkgroupDTOWrapper.GetSortOrder, WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList, false, true, WorkgroupDTOWrapper.SortComparer);

                this.cbo_Workgroups.DataSource = wrapperDataSource;
                this.EnabledWorkgroupIDs = workgroupDTOArray.Select(w => w.ObjectId.ToString()).ToArray();

            }

            // Item text comes from the wrapper's tree display text, and the value comes from
            // ObjectId, which PageLoadEvent parses back to an int on postback.
            this.cbo_Workgroups.DataTextField = "WorkgroupTreeDisplayText";
            this.cbo_Workgroups.DataValueField = "ObjectId";
            this.cbo_Workgroups.DataBind();

            WebUtils.EnableOrDisableItemsByValues(this.cbo_Workgroups, EnabledWorkgroupIDs);

            // Selects the workgroup decided in PageLoadEvent. Its ID has to be among the bound
            // item values, because ASP.NET rejects a SelectedValue that is not in the list.
            this.cbo_Workgroups.SelectedValue = _currentWorkgroup.ToString();

        }

        #region Web Form Designer generated code
        /// <summary>
        /// The list controls' handlers are attached before base.OnInit, so they are in place before
        /// postback events from the grids are raised.
        /// </summary>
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
            this.ctl_PersonalLists.NewList += new System.EventHandler(this.ctl_PersonalLists_NewList);
            this.ctl_PersonalLists.EditItem += new System.EventHandler(this.ctl_PersonalLists_EditList);
            this.ctl_PersonalLists.DeleteItem += new System.EventHandler(this.ctl_PersonalLists_DeleteList);
            this.ctl_SharedLists.NewList += new System.EventHandler(this.ctl_SharedLists_NewList);
            this.ctl_SharedLists.EditItem += new System.EventHandler(this.ctl_SharedLists_EditList);
            this.ctl_SharedLists.DeleteItem += new System.EventHandler(this.ctl_SharedLists_DeleteItem);

        }
        #endregion

        /// <summary>
        /// Sends the user to the list editor for a new list of the given type, "personal" or
        /// "shared", in the current workgroup.
        /// </summary>
        private void NewList(string mode)
        {
            Response.Redirect("NewDistList.aspx?listtype=" + mode + "&workgroup=" + _currentWorkgroup);
        }

        /// <summary>
        /// Casts the event args to DistListCtrlEvent, which DistListCtrl raises for edit and
        /// delete, and passes its list ID with mode=edit.
        /// </summary>
        private void EditList(string mode, EventArgs e)
        {
            int distlistid = ((DistListCtrlEvent)e).DistListId;
            Response.Redirect("NewDistList.aspx?listtype=" + mode + "&mode=edit&distlistid=" + distlistid + "&workgroup=" + _currentWorkgroup);
        }

        /// <summary>
        /// Deletes the list by ID through the business service, then RebindGrids refetches both
        /// grids so the entry disappears from whichever grid showed it.
        /// </summary>
        private void DeleteList(EventArgs e, DistListDTO[] list)
        {
            int distlistid = ((DistListCtrlEvent)e).DistListId;
            ((DistListMethods)_bsMgr).DeleteDistList(_loginContext, distlistid);

            RebindGrids();
        }

        //*********************************
        // Event driven methods
        //********************************

        //********************************
        // Handle the control events


        private void ctl_PersonalLists_NewList(object sender, System.EventArgs e)
        {
            // The personal and shared handlers differ only in the list type string or the control
            // they forward.
            NewList("personal");
        }

        private void ctl_PersonalLists_EditList(object sender, System.EventArgs e)
        {
            EditList("personal", e);
        }

        private void ctl_PersonalLists_DeleteList(object sender, System.EventArgs e)
        {
            DeleteList(e, ctl_PersonalLists.DistributionLists);

        }

        private void ctl_SharedLists_NewList(object sender, System.EventArgs e)
        {
            NewList("shared");
        }

        private void ctl_SharedLists_EditList(object sender, System.EventArgs e)
        {
            EditList("shared", e);
        }

        private void ctl_SharedLists_DeleteItem(object sender, System.EventArgs e)
        {
            DeleteList(e, ctl_SharedLists.DistributionLists);
        }

        /// <summary>
        /// PageLoadEvent has already taken _currentWorkgroup from the new selection and rebound the
        /// grids; this rebinds once more for a positive value and does nothing for zero or less.
        /// </summary>
        protected void cbo_Workgroups_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (int.Parse(this.cbo_Workgroups.SelectedValue) > 0)
            {
                RebindGrids();
            }
        }
    }

}
