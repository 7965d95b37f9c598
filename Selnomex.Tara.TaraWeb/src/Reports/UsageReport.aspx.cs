/*
 * Lets a system or workgroup administrator choose workgroups, or task groups, and report options,
 * then passes a ReportParamsDTO to GenerateReport.aspx through the session. For CSV output the
 * page redirects; otherwise it opens a printable window from script. On the first request
 * ReloadWorkgroups fetches the subject's administered workgroups, caches them in session and binds
 * both grids from the same tree data. Each grid's ItemDataBound handler then hides the rows that
 * do not belong to it. The two generate buttons share GenerateReport, which reads the checked rows
 * back from the chosen grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.Reports;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Reports
{
    /// <summary>
    /// Selection page for the usage report.
    /// </summary>
    public class UsageReport : TaraPage
    {
        /// <summary>
        /// Workgroups the subject administers. They are loaded on the first request and restored
        /// from Session["_workgroups"] on postbacks.
        /// </summary>
        protected WorkgroupDTO[] _workgroups;
        /// <summary>
        /// Created anew on each load and filled by GenerateReport during the button click, which
        /// runs after load.
        /// </summary>
        protected ReportParamsDTO reportParam;

        protected HtmlForm Form1;
        protected Label Label4;
        protected ValidationSummary ValidationSummary1;
        protected Label lbl_Success;
        protected Label Label5;
        protected DataGrid grd_workgroups;
        protected HtmlInputButton cmd_SelectAll;
        protected HtmlInputButton cmd_DeselectAll;
        protected LinkButton cmd_Generate;
        protected HtmlGenericControl div_taskgroup;
        protected Label Label6;
        protected DataGrid grd_taskgroups;
        protected HtmlInputButton cmd_SelectAllTask;
        protected HtmlInputButton cmd_DeselectAllTask;
        protected HtmlGenericControl p_taskgroup;
        protected HtmlGenericControl ul_taskgroup;
        protected LinkButton cmd_Generate1;
        protected HtmlGenericControl p_taskgroup1;
        protected Label Label1;
        protected CheckBox chkUsers;
        protected CheckBox chkReviews;
        protected HtmlTableRow dbfilter;
        protected Label Label3;
        protected DropDownList cbo_Filter;
        protected HtmlTableRow trOutputAsCSV;
        protected Label Label2;
        protected CheckBox chkCsv;

        protected override void PageLoadEvent(object sender, System.EventArgs e)
        {
            // A user who is neither a system administrator nor a workgroup administrator gets a
            // NO_PRIVILEGE user exception, and the page is not built.
            if (!_bsMgr.IsSysAdmin(_loginContext) && !_bsMgr.IsWorkgroupAdmin(_loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.NO_PRIVILEGE, Resources.UsageReport.ExMsg1,
                    Resources.UsageReport.ExMsg2 + _loginContext.SubjectId + Resources.UsageReport.ExMsg3);
            }

            // When task groups for reviews are disabled, the task-group list and its generate area
            // are hidden.
            if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                // hiding the taskgroup lists
                p_taskgroup.Visible = false;
                p_taskgroup1.Visible = false;
                ul_taskgroup.Visible = false;
                div_taskgroup.Visible = false;
            }

            reportParam = new ReportParamsDTO();
           
            if (IsPostBack)
            {
                // The grid rows come back from view state, so only the array is restored here.
                _workgroups = (WorkgroupDTO[])Session["_workgroups"];


                // The filter row shows whenever reviews are checked and hides for users alone.
                // With neither box checked, it keeps its previous visibility.
                if (chkReviews.Checked && chkUsers.Checked)
                {
                    dbfilter.Visible = true;
                }
                else if (chkUsers.Checked)
                {
                    dbfilter.Visible = false;
                }
                else if (chkReviews.Checked)
                {
                    dbfilter.Visible = true;
                }
            }
            else
            {
                // On the first request only, the grids are bound and the first filter entry is
                // preselected.
                ReloadWorkgroups();// reloading and bind the work group
                cbo_Filter.SelectedIndex = 0;
            }

            // In tablet mode the CSV option row is hidden.
            if(_appMgr.IsTabletModeAllowed(_loginContext))
            {
                trOutputAsCSV.Visible=false;
            }
        }

        private void ReloadWorkgroups()
        {
            // These are the subject's workgroups for the role "WORKGROUPADMIN".
            _workgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", false);

            // Stored in session because postbacks do not call this method again but still need the
            // array.
            Session["_workgroups"] = _workgroups;

            WrapperDataSource bsInterfaceWorkgroupDTOs = MakeWrapperDataSource(
                _bsMgr.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
            WrapperDataSource taraWebWorkgroupDTOs = MakeWrapperDataSource(_workgroups, typeof(WorkgroupDTOWrapper));
            // The tree is built from the subject's workgroups together with the list of all
            // workgroups, using the wrapper's id, text, parent and sort functions.
            WorkgroupDTOWrapper[] expanded =
                WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(
                taraWebWorkgroupDTOs.Cast<WorkgroupDTOWrapper>(),
                bsInterfaceWorkgroupDTOs.Cast<WorkgroupDTOWrapper>(),
                WorkgroupDTOWrapper.GetIDFunc,
                WorkgroupDTOWrapper.GetTextFunc,
                WorkgroupDTOWrapper.GetParentIDFunc,
                WorkgroupDTOWrapper.GetSortOrder,
                WorkgroupDTOWrapper.SetTreeDisplayTextFunc_Standard,
                true, false, WorkgroupDTOWrapper.SortComparer);

            grd_workgroups.DataSource = expanded;
            grd_workgroups.DataBind();



            // We are going to bind the taskgroup alone for Usage Reports So that we can filter only For TaskGroup
            WrapperDataSource taraWebWorkgroupDTOs2 = MakeWrapperDataSource(_workgroups, typeof(WorkgroupDTOWrapper));
            WorkgroupDTOWrapper[] expanded2 =
                WebUtils.GenerateTreeDataSource<WorkgroupDTOWrapper>(
                taraWebWorkgroupDTOs2.Cast<WorkgroupDTOWrapper>(),
                bsInterfaceWorkgroupDTOs.Cast<WorkgroupDTOWrapper>(),
                WorkgroupDTOWrapper.GetIDFunc,
                WorkgroupDTOWrapper.GetTextFunc,
                WorkgroupDTOWrapper.GetParentIDFunc,
                WorkgroupDTOWrapper.GetSortOrder,
                WorkgroupDTOWrapper.SetTreeDisplayTextFunc_Standard,
                true, false, WorkgroupDTOWrapper.SortComparer);

            grd_taskgroups.DataSource = expanded2;
            grd_taskgroups.DataBind();


        }

        override protected void OnInit(EventArgs e)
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
            grd_workgroups.ItemDataBound +=
                new DataGridItemEventHandler(grd_workgroups_ItemDataBound);
        }
       
        /// <summary>
        /// Data rows whose column 3 text contains "True" are hidden, so this grid shows the rows
        /// marked "False". Header and footer rows get the "fieldlabel" class.
        /// </summary>
        private void grd_workgroups_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item
                || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                WorkgroupDTOWrapper wgWrapper = (WorkgroupDTOWrapper)e.Item.DataItem;

                string lockedStr = e.Item.Cells[3].Text;
                if (lockedStr.Contains("True"))
                {
                    e.Item.Visible = false;
                }
            }
            else
            {
                e.Item.CssClass = "fieldlabel";
            }
        }

        protected void GenerateReport(Boolean isTaskgroup)
        {
            // isTaskgroup selects which grid is read and is stored in the parameters.
            reportParam.isTaskgroup = isTaskgroup;

            // At least one of users or reviews must be checked. Otherwise message CustomResource2
            // is shown in the error style.
            if (chkReviews.Checked || chkUsers.Checked)
            {// we are checkinh whether the checkbox is checked

                lbl_Success.Visible = false;
                IList selectedWorkgroups = new System.Collections.ArrayList();//arraylist of IList
                if (!isTaskgroup)
                {
                    foreach (DataGridItem dItem in grd_workgroups.Items)//datagrid has items -in grd we used filed name..
                    // by field name we can compare
                    {
                        // Column 2 holds the row's checkbox as its second control, and column 0
                        // holds the workgroup id. Each checked row triggers one GetWorkgroup call,
                        // and a non-numeric id cell makes Int32.Parse throw.
                        CheckBox ck = (CheckBox)dItem.Cells[2].Controls[1];//2 is the index ->item id is ck
                        if (ck.Checked)
                        {
                            selectedWorkgroups.Add(_bsMgr.GetWorkgroup(_loginContext, Int32.Parse(dItem.Cells[0].Text)));
                        }
                    }
                }
                else
                {
                    foreach (DataGridItem dItem in grd_taskgroups.Items)
                    {
                        CheckBox ck1 = (CheckBox)dItem.Cells[2].Controls[1];
                        if (ck1.Checked)
                        {
                            selectedWorkgroups.Add(_bsMgr.GetWorkgroup(_loginContext, Int32.Parse(dItem.Cells[0].Text)));
                        }
                    }
                }
            

           
                // With no checked row, message CustomResource1 is shown and nothing is stored in
                // the session.
                if (selectedWorkgroups.Count == 0)
                {
                    lbl_Success.Visible = true;
                    lbl_Success.Text = Resources.UsageReport.CustomResource1;
                    lbl_Success.CssClass = "errorlabel";
                }
                else
                {
                    reportParam.Param5 = selectedWorkgroups;
                    // Param1 encodes the content: "1" for users, "2" for reviews, "3" for both.
                    // The filter row shows whenever reviews are included.
                    if (chkReviews.Checked && chkUsers.Checked)
                    {
                        dbfilter.Visible = true;
                        reportParam.Param1.Value = "3"; // set 3 for both
                    }
                    else if (chkUsers.Checked)
                    {
                        dbfilter.Visible = false;
                        reportParam.Param1.Value = "1"; // set one for user
                    }
                    else if (chkReviews.Checked)
                    {
                        reportParam.Param1.Value = "2"; // set 2 for reviews
                        // when user select the checkbox ->the ddl is visible
                        dbfilter.Visible = true;
                    }
                    // Param2 carries the selected filter value even when the filter row is hidden.
                    reportParam.Param2.Value = cbo_Filter.SelectedValue;

                    // Param3 is "1" for CSV and "0" otherwise. The parameters must be in
                    // Session["ReportParam"] before GenerateReport.aspx is requested.
                    if (chkCsv.Checked)
                    {
                        reportParam.Param3.Value = "1";
                        Session["ReportParam"] = reportParam;
                        // Response.Redirect ends the current response here, and the browser then
                        // requests GenerateReport.aspx.
                        Response.Redirect("GenerateReport.aspx?type=UsageReport");
                    }
                    else
                    {
                        reportParam.Param3.Value = "0";
                        Session["ReportParam"] = reportParam;

                        // if we would like to print we have to open the 
                        //printable Window..for that we have scripts
                        string script = @"<script type=""text/javascript"">" //type of the script
                            + "openPrintableWindow('../Reports/GenerateReport.aspx?type=UsageReport','usagereport')"
                            + @"</script>";//end the script

                        // The script block runs openPrintableWindow in the browser when this page
                        // renders, opening GenerateReport.aspx in a window named "usagereport".
                        // The "openwindow" key registers it only once per response.
                        ClientScript.RegisterClientScriptBlock(this.GetType(), "openwindow", script);


                    }
                }
            }
            else
            {
                lbl_Success.Visible = true;
                lbl_Success.Text = Resources.UsageReport.CustomResource2;
                lbl_Success.CssClass = "errorlabel";
            }
        }

        protected void cmd_Generate_Click(object sender, EventArgs e)
        {
            GenerateReport(false);
        }

        /// <summary>
        /// The task-group button reads grd_taskgroups instead of grd_workgroups.
        /// </summary>
        protected void cmd_Generate1_Click(object sender, EventArgs e)
        {
            GenerateReport(true);
        }

        /// <summary>
        /// This is the reverse of grd_workgroups: data rows whose column 3 text contains "False"
        /// are hidden. Each remaining row shows only to a system administrator or to an
        /// administrator of the row's parent workgroup, which is checked once per row.
        /// </summary>
        protected void grd_taskgroups_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item
                || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                WorkgroupDTOWrapper wgWrapper = (WorkgroupDTOWrapper)e.Item.DataItem;
                string lockedStr = e.Item.Cells[3].Text;
                if (lockedStr.Contains("False"))
                {
                    e.Item.Visible = false;
                }
                else
                {
                    int parentWorkgroupId = wgWrapper.ParentWorkgroupId;

                    bool isAdminOfTaskGroup = _bsMgr.IsSysAdmin(_loginContext)
                        || _bsMgr.IsWorkgroupAdmin(_loginContext, parentWorkgroupId);

                    e.Item.Visible = isAdminOfTaskGroup;
                }
            }
            else
            {
                e.Item.CssClass = "fieldlabel";
            }
        }
    }
}
