using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using static Selnomex.Tara.BSInterface.ServerInfo;


namespace Selnomex.Tara.TaraWeb.Main
{
    public class SecurityFlags
    {
        readonly Lazy<bool> _isMonitorSource;
        readonly Lazy<bool> _isSysAdminSource;
        readonly Lazy<bool> _isWgAdminSource;
        readonly Lazy<bool> _enterAnyReviewSource;
        public bool IsMonitor => _isMonitorSource.Value;
        public bool IsSysAdmin => _isSysAdminSource.Value;
        public bool IsWgAdmin => _isWgAdminSource.Value;
        public bool EnterAnyReview => _enterAnyReviewSource.Value;

        public SecurityFlags(LoginContext loginContext, BSInterface.BSInterface bsMgr)
        {
            _isMonitorSource = new Lazy<bool>(() => bsMgr.IsWorkgroupMonitor(loginContext));
            _isSysAdminSource = new Lazy<bool>(() => bsMgr.IsSysAdmin(loginContext));
            _isWgAdminSource = new Lazy<bool>(() => bsMgr.HasRequiredPermission(loginContext, "Workgroup", null, "WORKGROUPADMIN"));
            _enterAnyReviewSource = new Lazy<bool>(() => bsMgr.IsPermittedByConfiguration(loginContext, BSInterface.Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview"));
        }
    }
    public class LeftMenu : Code.TaraPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl div_PRmenu;

		protected System.Web.UI.HtmlControls.HtmlGenericControl leftmenu;
		protected System.Web.UI.WebControls.Label ReviewHeading;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_Home, li_NewReview, li_NewTemplate, li_DoReview;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_FlightMode, li_FlightModeSW;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Div1, Ul1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_DistributionLists;
		protected System.Web.UI.WebControls.Label ContactsHeading;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Div2, Ul2;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_Admin;
		protected System.Web.UI.WebControls.Label AdminHeading;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_AdminUsers;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_UserTypes;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_WorkgroupManagement;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_EmailStatus;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_LicenseManagement;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_License;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_System;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_TrustedClients;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_SysUtils;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_SystemInfo;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_LoggedOnUsers;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_AlertAdmin;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_ManageLogFiles;
		protected System.Web.UI.HtmlControls.HtmlGenericControl li_PasswordEncryptionTool;
		protected System.Web.UI.WebControls.HyperLink Home, ReviewNewReview, ReviewNewTemplate, ReviewReviewDocument;
		protected System.Web.UI.WebControls.HyperLink FlightMode, FlightModeLink;
		protected System.Web.UI.WebControls.HyperLink ContactsManageGroups;
		protected System.Web.UI.WebControls.HyperLink AdminUsers, lnk_UserTypes ;
		protected System.Web.UI.WebControls.HyperLink Hyperlink1, AdminEmailSettings;
		protected System.Web.UI.WebControls.HyperLink Hyperlink2, usagereport;
		protected System.Web.UI.WebControls.HyperLink lnk_License;
		protected System.Web.UI.WebControls.Label lbl_System;
		protected System.Web.UI.WebControls.HyperLink lnk_TrustedClients;
		protected System.Web.UI.WebControls.HyperLink lnk_SysUtils;
		protected System.Web.UI.WebControls.HyperLink lnk_SystemInfo;
		protected System.Web.UI.WebControls.HyperLink lnk_LoggedOnUsers;
		protected System.Web.UI.WebControls.HyperLink lnk_AlertAdmin;
		protected System.Web.UI.WebControls.HyperLink lnk_ManageLogFiles, lnk_PasswordEncryptionTool;

		protected System.Web.UI.WebControls.Panel pnl_Logo;
		protected System.Web.UI.WebControls.Label lbl_LicenseText;
		protected System.Web.UI.WebControls.Literal lit_Version;
		protected System.Web.UI.WebControls.HyperLink lnk_Help;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			// Offline mode hides the whole menu and returns before any permission or licence
			// lookup, so none of the visibility rules below apply there.
			if (_bsMgr.IsInOfflineMode())
			{
				leftmenu.Visible = false;
				return;
			}

			// Logo, licence text and version are set only on the first request; on postback they
			// are expected to keep their values from view state, while the link visibility below
			// is recomputed on every request.
			if (!IsPostBack)
			{
				// Show or hide the main tree menu
				div_PRmenu.Visible = !_appMgr.IsOemMode;
					
                // Show or hide the logo
                pnl_Logo.Visible = _appMgr.getBrandingLogo != null;

                SetLicenseText();

                // Display the version number
                lit_Version.Text = _bsMgr.GetServerVersion();
			}

            // Computed before the taskgroup check because the distribution list rule further down
            // reuses it even when the New Review links are forced hidden.
            bool haveReviewRole = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup",
                    _loginContext.WorkgroupRole, "CREATEREVIEW");

