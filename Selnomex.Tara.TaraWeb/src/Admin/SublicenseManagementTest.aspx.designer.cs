namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class SublicenseManagementTest
    {
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.TagBlock TagBlock1;
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag1;
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblSublicenseManagementTest;
        protected global::System.Web.UI.WebControls.Panel pnLicenseManagerStatus;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.CheckBox chkSortByParent;
        protected global::System.Web.UI.WebControls.DataGrid grdAllLicenseFile;
        protected global::System.Web.UI.WebControls.Panel pnSublicenseManagementTest;
        protected global::System.Web.UI.WebControls.Label lblSublicenseManagementTestInstruction;
        protected global::System.Web.UI.WebControls.Label lblObjectId;
        protected global::System.Web.UI.WebControls.TextBox txtBoxObjectId;
        protected global::System.Web.UI.WebControls.LinkButton btnGo;
        protected global::System.Web.UI.WebControls.Panel pnResult;
        protected global::System.Web.UI.WebControls.Label lblResult;
        protected global::System.Web.UI.WebControls.Panel pnResultValue;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label lblLicenseStatus;
        protected global::System.Web.UI.WebControls.Label lblWorkgroupByLicenseId;
        protected global::System.Web.UI.WebControls.DataGrid grdWorkgroups;
        protected global::System.Web.UI.WebControls.Label lblSubjectByHomeworkgroupId;
        protected global::System.Web.UI.WebControls.DataGrid grdSubjects;
        protected global::System.Web.UI.WebControls.Label lblLicenseAdmin;
        protected global::System.Web.UI.WebControls.DataGrid grdLicenseAdmin;
        protected global::System.Web.UI.WebControls.Label lblSysAdmin;
        protected global::System.Web.UI.WebControls.DataGrid grdSysAdmin;
        protected global::System.Web.UI.WebControls.Label lblLicenseCount;
        protected global::System.Web.UI.WebControls.DataGrid grdLicenseCount;
    }
}
