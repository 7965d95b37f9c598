namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class SwitchTaskgroupWorkgroup
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal lit_BigHeader;
        protected global::System.Web.UI.WebControls.Label lbl_Success;
        protected global::System.Web.UI.WebControls.HiddenField txtSelectedTaskgroupId;
        protected global::System.Web.UI.WebControls.HiddenField RemoveUserFromReview;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_HelpText;
        protected global::System.Web.UI.WebControls.Literal lit_Information;
        protected global::System.Web.UI.WebControls.RadioButton rdo_WorkgroupUserIn;
        protected global::System.Web.UI.WebControls.Label lbl_ChangeWorkgroup;
        protected global::System.Web.UI.WebControls.DropDownList cbo_Workgroup;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_NewTaskgroup;
        protected global::System.Web.UI.WebControls.RadioButton rdo_NewTaskgroup;
        protected global::System.Web.UI.WebControls.TextBox txtNewTaskgroup;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_ExistingWorkgroup;
        protected global::System.Web.UI.WebControls.RadioButton rdo_ExistingWorkgroup;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnl_Search;
        protected global::System.Web.UI.WebControls.TextBox txtSearchText;
        protected global::System.Web.UI.WebControls.Button cmd_Go;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbl_NoTaskgroup;
        protected global::System.Web.UI.WebControls.Label lbl_Taskgroup;
        protected global::System.Web.UI.WebControls.Literal lit_NoTaskgroup;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_ListTaskGroup;
        protected global::System.Web.UI.WebControls.GridView gv_ListTaskgroups;
        protected global::System.Web.UI.WebControls.LinkButton cmd_OK;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Cancel;
        protected global::System.Web.UI.WebControls.LinkButton cmd_Cancel;
    }
}
