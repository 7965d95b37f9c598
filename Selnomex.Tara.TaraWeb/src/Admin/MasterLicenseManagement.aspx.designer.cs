namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class MasterLicenseManagement
    {
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.TagBlock TagBlock1;
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag1;
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblMasterLicense;
        protected global::System.Web.UI.WebControls.Literal litNavigationBreadcrumb;
        protected global::System.Web.UI.WebControls.Label lbl_Success;
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.WebControls.Label lblAddNewEditMasterLicenseFile;
        protected global::System.Web.UI.WebControls.Label lblWorkgroupName;
        protected global::System.Web.UI.WebControls.Label lblWorkgroupNameValue;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblOption;
        protected global::System.Web.UI.WebControls.Panel pnlFileUpload;
        protected global::System.Web.UI.WebControls.FileUpload fileUpload;
        protected global::System.Web.UI.WebControls.Panel pnlXml;
        protected global::System.Web.UI.WebControls.TextBox xml;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li3;
        protected global::System.Web.UI.WebControls.LinkButton btnSave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li4;
        protected global::System.Web.UI.WebControls.LinkButton btnBack;
    }
}
