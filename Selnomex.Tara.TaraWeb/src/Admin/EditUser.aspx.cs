/*
 * Runs one web form that creates, edits and self-edits user accounts and their workgroup
 * memberships, and can also add a newly added user to a review as a participant. On the first
 * request the "mode" query value picks one of four preparers, which load the subject and member
 * records into view state; the form then binds the workgroup, role, culture and user-type lists
 * and checks permission. Postbacks instead restore that state from view state. PreRender runs
 * EnableControls, which decides from mode, licences, rights and connector traits which rows,
 * inputs and buttons show. SaveChanges reads back only the controls that were visible, then writes
 * the subject, the workgroup member and the review participant in that order. If a step fails it
 * reports which one and resets the mode so the form can be submitted again.
 */
namespace Selnomex.Tara.TaraWeb.Admin
{
    using Selnomex.Tara.BSInterface;
    using static Selnomex.Tara.BSInterface.Authentication;
    using static Selnomex.Tara.BSInterface.Authorization;
    using static Selnomex.Tara.BSInterface.Configs;
    using Selnomex.Tara.BSInterface.DTOs;
    using static Selnomex.Tara.BSInterface.Edits;
    using static Selnomex.Tara.BSInterface.LicenseFiles;
    using static Selnomex.Tara.BSInterface.Participants;
    using static Selnomex.Tara.BSInterface.ReviewFlows;
    using static Selnomex.Tara.BSInterface.Reviews;
    using static Selnomex.Tara.BSInterface.ServerInfo;
    using static Selnomex.Tara.BSInterface.Subjects;
    using static Selnomex.Tara.BSInterface.SystemConnector;
    using static Selnomex.Tara.BSInterface.SystemSettings;
    using static Selnomex.Tara.BSInterface.UserTypes;
    using static Selnomex.Tara.BSInterface.Workgroups;
    using Selnomex.Tara.Common;
    using Selnomex.Tara.TaraWeb.Code;
    using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
    using Selnomex.Tara.Shared;
    using Selnomex.Tara.SystemConnectorCommon;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Text;

    public class EditUser : TaraPage
    {
        /// <summary>
        /// Filled from the "subjectid" query value on the first request only; as a plain field it
        /// starts at 0 on every postback, so during a save the password-rule lookup in
        /// EnableControls takes its user-type branch.
        /// </summary>
        protected int _subjectId = 0;
        /// <summary>
        /// Connector name of the login source the page works with; replaced on every request by the
        /// "extsource" query value, with the native user source as the default when that value is
        /// absent.
        /// </summary>
        protected string _extSource = "SelleTra:NativeUser";
        /// <summary>
        /// External reference from the "extref" query value, null when absent; a non-null value
        /// makes PreparePageAsAddMode look up the user in the connector or by email instead of
        /// starting a blank user.
        /// </summary>
        protected string _extRef = null;
        /// <summary>
        /// Login name from the "subjectref" query value, null when absent; used for connectors with
        /// their own identifier and as the email key when email doubles as the user name.
        /// </summary>
        protected string _subjectRef = null;
        /// <summary>
        /// -1 means the page is not adding a review participant; otherwise it holds the review id
        /// read from the session, and a successful save ends by adding the subject to that review.
        /// </summary>
        protected int _reviewid = -1;
        /// <summary>
        /// True when the connector is neither native nor based on external users; new users then
        /// need a typed external identifier, which ValidateBeforeSaving checks for uniqueness.
        /// </summary>
        protected bool _hasImplementedExtIdentifier = false;
        protected string _returnURL = "";
        /// <summary>
        /// Set together with _closeWindow by AddParticipantToReview once the participant is stored.
        /// </summary>
        protected bool _reloadParentPage = false;
        /// <summary>
        /// Set when a popup cancels or finishes instead of redirecting.
        /// </summary>
        protected bool _closeWindow = false;
        /// <summary>
        /// Set when the saved membership belongs to the logged-in user in the workgroup the session
        /// is in; SaveChanges then calls ChangeWorkgroup so the session picks up the new role.
        /// </summary>
        protected bool _updatedSelf = false;
        /// <summary>
        /// Set when the logged-in user changes their own home workgroup; SaveChanges then calls
        /// ChangeHomeWorkgroup, unless _updatedSelf already triggered a workgroup reload.
        /// </summary>
        protected bool _updatedSelfHomeworkgroup = false;
        /// <summary>
        /// Raised in PageLoadEvent when the caller may not add users and the request is a plain
        /// "add" without an external reference.
        /// </summary>
        protected bool _permissionError = false;
        /// <summary>
        /// Raised after lnk_LoginAs_Click has switched the session to the edited subject.
        /// </summary>
        protected bool _updateForloginAs = false;
        /// <summary>
        /// Role title pieces used to build and split workgroup role names: for example "Author"
        /// plus "-" plus "Monitor" gives "Author-Monitor", and "Admin Only" with the monitor box
        /// ticked becomes "Admin-Monitor".
        /// </summary>
        protected readonly string _roleMonitor = "Monitor";
        protected readonly string _roleMonitorOnly = "Monitor Only";
        protected readonly string _roleAdminOnly = "Admin Only";
        protected readonly string _roleAdminMonitor = "Admin-Monitor";

        /// <summary>
        /// True when the query has caller=openwindow; cancel then sets _closeWindow instead of
        /// redirecting, and the Close link replaces the Cancel link.
        /// </summary>
        protected bool _inPopupWindow = false;
        /// <summary>
        /// Tells Apply from Save during SaveChanges: Apply keeps the user on the page and, in ADD
        /// mode, chooses a redirect that reopens the saved user.
        /// </summary>
        private bool _isApplyClicked = false;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Not kept in view state; rebuilt on every request from the home-workgroup dropdown's
        /// selected value, and read by EnableControls and the role list builders, which use its
        /// ObjectId.
        /// </summary>
        private WorkgroupDTO _homeWorkgroup = null;

        /// <summary>
        /// Copied from the application manager on each request; it changes redirect URLs,
        /// login-source creation for new users, the prompt text and the extra ext-sources link.
        /// </summary>
        protected bool _subsMode;

        #region Daily Digest Settings Management

        /// <summary>
        /// Rebuilt in PageLoadEvent on every request; it reads the page mode through a lambda, so
        /// it sees later changes such as NEW turning into ADD after a save.
        /// </summary>
        private DailyDigestConfig _dailyDigestConfig;

        /// <summary>
        /// Manages daily digest settings (daily digest, weekly digest) for users.
        /// </summary>
        private class DailyDigestConfig
        {
            /// <summary>
            /// Called on each use rather than stored as a value, so IsAllowChange reflects the page
            /// mode at the time it is read.
            /// </summary>
            private readonly Func<Mode> _getMode;
            private readonly Selnomex.Tara.BSInterface.BSInterface _bsManager;
            private readonly LoginContext _loginContext;
            /// <summary>
            /// Loaded once in the constructor and then used as a working copy; it may be null, in
            /// which case GetValue returns false, SaveValue does nothing and IsAllowChange is
            /// false.
            /// </summary>
            private readonly ConfigDTO _config;

            /// <summary>
            /// Initializes a new instance of the <see cref="DailyDigestConfig" /> class.
            /// </summary>
            /// <param name="parentPage">The page drawing this instance, which will provide BS manager and login context.</param>
            /// <param name="getMode">The delegate to invoke for getting current mode of the parent page.</param>
            public DailyDigestConfig(TaraPage parentPage, Func<Mode> getMode)
            {
                // The config fetch at the end depends on the login context and manager being
                // assigned first.
                _getMode = getMode;
                _loginContext = parentPage.LoginContext;
                _bsManager = parentPage.BSInterface;
                _config = GetConfig();
            }

            /// <summary>
            /// Gets a value indicating whether new value of the configuration is allowed to be saved.
            /// </summary>
            public bool IsAllowChange
            {
                get
                {
                    // Change is allowed only in SELF mode, with a stored config whose AllowChange
                    // flag is set, and only when emails may be sent to the logged-in user;
                    // EnableControls shows the digest row from this.
                    return
                        _getMode.Invoke() == Mode.SELF &&
                        _config != null &&
                        _config.AllowChange &&
                        _bsManager.CanSendEmailsForUser(_loginContext, _loginContext.SubjectId);
                }
            }

            /// <summary>
            /// Parses value of the configuration into boolean.
            /// </summary>
            /// <returns>Boolean of value of the configuration.</returns>
            public bool GetValue()
            {
                // Only an integer param of 1 counts as on; 0, 2 or any other stored number reads
                // as off.
                return _config != null && _config.IntParam1 == 1;
            }

            /// <summary>
            /// Converts boolean into integer and saves the latter as new value of the configuration.
            /// </summary>
            /// <param name="value">New value of the configuration.</param>
            public void SaveValue(bool value)
            {
                int newValue = value ? 1 : 0;
                // No write happens when nothing would change: for example a stored 1 with a ticked
                // checkbox gives newValue 1 and returns here.
                if (_config == null || _config.IntParam1 == newValue)
                {
                    return;
                }

                // The cached DTO is updated before it is stored, so a later GetValue in the same
                // request already returns the new value.
                _config.IntParam1 = newValue;
                _bsManager.SetSingleConfiguration(_loginContext, _config);
            }

            private ConfigDTO GetConfig()
            {
                // The digest setting is keyed by object type SUBJECT and the logged-in user's id,
                // so the row always shows and saves the editor's own setting, not that of the user
                // on the form.
                return _bsManager.GetConfiguration(
                    _loginContext,
                    Selnomex.Tara.BSInterface.Configs.ObjectType.SUBJECT,
                    _loginContext.SubjectId,   // The baseline subject is ALLWAYS creator himself.
                    "Digest"
                );
            }
        } // end of class DailyDigestConfig

        #endregion

        #region Controls

        /// <summary>
        /// Protected fields whose names match the server controls declared in the page markup;
        /// ASP.NET assigns them when it builds the control tree.
        /// </summary>
        protected Literal lit_Title;
        protected Label Label1;
        protected ValidationSummary ValidationSummary1;
        protected Label lbl_ErrorMessage;
        protected HtmlTableRow tr_AccountLockout;
        protected Label lbl_AccountLockout;
        protected Label lbl_AccountLockoutResult;
        protected LinkButton lnk_ClearLockout;
        protected Label Label2;
        protected TextBox txt_MailAddress;
        protected Label lbl_MailAddress;
        protected HyperLink lnk_EditExtSourcesSubs;
        protected HtmlTableRow tr_UserName;
        protected Label Label3;
        protected TextBox txt_UserName;
        protected Image img_ExtIdentifierTips;
        protected Label lbl_UserName;
        protected Label lbl_SysconCount;
        protected HyperLink lnk_EditExtSources;
        protected HtmlTableRow tr_ExtIdentifier;
        protected Label lbl_ExtIdentifier;
        protected TextBox txt_ExtIdentifier;
        protected HtmlTableRow tr_Active;
        protected Label Label4;
        protected CheckBox chk_Active;
        protected Label lbl_Active;
        protected Label Label5;
        protected TextBox txt_Fullname;
        protected Label lbl_FullName;
        protected HtmlTableRow tr_HomeWorkgroup;
        protected Label Label13;
        protected DropDownList cbo_HomeWorkgroups;
        protected HtmlTableRow tr_UserRole;
        protected Label Label6;
        protected Literal lit_WorkgroupName;
        protected DropDownList cbo_Role;
        protected CheckBox chk_Monitor;
        protected CheckBox chk_Delegator;
        protected HtmlTableRow tr_Workgroup;
        protected Label Label7;
        protected DropDownList cbo_Workgroups;
        protected HtmlTableRow tr_WorkgroupRole;
        protected Label lbl_WorkgroupRole;
        protected DropDownList cbo_DefaultWGRole;
        protected CheckBox chk_Monitor2;
        protected CheckBox chk_Delegator2;
        protected HtmlTableRow tr_PleaseComposeRole;
        protected Label lblComposeRole;
        protected DropDownList ddlPleaseComposeRole;
        protected HtmlTableRow tr_Culture;
        protected Label Label12;
        protected Label lbl_CultureData;
        protected DropDownList cbo_Culture;
        protected HtmlTableRow tr_UserType;
        protected Label lbl_UserType;
        protected Label lbl_UserTypeData;
        protected DropDownList ddl_UserType;
        protected HtmlTableRow tr_MaximumRole;
        protected Label Label15;
        protected DropDownList cbo_MaximumRole;
        protected Label lbl_MaximumRoleNote;
        protected HtmlTableRow tr_DescNote;
        protected Label lbl_Note;
        protected TextBox txt_Notes;
        protected HtmlTableRow tr_DailyDigest;
        protected Label lbl_DailyDigest;
        protected CheckBox chk_Digest;
        protected Panel pnl_Passwords;
        protected HtmlTableRow tr_OldPassword;
        protected Label Label9;
        protected TextBox txt_OldPassword;
        protected HtmlTableRow tr_NewPassword1;
        protected Label Label10;
        protected TextBox txt_NewPassword1;
        protected HtmlTableRow tr_NewPassword2;
        protected Label Label11;
        protected TextBox txt_NewPassword2;
        protected HtmlTableRow tr_NeverSendEmail;
        protected CheckBox chk_NeverSendEmail;
        protected Panel pnPasswordRulesDescription;
        protected Label lblPasswordRules;
        protected HtmlGenericControl li_LoginAs;
        protected LinkButton lnk_LoginAs;
        protected HtmlGenericControl li_Workgroups;
        protected HyperLink lnk_Workgroups;
        protected HtmlGenericControl li_Save;
        protected LinkButton cmd_Save;
        protected HtmlGenericControl li_Apply;
        protected LinkButton cmd_Apply;
        protected HtmlGenericControl li_Cancel;
        protected LinkButton cmd_Cancel;
        protected HtmlGenericControl li_Close;
        protected HyperLink cmd_Close;
        protected HtmlGenericControl li_PermanentDelete;
        protected LinkButton cmd_PermanentDelete;
        protected CustomValidator cv_PageValidator;
        protected RequiredFieldValidator reqval_UserName;
        protected RequiredFieldValidator reqval_FullName;
        protected RegularExpressionValidator regval_MailAddress;
        protected CustomValidator cv_OldPasswordIncorrect;
        protected CompareValidator NewPasswordValidator1;
        protected CompareValidator NewPasswordValidator2;
        protected RequiredFieldValidator reqval_MailAddress;
        protected CustomValidator cv_MailAddress;
        protected RequiredFieldValidator reqval_ExtIdentifier;

        #endregion

        #region Page Property

        /// <summary>
        /// Ids of workgroups the logged-in user administers, kept in view state; only non-sysadmin
        /// calls of ListWorkgroups set it, and PreRender applies it to cbo_Workgroups on each
        /// render.
        /// </summary>
        protected string[] _enabledWorkgroupIDs
        {
            get { return ViewState["_enabledWorkgroupIDs"] as string[]; }
            set { ViewState["_enabledWorkgroupIDs"] = value; }
        }

        /// <summary>
        /// Same as _enabledWorkgroupIDs but for the home-workgroup dropdown, filled by
        /// ListAndPopulateHomeWorkgroups.
        /// </summary>
        protected string[] _enabledHomeWorkgroupIDs
        {
            get { return ViewState["_enabledHomeWorkgroupIDs"] as string[]; }
            set { ViewState["_enabledHomeWorkgroupIDs"] = value; }
        }

        /// <summary>
        /// The mode survives postbacks in view state; PageLoadEvent throws on a postback when it
        /// reads back as UNDEFINED.
        /// </summary>
        protected Mode _mode
        {
            get
            {
                if (ViewState["_mode"] != null)
                {
                    // The value is parsed back from its text form, so the stored name must match a
                    // Mode member.
                    return (Mode) Enum.Parse(typeof(Mode), ViewState["_mode"].ToString());
                }

                return Mode.UNDEFINED;
            }
            set { ViewState["_mode"] = value; }
        }

        protected int _workgroupId
        {
            // 0 means no workgroup came with the request or from a loaded member; many checks
            // treat 0 as "no workgroup context".
            get { return (int) (ViewState["_workgroupId"] ?? 0); }
            set { ViewState["_workgroupId"] = value; }
        }

        protected WorkgroupDTO _workgroupDto
        {
            get { return ViewState["_workgroupDto"] as WorkgroupDTO; }
            set { ViewState["_workgroupDto"] = value; }
        }

        /// <summary>
        /// Null in new-user flows until SaveChanges creates one for the resolved workgroup.
        /// </summary>
        protected WorkgroupMemberDTO _workgroupMemberDto
        {
            get { return ViewState["_workgroupMemberDto"] as WorkgroupMemberDTO; }
            set { ViewState["_workgroupMemberDto"] = value; }
        }

        /// <summary>
        /// Kept across postbacks in view state; SaveChanges changes it in place and then replaces
        /// it with a fresh copy from the store after saving.
        /// </summary>
        protected SubjectDTO _subjectDto
        {
            get { return ViewState["_subjectDto"] as SubjectDTO; }
            set { ViewState["_subjectDto"] = value; }
        }

        /// <summary>
        /// A view-state copy of the base page's ReturnPath, taken on the first request and copied
        /// back on each postback so the return target survives postbacks.
        /// </summary>
        protected string _returnPath
        {
            get { return ViewState["_returnPath"] as string; }

            set { ViewState["_returnPath"] = value; }
        }

        #endregion//Page Property