			// If taskgroups for reviews is enabled & if the user workgroup is not a taskgroup
			// and CREATEREVIEWONLYONTASKGROUPS enabled, meaning always inhibit 
            // review creation outside of taskgroups? 
            // then disable the New Review options
			if(_appMgr.TaskGroupsForReviewEnabled(_loginContext) && !_loginContext.WorkgroupDTO.IsTaskgroup &&
                _bsMgr.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "CreateReviewOnlyInTaskgroups"))
			{
				// Hide the New Review menu options
				li_NewReview.Visible = false;
				// Hiding the list items here overrides haveReviewRole, so a user with CREATEREVIEW
				// still loses both links outside a taskgroup when the configuration demands it.
				li_NewTemplate.Visible = false;
			}
			else
			{ 
                // Display New Review links if this user workgroup has a role for CREATEREVIEW
                li_NewReview.Visible = haveReviewRole;
				if(haveReviewRole) 
				{
					// Display and setup New Template link
					li_NewTemplate.Visible = true;
					// The template link reuses the new review wizard page and only differs by the
					// mode query value.
					ReviewNewTemplate.NavigateUrl = "NewReview.aspx?mode=" + WizardMode.Mode.TEMPLATE.ToString();
				}
				else
				{
					// Hide New Template link
					li_NewTemplate.Visible = false;
				}
			}

