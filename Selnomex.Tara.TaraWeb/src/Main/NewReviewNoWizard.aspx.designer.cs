namespace Selnomex.Tara.TaraWeb.Main
{
    public partial class NewReviewNoWizard
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbl_Title;

        protected global::System.Web.UI.WebControls.DataGrid grd_Documents;

        protected global::System.Web.UI.WebControls.HyperLink lnk_Documents;

        protected global::System.Web.UI.WebControls.DataGrid grd_Participants;

        protected global::System.Web.UI.WebControls.HyperLink lnk_Participants;

        protected global::System.Web.UI.WebControls.Button cmd_Start;
    }
}
