namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{
    public partial class CheckinLabel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txt_Labels;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_ok;

        protected global::System.Web.UI.WebControls.HyperLink lnk_OK;

        protected global::System.Web.UI.WebControls.HyperLink lnk_Close;
    }
}
