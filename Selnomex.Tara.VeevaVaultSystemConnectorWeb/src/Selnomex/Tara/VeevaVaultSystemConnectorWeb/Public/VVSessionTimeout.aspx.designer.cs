namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public
{
    public partial class VVSessionTimeout
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbl_Views;

        protected global::System.Web.UI.WebControls.Label lbl_InboxTitle;

        protected global::System.Web.UI.WebControls.Panel pnl_NoSessionMessage;

        protected global::System.Web.UI.WebControls.Label lbl_NoSessionMessage;
    }
}
