/*
 * Re-establishes a TARA session for a Vault user whose web session has expired, using only query
 * parameters. It reads the username, the vault name, a combined id and an optional document id,
 * then closes the current session and logs in through the Vault external source without a
 * password. On success it switches the login context and redirects to the inbox or to the review
 * page for the document. Invalid parameters or a failed login are only logged, and the page
 * renders as is.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Public
{
    using System.Reflection;

    using log4net;

    using Selnomex.Tara.Common;
    using Selnomex.Tara.TaraWeb.Code;

    /// <summary>
    /// Login for User timeout split from Review. 
    /// </summary>
    public partial class VVSessionTimeout : TaraPublicPage
    {

        protected static readonly ILog log = LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            var username = Utils.ParseOptionalString(Request["username"], "");
            var vaultname = Utils.ParseOptionalString(Request["vaultname"], "");
            var id = Utils.ParseOptionalString(Request["id"], "");
            var documentId = Utils.ParseOptionalString(Request["docid"], "");

            // Example: id "12D34" splits at the first D into vault id "12" and Vault user id "34";
            // an id without a D fails the check below.
            int vvOperatorSplitIndex = id.IndexOf("D");

            if (vvOperatorSplitIndex != -1 && !String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(vaultname))
            {
                string vaultId = id.Substring(0, vvOperatorSplitIndex);
                string vvUserId = id.Substring(vvOperatorSplitIndex + 1);

                string extSource = "VeevaVault:" + vaultname;

                string ReviewUrl = "";

                // Without a document id the user goes to the inbox; otherwise the document id is
                // URL-encoded into the review page query.
                if (string.IsNullOrEmpty(documentId))
                {
                    ReviewUrl = "../VaultInbox.aspx";
                }
                else
                {
                    ReviewUrl = "../VaultNewReview.aspx?veevadocid=" + HttpUtility.UrlEncode(documentId);
                }

                // Close expiring web session and logout
                UserLoginSession.Logout(this.SessionBase, false, false);

                // Log in to TARA using the Veeva user Id and bypass the authentication server.
                var loginContext = this._bsMgr.Login(
                    extSource,
                    username,
                    null,
                    vvUserId,
                    vaultId,
                    null);

                // The old session is already closed here, so a failed login leaves the user logged
                // out and the page rendered without a redirect.
                if (loginContext == null)
                {
                    log.Debug($"Unable to establish a Vault context for user: {username}, extSource: {extSource}, vaultId: {vaultId}.");
                }
                else
                {
                    // The external source is set on the returned context before that context
                    // becomes the session's context.
                    loginContext.SubjectExtSourceDTO.ExtSource = extSource;
                    UserLoginSession.SwitchLoginContext(this.ContextBase, loginContext);
                    Response.Redirect(ReviewUrl);
                }
            }
            else
            {
                log.Warn($"User attempted to access the Vault Public inbox with invalid parameters. username: {username}, vaultname: {vaultname}, id: {id}, docid: {documentId}.");
            }
        }
    }
}
