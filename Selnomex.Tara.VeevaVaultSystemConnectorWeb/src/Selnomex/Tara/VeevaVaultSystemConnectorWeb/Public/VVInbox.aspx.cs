using System;
using System.Linq;        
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

    using Selnomex.Tara.BSInterface.DTOs;
    using Selnomex.Tara.Common;
    using Selnomex.Tara.TaraWeb.Code;

    /// <summary>
    /// This is the login page for TARA.
    /// </summary>
    public partial class VVInbox : TaraPublicPage
    {
        /// <summary>
        /// True if a automatic launch of PR task is requested.
        /// </summary>
        protected bool launchPr = false;

        protected static readonly ILog Log = LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            var username = Utils.ParseOptionalString(Request["username"], "");
            var vaultname = Utils.ParseOptionalString(Request["vaultname"], "");
            var id = Utils.ParseOptionalString(Request["id"], "");
            var documentId = Utils.ParseOptionalString(Request["docid"], "");
            var status = Utils.ParseOptionalString(Request["status"], "");

            bool embeddedSafari = Utils.ParseOptionalBool(Request["embeddedsafari"], false);
            launchPr = Utils.ParseOptionalString(Request["launchPR"], "").ToLowerInvariant() == "true";

            HttpCookie authCookie = Request.Cookies[".TARA.AUTH"];
            if (embeddedSafari && authCookie == null)
            {
                // Safari browsers do not support 3rd party cookie functionalities, unless it's been written by the user, in this case
                // they will only send back cookies to websites which they have visited and not to websites loaded via IFrames.  Due
                // to this, if the Safari host session cookie cannot be found, then a warning message indicating that the user cannot
                // use TARA will be shown.
                lbl_NotLicencedMessage.Text = GetLocalResourceObject("SafariCookieWarning")?.ToString();
            }
            else
            {
                var vvOperatorSplitIndex = id.IndexOf("D", System.StringComparison.InvariantCulture);

                if (vvOperatorSplitIndex != -1 && !String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(vaultname))
                {
                    var vaultId = id.Substring(0, vvOperatorSplitIndex);
                    var vvUserId = id.Substring(vvOperatorSplitIndex + 1);
                    var extSource = $"VeevaVault:{vaultname}";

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

                    if (loginContext == null)
                    {
                        Log.Debug($"Unable to establish a Vault context for user: {username}, extSource: {extSource}, vaultId: {vaultId}.");
                    }
                    else
                    {
                        loginContext.SubjectExtSourceDTO.ExtSource = extSource;
                        UserLoginSession.SwitchLoginContext(this.ContextBase, loginContext);

                        if (launchPr)
                        {
                            form1.Visible = false;
                            Page.ClientScript.RegisterStartupScript(GetType(), "launchPR", "launchPR();", true);
                        }
                        else
                        {
                            string redirectToUrl;
                            // Infer the request was from Safari due to the referrer being set, but browser being Safari itself,
                            // in this case append an "embeddedsafari=true" query string parameter to enable far for Safari browsers.
                            var referrer = Request.Headers["Referer"];
                            var browserName = Request.Browser.Browser;
                            if (referrer != null && browserName == "Safari" && !embeddedSafari)
                            {
                                redirectToUrl = Request.Url.AbsoluteUri + "&embeddedsafari=true";
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(documentId))
                                {
                                    redirectToUrl = "../VaultInbox.aspx";
                                }
                                else
                                {
                                    if (Request["isBinder"] == "true")
                                    {
                                        redirectToUrl = "../VaultNewReview.aspx?veevabinderid=" + documentId + "&status=" + status;
                                    }
                                    else
                                    {
                                        redirectToUrl = "../VaultNewReview.aspx?veevadocid=" + documentId + "&status=" + status;
                                    }
                                }
                            }

                            Response.Redirect(redirectToUrl);
                        }
                    }
                }
                else
                {
                    Log.Warn($"User attempted to access the Vault Public inbox with invalid parameters. username: {username}, vaultname: {vaultname}, id: {id}, docid: {documentId}.");
                }
            }
        }

        protected string GetLocalResourceString(string key)
        {
            return GetLocalResourceObject(key)?.ToString();
        }
    }
}
