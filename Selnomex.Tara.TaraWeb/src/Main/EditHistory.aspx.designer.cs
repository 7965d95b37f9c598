namespace Selnomex.Tara.TaraWeb.Main
{
    public partial class EditHistory
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lblPageTitle;

        protected global::System.Web.UI.WebControls.Label lblTitle;

        protected global::System.Web.UI.WebControls.Label lblDocumentId;

        protected global::System.Web.UI.WebControls.DropDownList cbo_DocumentId;

        protected global::System.Web.UI.WebControls.LinkButton hpl_SelectComment;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.LinkButton lnk_Refresh;

        protected global::System.Web.UI.WebControls.DataGrid grd_EditHistory;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ul_Buttons;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl plc_BackButton;

        protected global::System.Web.UI.WebControls.HyperLink lnk_Back;
    }
}