            bool isSysAdmin = _bsMgr.IsSysAdmin(_loginContext);
			// Display DoReview link only if this user is a workgroup role=doreview or workgroup admin or the global user is sysadmin
			bool isDoReview = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup",
                    _loginContext.WorkgroupRole, "DOREVIEW");
            bool isWgAdmin = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup",
					_loginContext.WorkgroupRole, "WORKGROUPADMIN");
			// The non-short-circuit | evaluates all three flags; IsWorkgroupMonitor is called only
			// when none of them is true.
			if(isDoReview | isWgAdmin | isSysAdmin  || _bsMgr.IsWorkgroupMonitor(_loginContext) )
			{
				li_DoReview.Visible = true;
				// Home stays hidden in both branches, so the link is never shown by this page.
				li_Home.Visible = false;
			}
			else
			{
				li_DoReview.Visible = false;
				li_Home.Visible = false;
			}

            // Display the correct menu options for tablet users
			if(_appMgr.IsTabletModeAllowed(_loginContext))
			{
				// Hides the hyperlinks rather than their list items, so for tablet users the li
				// elements may still render while the links inside are hidden.
				DisableNewReviewLink_InTablet();   // Disable New Review creation as tablet users should not accessablity to functionality like creating new review
			}

			//Hide Flight Mode for users who are not doreview in workgroup
			//and if feature is not licensed for current user.
			if (!isDoReview || !_bsMgr.IsFlightModeFeatureLicensedForCurrentUser(_loginContext))
			{
				// Only ever hides; the item keeps its markup default when both conditions hold,
				// and nothing here sets it visible again.
				li_FlightMode.Visible = false;
			}
			
			// Display Distribution List link only to reviewers, workgroup admins, delegators or sys admins
			bool haveDelegatorPowerRole = _bsMgr.HasRequiredPermission(_loginContext, "Workgroup",
                _loginContext.WorkgroupRole, "DELEGATOR");
            // Any one of the four roles is enough; all four checks run because | does not
            // short-circuit.
            if (haveReviewRole | isWgAdmin | haveDelegatorPowerRole | isSysAdmin)
			{
				li_DistributionLists.Visible = true; 
			}
			else 
			{ 
				li_DistributionLists.Visible = false; // Hide Distribution List link
			}

            // Display the System options only to sys admins
            if (isSysAdmin)
            {
                li_System.Visible = true;
                li_AlertAdmin.Visible = true;
            }
            else
            {
                li_System.Visible = false;
                li_AlertAdmin.Visible = false;
            }

			// Hide the administration menu
			Div2.Visible = false;

			// The action value is lower-cased with the invariant culture, so "AdminMenu",
			// "ADMINMENU" and "adminmenu" all match; a missing or empty value becomes an empty
			// string and matches nothing.
			string action = Request["action"];
			action = !string.IsNullOrEmpty(action) ? action.ToLower(CultureInfo.InvariantCulture) : string.Empty;
			if(action.Equals("adminmenu"))
			{
				// If the URL "leftmenu.aspx?action=AdminMenu" is entered only Admin related menu should be displayed.
				Div2.Visible = true;
				// Hides the review tree even when OEM mode left it visible, so the admin view
				// shows only the administration block.
				div_PRmenu.Visible = false;
				Div1.Visible = false;
			}

			// IsWorkgroupAdmin is a separate call from the WORKGROUPADMIN permission check above,
			// and only this one decides the admin users link.
			bool isWorkgroupAdmin = _bsMgr.IsWorkgroupAdmin(_loginContext);
			bool isSubScriptionMode = _appMgr.IsSubscriptionMode;
			// Looked up by WorkgroupId on each request rather than read from
			// _loginContext.WorkgroupDTO as the taskgroup check above does.
			bool isTaskGroup = _bsMgr.GetWorkgroup(_loginContext,_loginContext.WorkgroupId).IsTaskgroup;
			
			// Sys admin and wg admin of a default group can have admin user option.
			li_AdminUsers.Visible = isSysAdmin || (isWorkgroupAdmin && !isTaskGroup);

			// Needs both sys admin rights and the email check for the current subject; the email
			// check is skipped when the user is not a sys admin.
			li_EmailStatus.Visible = isSysAdmin && _bsMgr.CanSendEmailsForUser(_loginContext,_loginContext.SubjectId);
		
			li_TrustedClients.Visible = isSysAdmin;
			li_SysUtils.Visible = isSysAdmin;
			li_SystemInfo.Visible = isSysAdmin;
			li_LoggedOnUsers.Visible = isSysAdmin;
			li_UserTypes.Visible = isSysAdmin;
			// Non-short-circuit &, so the sys admin flag is already known and neither side
			// triggers a call.
			li_LicenseManagement.Visible = isSubScriptionMode & isSysAdmin;

            // Display License menu item to SA, WA, user with Managers role
            li_License.Visible = _bsMgr.CanViewLicenseReport(_loginContext, _loginContext.WorkgroupId);

			li_ManageLogFiles.Visible = isSysAdmin;
			li_PasswordEncryptionTool.Visible = isSysAdmin;
		} // End of page_load

		/// <summary>
		/// Always disable New Review links as TabletUsers will not be allowed to create new reviews & new templates.
		/// </summary>
		private void DisableNewReviewLink_InTablet()
		{
			ReviewNewReview.Visible = false;
			ReviewNewTemplate.Visible = false;
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
            base.OnInit(e);
        }
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion

		/// <summary>
		/// Sets the licence footer text.
		/// </summary>
		private void SetLicenseText()
		{
			// Don't display license text for the offline mode
			if(_bsMgr.IsInOfflineMode())
			{
				// Unreachable from PageLoadEvent, which returns early in offline mode, but keeps
				// this method correct if called from elsewhere.
				lbl_LicenseText.Visible = false;
				return;
			}

			LicenseFileDTO licDto = _loginContext.LicenseFileDTO;
			// Evaluation licences and master licence admins always see the text; other users see
			// it only during the grace period.
			if(licDto.IsEvaluation || _bsMgr.IsMasterLicenseAdminForCurrentWorkgroup(_loginContext))
			{
				lbl_LicenseText.Visible = true; 
			}
			else
			{ 
				// If license file is MASTER or READONLY then check if we are in grace period.
				lbl_LicenseText.Visible = _bsMgr.IsLicenseFileInGracePeriod(_loginContext,licDto.ObjectId);
			}
			
			if(lbl_LicenseText.Visible)
			{
				// Get the license status
				lbl_LicenseText.CssClass = "errorlabel";
				// The text is fetched only when the label will show, so no display text call is
				// made for users who would not see it.
				lbl_LicenseText.Text = _bsMgr.GetLicenseDisplayText(_loginContext);
			}
		}
	}
}