        /// <summary>
        /// Runs after the click handlers, so visibility and client scripts reflect any save made in
        /// this request.
        /// </summary>
        protected void EditUser_PreRender(object sender, EventArgs e)
        {
            // This must run first because the branches below test cbo_Role and cbo_DefaultWGRole
            // visibility, which EnableControls sets.
            EnableControls();

            if (_subjectDto != null)
            {
                // Alert with warnings.
                Dictionary<WebUtils.WorkgroupRoleWarningKey, WebUtils.WorkgroupRoleWarning> warnings = new Dictionary<WebUtils.WorkgroupRoleWarningKey, WebUtils.WorkgroupRoleWarning>();

                try
                {
                    // Warnings are built for this one subject in _workgroupId; any exception is
                    // swallowed and leaves the empty dictionary, so the page still renders with no
                    // warnings.
                    warnings = WebUtils.GetChangeWorkgroupRoleWarnings(_appMgr, _loginContext, new int[] { _subjectDto.ObjectId }, new int[] { _workgroupId });
                }
                catch
                {
                }

                string warningsStr = WebUtils.WorkgroupRoleWarningsToString(warnings);

                // Emits "var warnings = ...;" as a script block for the client-side
                // confirmChangeRole function.
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "warnings", String.Format("var warnings = {0};", warningsStr), true);
                // The render-time selected index and monitor state are baked into the handler as
                // arguments, so the client script gets the values that were on the server when the
                // page was rendered.
                cbo_Role.Attributes["onchange"] = "return confirmChangeRole('cbo'," + _subjectDto.ObjectId + "," + Selnomex.Tara.Common.Utils.QuoteForJavascript(_subjectDto.FullName) + "," + _workgroupId + "," + cbo_Role.SelectedIndex + "," + (this.chk_Monitor.Checked.ToString().ToLower(CultureInfo.InvariantCulture)) + ")";
                chk_Monitor.Attributes["onclick"] = "return confirmChangeRole('chk'," + _subjectDto.ObjectId + "," + Selnomex.Tara.Common.Utils.QuoteForJavascript(_subjectDto.FullName) + "," + _workgroupId + "," + cbo_Role.SelectedIndex + "," + (this.chk_Monitor.Checked.ToString().ToLower(CultureInfo.InvariantCulture)) + ")";
                chk_Delegator.Attributes["onclick"] = "return validateDelegator('" + chk_Delegator.ClientID + "', '" + cbo_Role.ClientID + "');";
                chk_Delegator2.Attributes["onclick"] = "return validateDelegator('" + chk_Delegator2.ClientID + "', '" + cbo_DefaultWGRole.ClientID + "');";
            }
            else if (_subjectDto == null && cbo_Role.Visible == true && _reviewid == -1)
            {
                // A new user's role row outside the review flow gets the variant that takes no
                // subject or workgroup arguments.
                cbo_Role.Attributes["onchange"] = "return confirmChangeRole3('cbo')";
                chk_Monitor.Attributes["onclick"] = "return confirmChangeRole3('chk')";
                chk_Delegator.Attributes["onclick"] = "return validateDelegator('" + chk_Delegator.ClientID + "', '" + cbo_Role.ClientID + "');";
            }
            else if (cbo_DefaultWGRole.Visible == true)
            {
                // This is the new-user flow with the workgroup picker, where the default-role
                // dropdown and its checkboxes are the active role controls.
                cbo_DefaultWGRole.Attributes["onchange"] = "return confirmChangeRole2('cbo')";
                chk_Monitor2.Attributes["onclick"] = "return confirmChangeRole2('chk')";
                chk_Delegator2.Attributes["onclick"] = "return validateDelegator('" + chk_Delegator2.ClientID + "', '" + cbo_DefaultWGRole.ClientID + "');";
            }
            else if(cbo_Role.Visible == true)
            {
                // This covers a visible role row when none of the earlier branches applied, for
                // example a new user in the review flow, and wires the same handlers as the first
                // no-subject branch.
                cbo_Role.Attributes["onchange"] = "return confirmChangeRole3('cbo')";
                chk_Monitor.Attributes["onclick"] = "return confirmChangeRole3('chk')";
                chk_Delegator.Attributes["onclick"] = "return validateDelegator('" + chk_Delegator.ClientID + "', '" + cbo_Role.ClientID + "');";
            }

            // Items outside the admin-only id lists saved in view state are disabled on every
            // render.
            WebUtils.EnableOrDisableItemsByValues(cbo_Workgroups, _enabledWorkgroupIDs);
            WebUtils.EnableOrDisableItemsByValues(cbo_HomeWorkgroups, _enabledHomeWorkgroupIDs);
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // The referrer, or empty when the browser sent none.
            _returnURL = Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : "";

            //External Source
            _subjectRef = Selnomex.Tara.Common.Utils.ParseOptionalString(Request["subjectref"], null);
            // Read on every request, postbacks included, so the external-source context must stay
            // in the page URL.
            _extRef = Selnomex.Tara.Common.Utils.ParseOptionalString(Request["extref"], null);
            _extSource = Selnomex.Tara.Common.Utils.ParseOptionalString(Request["extsource"], "SelleTra:NativeUser");

            // Worked out before mode handling, because the add preparer, validation and
            // EnableControls all read it.
            _hasImplementedExtIdentifier = HasImplementedExtIdentifier(_extSource);

            _subsMode = _appMgr.IsSubscriptionMode;

            // Determines If the EditUser page runs in a popup window, controls show/hide of the Close/Cancel buttons.
            if (Request.QueryString["caller"] != null)
            {
                // The value is lowered and also compared without case, so "OpenWindow" and
                // "openwindow" both mark a popup.
                string caller = Request.QueryString["caller"].ToLower(CultureInfo.InvariantCulture);
                if (string.Equals(caller, "openwindow", StringComparison.OrdinalIgnoreCase))
                {
                    _inPopupWindow = true;
                }
            }

            // The review id comes from a session key set before this page opens; a missing key
            // gives -1, the "no review" marker.
            _reviewid = Selnomex.Tara.Common.Utils.ParseOptionalInt(Session["addparticipantstoreview"], -1);
            // Trimming here means every later reader, including SaveChanges, sees notes without
            // outer whitespace.
            txt_Notes.Text = txt_Notes.Text.Trim();
            // Created on every request because it is not kept in view state; its constructor
            // fetches the digest config straight away.
            _dailyDigestConfig = new DailyDigestConfig(this, () => _mode);

            if (IsPostBack)
            {
                // On a postback the mode must come back from view state; a missing mode means the
                // view state was lost, and the page throws.
                if (_mode != Mode.UNDEFINED)
                {
                    string eventSourceId = this.Request[postEventSourceID];
                    // A postback raised by "pb_SaveExtSources" reloads the subject from the store,
                    // so login-source changes made in the ext-sources editor show on the form.
                    if (eventSourceId == "pb_SaveExtSources")
                    {
                        _subjectDto = _bsMgr.GetSubject(_loginContext, _subjectDto.ObjectId, true);
                        PopulateControlForSubject(_subjectDto);
                    }

                    int homeWorkgroupID;
                    // _homeWorkgroup is rebuilt from the posted dropdown value, because
                    // EnableControls and the role builders need it on every request.
                    if (int.TryParse(cbo_HomeWorkgroups.SelectedValue, out homeWorkgroupID))
                    {
                        _homeWorkgroup = _bsMgr.GetWorkgroup(_loginContext, homeWorkgroupID);
                    }

                    // This restores the base page's return path from the copy saved on the first
                    // request.
                    ReturnPath = _returnPath;
                }
                else
                {
                    throw new TaraException(Resources.EditUser.ExMsg1 + " undefined");
                }
            }
            else
            {
                // Query ids are only read on the first request; after that the view-state
                // properties carry _workgroupId, and _subjectId stays 0.
                _subjectId = Selnomex.Tara.Common.Utils.ParseOptionalInt(Request["subjectid"], 0);
                _workgroupId = Selnomex.Tara.Common.Utils.ParseOptionalInt(Request["workgroupid"], 0);
                _returnPath = ReturnPath;

                string mode = Request["mode"];
                // "add" maps to NEW (or ADD once an existing user is found), "edit" to ADMIN,
                // "self" to SELF and "sysedit" to SYSADMIN; any other value throws with that value
                // in the message.
                if (mode.Equals("add"))
                {
                    PreparePageAsAddMode();
                }
                else if (mode.Equals("edit"))
                {
                    PreparePageAsEditMode();
                }
                else if (mode.Equals("self"))
                {
                    PreparePageAsSelfMode();
                }
                else if (mode.Equals("sysedit"))
                {
                    PreparePageAsSysAdminMode();
                }
                else
                {
                    throw new TaraException(Resources.EditUser.ExMsg1 + " " + mode);
                }

                // "prompt" carries a workgroup id added by ReturnToUserAdminScreen after Apply;
                // DisplayMessagePrompt turns it into the success banner.
                string prompt = Request["prompt"];
                if (prompt != null)
                {
                    DisplayMessagePrompt(prompt);
                }

                // The workgroup lists are bound before the role lists, because the role lists
                // depend on the home workgroup chosen in cbo_HomeWorkgroups.
                ListWorkgroups();
                ListAndPopulateHomeWorkgroups();
                string initialMaxRole = null;

                if (_subjectDto != null)
                {
                    PopulateControlForSubject(_subjectDto);

                    // A system role containing "SYSADMIN" in any case is not offered as the
                    // initial maximum role; for example "SysAdmin" leaves initialMaxRole null, so
                    // the dropdown keeps its prior selection or falls to N/A.
                    if (!string.IsNullOrEmpty(_subjectDto.SystemRole) && !_subjectDto.SystemRole.Trim().ToUpper(CultureInfo.InvariantCulture).Contains("SYSADMIN"))
                    {
                        initialMaxRole = _subjectDto.SystemRole;
                    }
                }

                string initialComposeRole = null;
                string initialWorkgroupRoleForDefault = null;
                // The member's current roles are used to preselect the compose-role dropdown and
                // cbo_Role.
                if (_workgroupMemberDto != null)
                {
                    initialComposeRole = _workgroupMemberDto.ComposeRole;
                    initialWorkgroupRoleForDefault = _workgroupMemberDto.WorkgroupRole;
                }

                int homeWorkgroupID;
                // This runs only when the home dropdown has a numeric selection; when the dropdown
                // is empty, no role lists are bound.
                if (int.TryParse(cbo_HomeWorkgroups.SelectedValue, out homeWorkgroupID))
                {
                    _homeWorkgroup = _bsMgr.GetWorkgroup(_loginContext, homeWorkgroupID);

                    // The maximum role is bound first because GetWorkgroupRoles reads
                    // cbo_MaximumRole.SelectedValue to limit the role choices.
                    ListAndPopulateMaximumRole(_homeWorkgroup, initialMaxRole);
                    ListAndPopulatePleaseComposeRole(_homeWorkgroup, initialComposeRole);

                    // Populate the SelleTra Roles list items.
                    List<PermissionSet> workgroupRoles = GetWorkgroupRoles();
                    // The default-role dropdown for new users starts unselected, while cbo_Role is
                    // preselected from the member's role.
                    ListAndPopulateDefaultWorkgroupRole(workgroupRoles, null);
                    ListAndPopulateWorkgroupRole(workgroupRoles, initialWorkgroupRoleForDefault);
                }

                // The culture list is only loaded when users may choose; with an enforced default,
                // EnableControls also hides the culture row.
                if (!_appMgr.CultureConfig.EnforceDefaultCulture)
                {
                    LoadCulture();
                }

                // User types are bound on the first request only; their items then come back from
                // view state on postbacks.
                PopulateUserTypeIntoDropdown();

                #region Check Permission
                // Permission checks run only on the first request, after the mode and records are
                // loaded, and throw a user exception that stops the page.
                if (_mode == Mode.SYSADMIN)
                {
                    // SYSADMIN mode is open to any workgroup admin as well as sysadmins; finer
                    // limits come from CanRoleEditSubject in EnableControls.
                    if (!_bsMgr.IsWorkgroupAdmin(_loginContext) && !_bsMgr.IsSysAdmin(_loginContext))
                    {
                        throw new Selnomex.Tara.Common.TaraUserException(TaraUserExceptionCode.NoPermissionToPerformRequestedAction, Resources.EditUser.NoPermissionToViewPage);
                    }
                }
                else if (_mode == Mode.ADMIN)
                {
                    // ADMIN mode requires admin rights on the member's own workgroup unless the
                    // caller is a sysadmin.
                    if (_workgroupMemberDto != null &&
                        _workgroupMemberDto.WorkgroupId != 0 &&
                        !_bsMgr.IsWorkgroupAdmin(_loginContext, _workgroupMemberDto.WorkgroupId) &&
                        !_bsMgr.IsSysAdmin(_loginContext))
                    {
                        throw new Selnomex.Tara.Common.TaraUserException(TaraUserExceptionCode.NoPermissionToPerformRequestedAction, Resources.EditUser.NoPermissionToViewPage);
                    }
                }
                else if (_mode == Mode.ADD)
                {
                    // ADD mode needs admin rights on the target workgroup when one is given.
                    if (_workgroupId != 0 &&
                        !_bsMgr.IsWorkgroupAdmin(_loginContext, _workgroupId) &&
                        !_bsMgr.IsSysAdmin(_loginContext))
                    {
                        throw new Selnomex.Tara.Common.TaraUserException(TaraUserExceptionCode.NoPermissionToPerformRequestedAction, Resources.EditUser.NoPermissionToViewPage);
                    }
                }
                else if (_mode == Mode.NEW)
                {
                    // NEW mode needs rights on the given workgroup, and also admin rights on some
                    // workgroup when none is given.
                    if (_workgroupId != 0 &&
                        !_bsMgr.IsWorkgroupAdmin(_loginContext, _workgroupId) &&
                        !_bsMgr.IsSysAdmin(_loginContext))
                    {
                        throw new Selnomex.Tara.Common.TaraUserException(TaraUserExceptionCode.NoPermissionToPerformRequestedAction, Resources.EditUser.NoPermissionToViewPage);
                    }

                    if (!_bsMgr.IsWorkgroupAdmin(_loginContext) && !_bsMgr.IsSysAdmin(_loginContext))
                    {
                        throw new Selnomex.Tara.Common.TaraUserException(TaraUserExceptionCode.NoPermissionToPerformRequestedAction, Resources.EditUser.NoPermissionToViewPage);
                    }
                }
                #endregion
            }

            // The lockout label is refreshed on every request, so after a lockout is cleared the
            // next render reflects it.
            if (_subjectDto != null)
            {
                PopulateAccountLockout(_subjectDto);
            }

            // If User has no add permission for adding a new user, don't load the views in EditUser page;
            // and the parameter of externalsystem should be null when _mode is Add.
            if (!WebUtils.IsAllowAddUser(_loginContext, _bsMgr) && Selnomex.Tara.Common.Utils.ParseOptionalString(Request["mode"], "").Trim().ToLower(CultureInfo.InvariantCulture).Equals("add") && _extRef == null)
            {
                _permissionError = true;
            }

            regval_MailAddress.ValidationExpression = "^[-!#$%&\\'*+\\./0-9?A-Z^_`a-z{|}~]+@[-!#$%&\\'*+\\/0-9?A-Z^_`a-z{|}~]+\\.[-!#$%&\\'*+\\./0-9?A-Z^_`a-z{|}~]+$";
        }

        /// <summary>
        /// The master page raises a save request, for example before switching pages; it is handled
        /// like Apply, so the user stays on this page.
        /// </summary>
        protected override void OnInitComplete(EventArgs e)
        {
            ((UserSettingsMaster) this.Master).EventPageChanging_RequestSave += new EventHandler(MasterPageRequestSaveSettings);
            base.OnInitComplete(e);
        }

        private void MasterPageRequestSaveSettings(object sender, EventArgs e)
        {
            // Passing through to the Apply handler also sets _isApplyClicked and clears the
            // master's dirty flag.
            cmd_Apply_Click(sender, e);
        }

        protected void cmd_Save_Click(object sender, EventArgs e)
        {
            // The flag must be set before SaveChanges, because both the final redirect choice and
            // ReturnToUserAdminScreen read it.
            _isApplyClicked = false;
            SaveChanges();
        }

        protected void cmd_Apply_Click(object sender, EventArgs e)
        {
            _isApplyClicked = true;
            // Once SaveChanges returns, the master page's unsaved-changes flag is cleared.
            SaveChanges();
            ((UserSettingsMaster) this.Master).SetDirtyFlag(false);
        }

        /// <summary>
        /// Checks the old password by trying a native login with the logged-in user's own login
        /// name and the typed text; any returned context counts as correct.
        /// </summary>
        private void cv_OldPasswordIncorrect_ServerValidate(object source, ServerValidateEventArgs args)
        {
            if (this.IsPostBack)
            {
                string extSource = "SelleTra:NativeUser";
                LoginContext lc = _bsMgr.Login(
                    extSource,
                    GetFirstSubjectLoginSource(_loginContext.SubjectDTO.LoginSources).SubjectRef,
                    txt_OldPassword.Text, null, null, null);
                // Outside postbacks the args keep the validity they came with.
                args.IsValid = lc != null;
            }
        }

