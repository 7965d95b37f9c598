/*
 * Handles the main page's load: it reads request parameters into flags for review actions, tablet
 * mode and banner shrinking, and stores the proxy page in session. It checks the login context,
 * workgroup status and sysadmin-only mode, then writes a before-unload script into the header
 * unless offline mode is on. A small data class holds a required action, document details and an
 * exception.
 */
using System;
using System.Web.UI.WebControls;

namespace Selnomex.Tara.TaraWeb.Main
{
    public class _Default : Code.TaraPage
    {
        /// <summary>
        /// Two comma-separated row sizes; only the first changes, to "3" under IE or "0" otherwise
        /// when shrinkbanner is true.
        /// </summary>
        protected string _rowHeight = "90,*";
        protected bool _shrinkBanner;
        protected bool _isTabletModeAllowed;
        protected bool IsEndReview;
        protected bool IsManageReview;
        protected Code.TagBlock.TagBlock TagBlock1;
        protected Code.TagBlock.StyleTag StyleTag1;
        protected Code.TagBlock.StyleTag StyleTag2;
        protected Code.TagBlock.StyleTag StyleTag3;
        protected Code.TagBlock.ScriptTag ScriptTag1;
        protected Code.TagBlock.ScriptTag ScriptTag2;
        protected Literal ltrAdditionHeader;
        protected Label Label1;
        protected Literal lit_DialogMessage;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            var action = Request["action"];
            if (action != null)
            {
                // Both flags stay false when the action parameter is missing.
                IsEndReview = Shared.StringUtils.EqualsForInvariantCulture(action, "endreview", true, true, false);
                IsManageReview = Shared.StringUtils.EqualsForInvariantCulture(action, "managereview", true, true, false);
            }

            _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

            if (_isTabletModeAllowed && !IsPostBack)
            {
                // Set only on the first request, so postbacks keep whatever the message already
                // holds.
                lit_DialogMessage.Text = Resources.Code.Wait_Loading_Message;
            }

            _loginContext = Code.SessionUtils.VerifyCorrectLoginContext(Context);
            
            string proxyPage = Request["proxypage"];
            if (!string.IsNullOrEmpty(proxyPage))
            {
                // Written only when non-empty, so a request without proxypage leaves any earlier
                // session value in place.
                Session["_proxyPage"] = proxyPage;
            }

            UserLoginSession.RedirectIfWorkgroupStatusNotValid(ContextBase);
                                         
            // Runs after the workgroup check; either check may log out or redirect before the rest
            // of the load runs.
            CheckForSysadminLoginOnly();

            _shrinkBanner = Common.Utils.ParseOptionalBool(Request["shrinkbanner"], false);

            if (_shrinkBanner)
            {
                if (Code.WebUtils.GuessBrowserType(Request) == Code.WebUtils.BrowserType.IE)
                {
                    _rowHeight = "3,*";
                }
                else
                {
                    _rowHeight = "0,*";
                }
            }

            var extSourceName = Request["extsource"];

            if (!_bsMgr.IsInOfflineMode())
            {
                // If client code has set participantIdInReview, closing the page POSTs
                // synchronously, with a 5-second timeout, to mark that participant in progress,
                // then returns the localized warning so the browser prompts. {0} is the context id
                // and {1} the warning; doubled braces are literal braces for string.Format.
                ltrAdditionHeader.Text = string.Format(
                    @"<script type=""text/javascript"">
                        var participantIdInReview = null;
                        window.onbeforeunload = function () {{

                            if  (participantIdInReview != null)
                            {{
                                $.ajax({{
                                    type: ""POST"",
                                    url: ""../Services/MiscWebService.asmx/SaveParticipantStatusToInProgress"",
                                    data: ""{{'loginContextId':'{0}','participantId':""+participantIdInReview+""}}"",
                                    contentType: ""application/json; charset=utf-8"",
                                    dataType: ""json"", 
                                    timeout: 5000, 
                                    async: false
                                }});

                                return ""{1}""
                            }}
                        }}
                    </script>", _loginContext.ContextId, GetLocalResourceObject("UnexpectedClosingWarning").ToString());
            }

            // The extsource value only decides whether branding is stored; the system connector
            // comes from the login context, not from this parameter.
            if (extSourceName == null)
            {
                return;
            }

            Session["NewWizardBranding"] = SystemConnectorCommon.ExtSourceObj.GetSyscon(_loginContext.SubjectExtSourceDTO.ExtSource);
        }

        private void CheckForSysadminLoginOnly()
        {
            // Logout and redirect happen only when sysadmin-only mode is on, the action is not
            // exactly "loaddocumentandquit" (case-sensitive), and the user is not a sysadmin.
            if (!_appMgr.SysadminLoginOnly || Context.Request["action"] == "loaddocumentandquit" || _bsMgr.IsSysAdmin(_loginContext))
                return;

            UserLoginSession.Logout(SessionBase, true, true);
            Context.Response.Redirect("~/Public/NoWorkgroup.aspx?error=sysadminloginonly");
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
    }

    public class CheckinResult
    {
        public string requiredAction;
        public int docid;
        public string docTitle;
        public Common.TaraUserException actionException;
    }
}
