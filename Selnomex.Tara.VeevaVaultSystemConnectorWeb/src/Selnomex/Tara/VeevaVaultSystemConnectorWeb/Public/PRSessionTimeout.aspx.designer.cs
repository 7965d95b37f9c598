namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public
{
    public partial class PRSessionTimeout
    {
        protected global::System.Web.UI.WebControls.Panel pnl_NoSessionMessage;

        protected global::System.Web.UI.WebControls.Label lbl_NoSessionMessage;
    }
}