        private void cv_PageValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Only SELF mode asks for the old password, so only there must old and new password be
            // filled together.
            if (_mode == Mode.SELF)
            {
                // New password given without the old one.
                if (!TextFieldIsEmpty(txt_NewPassword1) && TextFieldIsEmpty(txt_OldPassword))
                {
                    cv_PageValidator.ErrorMessage = Resources.EditUser.CustomResource15;
                    args.IsValid = false;
                }
                else if (!TextFieldIsEmpty(txt_OldPassword) && TextFieldIsEmpty(txt_NewPassword1))
                {
                    cv_PageValidator.ErrorMessage = Resources.EditUser.CustomResource16;
                    args.IsValid = false;
                }
            }
        }

        protected void cmd_Cancel_Click(object sender, EventArgs e)
        {
            // Cancel follows the same routing as a finished save, including closing a popup.
            ReturnToUserAdminScreen();
        }

        #region
        /// <summary>
        /// Leaves the validity that ServerValidate passed in untouched, so this validator never
        /// fails on the server.
        /// </summary>
        private void cv_MailAddress_ServerValidate(object source, ServerValidateEventArgs args)
        {
        }
        #endregion

        protected void cmd_PermanentDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The redirect inside the try is only reached after a successful delete; a user
                // exception keeps the page open with the message.
                _bsMgr.DeleteSubject(_loginContext, _subjectDto.ObjectId);
                ReturnToUserAdminScreen();
            }
            catch (TaraUserException tEx)
            {
                lbl_ErrorMessage.Text = tEx.UserMessage;
                lbl_ErrorMessage.Visible = true;
            }
        }

        /// <summary>
        /// Executes when cmd_ClearLockout is clicked.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">Empty EventArgs.</param>
        protected void cmd_ClearLockout_Click(object sender, EventArgs e)
        {
            try
            {
                // The success styling is set here; the error path below only sets text and
                // visibility.
                _bsMgr.ClearAccountLockout(_loginContext, _subjectDto.ObjectId);
                lbl_ErrorMessage.Visible = true;
                lbl_ErrorMessage.CssClass = "successlabel";
                lbl_ErrorMessage.Text = Resources.EditUser.ClearLockoutSuccess;
            }
            catch (TaraUserException tEx)
            {
                lbl_ErrorMessage.Text = tEx.UserMessage;
                lbl_ErrorMessage.Visible = true;
            }
        }

        /// <summary>
        /// Allowed workgroup roles depend on the chosen maximum role, so both role lists are
        /// rebuilt with no preselection.
        /// </summary>
        protected void cbo_MaximumRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            int homeWorkgroupID;
            if (int.TryParse(cbo_HomeWorkgroups.SelectedValue, out homeWorkgroupID))
            {
                _homeWorkgroup = _bsMgr.GetWorkgroup(_loginContext, homeWorkgroupID);

                // Populate the SelleTra Roles list items.
                List<PermissionSet> workgroupRoles = GetWorkgroupRoles();
                ListAndPopulateDefaultWorkgroupRole(workgroupRoles, null);
                ListAndPopulateWorkgroupRole(workgroupRoles, null);
            }
        }

        /// <summary>
        /// A new home workgroup changes the licences and role sets, so all four role lists are
        /// rebuilt in dependency order: maximum role first, since GetWorkgroupRoles reads it.
        /// </summary>
        protected void cbo_HomeWorkgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            int homeWorkgroupID;
            if (int.TryParse(cbo_HomeWorkgroups.SelectedValue, out homeWorkgroupID))
            {
                _homeWorkgroup = _bsMgr.GetWorkgroup(_loginContext, homeWorkgroupID);

                // A null initial value lets the current maximum-role selection survive if it still
                // exists in the new list.
                ListAndPopulateMaximumRole(_homeWorkgroup, null);
                ListAndPopulatePleaseComposeRole(_homeWorkgroup, null);

                // Populate the SelleTra Roles list items.
                List<PermissionSet> workgroupRoles = GetWorkgroupRoles();
                ListAndPopulateWorkgroupRole(workgroupRoles, null);
                ListAndPopulateDefaultWorkgroupRole(workgroupRoles, null);
            }
        }

        /// <summary>
        /// Each positive item costs one workgroup lookup; SelectedValue is moved to the item so
        /// SelectedItem can disable it when it is a taskgroup. ListWorkgroups sets its own
        /// selection after DataBind.
        /// </summary>
        protected void cbo_Workgroups_DataBound(object sender, EventArgs e)
        {
            if (cbo_Workgroups.Items.Count > 0 && _appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                foreach (ListItem item in cbo_Workgroups.Items)
                {
                    if (int.Parse(item.Value) > 0)
                    {
                        WorkgroupDTO wg = _bsMgr.GetWorkgroup(_loginContext, int.Parse(item.Value));
                        if (wg != null)
                        {
                            cbo_Workgroups.SelectedValue = item.Value;
                            if (wg.IsTaskgroup)
                            {
                                cbo_Workgroups.SelectedItem.Enabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the culture.
        /// </summary>
        protected void LoadCulture()
        {
            // Clearing first lets the list be rebuilt without duplicate items.
            cbo_Culture.Items.Clear();

            ListItem autoItem = new ListItem(Resources.EditUser.CustomResource17, "Auto");
            ListItem useDefaultItem = new ListItem(Resources.EditUser.CustomResource18, string.Empty);

            // Item order: the configured default culture (only when it is used for new users),
            // then "use default" with an empty value, then "Auto", then every configured culture;
            // in NEW mode index 0 is therefore the first of these present.
            if (_appMgr.CultureConfig.UseDefaultForNewUsers)
            {
                CultureInfo info = new CultureInfo(_appMgr.CultureConfig.DefaultCultureName);
                string shortName = info.NativeName;
                // The culture code itself is shown when the native name is empty.
                ListItem defaultItem = new ListItem(shortName == string.Empty ? _appMgr.CultureConfig.DefaultCultureName : shortName, _appMgr.CultureConfig.DefaultCultureName);
                cbo_Culture.Items.Add(defaultItem);
            }

            cbo_Culture.Items.Add(useDefaultItem);
            cbo_Culture.Items.Add(autoItem);

            foreach (CultureDTO culture in _bsMgr.GetCultureConfig().Cultures)
            {
                ListItem defaultItem = new ListItem(culture.DisplayCultureName, culture.CultureName);
                cbo_Culture.Items.Add(defaultItem);
            }

            // For existing users the stored culture is matched; an empty stored name selects the
            // empty "use default" item on the first pass.
            if (_mode != Mode.NEW)
            {
                bool isChanged = false;

                foreach (ListItem item in cbo_Culture.Items)
                {
                    if (string.IsNullOrEmpty(_subjectDto.CultureName))
                    {
                        cbo_Culture.SelectedValue = string.Empty;
                        isChanged = true;
                        break;
                    }
                    else if (_subjectDto.CultureName == item.Value)
                    {
                        cbo_Culture.SelectedValue = _subjectDto.CultureName;
                        isChanged = true;
                        break;
                    }
                }

                // An unknown stored name, for example "xx-YY", is added as its own item and
                // selected; an ArgumentException from CultureInfo for an unknown culture leaves
                // the selection as it was.
                if (!isChanged && _subjectDto != null && !string.IsNullOrEmpty(_subjectDto.CultureName))
                {
                    try
                    {
                        CultureInfo info = new CultureInfo(_subjectDto.CultureName);
                        string shortName = info.NativeName;
                        ListItem defaultItem = new ListItem(shortName == string.Empty ? _subjectDto.CultureName : shortName, _subjectDto.CultureName);
                        cbo_Culture.Items.Add(defaultItem);
                        cbo_Culture.SelectedValue = _subjectDto.CultureName;
                    }
                    catch (ArgumentException)
                    {
                        // Deliberately ignore an invalid culture name.
                    }
                }
            }
            else
            {
                cbo_Culture.SelectedIndex = 0;
            }

            // The read-only label shows the same text as the selection, for the case where
            // EnableControls shows the label instead of the dropdown.
            lbl_CultureData.Text = cbo_Culture.SelectedItem.Text;
        }

        /// <summary>
        /// Populates the control for subject.
        /// </summary>
        /// <param name="subjectDto">The subject dto.</param>
        protected void PopulateControlForSubject(SubjectDTO subjectDto)
        {
            SubjectExtSourceDTO loginSource = null;
            // Local User Fields
            this.txt_Fullname.Text = subjectDto.FullName;
            this.txt_Notes.Text = subjectDto.DescriptionNote;
            this.lbl_FullName.Text = subjectDto.FullName;

            // The preferred login source supplies the login name and active state; a subject
            // without sources keeps whatever those controls held.
            if (IsSubjectLoginSourceExists(subjectDto.LoginSources))
            {
                loginSource = GetFirstSubjectLoginSource(subjectDto.LoginSources);
                this.txt_UserName.Text = loginSource.SubjectRef;
                this.lbl_UserName.Text = loginSource.SubjectRef;
                this.chk_Active.Checked = loginSource.Active;
            }

            this.txt_MailAddress.Text = subjectDto.MailAddress;
            this.lbl_MailAddress.Text = subjectDto.MailAddress;

            this.lbl_UserTypeData.Text = subjectDto.UserType;
            this.ddl_UserType.SelectedValue = subjectDto.UserType;

            // Review checks only apply to saved subjects: the list holds reviews of type "Review"
            // owned by this subject, in the statuses returned by the status-code helper.
            if (subjectDto.ObjectId != 0)
            {
                ListReviewDTO ls = new ListReviewDTO();
                ls.OwnerId = subjectDto.ObjectId;
                ls.ReviewType = "Review";
                ls.Status = _appMgr.StatusCodes.AllStatusCodes("R", new string[] { "T" });

                ReviewDTO[] reviews = _bsMgr.ListReviews(_loginContext, ls);
                bool hasReviewsHostedBy = reviews != null && reviews.Length != 0;

                if (loginSource != null)
                {
                    List<SubjectExtSourceDTO> extSourceList = new List<SubjectExtSourceDTO>(subjectDto.LoginSources);
                    // The native-source path removes the first list entry and looks for any
                    // remaining active source.
                    if (loginSource.ExtSource == "SelleTra:NativeUser")
                    {
                        extSourceList.RemoveAt(0);

                        bool hasOtherActive = extSourceList.Any(t => t.Active);
                        // With no other active source, deactivating the user would leave hosted
                        // reviews with an inactive owner, so when such reviews exist and the user
                        // is active, clicking Active calls the client hasUserGotReviews function.
                        if (!hasOtherActive)
                        {
                            if (hasReviewsHostedBy && loginSource.Active)
                            {
                                this.chk_Active.Attributes["onclick"] = "hasUserGotReviews()";
                            }
                        }
                        else
                        {
                            // When another active source remains, any earlier client handler on
                            // the Active checkbox is dropped.
                            chk_Active.Attributes.Remove("onclick");
                        }
                    }
                }
            }

            // The digest box shows the logged-in user's own digest setting, whichever subject is
            // on the form.
            this.chk_Digest.Checked = _dailyDigestConfig.GetValue();
        }

        /// <summary>
        /// Lists the and populate home workgroups.
        /// </summary>
        protected void ListAndPopulateHomeWorkgroups()
        {
            List<WorkgroupDTO> wgListImpl = new List<WorkgroupDTO>();
            // Candidates are the workgroups where the logged-in user holds WORKGROUPADMIN.
            WorkgroupDTO[] workgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", false);

            foreach (WorkgroupDTO wg in workgroups)
            {
                // Locked workgroups (by source and reference) and taskgroups cannot be home
                // workgroups.
                if (_bsMgr.IsLockedWorkgroup(wg.ExtSource, wg.ExtRef) || wg.IsTaskgroup)
                {
                    continue;
                }

                wgListImpl.Add(wg);
            }

            // For a saved subject, their current home workgroup and its ancestors are added even
            // when the editor cannot administer them, so the current value can be shown; ObjectId
            // checks prevent duplicates.
            if (_subjectDto != null && _subjectDto.ObjectId > 0)
            {
                WorkgroupDTO currentUserHomeWorkgroup = _bsMgr.GetWorkgroup(_loginContext, _subjectDto.HomeWorkgroupId);
                if (currentUserHomeWorkgroup != null && wgListImpl.Where(w => w.ObjectId == currentUserHomeWorkgroup.ObjectId).FirstOrDefault() == null)
                {
                    wgListImpl.Add(currentUserHomeWorkgroup);
                }

                WorkgroupDTO[] ancestorWorkgroups = _bsMgr.GetWorkgroupAncestors(_loginContext, _subjectDto.HomeWorkgroupId, true);
                if (ancestorWorkgroups.Length > 0)
                {
                    foreach (WorkgroupDTO ancestorWorkgroup in ancestorWorkgroups)
                    {
                        if (wgListImpl.Where(w => w.ObjectId == ancestorWorkgroup.ObjectId).FirstOrDefault() == null)
                        {
                            wgListImpl.Add(ancestorWorkgroup);
                        }
                    }
                }
            }

            cbo_HomeWorkgroups.Items.Clear();

            // The allowed list is placed inside the full workgroup tree, sorted by name, so
            // parents supply the tree order and display text.
            var current = this.MakeWrapperDataSource(wgListImpl, typeof(WorkgroupDTOWrapper));
            var all = this.MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
            all.Sort("WorkgroupName", false);

            var dataSource = WebUtils.GenerateTreeDataSource(
                from WorkgroupDTOWrapper a in current select a,
                 from WorkgroupDTOWrapper a in all select a,
                WorkgroupDTOWrapper.GetIDFunc,
                WorkgroupDTOWrapper.GetTextFunc,
                WorkgroupDTOWrapper.GetParentIDFunc,
                WorkgroupDTOWrapper.GetSortOrder,
                WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                false,
                true,
                WorkgroupDTOWrapper.SortComparer
            );

            this.cbo_HomeWorkgroups.DataSource = dataSource;
            this.cbo_HomeWorkgroups.DataTextField = "WorkgroupTreeDisplayText";
            this.cbo_HomeWorkgroups.DataValueField = "ObjectId";
            this.cbo_HomeWorkgroups.DataBind();

            // Disable the Workgroup which I don't Have WorkgroupAdmin Role
            var wgListAdminID = new List<string>();
            // For non-sysadmins, only listed workgroups where the user's member role passes the
            // WORKGROUPADMIN check stay enabled; PreRender disables the rest. For sysadmins the
            // view-state list is left as it was.
            if (!_bsMgr.IsSysAdmin(_loginContext))
            {
                foreach(WorkgroupDTO wg in wgListImpl)
                {
                    bool bCheckIsAdmin = false;
                    WorkgroupMemberDTO wgMember = _bsMgr.GetWorkgroupMember(_loginContext, _loginContext.SubjectId, wg.ObjectId);
                    if (wgMember != null) bCheckIsAdmin = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup", wgMember.WorkgroupRole, "WORKGROUPADMIN");
                    if (bCheckIsAdmin)
                    {
                        wgListAdminID.Add(wg.ObjectId.ToString());
                    }
                }

                _enabledHomeWorkgroupIDs = wgListAdminID.ToArray();
            }

            // Select the current Home Workgroup
            int selectHomeWorkgroupId = 0;

            if (_subjectDto != null && _subjectDto.ObjectId > 0)
            {
                // Selection order: the saved subject's home workgroup (0 or less falls back to the
                // root, id 1); for new users the review's workgroup, then _workgroupId; finally
                // the logged-in user's workgroup. For example, a new user from review 42 in
                // workgroup 7 starts at 7.
                selectHomeWorkgroupId = _subjectDto.HomeWorkgroupId;

                if (selectHomeWorkgroupId <= 0)
                {
                    // Select the root workgroup as the subject's home workgroup if his latest home workgroup no longer exists.
                    selectHomeWorkgroupId = 1;
                }
            }
            else
            {
                if (_reviewid > 0)
                {
                    ReviewDTO review = _bsMgr.GetReview(_loginContext, _reviewid);
                    if (review != null)
                    {
                        selectHomeWorkgroupId = review.WorkgroupId;
                    }
                }

                if (selectHomeWorkgroupId <= 0 && _workgroupId > 0)
                {
                    selectHomeWorkgroupId = _workgroupId;
                }
            }

            if (!(selectHomeWorkgroupId > 0))
            {
                selectHomeWorkgroupId = _loginContext.WorkgroupId;
            }

            // If the chosen id is not in the list, the dropdown keeps its default selection.
            var homeWorkgroupItem = cbo_HomeWorkgroups.Items.FindByValue(selectHomeWorkgroupId.ToString());
            if (homeWorkgroupItem != null)
            {
                cbo_HomeWorkgroups.SelectedValue = homeWorkgroupItem.Value;
            }
        }

        /// <summary>
        /// Lists the workgroups.
        /// </summary>
        protected void ListWorkgroups()
        {
            List<WorkgroupDTO> wgListImpl = new List<WorkgroupDTO>();
            // Same candidate rule as the home list: workgroups the logged-in user administers,
            // minus taskgroups and locked ones.
            WorkgroupDTO[] workgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", false);

            foreach (WorkgroupDTO wg in workgroups)
            {
                if (!wg.IsTaskgroup && !_bsMgr.IsLockedWorkgroup(wg.ExtSource, wg.ExtRef))
                {
                    wgListImpl.Add(wg);
                }
            }
            
            cbo_Workgroups.Items.Clear();

            var current = this.MakeWrapperDataSource(wgListImpl, typeof(WorkgroupDTOWrapper));
            var all = this.MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof(WorkgroupDTOWrapper));
            all.Sort("WorkgroupName", false);

            var dataSource = WebUtils.GenerateTreeDataSource(
                from WorkgroupDTOWrapper a in current select a,
                 from WorkgroupDTOWrapper a in all select a,
                WorkgroupDTOWrapper.GetIDFunc,
                WorkgroupDTOWrapper.GetTextFunc,
                WorkgroupDTOWrapper.GetParentIDFunc,
                WorkgroupDTOWrapper.GetSortOrder,
                WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                false,
                true,
                WorkgroupDTOWrapper.SortComparer
            );

            this.cbo_Workgroups.DataSource = dataSource;
            this.cbo_Workgroups.DataTextField = "WorkgroupTreeDisplayText";
            this.cbo_Workgroups.DataValueField = "ObjectId";

            // Binding raises the DataBound event of cbo_Workgroups when it is wired to
            // cbo_Workgroups_DataBound; the selection below is applied after that.
            this.cbo_Workgroups.DataBind();

            // Disable the Workgroup which I don't Have WorkgroupAdmin Role
            var wgListAdminID = new List<string>();
            if (!_bsMgr.IsSysAdmin(_loginContext))
            {
                foreach (WorkgroupDTO wg in wgListImpl)
                {
                    bool bCheckIsAdmin = false;
                    WorkgroupMemberDTO wgMember = _bsMgr.GetWorkgroupMember(_loginContext, _loginContext.SubjectId, wg.ObjectId);
                    if (wgMember != null) bCheckIsAdmin = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup", wgMember.WorkgroupRole, "WORKGROUPADMIN");
                    if (bCheckIsAdmin)
                    {
                        wgListAdminID.Add(wg.ObjectId.ToString());
                    }
                }

                _enabledWorkgroupIDs = wgListAdminID.ToArray();
            }
            
            // Select the current Workgroup
            ListItem workgroup = cbo_Workgroups.Items.FindByValue(_loginContext.WorkgroupId.ToString());
            if (workgroup != null)
            {
                cbo_Workgroups.SelectedValue = workgroup.Value;
            }
        }

        /// <summary>
        /// List the pleasecompose roles for the given workgroup, and populate the ddl with them.
        /// </summary>
        /// <param name="workgroup"></param>
        /// <param name="initialValue"></param>
        protected void ListAndPopulatePleaseComposeRole(WorkgroupDTO workgroup, string initialValue)
        {
            // The compose-role dropdown is emptied and only refilled when the workgroup has the
            // compose licence; EnableControls hides its row on the same licence.
            string selectedValue = initialValue;

            ddlPleaseComposeRole.Items.Clear();

            if (_bsMgr.IsPleaseComposeLicensedForWorkgroup(_loginContext, workgroup.ObjectId))
            {
                List<PermissionSet> workgroupRoles = _appMgr.PermissionSets.ListNonMonitorPleaseComposeWorkgroupRolesForWorkgroup(_loginContext, workgroup);
                // N/A sits at index 0, so a missing initial value falls back to it.
                workgroupRoles.Insert(0, _appMgr.PermissionSets.NAPermissionSet);
                ddlPleaseComposeRole.DataSource = workgroupRoles;
                ddlPleaseComposeRole.DataBind();

                ListItem selectedItem = ddlPleaseComposeRole.Items.FindByValue(selectedValue);
                if (selectedItem != null)
                {
                    ddlPleaseComposeRole.SelectedValue = selectedValue;
                }
                else
                {
                    ddlPleaseComposeRole.SelectedIndex = 0; // N/A
                }
            }
        }

        /// <summary>
        /// Populates the _maximum role.
        /// </summary>
        protected void ListAndPopulateMaximumRole(WorkgroupDTO workgroup, string initialValue)
        {
            // The current selection is the starting point and is replaced only by a non-empty
            // initial value; for example, switching home workgroup with "Author" chosen keeps
            // "Author" if the new list still offers it, otherwise N/A.
            string selectedValue = cbo_MaximumRole.SelectedValue;

            cbo_MaximumRole.Items.Clear();

            // Without the main licence the list stays empty, and EnableControls hides the
            // maximum-role row for the same reason.
            if (_bsMgr.IsSelleTraLicensedForWorkgroup(_loginContext, workgroup.ObjectId))
            {
                List<PermissionSet> workgroupRoles = _appMgr.PermissionSets.ListNonMonitorNonDelegatorSelleTraWorkGroupRolesForWorkgroup(_loginContext, workgroup);

                if (!string.IsNullOrEmpty(initialValue))
                {
                    selectedValue = initialValue;
                }

                workgroupRoles.Insert(0, _appMgr.PermissionSets.NAPermissionSet);
                cbo_MaximumRole.DataSource = workgroupRoles;
                cbo_MaximumRole.DataBind();

                ListItem selectItem = cbo_MaximumRole.Items.FindByValue(selectedValue);
                if (selectItem != null)
                {
                    cbo_MaximumRole.SelectedValue = selectedValue;
                }
                else
                {
                    cbo_MaximumRole.SelectedIndex = 0; // N/A
                }
            }
        }

        protected void PopulateAccountLockout(SubjectDTO subjectDto)
        {
            // The lockout query only runs when lockout is enabled; the label is only filled when
            // the account is locked, and EnableControls controls the row.
            bool isLockoutEnabled = _bsMgr.IsAccountLockoutEnabled(_loginContext);
            bool isLockedOut      = false;
            if (isLockoutEnabled)
            {
                isLockedOut = _bsMgr.IsAccountLockedOut(_loginContext, subjectDto.ObjectId);
            }

            if (isLockedOut)
            {
                DateTime deadline = _bsMgr.GetAccountLockoutDeadLine(_loginContext, subjectDto.ObjectId);
                string deadlineString = _bsMgr.FormatDateForDisplay(_loginContext, deadline, true);
                lbl_AccountLockoutResult.Text = string.Format(Resources.EditUser.AccountLockedOutUntil, deadlineString);
            }
        }

        /// <summary>
        /// Checks on the page request whether the current user has permission to edit members of the workgroup.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="workgroupId"></param>
        /// <returns></returns>
        protected bool CanRoleEditWorkgroupMember(LoginContext loginContext, int workgroupId)
        {
            // Determine if the temporary role can edit the workgroup member or not.
            bool canEdit = false;

            // Sysadmins may edit any member; otherwise admin rights on that workgroup are needed.
            if (this.BSInterface.IsSysAdmin(loginContext))
            {
                canEdit = true;
            }

            // Workgroup Admin
            if (!canEdit && this.BSInterface.IsWorkgroupAdmin(loginContext, workgroupId))
            {
                canEdit = true;
            }

            return canEdit;
        }

        /// <summary>
        /// Executes the back history action.
        /// </summary>
        protected void ReturnToUserAdminScreen()
        {
            string url;

            // SYSADMIN edits always go back to the path the page was opened from.
            if (_mode == Mode.SYSADMIN)
            {
                url = ReturnPath;
            }
            else if (_inPopupWindow)
            {
                // A popup is closed instead of redirected, and the caller's code after this call
                // keeps running.
                _closeWindow = true;
                return;
            }
            else
            {
                // The review flow returns to its own page.
                if (_reviewid != -1)
                {
                    url = ReturnPath;
                }
                else if (_mode == Mode.SELF)
                {
                    url = "../Main/StartPage.aspx";
                }
                else if (_mode == Mode.ADD && _isApplyClicked && _workgroupId == 0)
                {
                    // After Apply on a user added without a workgroup, the user is reopened in
                    // sysedit with a prompt naming the subject's workgroup.
                    url = "EditUser.aspx?mode=sysedit&subjectid=" + _subjectDto.ObjectId + "&prompt=" + _subjectDto.WorkgroupId + "&returnpath=" + HttpUtility.UrlEncode(ReturnPath);
                }
                else if (_mode == Mode.ADD && _isApplyClicked && _workgroupId > 0)
                {
                    // After Apply in a workgroup with a saved membership, the user is reopened on
                    // that member; "msg" is 1 for a plain add and 2 when the user came from an
                    // external reference, and DisplayMessagePrompt picks the banner text from it.
                    if (_extSource != string.Empty
                        && _workgroupMemberDto != null
                        && _workgroupMemberDto.ObjectId > 0)
                    {
                        url = "EditUser.aspx?mode=edit&workgroupmemberid=" + _workgroupMemberDto.ObjectId + "&prompt=" + _workgroupId + "&returnpath=" + HttpUtility.UrlEncode("UserAdmin.aspx?workgroupid=" + _workgroupId);

                        // Workgroup admins in subscription mode who are not sysadmins get the same
                        // page without a return path.
                        if (_subsMode && !_bsMgr.IsSysAdmin(_loginContext) && _bsMgr.IsWorkgroupAdmin(_loginContext))
                        {
                            url = "EditUser.aspx?mode=edit&workgroupmemberid=" + _workgroupMemberDto.ObjectId + "&prompt=" + _workgroupId;
                        }

                        url += _extRef == null ? "&msg=1" : "&msg=2";
                    }
                    else
                    {
                        url = "EditUser.aspx?mode=sysedit&subjectid=" + _subjectDto.ObjectId + "&prompt=" + _workgroupId + "&returnpath=" + HttpUtility.UrlEncode(ReturnPath);
                    }
                }
                else if (_mode == Mode.NEW && _workgroupId == 0)
                {
                    // NEW mode without a workgroup goes back to the caller.
                    url = ReturnPath;
                }
                else if (_mode == Mode.ADD && _workgroupId == 0 && _subjectDto.WorkgroupId > 0)
                {
                    // ADD without a query workgroup but with a stored subject workgroup opens that
                    // workgroup's user list.
                    url = "UserAdmin.aspx?workgroupid=" + _subjectDto.WorkgroupId + "&returnpath=" + HttpUtility.UrlEncode(ReturnPath);
                }
                else
                {
                    // All other cases open the current workgroup's user list, returning to its
                    // management page.
                    url = "UserAdmin.aspx?workgroupid=" + _workgroupId + "&returnpath=WorkgroupManagement.aspx?workgroupid=" + _workgroupId;
                }
            }

            // url is only null here when ReturnPath was null in one of the branches above.
            if (url == null)
            {
                url = "UserAdmin.aspx?workgroupid=" + _workgroupId + "&returnpath=WorkgroupManagement.aspx";
            }

            _appMgr.CheckUriInTaraWeb(Request, url);
            // Response.Redirect with one argument ends the response, so statements after a call to
            // this method do not run, except in the popup case.
            Response.Redirect(url);
        }

        /// <summary>
        /// Validates the before saving.
        /// </summary>
        /// <returns>Whether a rule passed</returns>
        protected bool ValidateBeforeSaving()
        {
            // ---------------------------------------
            // Validation Phase 1-1.
            if (!this.Page.IsValid)
            {
                // The page validators, including the password and field validators, must all pass
                // first.
                return false;
            }

            // ADD mode cannot continue when the role dropdown has no items at all, since
            // GetWorkgroupRoles always inserts at least the placeholder whenever the list is
            // bound.
            if (cbo_Role.Items.Count <= 0 && _mode == Mode.ADD)
            {
                lbl_ErrorMessage.CssClass = "errorlabel";
                lbl_ErrorMessage.Visible = true;
                lbl_ErrorMessage.Text = Resources.EditUser.CustomResource20;
                return false;
            }

            // ---------------------------------------
            // Validation Phase 1-2.
            {
                // For new users of identifier-based connectors, both the login name and the
                // external identifier must be unused for that source.
                if (_hasImplementedExtIdentifier)
                {
                    if (_mode == Mode.NEW)
                    {
#pragma warning disable 618
                        SubjectDTO subject = _bsMgr.GetSubjectBySubjectRef(_loginContext, this.txt_UserName.Text, _extSource, true);
#pragma warning restore 618

                        if (subject != null)
                        {
                            this.lbl_ErrorMessage.CssClass = "errorlabel";
                            this.lbl_ErrorMessage.Visible = true;
                            this.lbl_ErrorMessage.Text = Resources.EditUser.LoginNameExistErrorMessage;
                            return false;
                        }

                        // External Identifier must be unique
#pragma warning disable 618
                        SubjectDTO subjectExt = _bsMgr.GetSubjectExtSourceByExtRef(_loginContext, this.txt_ExtIdentifier.Text, _extSource);
#pragma warning restore 618

                        if (subjectExt != null)
                        {
                            this.lbl_ErrorMessage.CssClass = "errorlabel";
                            this.lbl_ErrorMessage.Visible = true;
                            this.lbl_ErrorMessage.Text = Resources.EditUser.ExtIdentifierExists;
                            return false;
                        }
                    }
                }
            }

            // ---------------------------------------
            // Validation Phase 2.
            bool canEditSubjectIntoTaskgroups = _workgroupId > 0 && this.BSInterface.GetWorkgroup(this.LoginContext, _workgroupId).IsTaskgroup;
            // A role is required unless the target workgroup from the query is a taskgroup; these
            // exceptions reach the catch in SaveChanges, which reports them as the first unsaved
            // step.
            if ((_mode == Mode.ADD || _mode == Mode.NEW || _mode == Mode.ADMIN)
                && !canEditSubjectIntoTaskgroups)
            {
                // Do not need to assign roles if editing taskgroup members.
                if (!tr_UserRole.Visible)
                {
                    // With the role row hidden (the new-user workgroup picker), either a default
                    // role or a compose role must be chosen; both left at empty, placeholder or
                    // N/A throws.
                    if ((this.cbo_DefaultWGRole.SelectedValue == string.Empty || this.cbo_DefaultWGRole.SelectedValue == this._appMgr.PermissionSets.PleaseSelectPermissionSet.Title)
                        && (this.ddlPleaseComposeRole.SelectedValue == string.Empty || this.ddlPleaseComposeRole.SelectedValue == "N/A"))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.YouMustSelectAValue, Resources.EditUser.ExMsg3);
                    }
                }
                else
                {
                    if (this.cbo_Role.SelectedValue == string.Empty || this.cbo_Role.SelectedValue == this._appMgr.PermissionSets.PleaseSelectPermissionSet.Title)
                    {
                        // A review participant must have a SelleTra role. Otherwise a
                        // PleaseCompose role alone is enough.
                        if (_reviewid != -1)
                        {
                            // A review participant needs a real workgroup role; a compose role
                            // alone is not enough.
                            throw new TaraUserException(TaraUserExceptionCode.YouMustSelectAValue, Resources.EditUser.ExMsg4);
                        }
                        else
                        {
                            if (this.ddlPleaseComposeRole.SelectedValue == string.Empty || this.ddlPleaseComposeRole.SelectedValue == "N/A")
                            {
                                throw new TaraUserException(TaraUserExceptionCode.YouMustSelectAValue, Resources.EditUser.ExMsg3);
                            }
                        }
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Saves the subject.
        /// </summary>
        private int SaveSubject()
        {
            // Save subject.
            int subjectId = _bsMgr.SaveSubject(_loginContext, _subjectDto);
            // The returned id is written back before the login source is saved, because the source
            // is stored against it.
            _subjectDto.ObjectId = subjectId;

            // Save the login source of the subject separately.
            if (IsSubjectLoginSourceExists(_subjectDto.LoginSources))
            {
                SubjectExtSourceDTO subjectExtSourceDTO = GetFirstSubjectLoginSource(_subjectDto.LoginSources);
                // Only the preferred login source is saved, together with the typed new password
                // and the never-send-email choice.
                _bsMgr.SaveSubjectExtSource(_loginContext, subjectId, subjectExtSourceDTO, txt_NewPassword1.Text, chk_NeverSendEmail.Checked);
            }

            // The subject is reloaded so that later steps see stored values, including all login
            // sources.
            _subjectDto = _bsMgr.GetSubject(_loginContext, subjectId, true);

            return subjectId;
        }

        /// <summary>
        /// Saves the changes.
        /// </summary>
        protected void SaveChanges()
        {
            bool canEditSubject = false;
            // Subject-level rights are only checked for saved subjects; new subjects are covered
            // by the NEW mode rule below.
            if (_subjectDto != null && _subjectDto.ObjectId > 0)
            {
                canEditSubject = WebUtils.CanRoleEditSubject(_loginContext, _bsMgr, _subjectDto);
            }

            // Target workgroup order: the query or member workgroup, then the picker, then the
            // logged-in user's workgroup; for example a sysadmin creating a user with no query
            // workgroup who picks 12 gets 12.
            int workgroupId = _workgroupId;
            if (workgroupId == 0)
            {
                workgroupId = Selnomex.Tara.Common.Utils.ParseOptionalInt(cbo_Workgroups.SelectedValue, 0);
            }

            if (workgroupId == 0)
            {
                workgroupId = _loginContext.WorkgroupId;
            }

            bool canEditMember = false;
            {
                if (workgroupId != 0)
                {
                    canEditMember = CanRoleEditWorkgroupMember(_loginContext, workgroupId);
                }
            }

            // Subject fields are written in SELF and NEW mode, and in SYSADMIN mode only with edit
            // rights; ADMIN and ADD change only the membership.
            bool shouldEditSubject = _mode == Mode.SELF
                                     || _mode == Mode.NEW
                                     || _mode == Mode.SYSADMIN && canEditSubject;

            if (shouldEditSubject)
            {
                // A brand-new subject gets one login source from the query's source and reference,
                // or the typed identifier for identifier-based connectors.
                if (_mode == Mode.NEW && _subjectDto == null)
                {
                    _subjectDto = new SubjectDTO();

                    SubjectExtSourceDTO subjectExtSourceDTO = new SubjectExtSourceDTO();
                    subjectExtSourceDTO.ExtSource = _extSource;
                    subjectExtSourceDTO.ExtRef = _extRef;

                    if (_hasImplementedExtIdentifier)
                    {
                        subjectExtSourceDTO.ExtRef = this.txt_ExtIdentifier.Text;
                        subjectExtSourceDTO.ExtSource = _extSource;
                    }

                    _subjectDto.LoginSources = new SubjectExtSourceDTO[] { subjectExtSourceDTO };
                    _subjectDto.WorkgroupId = workgroupId;
                }
                else if (_mode == Mode.NEW && _subjectDto != null)
                {
                    // A subject prepared by the add preparer gets its first source's reference
                    // from the query, or the typed identifier and login name.
                    _subjectDto.LoginSources[0].ExtRef = _extRef;

                    if (_hasImplementedExtIdentifier)
                    {
                        _subjectDto.LoginSources[0].ExtRef = this.txt_ExtIdentifier.Text;
                        _subjectDto.LoginSources[0].SubjectRef = this.txt_UserName.Text;
                    }
                }

                // Each field is copied only when its control is visible; Visible here is the value
                // restored from the last render, since EnableControls only runs at PreRender, so
                // fields the user could not see keep their stored values.
                if (this.txt_MailAddress.Visible)
                {
                    _subjectDto.MailAddress = this.txt_MailAddress.Text.Trim();
                }

                SubjectExtSourceDTO loginSource = null;
                if (IsSubjectLoginSourceExists(_subjectDto.LoginSources))
                {
                    loginSource = GetFirstSubjectLoginSource(_subjectDto.LoginSources);
                }

                if (loginSource != null)
                {
                    if (this.txt_UserName.Visible)
                    {
                        loginSource.SubjectRef = this.txt_UserName.Text;
                    }

                    if (this.chk_Active.Visible)
                    {
                        loginSource.Active = chk_Active.Checked;
                    }
                }
                else
                {
                    // Without a login source there is no login name to require.
                    this.reqval_UserName.Enabled = false;
                }

                if (this.txt_Fullname.Visible)
                {
                    _subjectDto.FullName = this.txt_Fullname.Text;
                }

                // The home workgroup comes from the dropdown, or from _workgroupId when the
                // dropdown is hidden or empty.
                if (this.tr_HomeWorkgroup.Visible)
                {
                    int oldHomeworkgroup = _subjectDto.HomeWorkgroupId;

                    if (cbo_HomeWorkgroups.Visible && !string.IsNullOrEmpty(cbo_HomeWorkgroups.SelectedValue))
                    {
                        _subjectDto.HomeWorkgroupId = int.Parse(cbo_HomeWorkgroups.SelectedValue);
                    }
                    else
                    {
                        _subjectDto.HomeWorkgroupId = _workgroupId;
                    }

                    // A change to the editor's own home workgroup is remembered so the session can
                    // be refreshed after saving.
                    if (oldHomeworkgroup != _subjectDto.HomeWorkgroupId
                        && _subjectDto.ObjectId == _loginContext.SubjectId)
                    {
                        _updatedSelfHomeworkgroup = true;
                    }
                }

                if (this.tr_MaximumRole.Visible)
                {
                    // The N/A choice is stored as no system role.
                    _subjectDto.SystemRole =
                        cbo_MaximumRole.SelectedValue == "N/A" ? null : cbo_MaximumRole.SelectedValue;
                }

                // Culture
                _subjectDto.CultureName = _appMgr.CultureConfig.DefaultCultureName;
                // The culture is first reset to the configured default; whenever the culture row
                // is hidden, the saved culture becomes that default.
                if (this.tr_Culture.Visible)
                {
                    _subjectDto.CultureName = this.cbo_Culture.SelectedValue;
                }

                // User Type
                if (this.ddl_UserType.Visible)
                {
                    // The item text is read because the user-type list binds both text and value
                    // to the title.
                    _subjectDto.UserType = this.ddl_UserType.SelectedItem.Text;
                }

                // Note
                if (this.tr_DescNote.Visible)
                {
                    _subjectDto.DescriptionNote = this.txt_Notes.Text;
                }

                // Daily Digest
                if (this.tr_DailyDigest.Visible)
                {
                    // SaveValue stores the digest choice at once, ahead of ValidateBeforeSaving
                    // and the save steps below.
                    _dailyDigestConfig.SaveValue(this.chk_Digest.Checked);
                }
            }

            // The membership is written in NEW mode, and in ADD or ADMIN mode only with member
            // rights on the target workgroup.
            bool shouldEditMember = _mode == Mode.NEW
                                    || _mode == Mode.ADD && canEditMember
                                    || _mode == Mode.ADMIN && canEditMember;

            if (shouldEditMember)
            {
                // Workgroup Member
                if (_workgroupMemberDto == null)
                {
                    // A new membership is bound to the resolved workgroup; its subject id is
                    // filled in after the subject is saved.
                    _workgroupMemberDto = new WorkgroupMemberDTO { WorkgroupId = workgroupId };
                }

                // Both role strings are built from whichever role controls were visible.
                _workgroupMemberDto.WorkgroupRole = DetermineSelleTraRole();
                _workgroupMemberDto.ComposeRole = DeterminePleaseComposeRole();
            }

            // Whenever a review id is in the session, the save also adds the subject to that
            // review.
            bool shouldSaveReviewParticipant = _reviewid != -1;

            // Progress flags let the catch below name the first step that did not finish.
            bool isSubjectSaved = false;
            bool isWorkgroupMemberSaved = false;
            bool isReviewParticipantSaved = false;

            try
            {
                // Validation sits inside the try, so its user exceptions become the error message
                // below.
                if (!ValidateBeforeSaving())
                {
                    return;
                }

                if (shouldEditSubject)
                {
                    // Test strength of password before saving subject.
                    if (IsSubjectLoginSourceExists(_subjectDto.LoginSources) && txt_NewPassword1.Visible)
                    {
                        // Password strength is checked before anything is written, so a weak
                        // password saves nothing.
                        _bsMgr.ValidatePassword(_loginContext, GetFirstSubjectLoginSource(_subjectDto.LoginSources), _subjectDto.HomeWorkgroupId, txt_NewPassword1.Text);
                    }

                    // From here on, the subject counts as saved even if later steps fail.
                    _subjectDto.ObjectId = SaveSubject();
                    isSubjectSaved = true;

                    // Bind the data to the controls after saving.
                    if (_mode == Mode.NEW)
                    {
                        // After the first save the subject exists, so the page carries on in ADD
                        // mode; the catch switches back to NEW if the subject was not saved.
                        _mode = Mode.ADD;
                    }

                    // The lists and fields are rebuilt from the stored subject so the page shows
                    // what was saved; for example the home list now includes the subject's home
                    // workgroup and its ancestors.
                    _subjectDto = _bsMgr.GetSubject(_loginContext, _subjectDto.ObjectId, true);
                    ListWorkgroups();
                    ListAndPopulateHomeWorkgroups();
                    PopulateControlForSubject(_subjectDto);
                }

                if (shouldEditMember)
                {
                    // A membership created for a new subject takes the freshly saved subject id.
                    if (_workgroupMemberDto.SubjectId == 0)
                    {
                        // It's for new subject.
                        _workgroupMemberDto.SubjectId = _subjectDto.ObjectId;
                    }

                    // From here on, the membership counts as saved.
                    _workgroupMemberDto.ObjectId = this.BSInterface.SaveWorkgroupMember(_loginContext, _workgroupMemberDto);
                    isWorkgroupMemberSaved = true;

                    // Only the editor's own membership in the workgroup the session is in needs a
                    // session refresh.
                    if (_workgroupMemberDto.SubjectId == _loginContext.SubjectId
                        && _workgroupMemberDto.WorkgroupId == _loginContext.WorkgroupId)
                    {
                        _updatedSelf = true;
                    }

                    // Role dropdowns are rebound from the stored membership, using the
                    // _homeWorkgroup loaded in this request.
                    _workgroupMemberDto = this.BSInterface.GetWorkgroupMember(_loginContext, _workgroupMemberDto.ObjectId);

                    // Bind the data to the controls after saving.
                    ListAndPopulatePleaseComposeRole(_homeWorkgroup, _workgroupMemberDto.ComposeRole);

                    List<PermissionSet> workgroupRoles = GetWorkgroupRoles();
                    ListAndPopulateDefaultWorkgroupRole(workgroupRoles, null);
                    ListAndPopulateWorkgroupRole(workgroupRoles, _workgroupMemberDto.WorkgroupRole);
                }

                // The review flow adds the participant and returns early, skipping the success
                // banner and the session refresh.
                if (shouldSaveReviewParticipant)
                {
                    AddParticipantToReview();
                    isReviewParticipantSaved = true;
                    return;
                }

                // After a successful add the page redirects, which ends the request except in a
                // popup.
                if (_mode == Mode.ADD || _mode == Mode.NEW)
                {
                    ReturnToUserAdminScreen();
                }
                else
                {
                    // Other modes stay on the page with a success banner.
                    lbl_ErrorMessage.Visible = true;
                    lbl_ErrorMessage.CssClass = "successlabel";
                    lbl_ErrorMessage.Text = Resources.EditUser.CustomResource6;
                }

                // Reacquire sessions, reload user if updating self role.
                if (_updatedSelf)
                {
                    // A changed own membership reloads the workgroup session; otherwise a changed
                    // own home workgroup reloads that; otherwise Save (not Apply) leaves the page.
                    _bsMgr.ChangeWorkgroup(_loginContext, _loginContext.WorkgroupId);
                }
                else if (_updatedSelfHomeworkgroup)
                {
                    _bsMgr.ChangeHomeWorkgroup(_loginContext, _subjectDto.HomeWorkgroupId);
                }
                else if (!_isApplyClicked)
                {
                    ReturnToUserAdminScreen();
                }
            }
            catch (TaraUserException te)
            {
                // The message names the first unfinished step; for example a saved subject with a
                // failed membership gives the "subject passed but member failed" text.
                StringBuilder errorMsg = new StringBuilder();

                if (shouldEditSubject)
                {
                    if (!isSubjectSaved)
                    {
                        errorMsg.Append(String.Format(Resources.EditUser.SaveSubjectFailed, te.UserMessage));
                        _updatedSelfHomeworkgroup = false;
                        _updatedSelf = false;
                    }
                    else
                    {
                        if (shouldEditMember && !isWorkgroupMemberSaved)
                        {
                            errorMsg.Append(String.Format(Resources.EditUser.SaveSubjectPassedButWorkgroupMemberFailed, te.UserMessage));
                            _updatedSelf = false;
                        }
                        else
                        {
                            if (shouldSaveReviewParticipant && !isReviewParticipantSaved)
                            {
                                errorMsg.Append(String.Format(Resources.EditUser.SaveWorkgroupRolePassedButReviewParticipantFailed, te.UserMessage));
                                _updatedSelf = false;
                            }
                        }
                    }
                }
                else
                {
                    if (shouldEditMember && !isWorkgroupMemberSaved)
                    {
                        errorMsg.Append(String.Format(Resources.EditUser.SaveWorkgroupMemberFailed, te.UserMessage));
                        _updatedSelf = false;
                    }
                    else
                    {
                        if (shouldSaveReviewParticipant && !isReviewParticipantSaved)
                        {
                            errorMsg.Append(String.Format(Resources.EditUser.SaveWorkgroupRolePassedButReviewParticipantFailed, te.UserMessage));
                            _updatedSelf = false;
                        }
                    }
                }

                // Add flows fall back to a mode that matches what was stored: an unsaved subject
                // gives NEW, a saved subject with a query workgroup gives ADD, and one without
                // gives SYSADMIN, so the next submit edits it as an existing user.
                if (_mode == Mode.NEW || _mode == Mode.ADD)
                {
                    // Restore incomplete operation's mode.
                    if (shouldEditSubject && !isSubjectSaved)
                    {
                        _mode = Mode.NEW;
                    }
                    else if (_workgroupId != 0)
                    {
                        _mode = Mode.ADD;
                    }
                    else
                    {
                        _mode = Mode.SYSADMIN;
                    }
                }

                lbl_ErrorMessage.Text = errorMsg.ToString();
                lbl_ErrorMessage.Visible = true;
                lbl_ErrorMessage.CssClass = "errorlabel";
            }
        }

        /// <summary>
        /// Enables the controls.
        /// </summary>
        protected void EnableControls()
        {
            // Same target workgroup order as in SaveChanges.
            int workgroupId = _workgroupId;

            if (workgroupId == 0)
            {
                workgroupId = Selnomex.Tara.Common.Utils.ParseOptionalInt(cbo_Workgroups.SelectedValue, 0);
            }

            if (workgroupId == 0)
            {
                workgroupId = _loginContext.WorkgroupId;
            }

            int homeworkgroupId;
            // A saved subject's stored home workgroup is used; for new users the one loaded from
            // the dropdown.
            if (_subjectDto != null && _subjectDto.ObjectId > 0)
            {
                homeworkgroupId = _subjectDto.HomeWorkgroupId;
            }
            else
            {
                homeworkgroupId = _homeWorkgroup.ObjectId;
            }

            WorkgroupDTO workgroup = null;
            bool isTaskgroup = false;
            bool isManagerialLicensed = false;
            bool isSelleTraLicensed = false;
            bool isPleaseComposeLicensed = false;
            bool CanRoleEditSubject = false;
            bool canEditMember = false;
            bool isSysAdmin = false;
            bool enableChangePassword = false;
            bool useEmailAsUserName = false;
            bool neverSendEmailToSyscon = false;
            bool enableLoginAs = false;
            bool enableWorkgroupsToLPR = false;
            
            // Every rights and config lookup sits in a try that swallows all exceptions; anything
            // not yet set stays false, which hides the rows and buttons that depend on it.
            try
            {
                if (workgroupId != 0)
                {
                    workgroup = this.BSInterface.GetWorkgroup(_loginContext, workgroupId);
                    isTaskgroup = workgroup.IsTaskgroup;
                }

                // Licences are judged on the home workgroup, not on the workgroup being joined.
                isManagerialLicensed    = _bsMgr.IsManagerialDelegationFeatureLicensedForWorkgroup(_loginContext, _homeWorkgroup.ObjectId);
                isSelleTraLicensed  = _bsMgr.IsSelleTraLicensedForWorkgroup(_loginContext, _homeWorkgroup.ObjectId);
                isPleaseComposeLicensed = _bsMgr.IsPleaseComposeLicensedForWorkgroup(_loginContext, _homeWorkgroup.ObjectId);

                if (_subjectDto != null && _subjectDto.ObjectId > 0)
                {
                    // This flag only effects on AccountLock. As for editting member or create administrators, the logic on Back-end should check it first.
                    CanRoleEditSubject = WebUtils.CanRoleEditSubject(_loginContext, _bsMgr, _subjectDto);
                }

                if (workgroupId != 0)
                {
                    canEditMember = CanRoleEditWorkgroupMember(_loginContext, workgroupId);
                }

                // This flag also drives the password-rule panel and login-as. Below it, password
                // change is allowed in ADMIN, NEW and SYSADMIN mode via a workgroup-1 config flag:
                // "SysAdminChangePassword" for sysadmins or user owners of the home workgroup,
                // "AdminChangePassword" for others.
                isSysAdmin = _bsMgr.IsSysAdmin(_loginContext);
                
                // Determine enableChangePassword
#pragma warning disable 618
                if (_mode == Mode.ADMIN || _mode == Mode.NEW || _mode == Mode.SYSADMIN)
                {
                    // add subject or modify an subject
                    if (isSysAdmin || _bsMgr.IsUserOwner(_loginContext, _homeWorkgroup.ObjectId))
                    {
                        // Sys admin modifies someone
                        enableChangePassword = _bsMgr.IsPermittedByConfiguration(
                            _loginContext,
                            Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP,
                            1,
                            "SysAdminChangePassword"
                        );
                    }
                    else
                    {
                        // Workgroup admin modifies someone
                        enableChangePassword = _bsMgr.IsPermittedByConfiguration(
                            _loginContext,
                            Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP,
                            1,
                            "AdminChangePassword"
                        );
                    }
                }
#pragma warning restore 618

#pragma warning disable 618
                // A non-sysadmin looking at a sysadmin account can neither edit it nor change its
                // password.
                if (!_bsMgr.IsSysAdmin(_loginContext)
                    && IsUserSysadmin(_subjectDto))
#pragma warning restore 618
                {
                    CanRoleEditSubject = false;
                    enableChangePassword = false;
                }

#pragma warning disable 618
                // Email-as-user-name and login-as are root workgroup settings, while the
                // welcome-email rule is read from the home workgroup.
                useEmailAsUserName = _bsMgr.IsPermittedByConfiguration(_loginContext,
                    Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "UseEmailAsUserName");
                neverSendEmailToSyscon = _bsMgr.IsPermittedByConfiguration(_loginContext,
                    Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, homeworkgroupId, "NeverSendWelcomeEmailForSyscon");
                enableLoginAs = _bsMgr.IsPermittedByConfiguration(_loginContext, 
                    Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnableLoginAs");
#pragma warning restore 618

                // An inactive subject cannot be logged in as.
                if (_subjectDto != null && !_subjectDto.Active)
                {
                    enableLoginAs = false; // For disable user
                }

                enableWorkgroupsToLPR = _appMgr.TaskGroupsForReviewEnabled(_loginContext);
            }
            catch
            {
            }
            // A saved login source decides the connector; otherwise the source from the query
            // does.
            bool isUpdateExistingExtSourceUser = _subjectDto != null && IsSubjectLoginSourceExists(_subjectDto.LoginSources);
            SystemConnectorDTO systemConnector = this.BSInterface.GetSystemConnectorDTO(isUpdateExistingExtSourceUser ? GetFirstSubjectLoginSource(_subjectDto.LoginSources).ExtSource : _extSource);
            bool isEditingSelf = _subjectDto != null && _subjectDto.ObjectId == _loginContext.SubjectId;
            bool review = (_reviewid != -1);
            // The lockout row needs lockout enabled and a saved, locked account.
            bool isAccountLockoutEnabled = _bsMgr.IsAccountLockoutEnabled(_loginContext);
            bool isAccountLockedOut = false;
            if (isAccountLockoutEnabled && _subjectDto != null && _subjectDto.ObjectId > 0)
            {
                isAccountLockedOut = _bsMgr.IsAccountLockedOut(_loginContext, _subjectDto.ObjectId);
            }

            ((UserSettingsMaster)this.Master).SetToEditUser();

            // The top tabs are hidden unless the page is a popup.
            if (!_inPopupWindow)
            {
                ((UserSettingsMaster)this.Master).HideTopTabs();
            }

            // -------------------------------------
            // Account Lockout Status
            this.tr_AccountLockout.Visible = isAccountLockoutEnabled && isAccountLockedOut;
            // Clearing a lockout also needs edit rights on the subject.
            this.lnk_ClearLockout.Visible = this.tr_AccountLockout.Visible && CanRoleEditSubject;

            // -------------------------------------
            // Mail address
            this.txt_MailAddress.Visible = _mode == Mode.SYSADMIN && CanRoleEditSubject && isUpdateExistingExtSourceUser && !IsAnyLoginSourceUseExternalUsers() || _mode == Mode.NEW && systemConnector.IsNativeConnector || _mode == Mode.NEW && !systemConnector.UsesExternalUsers;
            // Validators follow the textbox, so a read-only address is never validated.
            this.lbl_MailAddress.Visible = !this.txt_MailAddress.Visible;
            this.regval_MailAddress.Enabled = this.txt_MailAddress.Visible;
            this.reqval_MailAddress.Enabled = this.txt_MailAddress.Visible;

            // When email doubles as the user name, the user-name row and its required validator
            // are off.
            this.tr_UserName.Visible = !useEmailAsUserName;
            this.reqval_UserName.Enabled = this.tr_UserName.Visible;

            if (this.tr_UserName.Visible)
            {
                // Same rule as the address, except that editing a saved user needs a native
                // connector.
                this.txt_UserName.Visible = _mode == Mode.SYSADMIN && CanRoleEditSubject && systemConnector.IsNativeConnector && isUpdateExistingExtSourceUser || _mode == Mode.NEW && systemConnector.IsNativeConnector || _mode == Mode.NEW && !systemConnector.UsesExternalUsers;

                this.lbl_UserName.Visible = !this.txt_UserName.Visible;
            }
            
            int loginSourceCount = 0;
            if (isUpdateExistingExtSourceUser)
            {
                if (lbl_UserName.Visible)
                {
                    SubjectExtSourceDTO extSourceDTO = GetFirstSubjectLoginSource(_subjectDto.LoginSources);
#pragma warning disable 618
                    // The read-only login name is replaced by markup built for the member's source
                    // and reference.
                    lbl_UserName.Text = _bsMgr.DisplayIcons(
                        "member",
                        extSourceDTO.SubjectRef,
                        extSourceDTO.ExtSource,
                        extSourceDTO.ExtRef,
                        _loginContext.SubjectDTO.LoginSources[0].ExtRef);
#pragma warning restore 618
                }

                lbl_SysconCount.Visible = true;
                lbl_SysconCount.Text = string.Empty;
                // Extra sources are counted from a fresh load: for example 3 sources show " (+2)"
                // and set loginSourceCount to 3, which makes Active read-only below.
                if (_subjectDto.ObjectId > 0)
                {
                    SubjectDTO sub = _bsMgr.GetSubject(_loginContext, _subjectDto.ObjectId, true);
                    if (sub.LoginSources != null && sub.LoginSources.Length > 1)
                    {
                        loginSourceCount = sub.LoginSources.Length;
                        lbl_SysconCount.Text = " (+" + (sub.LoginSources.Length - 1) + ")";
                    }
                }
            }

            // -------------------------------------
            // Active
            this.tr_Active.Visible =
                _mode == Mode.NEW || _mode == Mode.ADD || _mode == Mode.ADMIN
                || _mode == Mode.SYSADMIN;

            // The Active row shows in NEW, ADD, ADMIN and SYSADMIN mode, but never for a saved
            // sysadmin or for the editor's own account.
            if (_subjectDto != null && _subjectDto.ObjectId > 0) // subject == null means new subject
            {
                // Sysadmins and oneself cannot be activated or deactivated here.
                if (_subjectDto.SystemRole == "SYSADMIN" || _subjectDto.ObjectId == _loginContext.SubjectId)
                {
                    tr_Active.Visible = false;
                }
            }

            if (this.tr_Active.Visible)
            {
                // This reduces to: the connector is native, or it does not use external users.
                bool enableUpdateActiveStatus = systemConnector.IsNativeConnector
                                                || !systemConnector.IsNativeConnector && !systemConnector.UsesExternalUsers;

                // Only a single-source saved user in SYSADMIN mode with rights, or a new user,
                // gets an editable checkbox; for example loginSourceCount 2 shows the label.
                this.chk_Active.Visible = _mode == Mode.SYSADMIN && CanRoleEditSubject && enableUpdateActiveStatus && isUpdateExistingExtSourceUser && loginSourceCount <= 1
                                          || _mode == Mode.NEW && enableUpdateActiveStatus;

                this.lbl_Active.Visible = !this.chk_Active.Visible;

                if (lbl_Active.Visible)
                {
                    // The label text follows the checkbox state from the resources.
                    lbl_Active.Text = chk_Active.Checked ? Resources.EditUser.CustomResource3 : Resources.EditUser.CustomResource4;
                }
            }

            // The full name is editable for a sysadmin with rights on a native saved user, or in
            // NEW or SYSADMIN mode when the connector is native or has no external users.
            this.txt_Fullname.Visible =
                _mode == Mode.SYSADMIN && CanRoleEditSubject && systemConnector.IsNativeConnector && isUpdateExistingExtSourceUser
                || (_mode == Mode.NEW || _mode == Mode.SYSADMIN) && (systemConnector.IsNativeConnector || !systemConnector.UsesExternalUsers);

            this.reqval_FullName.Enabled = this.txt_Fullname.Visible;

            this.lbl_FullName.Visible = !this.txt_Fullname.Visible;
            if (this.lbl_FullName.Visible)
            {
                this.lbl_FullName.Text = _subjectDto != null ? _subjectDto.FullName : "";
            }

            // Home workgroup and maximum role are only offered in NEW mode or to a sysadmin editor
            // with rights, never for a sysadmin account; the maximum role also needs the main
            // licence.
            this.tr_HomeWorkgroup.Visible =
                (_mode == Mode.NEW || _mode == Mode.SYSADMIN && CanRoleEditSubject)
                && !IsUserSysadmin(_subjectDto);

            // -------------------------------------
            // Global Role
            this.tr_MaximumRole.Visible =
                (_mode == Mode.NEW || _mode == Mode.SYSADMIN && CanRoleEditSubject)
                && !IsUserSysadmin(_subjectDto)
                && isSelleTraLicensed;

            // -------------------------------------
            // Workgroup Role(SelleTra Role, PleaseComposeRole)
            //   -- Members already have workgroup roles.
            // dropdown and its' label for adding new subject into the given workgroup (NOT taskgroups members
            this.tr_Workgroup.Visible = _mode == Mode.NEW && _workgroupId == 0;
            // The workgroup picker shows only for new users without a workgroup from the query;
            // the default-role row, its label and dropdown follow it, monitor needs the main
            // licence and delegator also the managerial licence.
            this.tr_WorkgroupRole.Visible = this.tr_Workgroup.Visible;
            this.lbl_WorkgroupRole.Visible = this.tr_Workgroup.Visible;
            this.cbo_DefaultWGRole.Visible = this.tr_Workgroup.Visible;
            this.chk_Monitor2.Visible = this.cbo_DefaultWGRole.Visible && isSelleTraLicensed;
            this.chk_Delegator2.Visible = this.cbo_DefaultWGRole.Visible && isSelleTraLicensed && isManagerialLicensed;

            // The role row needs member rights and a workgroup from the query or membership.
            this.tr_UserRole.Visible =
                (_mode == Mode.NEW || _mode == Mode.ADD || _mode == Mode.ADMIN)
                && canEditMember && _workgroupId > 0;

            if (this.tr_UserRole.Visible)
            {
                // The row label names the workgroup type in lower case, using the page's local
                // resource text.
                string wgType = workgroup.IsTaskgroup ? Resources.WorkgroupManagement.Taskgroup : Resources.WorkgroupManagement.Workgroup;
                Label6.Text = string.Format(GetLocalResourceObject("lbl_DisplayMsgResource6.Text").ToString(), wgType.ToLower(CultureInfo.InvariantCulture));
                this.lit_WorkgroupName.Text = workgroup.WorkgroupName;
            }

            // Taskgroup roles are shown but disabled.
            this.cbo_Role.Visible = this.tr_UserRole.Visible;
            this.chk_Monitor.Visible = this.cbo_Role.Visible && isSelleTraLicensed;
            this.chk_Delegator.Visible = this.cbo_Role.Visible && isSelleTraLicensed && isManagerialLicensed;
            this.cbo_Role.Enabled = !isTaskgroup;
            this.chk_Monitor.Enabled = !isTaskgroup;
            this.chk_Delegator.Enabled = !isTaskgroup;

            // The compose-role row is shown for new users, or for editors with member rights in a
            // workgroup, and only with the compose licence.
            this.tr_PleaseComposeRole.Visible =
                         (_mode == Mode.NEW
                          || (_mode == Mode.ADD || _mode == Mode.ADMIN) && canEditMember && _workgroupId > 0)
                         && isPleaseComposeLicensed;
            this.ddlPleaseComposeRole.Visible = this.tr_PleaseComposeRole.Visible;
            this.ddlPleaseComposeRole.Enabled = !isTaskgroup;

            // Culture is shown unless a default is enforced; ADMIN editors see it only as a label,
            // because the dropdown condition leaves them out.
            this.tr_Culture.Visible =
                (_mode == Mode.NEW || _mode == Mode.ADMIN && CanRoleEditSubject
                || _mode == Mode.SYSADMIN && CanRoleEditSubject
                || _mode == Mode.SELF)
                && !_appMgr.CultureConfig.EnforceDefaultCulture;

            if (this.tr_Culture.Visible)
            {
                this.cbo_Culture.Visible = (_mode == Mode.NEW
                                     || _mode == Mode.SYSADMIN && CanRoleEditSubject
                                     || _mode == Mode.SELF)
                                     && !_appMgr.CultureConfig.EnforceDefaultCulture;

                this.lbl_CultureData.Visible = !this.cbo_Culture.Visible;
            }

            // User Type
            this.tr_UserType.Visible =
                _mode == Mode.NEW
                || _mode == Mode.ADMIN && CanRoleEditSubject
                || _mode == Mode.SYSADMIN && CanRoleEditSubject
                || _mode == Mode.SELF;

            // The user type may change in NEW mode, in SYSADMIN mode with rights, or in SELF mode
            // when allowed, never for sysadmin accounts.
            bool canModifyUserType = (_mode == Mode.NEW || _mode == Mode.SYSADMIN && CanRoleEditSubject
                              || _mode == Mode.SELF && this.BSInterface.IsUserAbleToChangeUserType(_loginContext)) && !IsUserSysadmin(_subjectDto);

            // A sysadmin editing their own account in sysedit also needs the self-change
            // permission.
            if (canModifyUserType && isEditingSelf)
            {
                canModifyUserType = this.BSInterface.IsUserAbleToChangeUserType(_loginContext);
            }

            // Without change rights the type is shown as a label.
            if (this.tr_UserType.Visible)
            {
                this.ddl_UserType.Visible = canModifyUserType;
                this.lbl_UserTypeData.Visible = !this.ddl_UserType.Visible;
            }

            // Notes
            this.tr_DescNote.Visible =
                _mode == Mode.NEW
                || _mode == Mode.ADMIN
                || _mode == Mode.SYSADMIN
                || _mode == Mode.ADD;
            // Notes are read-only except for new users or a sysadmin with rights.
            if (this.tr_DescNote.Visible)
            {
                this.txt_Notes.ReadOnly = _mode != Mode.NEW && !(_mode == Mode.SYSADMIN && CanRoleEditSubject);
            }

            // The digest row follows DailyDigestConfig's own rule, which only allows SELF mode.
            this.tr_DailyDigest.Visible = _dailyDigestConfig.IsAllowChange;

            // Passwords
            this.tr_OldPassword.Visible = _mode == Mode.SELF;
            // New password rows need a connector that can change passwords: always in SELF mode,
            // and in NEW or SYSADMIN mode only with the password config flag; NEW also needs a
            // native connector and SYSADMIN needs edit rights and a saved source.
            bool visibility_tr_NewPassword1 =
                _mode == Mode.SELF && systemConnector.CanChangeUserPassword
                || _mode == Mode.NEW && enableChangePassword && systemConnector.CanChangeUserPassword && systemConnector.IsNativeConnector
                || _mode == Mode.SYSADMIN && enableChangePassword && CanRoleEditSubject && systemConnector.CanChangeUserPassword && isUpdateExistingExtSourceUser;

            tr_NewPassword1.Visible = visibility_tr_NewPassword1;
            tr_NewPassword2.Visible = visibility_tr_NewPassword1;

            // ExtRef
            bool visibility_tr_ExtRef = this._mode == Mode.NEW && this._hasImplementedExtIdentifier;

            // The external identifier row and its validator only exist for new users on
            // identifier-based connectors.
            this.tr_ExtIdentifier.Visible = visibility_tr_ExtRef;
            this.img_ExtIdentifierTips.Visible = visibility_tr_ExtRef;
            this.reqval_ExtIdentifier.Enabled = visibility_tr_ExtRef;

            // NeverSendWelcomeEmailForSyscon
            bool forceAllEmail = false;
            // The never-send-email choice is only offered in NEW mode, when emails can go out:
            // through the home workgroup when its id is above 1, through the root otherwise, or
            // through the user when a saved subject is present.
            if (_mode == Mode.NEW)
            {
                // Adding a new User
                if (_subjectDto == null || _subjectDto.ObjectId == 0)
                {
                    if (_homeWorkgroup != null && _homeWorkgroup.ObjectId > 1)
                    {

#pragma warning disable 618
                        forceAllEmail = _bsMgr.CanSendEmailsForWorkgroup(_loginContext, _homeWorkgroup.ObjectId);
#pragma warning restore 618
                    }
                    else
                    {

#pragma warning disable 618
                        forceAllEmail = _bsMgr.CanSendEmailsForRootWorkgroup();
#pragma warning restore 618
                    }
                }
                else
                {

#pragma warning disable 618
                    forceAllEmail = _bsMgr.CanSendEmailsForUser(_loginContext, _subjectId);
#pragma warning restore 618
                }
            }

            tr_NeverSendEmail.Visible = forceAllEmail;
            // The box starts ticked when the home workgroup's config asks for it and the connector
            // is not native.
            chk_NeverSendEmail.Checked = neverSendEmailToSyscon && !systemConnector.IsNativeConnector;

            // The password panel is hidden when it has neither the email row nor the password
            // rows.
            if (!forceAllEmail && !visibility_tr_NewPassword1)
            {
                pnl_Passwords.Visible = false;
            }


            // Get passwordRule for user , if there is no rule for user then get it for subject.
            ConfigDTO configDTO;
            // Password rule text comes from the selected user type, falling back to the home
            // workgroup, when _subjectId is 0, and from the subject's own config otherwise.
            if (this._subjectId == 0)
            {
                // set roleKey base on selected userType
                string userTypeName = this.ddl_UserType.SelectedValue;
                UserTypeDTO userTypeDTO = this.BSInterface.GetUserType(this.LoginContext, userTypeName);
                configDTO = this.BSInterface.GetConfiguration(
                    this.LoginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.USERTYPE, userTypeDTO.ObjectId, "PasswordRulesDescription");

                // when the passwordRule for userType is null then get it for current workgroup
                if (configDTO == null || configDTO.TextParam1 == null || configDTO.TextParam1.Trim() == string.Empty)
                {
                    // The home dropdown's value must be numeric here.
                    int wgId = Convert.ToInt32(this.cbo_HomeWorkgroups.SelectedValue);
                    configDTO = this.BSInterface.GetConfiguration(
                        this.LoginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, wgId, "PasswordRulesDescription");
                }
            }
            else
            {
                configDTO = this.BSInterface.GetConfiguration(
                    this.LoginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.SUBJECT, this._subjectId, "PasswordRulesDescription");
            }

            bool isPasswordRuleExist = configDTO != null && configDTO.TextParam1 != null && configDTO.TextParam1.Trim() != string.Empty;
            // The rules panel shows only to non-sysadmins, inside a visible password panel, and
            // when rule text exists.
            bool showPasswordRulePanel = IfShowPasswordRulePanel(pnl_Passwords.Visible, isSysAdmin, isPasswordRuleExist);
            this.pnPasswordRulesDescription.Visible = showPasswordRulePanel;
            if (showPasswordRulePanel)
            {
                this.lblPasswordRules.Text = configDTO.TextParam1;
            }

            // ------------------------------------------
            // LoginAs & Workgroups
            bool EnableLoginAs = isSysAdmin && enableLoginAs;
            // Login-as shows only in sysedit, for sysadmins, with the root setting on and an
            // active subject.
            li_LoginAs.Visible = _mode == Mode.SYSADMIN && EnableLoginAs;

            // ---------------------
            // Workgroups
            if (enableWorkgroupsToLPR)
            {
                // With the review-taskgroup feature on, ADMIN mode loses the workgroups link for
                // taskgroup members.
                this.li_Workgroups.Visible =
                    !isTaskgroup && _mode == Mode.ADMIN
                    || _mode == Mode.SYSADMIN;
            }
            else
            {
                this.li_Workgroups.Visible =
                    _mode == Mode.ADMIN
                    || _mode == Mode.SYSADMIN;
            }

            if (this.li_Workgroups.Visible)
            {
                this.lnk_Workgroups.Text = Resources.WorkgroupManagement.Workgroups;
            }


            // Save, Apply, Cancel, Close controls.
            this.li_Save.Visible =
                _mode == Mode.SELF
                || _mode == Mode.NEW || _mode == Mode.ADD
                || (_mode == Mode.ADMIN && !isTaskgroup) && canEditMember
                || _mode == Mode.SYSADMIN && CanRoleEditSubject;

            // Save and Apply follow the same rule, except that Apply is hidden for NEW and ADD in
            // the review flow, where a save always closes the page.
            this.li_Apply.Visible =
                _mode == Mode.SELF
                || (_mode == Mode.NEW && !review)
                || (_mode == Mode.ADD && !review)
                || (_mode == Mode.ADMIN && !isTaskgroup) && canEditMember
                || _mode == Mode.SYSADMIN && CanRoleEditSubject;

            // Permanent delete needs sysedit, edit rights, and a subject other than the editor.
            bool enablePermanentDelete = _mode == Mode.SYSADMIN
                                         && CanRoleEditSubject
                                         && !isEditingSelf;

            this.li_PermanentDelete.Visible = enablePermanentDelete;

            // The ext-sources links need edit rights on the subject; the subscription link shows
            // only in subscription mode.
            bool enableExtSources =
                (_mode == Mode.ADMIN
                || _mode == Mode.SYSADMIN
                || _mode == Mode.ADD)
                && CanRoleEditSubject;

            this.lnk_EditExtSources.Visible = enableExtSources;
            this.lnk_EditExtSourcesSubs.Visible = enableExtSources && _subsMode;

            // A popup offers Close instead of Cancel.
            if (_inPopupWindow)
            {
                this.li_Cancel.Visible = false;
                this.li_Close.Visible = true;
            }
            else
            {
                this.li_Cancel.Visible = true;
                this.li_Close.Visible = false;
            }
        }

        #region Utility functions
        internal static string TrimTextFieldValue(ITextControl tx)
        {
            // A null text reads as "" and the rest is trimmed, so whitespace-only input counts as
            // empty in TextFieldIsEmpty.
            string val = tx.Text;

            if (val == null)
            {
                return "";
            }

            return val.Trim();
        }

        internal static bool TextFieldIsEmpty(ITextControl tx)
        {
            return TrimTextFieldValue(tx).Length == 0;
        }
        #endregion

        /// <summary>
        /// Returns a list of WorkgroupRoles for a given workgroup that are higher than the MaximumRole for the subject +
        /// the Admin permission set of that workgroup.
        /// </summary>
        /// <returns>List of PermissionSets</returns>
        private List<PermissionSet> GetWorkgroupRoles()
        {
            // Reads the maximum-role dropdown and _homeWorkgroup, so both must be set before this
            // is called.
            List<PermissionSet> workgroupRoles;
            // When a maximum role is chosen (not N/A, not SYSADMIN), the list is limited to roles
            // under it. Without a SelleTra licence for the home workgroup, only the "Admin-"
            // roles are kept.
            if (!string.IsNullOrEmpty(cbo_MaximumRole.SelectedValue)
                && cbo_MaximumRole.SelectedValue != _appMgr.PermissionSets.NAPermissionSet.Title
                && cbo_MaximumRole.SelectedValue != "SYSADMIN"
                )
            {
                // A chosen maximum role, for example "Editor", limits the list to roles under it
                // for the home workgroup.
                workgroupRoles = _appMgr.PermissionSets.ExtractSelleTraRoleUnderMaximumRoleForWorkgroup(_loginContext,
                    _homeWorkgroup, _appMgr.PermissionSets.GetWorkgroupRole(cbo_MaximumRole.SelectedValue));

                if (!_bsMgr.IsSelleTraLicensedForWorkgroup(_loginContext, _homeWorkgroup.ObjectId))
                {
                    // The plain substring test keeps any title containing "Admin-".
                    workgroupRoles = workgroupRoles.Where(pr => pr.Title.Contains("Admin-")).ToList();
                }
            }
            else
            {
                workgroupRoles = _appMgr.PermissionSets.ListNonMonitorNonDelegatorSelleTraWorkGroupRolesForWorkgroup(_loginContext, _homeWorkgroup);
            }

            if (_bsMgr.IsSelleTraLicensedForWorkgroup(_loginContext, _homeWorkgroup.ObjectId))
            {
                // Outside the review flow, Monitor Only is offered on top of the other roles.
                if (_reviewid == -1) // Not in review participant state
                {
                    // User should always have this role.
                    workgroupRoles.Add(_appMgr.PermissionSets.MonitorOnlyRole);
                }
                else if (_reviewid > 0) // In review participant state
                {
                    // Participant can not have Admin-Monitor role. However, the participant role can return to this state after updating participant to another role, so need to remove it in order to go back to its original state.
                    workgroupRoles.Remove(_appMgr.PermissionSets.AdminOnlyRole);
                }
            }
            else
            {
                // Without the main licence, participants get no roles at all apart from the
                // placeholder.
                if (_reviewid == -1) // Not in review participant state
                {
                    // Without a SelleTra licence, only Admin Only is left outside participant
                    // mode, and nothing is left in participant mode.
                    workgroupRoles = workgroupRoles.Where(pr => pr == _appMgr.PermissionSets.AdminOnlyRole).ToList();
                }
                else if (_reviewid > 0) // In review participant state
                {
                    workgroupRoles.Clear();
                }
            }

            // The placeholder at index 0 stands for "nothing chosen"; ValidateBeforeSaving and the
            // role builder both check for its title.
            workgroupRoles.Insert(0, _appMgr.PermissionSets.PleaseSelectPermissionSet);
            return workgroupRoles;
        }

        /// <summary>
        /// Binds the given roles to the default workgroup role dropdown and selects the initial role.
        /// </summary>
        protected void ListAndPopulateDefaultWorkgroupRole(List<PermissionSet> selleTraRoles, string initialWorkgroupRole)
        {
            // The default-role list is rebound and its checkboxes reset before any preselection.
            string wgRole = initialWorkgroupRole;
            this.cbo_DefaultWGRole.Items.Clear();

            // ----------------------------------------
            // Bind selectable roles.
            this.cbo_DefaultWGRole.DataSource = selleTraRoles;
            this.cbo_DefaultWGRole.DataBind();

            // Check as unselected.
            if (chk_Monitor2.Visible)
            {
                this.chk_Monitor2.Checked = false;
            }

            if (chk_Delegator2.Visible)
            {
                this.chk_Delegator2.Checked = false;
            }

            // Initialize roles.
            if (!string.IsNullOrEmpty(wgRole))
            {
                // "Monitor Only" is a full title, not a suffix, so it is matched before any
                // splitting.
                if (wgRole == _roleMonitorOnly)
                {
                    this.chk_Monitor2.Checked = true;
                    if (this.IsDropDownValueExist(ref this.cbo_DefaultWGRole, _roleMonitorOnly))
                    {
                        this.cbo_DefaultWGRole.SelectedValue = _roleMonitorOnly;
                    }
                }
                else
                {
                    // "Admin-Monitor", "Author", "Author-Delegator", "Author-Monitor", "Author-Monitor-Delegator", "Editor-Delegator", "Editor-Monitor", "Editor-Monitor-Delegator"
                    string reader = wgRole;
                    // Suffixes are removed from the end in order: "Editor-Monitor-Delegator" loses
                    // 10 characters to "Editor-Monitor" with delegator ticked, then 8 to "Editor"
                    // with monitor ticked; this relies on "-Delegator" being last and "-Monitor"
                    // before it.
                    if (reader.Contains("Delegator"))
                    {
                        this.chk_Delegator2.Checked = true;
                        reader = reader.Substring(0, reader.Length - ("Delegator".Length + 1));
                    }

                    if (reader.Contains("Monitor"))
                    {
                        this.chk_Monitor2.Checked = true;
                        reader = reader.Substring(0, reader.Length - (_roleMonitor.Length + 1));
                    }

                    // "Admin-Monitor" splits to "Admin", which maps to the "Admin Only" entry.
                    if (reader == "Admin")
                    {
                        if (this.IsDropDownValueExist(ref this.cbo_DefaultWGRole, _roleAdminOnly))
                        {
                            this.cbo_DefaultWGRole.SelectedValue = _roleAdminOnly;
                        }
                    }
                    else
                    {
                        // For saved subjects a role no longer offered is added as a starred item
                        // by IsDropDownValueExist, so it can still be selected.
                        if (this.IsDropDownValueExist(ref this.cbo_DefaultWGRole, reader))
                        {
                            this.cbo_DefaultWGRole.SelectedValue = reader;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds the given roles to the workgroup role dropdown and selects the initial role.
        /// </summary>
        protected void ListAndPopulateWorkgroupRole(List<PermissionSet> selleTraRoles, string initialWorkgroupRole)
        {
            string wgRole = initialWorkgroupRole;

            // Items and any posted selection are cleared before rebinding, so an earlier selected
            // value cannot be applied to the new items.
            this.cbo_Role.Items.Clear();
            cbo_Role.SelectedIndex = -1;
            cbo_Role.SelectedValue = null;
            cbo_Role.ClearSelection();

            this.cbo_Role.DataSource = selleTraRoles;
            this.cbo_Role.DataBind();

            // Check as unselected.
            if (chk_Monitor.Visible)
            {
                this.chk_Monitor.Checked = false;
            }
            if (chk_Delegator.Visible)
            {
                this.chk_Delegator.Checked = false;
            }

            // Initialize roles.
            if (!string.IsNullOrEmpty(wgRole))
            {
                if (wgRole == _roleMonitorOnly)
                {
                    this.chk_Monitor.Checked = true;
                    if (this.IsDropDownValueExist(ref this.cbo_Role, _roleMonitorOnly))
                    {
                        this.cbo_Role.SelectedValue = _roleMonitorOnly;
                    }
                }
                else
                {
                    // "Admin-Monitor", "Author", "Author-Delegator", "Author-Monitor", "Author-Monitor-Delegator", "Editor-Delegator", "Editor-Monitor", "Editor-Monitor-Delegator"
                    string reader = wgRole;
                    // Same suffix splitting as the default-role list, applied to cbo_Role and its
                    // checkboxes.
                    if (reader.Contains("Delegator"))
                    {
                        this.chk_Delegator.Checked = true;
                        reader = reader.Substring(0, reader.Length - ("Delegator".Length + 1));
                    }

                    if (reader.Contains("Monitor"))
                    {
                        this.chk_Monitor.Checked = true;
                        reader = reader.Substring(0, reader.Length - (_roleMonitor.Length + 1));
                    }

                    if (reader == "Admin")
                    {
                        if (this.IsDropDownValueExist(ref this.cbo_Role, _roleAdminOnly))
                        {
                            this.cbo_Role.SelectedValue = _roleAdminOnly;
                        }
                    }
                    else
                    {
                        if (this.IsDropDownValueExist(ref this.cbo_Role, reader))
                        {
                            this.cbo_Role.SelectedValue = reader;
                        }
                    }
                }
            }
        }

        private bool IsUserSysadmin(SubjectDTO subject)
        {
            if (subject == null)
            {
                return false;
            }
            // Exact, case-sensitive match on "SYSADMIN", unlike the case-insensitive substring
            // test in PageLoadEvent.
            return subject.SystemRole!=null && subject.SystemRole.Equals("SYSADMIN");
        }

        /// <summary>
        /// Subject dto needs lazy loading for login sources;
        /// Load it only when subject exists
        /// </summary>
        /// <param name="subjectDto">subjectDto for loading login sources</param>
        #region LoginSource
        private void AddLoginSourcesToSubjectDto(SubjectDTO subjectDto)
        {
            // Login sources are only fetched for saved subjects that have none loaded, so sources
            // already on the DTO are kept.
            if (subjectDto != null && subjectDto.ObjectId != 0)
            {
                if (subjectDto.LoginSources == null)
                {
                    subjectDto.LoginSources = _bsMgr.GetSubject(_loginContext, subjectDto.ObjectId, true).LoginSources;
                }
            }
        }
        #endregion

        /// <summary>
        /// Determines whether [is drop down value exist] [the specified CBO list].
        /// </summary>
        /// <param name="cboList">The CBO list.</param>
        /// <param name="valueToFind">The value to find.</param>
        /// <returns>
        ///   <c>true</c> if [is drop down value exist] [the specified CBO list]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDropDownValueExist(ref DropDownList cboList, string valueToFind)
        {
            bool flagExist = false;

            // A linear search over item values.
            foreach (ListItem item in cboList.Items)
            {
                if (item.Value == valueToFind)
                {
                    flagExist = true;
                    break;
                }
            }

            // For saved subjects, a missing non-empty value is inserted at the top as "*value" and
            // counts as found; for example a stored "Reviewer" that is no longer offered appears
            // as "*Reviewer" above the placeholder.
            if (!flagExist
                && !Selnomex.Tara.Common.Utils.StringIsEmpty(valueToFind)
                && _subjectDto != null && _subjectDto.ObjectId > 0)
            {
                // The role of the member is no longer exist.
                cboList.Items.Insert(0, new ListItem(string.Format("*{0}", valueToFind), valueToFind));
                flagExist = true;
            }

            return flagExist;
        }

        /// <summary>
        /// Displays a message prompt in the blue box on the top of the page.
        /// </summary>
        /// <param name="prompt"></param>
        private void DisplayMessagePrompt(string prompt)
        {
            // The prompt must be a numeric workgroup id; a non-numeric value throws here.
            int workgroupId = Int32.Parse(prompt);

            lbl_ErrorMessage.Visible = true;
            lbl_ErrorMessage.CssClass = "successlabel";
            StringBuilder errorMsg = new StringBuilder();

            WorkgroupDTO wg = this.BSInterface.GetWorkgroup(this.LoginContext, workgroupId);
            string wgType = wg.IsTaskgroup ? Resources.WorkgroupManagement.Taskgroup : Resources.WorkgroupManagement.Workgroup;
            // Format arguments in order: subject name, lowered workgroup type, workgroup name,
            // then the workgroups label and its lowered form.
            var msgParams = new object[]{
                _subjectDto.FullName,
                wgType.ToLower(CultureInfo.InvariantCulture),
                this.BSInterface.GetWorkgroup(this.LoginContext, workgroupId).WorkgroupName,
                Resources.WorkgroupManagement.Workgroups,
                Resources.WorkgroupManagement.Workgroups.ToLower()
            };
            // "msg" 2 (added for users that came with an external reference) picks the second
            // message text.
            string msgType = Selnomex.Tara.Common.Utils.ParseOptionalString(Request["msg"], string.Empty);
            errorMsg.Append(msgType == "2" ? string.Format(Resources.EditUser.Sb_User2, msgParams) : string.Format(Resources.EditUser.Sb_User, msgParams));

            // Outside subscription mode, real workgroups also get the third sentence.
            if (!_subsMode && !wg.IsTaskgroup)
            {
                errorMsg.Append(string.Format(Resources.EditUser.Sb_User3, msgParams));
            }

            lbl_ErrorMessage.Text = errorMsg.ToString();
        }

        /// <summary>
        /// Add the subject in session into the review as participant.
        /// </summary>
        private void AddParticipantToReview()
        {
            // Without a subject there is nothing to add.
            if (_subjectDto == null)
            {
                return;
            }

            // Any existing participation decides between adding and removing below.
            var participant = _bsMgr.GetParticipant(
                _loginContext,
                _reviewid,
                _subjectDto.ObjectId,
                false);

            ReviewDTO review = _bsMgr.GetReview(_loginContext, _reviewid);
            WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(_loginContext, _workgroupId);

            var validRolesUtil = new ValidReviewRoles(this, _workgroupId);
            // The review flow picks a default role from the roles this subject may hold in the
            // review's workgroup.
            List<PermissionSet> valids = validRolesUtil.ListValidRoles(_subjectDto.ObjectId, review.OwnerId, false, workgroup, false);

            IReviewFlow flow = this.BSInterface.GetReviewFlow(review.ReviewFlow);

            string defaultRole = flow.GetValidatedParticipantsDefaultRole(_loginContext, review.ObjectId,
                valids.Select(p => p.Title).ToArray());


            // A non-participant with a default role is added; an existing participant that still
            // has a default role is left unchanged.
            if (participant == null && !string.IsNullOrEmpty(defaultRole))
            {
                // A non-zero parent id marks a sub review, which changes how zone and edit roles
                // are picked.
                bool isSubReview = review.SubReviewParentId != 0;
                var settings = _bsMgr.GetSettings(_loginContext, "Review", review.ObjectId,
                    "ReviewZoneDefaultRole", false);
                // The review's "ReviewZoneDefaultRole" setting, or null when absent.
                string zoneDefaultRole = (settings == null) ? (string)null : settings.StringParam1;

                var ownerDto = _bsMgr.GetParticipant(_loginContext, review.ObjectId, review.OwnerId, false);
                // The owner's zone role is one of the inputs for the new participant's zone role.
                var ownerRoleInZone = ownerDto.ReviewZoneRole;

                ParticipantDTO newPar = new ParticipantDTO
                {
                    ReviewId = _reviewid,
                    SubjectId = _subjectDto.ObjectId,
                    Role = defaultRole,
                    ReviewZoneRole = validRolesUtil.GetValidParticipantReviewZoneRole(review.ObjectId,
                        review.OwnerId, isSubReview, _subjectDto.ObjectId, defaultRole, ownerRoleInZone, zoneDefaultRole)
                };
#pragma warning disable 618
                _bsMgr.SaveParticipant(_loginContext, newPar);
#pragma warning restore 618
                // Every edit of the review gets a role row for the new participant before the flow
                // is told about the change.
                this.SaveParticipantEditRole(newPar.SubjectId, newPar.Role, newPar.ReviewZoneRole, isSubReview);
                flow.OnParticipantsUpdated(review.ObjectId);
            }
            // A non-owner participant with no default role left is removed from the review.
            if (participant != null && participant.SubjectId != review.OwnerId && string.IsNullOrEmpty(defaultRole))
            {
                //Remove Participant
#pragma warning disable 618
                _bsMgr.DeleteParticipant(_loginContext, participant.ObjectId);
#pragma warning restore 618
                flow.OnParticipantsUpdated(review.ObjectId);
            }
            // Close flags are set and the session key removed, so later requests leave the review
            // flow.
            this._reloadParentPage = true;
            this._closeWindow = true;
            Session.Remove("addparticipantstoreview");
        }

        /// <summary>
        /// Saves an edit role for the participant subject on every edit of the review.
        /// The role is the participant's review zone role, replaced by the zone default role of the edit when that is
        /// valid for the participant, or by the owner's role of the edit in a sub review.
        /// </summary>
        /// <param name="participantSubjectId"></param>
        /// <param name="participantRole"></param>
        /// <param name="participantReviewZoneRole"></param>
        /// <param name="isSubReview"></param>
        private void SaveParticipantEditRole(int participantSubjectId, string participantRole, string participantReviewZoneRole, bool isSubReview)
        {
            ValidReviewRoles validRoles = new ValidReviewRoles(this, this._workgroupId);
            // Valid zone roles are worked out once and checked for every edit.
            List<PermissionSet> validRolesForParticipant = validRoles.ListReviewZoneValidRoles(participantSubjectId, this._reviewid, participantRole);

            EditDTO[] edits = _bsMgr.ListEdits(_loginContext, new ListEditDTO() { ReviewId = _reviewid });

            foreach (EditDTO editDto in edits)
            {
                string editRole = participantReviewZoneRole;

                // If there's a ReviewZoneDefaultRole specified for this edit then check it against valid roles for
                // the subject and use this if a valid role.
                string zoneDefaultRole = editDto.DefaultRoleForZone;
                // An edit's zone default wins when it is set, is not "Inherit" and is valid for
                // the participant; for example a valid "Reviewer" replaces the participant's zone
                // role.
                if (!string.IsNullOrWhiteSpace(zoneDefaultRole) && zoneDefaultRole != "Inherit")
                {
                    if (validRolesForParticipant.Exists(p => p.Title == zoneDefaultRole))
                    {
                        editRole = zoneDefaultRole;
                    }
                }
                // In a sub review, use the owner's role of the edit when it is valid for the participant.
                if (isSubReview)
                {
                    // In a sub review the owner's role for the edit wins when valid; a missing
                    // owner record gives null, which matches nothing, so the participant's review
                    // role is used.
                    string ownerReviewZoneRoleByRange = _bsMgr.GetSubjectEditRoleByEditId(_loginContext, editDto.ObjectId)
                        ?.ReviewZoneRole;
                    editRole = validRolesForParticipant.Count(r => r.Title == ownerReviewZoneRoleByRange) == 0?
                        participantRole: ownerReviewZoneRoleByRange;
                }
                _bsMgr.SaveEditRole(_loginContext, new EditRoleDTO() { EditId = editDto.ObjectId, SubjectId = participantSubjectId, ReviewZoneRole = editRole });
            }
        }

        /// <summary>
        /// Determines the selletra role.
        /// </summary>
        /// <returns></returns>
        private string DetermineSelleTraRole()
        {
            string roleResult = string.Empty;
            int effectedWorkgroupId = 0;

            bool useMonitor = false;
            bool useDelegator = false;

            // The new-user default-role controls take precedence over cbo_Role; they apply to the
            // workgroup picked in cbo_Workgroups.
            if (cbo_DefaultWGRole.Visible)
            {
                effectedWorkgroupId = Selnomex.Tara.Common.Utils.ParseOptionalInt(cbo_Workgroups.SelectedValue, 0);
                roleResult = cbo_DefaultWGRole.SelectedValue;
                useMonitor = chk_Monitor2.Checked;
                useDelegator = chk_Delegator2.Visible && chk_Delegator2.Checked;
            }
            else if (cbo_Role.Visible)
            {
                effectedWorkgroupId = _workgroupId;
                roleResult = cbo_Role.SelectedValue;
                useMonitor = chk_Monitor.Checked;
                useDelegator = chk_Delegator.Visible && chk_Delegator.Checked;
            }

            // With no workgroup resolved, the selected value is returned apart from the
            // placeholder check.
            if (effectedWorkgroupId != 0)
            {
                WorkgroupDTO wg = this.BSInterface.GetWorkgroup(_loginContext, effectedWorkgroupId);
                bool isAllMonitorFlag = wg.IsAllMonitor;
                bool isTaskgroup = wg.IsTaskgroup;

                if (!isTaskgroup)
                {
                    if (useMonitor)
                    {
                        // With monitor ticked, "Author" becomes "Author-Monitor" and "Admin Only"
                        // becomes "Admin-Monitor"; the placeholder becomes "Monitor Only" only
                        // when adding to an all-monitor workgroup, otherwise empty.
                        if (roleResult == _roleMonitorOnly)
                        {
                            roleResult = _roleMonitorOnly;
                        }
                        else
                        {
                            if (roleResult == _roleAdminOnly)
                                roleResult = _roleAdminMonitor;
                            else if (roleResult == _appMgr.PermissionSets.PleaseSelectPermissionSet.Title)
                                roleResult = (isAllMonitorFlag && (_mode == Mode.ADD || _mode == Mode.NEW) ? _roleMonitorOnly : string.Empty);
                            else
                                roleResult = roleResult + "-" + _roleMonitor;
                        }
                    }
                    else
                    {
                        // Add a subject into AllMonitor workgroup
                        if (isAllMonitorFlag && (_mode == Mode.ADD || _mode == Mode.NEW))
                        {
                            if (roleResult == _roleAdminOnly)
                                roleResult = _roleAdminMonitor;
                            else if (roleResult == _appMgr.PermissionSets.PleaseSelectPermissionSet.Title)
                                roleResult = _roleMonitorOnly;
                            else
                                roleResult = roleResult + "-" + _roleMonitor;
                        }
                    }

                    // Delegator is appended last, giving for example "Author-Monitor-Delegator",
                    // and never to an empty role or the placeholder.
                    if (useDelegator)
                    {
                        if (roleResult != string.Empty && roleResult != _appMgr.PermissionSets.PleaseSelectPermissionSet.Title)
                        {
                            roleResult = roleResult + "-Delegator";
                        }
                    }
                }
                else
                {
                    // taskgroup
                    roleResult = string.Empty;
                }
            }

            // An untouched placeholder is stored as no role.
            if (roleResult == _appMgr.PermissionSets.PleaseSelectPermissionSet.Title)
            {
                roleResult = string.Empty;
            }

            return roleResult;
        }

        /// <summary>
        /// Get pleasecompose role from the ddlPleaseComposeRole dropdown.
        /// </summary>
        /// <returns></returns>
        private string DeterminePleaseComposeRole()
        {
            // A hidden dropdown or N/A means no compose role.
            if (!ddlPleaseComposeRole.Visible)
            {
                return string.Empty;
            }

            string roleResult = ddlPleaseComposeRole.SelectedValue;

            if (roleResult == _appMgr.PermissionSets.NAPermissionSet.Title)
            {
                return string.Empty;
            }

            if (cbo_DefaultWGRole.Visible)
            {
                // For New subject
                int effectedWorkgroupId = Selnomex.Tara.Common.Utils.ParseOptionalInt(cbo_Workgroups.SelectedValue, 0);
                // New users get a compose role only when a non-taskgroup workgroup is picked.
                if (effectedWorkgroupId == 0)
                {
                    return string.Empty;
                }

                if (this.BSInterface.GetWorkgroup(_loginContext, effectedWorkgroupId).IsTaskgroup)
                {
                    return string.Empty;
                }

                return roleResult;
            }
            else
            {
                // Modify subject
                if (_workgroupId == 0 || !this.BSInterface.GetWorkgroup(_loginContext, _workgroupId).IsTaskgroup)
                {
                    return roleResult;
                }

                return string.Empty;
            }
        }

        private void PopulateUserTypeIntoDropdown()
        {
            UserTypeDTO[] userTypeDTOs = _bsMgr.ListUserTypes(this.LoginContext);
            var userTypeDataSource = this.MakeWrapperDataSource(userTypeDTOs, typeof(UserTypeDTOWrapper));
            this.ddl_UserType.Items.Clear();
            // Text and value are both the title, which SaveChanges relies on when it reads the
            // selected text.
            this.ddl_UserType.DataValueField = "Title";
            this.ddl_UserType.DataTextField = "Title";
            this.ddl_UserType.DataSource = userTypeDataSource;
            this.ddl_UserType.DataBind();
        }

        /// <summary>
        /// manage the display of password rule panel
        /// -	The panel is shown only to users who are not system administrators, and only when Password Rules are provided.
        /// </summary>
        /// <param name="isPasswordPanelShown">determine whether password panel is shown, when it is false, password rule panel will not be displayed ever</param>
        /// <param name="isSysAdmin">determine is the login user has role of system administrator</param>
        /// <param name="isPasswordRuleProvided">determine whether password rule is provided</param>
        /// <returns>show password rule panel or not</returns>
        internal bool IfShowPasswordRulePanel(bool isPasswordPanelShown, bool isSysAdmin, bool isPasswordRuleProvided)
        {
            // Only (panel shown, not sysadmin, rule provided) gives true; for example (true, true,
            // true) is false because sysadmins never see the rules.
            if (isPasswordPanelShown)
            {
                if (!isSysAdmin)
                {
                    if (isPasswordRuleProvided)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determine whether subject is exists or not
        /// </summary>
        /// <param name="subjectLoginSources">subject extSources</param>
        /// <returns>return true if subject is exist, else false</returns>
        private bool IsSubjectLoginSourceExists(SubjectExtSourceDTO[] subjectLoginSources)
        {
            // Null and empty arrays both count as "no sources".
            return subjectLoginSources != null && subjectLoginSources.Length > 0;
        }

        /// <summary>
        /// get the first subject extSource, for selecting which loginSource for SelleTra in SubjectDto's subjectLoginSources
        /// </summary>
        /// <param name="subjectLoginSources">subject extSources</param>
        /// <returns>first subjectExtSourceDTO</returns> 
        private SubjectExtSourceDTO GetFirstSubjectLoginSource(SubjectExtSourceDTO[] subjectLoginSources)
        {
            if (!IsSubjectLoginSourceExists(subjectLoginSources))
            {
                return null;
            }

            // The first entry is the default; with more than one entry, the first native-source
            // entry is preferred: [external, native] gives native, [external] gives external, and
            // an empty array gives null.
            SubjectExtSourceDTO result = subjectLoginSources[0];
            if (subjectLoginSources.Length > 1)
            {
                foreach (SubjectExtSourceDTO item in subjectLoginSources)
                {
                    if (item.ExtSource == "SelleTra:NativeUser")
                    {
                        result = item;
                        break;
                    }
                }
            }

            return result;
        }

        private bool IsAnyLoginSourceUseExternalUsers()
        {
            if (this._subjectDto != null && this._subjectDto.LoginSources != null)
            {
                // Each source costs one connector lookup; any source whose connector is non-native
                // and uses external users makes the address read-only.
                foreach (SubjectExtSourceDTO loginSource in this._subjectDto.LoginSources)
                {
                    SystemConnectorDTO systemConnector = this._bsMgr.GetSystemConnectorDTO(loginSource.ExtSource);
                    if (!systemConnector.IsNativeConnector && systemConnector.UsesExternalUsers)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool HasImplementedExtIdentifier(string extSource)
        {
            SystemConnectorDTO systemConnector = this._bsMgr.GetSystemConnectorDTO(extSource);
            bool isNativeConnector   = systemConnector.IsNativeConnector;
            bool usesExternalUsers   = systemConnector.UsesExternalUsers;

            // Native connectors and connectors using external users are excluded; only the others
            // need a typed identifier.
            return !isNativeConnector && !usesExternalUsers;
        }

        #region Mode = add

        private void PreparePageAsAddMode()
        {
            // The page starts as NEW and switches to ADD below once an existing subject is
            // matched.
            _mode = Mode.NEW;

            if (_extRef != null)
            {
                // Create SysAdmin external session if possible - sync is more failsafe if we are syncing with sysadmins external ID
                var currentExternalSession = _loginContext.ExternalSession;

                // For sysadmins, connectors that use sessions get a temporary sysadmin external
                // session, which is logged out and replaced with the saved one at the end of this
                // block.
                var systemConnector = _bsMgr.GetSystemConnectorDTO(this._extSource);
                if (systemConnector.UsesExternalSessions && _bsMgr.IsSysAdmin(_loginContext))
                {
                    _loginContext.ExternalSession = _bsMgr.LoginSysadminIntoExternalSystem(_loginContext, this._extSource);
                }

                // The caller may look the user up when they share the target source or are a
                // sysadmin; otherwise the subject is simply loaded by _subjectId.
                if (_loginContext.SubjectExtSourceDTO.ExtSource == _extSource || _bsMgr.IsSysAdmin(_loginContext))
                {

#pragma warning disable 618
                    bool useEmailAsUsername = _bsMgr.IsPermittedByConfiguration(_loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "UseEmailAsUserName");
#pragma warning restore 618

                    // Identifier-based connectors look the user up by login name.
                    if (_hasImplementedExtIdentifier)
                    {
                        // External System with external subject identifier
#pragma warning disable 618
                        _subjectDto = _bsMgr.GetSubjectBySubjectRef(_loginContext, _subjectRef, _extSource, true);
#pragma warning restore 618

#pragma warning disable 618
                    }
                    else if (_extSource == "SelleTra:NativeUser")
                    {
                        // Native users are found by email (the login name when email is the user
                        // name, else the reference) and reloaded with their sources.
                        _subjectDto = _bsMgr.GetSubjectByEmail(_loginContext, useEmailAsUsername ? _subjectRef : _extRef);
                        _subjectDto = _bsMgr.GetSubject(_loginContext, _subjectDto.ObjectId, true);
                    }
                    else
                    {
                        // External System without external subject identifier.
                        SubjectDTO subject = Selnomex.Tara.SystemConnectorCommon.SyncSupport.ConvertExternalUserToSubjectDto(_bsMgr.GetExternalUser(_loginContext, _extSource, _extRef));
#pragma warning restore 618

                        // An unknown external user becomes a blank subject whose address is the
                        // reference.
                        if (subject == null)
                        {
                            subject = new SubjectDTO();
                            subject.MailAddress = _extRef;
                        }

                        _subjectDto = subject;
                    }

#pragma warning disable 618
                    SubjectDTO existedSubject = _bsMgr.GetSubjectByEmail(_loginContext, _subjectDto.MailAddress);
#pragma warning restore 618

                    // A subject already stored under this address replaces the lookup result,
                    // taking on its login source unless one with the same name and source exists.
                    if (existedSubject != null)
                    {
                        existedSubject = _bsMgr.GetSubject(_loginContext, existedSubject.ObjectId, true);
                        SubjectExtSourceDTO subjectExtSourceDto = GetFirstSubjectLoginSource(_subjectDto.LoginSources);
                        _subjectDto = existedSubject;

                        List<SubjectExtSourceDTO> lgs = new List<SubjectExtSourceDTO>(existedSubject.LoginSources);
                        // The login source from the lookup is merged into the existing subject's
                        // sources unless a source with the same SubjectRef and ExtSource is
                        // already there. The null check comes before the Any call, so a null source
                        // is skipped without being dereferenced inside the lambda.
                        if (subjectExtSourceDto != null
                            && !(existedSubject.LoginSources.Any(subj => subj.SubjectRef == subjectExtSourceDto.SubjectRef && subj.ExtSource == subjectExtSourceDto.ExtSource)))
                        {
                            lgs.Add(subjectExtSourceDto);
                        }

                        _subjectDto.LoginSources = lgs.ToArray();
                    }
                    else if (_subsMode)
                    {
                        // In subscription mode a subject not found by address gets one active
                        // login source for the target connector.
                        _subjectDto.LoginSources = new[] { new SubjectExtSourceDTO() { ExtSource = _extSource, ExtRef = useEmailAsUsername ? _subjectRef : _extRef, Active = true } };
                    }
                }
                else
                {
                    // Adding subject in child workgroup while subject is already subjectbook in parent workgroup
#pragma warning disable 618
                    _subjectDto = _bsMgr.GetSubject(_loginContext, _subjectId, true);
#pragma warning restore 618
                }
                
#pragma warning disable 618
                SubjectDTO tempSubject = _bsMgr.GetSubjectByEmail(_loginContext, _subjectDto.MailAddress);
#pragma warning restore 618

                // WorkgroupMember does not exist but Subject does exist. Set page to edit mode
                if (tempSubject != null)
                {
                    // The login sources worked out above are kept on the stored subject, which
                    // only loads its own when none were found.
                    SubjectExtSourceDTO[] loginSources = _subjectDto.LoginSources;
                    _subjectDto = tempSubject;

                    AddLoginSourcesToSubjectDto(_subjectDto);
                    if (loginSources != null)
                    {
                        _subjectDto.LoginSources = loginSources;
                    }

                    // A matched subject is added, not created; in subscription mode it also
                    // supplies the workgroup when none was given.
                    _mode = Mode.ADD;
                    if (_workgroupId == 0 && _subsMode)
                    {
                        _workgroupId = tempSubject.WorkgroupId;
                    }
                }

                if (systemConnector.UsesExternalSessions && _bsMgr.IsSysAdmin(_loginContext))
                {
                    // Destroy SysAdmin external session if necessary
                    _bsMgr.LogoutSysadminFromExternalSystem(_loginContext, this._extSource, _loginContext.ExternalSession);
                }
                _loginContext.ExternalSession = currentExternalSession;
            }

            // Participants added from a review without a workgroup join the review's workgroup.
            if (_reviewid != -1 && _workgroupId == 0)
            {
                // This is to be used from Review Participant screen where workgroup info is not known (Impersonate)
#pragma warning disable 618
                ReviewDTO review = _bsMgr.GetReview(_loginContext, _reviewid);
#pragma warning restore 618
                _workgroupId = review.WorkgroupId;
            }

            // Always expect some workgroupID
            if (_workgroupId == 0)
            {
                // The title names the target workgroup type when there is one.
                lit_Title.Text = Resources.EditUser.CustomResource7;
            }
            else
            {
                string wgType = this.BSInterface.GetWorkgroup(_loginContext, _workgroupId).IsTaskgroup ? Resources.WorkgroupManagement.Taskgroup.ToLower(CultureInfo.InvariantCulture) : Resources.WorkgroupManagement.Workgroup.ToLower(CultureInfo.InvariantCulture);

                lit_Title.Text = string.Format(Resources.EditUser.CustomResource8, wgType);
            }

            // A saved subject already in the workgroup brings their member record, so role
            // controls can show the current roles.
            if (_subjectDto != null && _subjectDto.ObjectId > 0 && _workgroupId != 0)
            {
                // Need workgroup member dto for displaying workgroup role details
                WorkgroupMemberDTO member = this.BSInterface.GetWorkgroupMember(_loginContext, _subjectDto.ObjectId, _workgroupId);
                if (member != null)
                {
                    _workgroupMemberDto = member;
                }
            }
            
            // New users start active.
            if (_mode == Mode.NEW)
            {
                chk_Active.Checked = true;
            }
            
        }
        #endregion

        #region Mode = edit

        private void PreparePageAsEditMode()
        {
            // A "workgroupmemberid" query value is required; a missing or non-numeric value
            // throws.
            _mode = Mode.ADMIN;

            _workgroupMemberDto = this.BSInterface.GetWorkgroupMember(
                _loginContext,
                int.Parse(Request["workgroupmemberid"]));

            // This would happen if you navigate back to this page after re-adding the subject to a review
            if (_workgroupMemberDto == null)
            {
                // A member no longer found sends the user back to the list for the workgroup
                // remembered in the session, and the redirect ends the request.
                _workgroupId = (int)Session["_edituserworkgroupId"];
                Session.Remove("_edituserworkgroupId");
                ReturnToUserAdminScreen();
            }

            _workgroupId = _workgroupMemberDto.WorkgroupId;
            // This workgroup is remembered so that a later visit with a stale member id can still
            // return to the right list.
            Session["_edituserworkgroupId"] = _workgroupId;

            // The subject comes with the member, and its login sources are loaded on demand.
            _subjectDto = _workgroupMemberDto.SubjectDTO;
            AddLoginSourcesToSubjectDto(_subjectDto);

            lit_Title.Text = Resources.EditUser.CustomResource9;
        }

        #endregion

        #region mode = self
        private void PreparePageAsSelfMode()
        {
            _mode = Mode.SELF;

            // The logged-in user is loaded with their login sources.
            _subjectDto = this.BSInterface.GetSubject(_loginContext, _loginContext.SubjectId, true);
            lit_Title.Text = Resources.EditUser.CustomResource10;
        }
        #endregion

        #region mode = sysedit
        private void PreparePageAsSysAdminMode()
        {
            _mode = Mode.SYSADMIN;
            // subjectid 0 leaves no subject loaded.
            if (_subjectId != 0)
            {
                _subjectDto = this.BSInterface.GetSubject(_loginContext, _subjectId, true);
            }
            lit_Title.Text = Resources.EditUser.CustomResource1;
        }
        #endregion

        protected void lnk_LoginAs_Click(object sender, EventArgs e)
        {
            // After a successful switch the rest of this request runs with the new user's context.
            LoginContext lc = _bsMgr.LoginAs(_loginContext, _subjectDto.ObjectId);
            if (lc != null)
            {
                _loginContext = lc;
                UserLoginSession.SwitchLoginContext(ContextBase, lc, null);
                _updateForloginAs = true;
            }
        }

        #region Mode enum

        /// <summary>
        /// UNDEFINED only marks a missing view-state value; "self" gives SELF, "edit" gives ADMIN,
        /// "sysedit" gives SYSADMIN, while "add" gives NEW for a user not yet stored and ADD for a
        /// stored user joining a workgroup, including after NEW's first save.
        /// </summary>
        public enum Mode
        {
            UNDEFINED,
            SELF,
            ADMIN,
            NEW,
            ADD,
            SYSADMIN,
        }
        #endregion

        #region OnInit, and Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The validator and PreRender handlers are attached before the base OnInit runs.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cv_PageValidator.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.cv_PageValidator_ServerValidate);
            this.cv_OldPasswordIncorrect.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.cv_OldPasswordIncorrect_ServerValidate);
            this.cv_MailAddress.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.cv_MailAddress_ServerValidate);
            this.PreRender += new System.EventHandler(this.EditUser_PreRender);
        }
        #endregion
    }
}
