/*
 * Handles a sign-in hand-off from an external document system. It reads the query parameters, the
 * Referer header and the auth cookie, then either fills the page's two warning labels or signs the
 * user in and redirects them. The checks run in a fixed order: the expired flag, then a Safari
 * return with no cookie, then an app link given as "undefined", then the three required
 * parameters. After a successful login it picks one redirect target: back to this page with
 * embeddedsafari=true, the new review page, or the inbox. When no target is chosen, the page
 * renders with its warning labels.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.OracleDOCSSystemConnector;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.OracleDOCSSystemConnectorWeb.Public
{
    public partial class DOCSLogin : TaraPublicPage
    {
        /// <summary>
        /// A single logger is shared by all requests to this page and is named after the declaring
        /// class.
        /// </summary>
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Empty string and false are the fallbacks passed for absent parameters. The later
            // IsNullOrEmpty tests treat a missing parameter the same as a blank one.
            string userId = Utils.ParseOptionalString(Request["userid"], "");
            string loginName = Utils.ParseOptionalString(Request["loginname"], "");
            string returnURL = Utils.ParseOptionalString(Request["returnurl"], "");
            string itemId    = Utils.ParseOptionalString(Request["itemid"], "");
            string itemType  = Utils.ParseOptionalString(Request["itemtype"], "");
            string itemRevision = Utils.ParseOptionalString(Request["itemrevision"], "");
            string appLinkId = Utils.ParseOptionalString(Request["applinkid"], "");
            string appLinkToken = Utils.ParseOptionalString(Request["applinktoken"], "");
            string appLinkURL = Utils.ParseOptionalString(Request["applinkurl"], "");
            bool embeddedSafariReturn = Utils.ParseOptionalBool(Request["embeddedsafari"], false);
            bool expired = Utils.ParseOptionalBool(Request["expired"], false);
            string httpReferer = Request.Headers["Referer"];
            // This cookie is read only to test whether it exists, in the Safari branch below.
            HttpCookie taraAuthSessionCookie = Request.Cookies[".TARA.AUTH"];

            // The app link token is written as *** when present, so its value is kept out of the
            // debug log.
            log.Debug("DOCS Login - userId: " + userId + ", loginName: " + loginName + ", returnURL: " + returnURL 
                + ", itemid: " + itemId + ", itemtype: " + itemType + "itemrevision: " + itemRevision 
                + ", appLinkId: " + appLinkId + ", appLinkToken: " + (string.IsNullOrEmpty(appLinkToken) ? "" : "***") + ", appLinkURL: " + appLinkURL 
                + ", embeddedSafariReturn: " + embeddedSafariReturn.ToString() + ", expired: " + expired.ToString());
            if (httpReferer != null)
            {
                log.Debug("DOCS Login - referer: " + httpReferer);
            }
            log.Debug("DOCS Login - browser: " + Request.Browser.Browser);

            // The expired flag outranks every other check, so no login is attempted when it is
            // set.
            if (expired)
            {
                //Page has expired, display expiry message
                lbl_WarningHeader.Text = Resources.DOCSLogin.PageExpiredHeader;
                lbl_WarningMessage.Text = Resources.DOCSLogin.PageExpiredMessage;
                log.Debug("Display the DOCS page expired message.");
            }
            else if (embeddedSafariReturn && taraAuthSessionCookie == null)
            {
                //Display warning message telling user to allow cookies for PR so they can access in Safari.
                lbl_WarningHeader.Text = Resources.DOCSLogin.SafariBlockedCookiesHeader;
                lbl_WarningMessage.Text = Resources.DOCSLogin.SafariBlockedCookiesMessage;                
                log.Debug("Unable to access SelleTra for user: " + loginName + ", as Cookies are being blocked by Safari.");
            }
            else
            {                
                // This branch is taken only when all three app link values equal the literal
                // "undefined". If only some of them do, control falls through to the
                // required-parameter check.
                if (appLinkId.Equals("undefined") && appLinkToken.Equals("undefined") && appLinkURL.Equals("undefined"))
                {
                    //Display warning that App Link not configured in DOCS to access SelleTra
                    lbl_WarningHeader.Text = Resources.DOCSLogin.MissingAppLinkHeader;
                    lbl_WarningMessage.Text = Resources.DOCSLogin.MissingAppLinkMessage;
                    log.Debug("Unable to access SelleTra for user: " + loginName + ", as no AppLink supplied.");
                }
                else if (!string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(loginName) && !string.IsNullOrEmpty(returnURL))
                {
                    //Login to PR with Oracle DOCS extsource and create a DOCS reference for selected inbox item if supplied.
                    string extSource = "OracleDOCS:OracleDOCS";
                    // The three app link parts are combined into one value, which Login receives
                    // as its fourth argument.
                    string appLinkB64 = OracleDOCSUtils.CreateAppLink(appLinkId, appLinkToken, appLinkURL);
                    // The current login session is ended before the new login is attempted.
                    UserLoginSession.Logout(SessionBase, false, false);
                    // A null result means no login context could be established for this login
                    // name under the external source.
                    LoginContext loginContext = _bsMgr.Login(extSource, loginName, null, appLinkB64, httpReferer, null);
                    if (loginContext == null)
                    {
                        //User is not setup in SelleTra, or bad login name.
                        lbl_WarningHeader.Text = Resources.DOCSLogin.NotLicencedForPRHeader;
                        lbl_WarningMessage.Text = Resources.DOCSLogin.NotLicencedForPRMessage;
                        log.Debug("Unable to establish a Oracle DOCS context for user: " + loginName + ", extSource: " + extSource + ", userId: " + userId + ".");
                    }
                    else
                    {
                        // The returned context's external source is set to the value used for the
                        // login. GetSyscon on the next lines then looks up by that same string.
                        loginContext.SubjectExtSourceDTO.ExtSource = extSource;
                        UserLoginSession.SwitchLoginContext(ContextBase, loginContext, null);
                        Session["ExternalUI"] = ExtSourceObj.GetSyscon(loginContext.SubjectExtSourceDTO.ExtSource);

                        string redirectURL = "";

                        //Check to see if the strange Safari issue, where PR URL is redirected over and over and over, has been encountered
                        //If so we need to redirect to ourselves to break the cycle...strange Safari bugs!
                        string browser = Request.Browser.Browser;                        
                        // A Safari request with a Referer that is not already a Safari return is
                        // sent back to this page. For example,
                        // ?userid=u&loginname=n&returnurl=inbox becomes
                        // ...&returnurl=inbox&embeddedsafari=true. On that second request this
                        // branch is skipped. If the auth cookie is still missing then, the
                        // blocked-cookie warning is shown instead.
                        if (httpReferer != null && browser == "Safari" && !embeddedSafariReturn)
                        {
                            redirectURL = Request.Url.AbsoluteUri + "&embeddedsafari=true";
                        }
                        else if (returnURL == "newreview")
                        {
                            //Check to see if the user can create a review in their current workgroup.
                            WorkgroupDTO[] subjectWorkgroups = _bsMgr.ListWorkgroupsForSubject(loginContext, loginContext.SubjectId, "CREATEREVIEW", true);
                            // The user may create a review only if their current workgroup appears
                            // among the workgroups where they hold CREATEREVIEW. The loop stops at
                            // the first match.
                            bool canCreateReview = false;
                            foreach (WorkgroupDTO workgroupDTO in subjectWorkgroups)
                            {
                                if (workgroupDTO.ObjectId.Equals(loginContext.WorkgroupId))
                                {
                                    canCreateReview = true;
                                    break;
                                }
                            }

                            // Without permission, redirectURL stays empty, so no redirect happens
                            // and the warning labels are shown.
                            if (!canCreateReview)
                            {
                                lbl_WarningHeader.Text = Resources.DOCSLogin.CreateReviewInsufficientPermsHeader;
                                lbl_WarningMessage.Text = Resources.DOCSLogin.CreateReviewInsufficientPermsMessage;
                                log.Debug("Unable to create review in SelleTra as user: " + loginName + ", since they don't have author permissions.");
                            } else {
                                redirectURL = "../../Main/NewReview.aspx";

                                //Setup session to include DOCS reference passed in from DOCS Inbox.
                                if (!string.IsNullOrEmpty(itemType) && itemRevision != "undefined")
                                {
                                    List<string> extrefs = new List<string>();
                                    string docsExtRef = itemId + ':' + itemRevision + ':' + "CHECKOUT";
                                    log.Debug("NewReview extref: " + docsExtRef);
                                    extrefs.Add(docsExtRef);
                                    // The reference is stored in session as a one-element list
                                    // under the key read by later pages.
                                    Session["_newreviewextref"] = extrefs;
                                }
                            }
                        }
                        else
                        {
                            //Redirect to PR inbox
                            redirectURL = "../../Main/Inbox.aspx";
                        }

                        // An empty redirectURL means a warning was set above, so the page renders
                        // instead of redirecting.
                        if (!string.IsNullOrEmpty(redirectURL))
                        {
                            log.Debug("Redirecturl: " + redirectURL);
                            Response.Redirect(redirectURL);
                        }                        
                    }                    
                }
                else
                {
                    // This branch is reached when any of userId, loginName or returnURL is empty
                    // and the app link values are not all "undefined".
                    lbl_WarningHeader.Text = Resources.DOCSLogin.InvalidParametersHeader;
                    lbl_WarningMessage.Text = Resources.DOCSLogin.InvalidParametersHeader;
                    log.Warn("User attempted to access the Oracle DOCS Public inbox with invalid parameters. " 
                        + "loginname: " + loginName + ", userid: " + userId + ", returnurl: " + returnURL 
                        + ", itemid: " + itemId + ".");
                }
            }
        }
    }
}
