namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public
{
    using System.Web.UI;

    /// <summary>
    /// Message page that is shown when attempting to finish a SelleTra task with a direct URL, and the user does not have a web session.
    /// </summary>
    public partial class PRSessionTimeout : Page
    {
        /// <summary>
        /// Page_Load event.
        /// </summary>
        protected void Page_Load()
        {
            // Set only on first load; postbacks rely on the label's view state to keep this text.
            if (!Page.IsPostBack)
            {
                // Text is read from the connector's resources, so it follows the current UI
                // culture.
                this.lbl_NoSessionMessage.Text = Selnomex.Tara.VeevaVaultSystemConnector.Properties.Resources.messageInvalidVaultSession;
            }
        }
    }
}
