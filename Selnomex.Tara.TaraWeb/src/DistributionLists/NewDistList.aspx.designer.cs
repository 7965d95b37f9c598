namespace Selnomex.Tara.TaraWeb.DistributionLists
{
    public partial class NewDistList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txt_Title;

        protected global::System.Web.UI.WebControls.Button cmd_Save;

        protected global::System.Web.UI.WebControls.HyperLink lnk_Cancel;
    }
}
