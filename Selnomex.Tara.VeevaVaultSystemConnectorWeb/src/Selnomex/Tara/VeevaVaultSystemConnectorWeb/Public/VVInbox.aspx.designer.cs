namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public
{
    public partial class VVInbox
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbl_Views;

        protected global::System.Web.UI.WebControls.Panel pnl_ViewReviewIn;

        protected global::System.Web.UI.WebControls.LinkButton lnk_ReviewsImIn;

        protected global::System.Web.UI.WebControls.Label lbl_ReviewsImIn;

        protected global::System.Web.UI.WebControls.Label lbl_InboxTitle;

        protected global::System.Web.UI.WebControls.Panel pnl_NoReviewsMessage;

        protected global::System.Web.UI.WebControls.Label lbl_NotLicencedMessage;
    }
}
