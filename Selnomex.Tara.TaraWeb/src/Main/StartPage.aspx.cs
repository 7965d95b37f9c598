/*
 * Decides where a user lands on this start page. Users with the DOREVIEW or WORKGROUPADMIN
 * workgroup permission, system administrators and workgroup monitors are sent to Inbox.aspx unless
 * the application runs in OEM mode. Everyone else, and those same users in OEM mode, stay on this
 * page, which shows a no-rights panel for an empty workgroup role and the user warnings for any
 * other role.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Main
{
    public class StartPage : TaraPage
    {
        #region Member Variable
        
        protected bool _reloadBanner = false;
        protected DateTime _gracePeriodStartDate;
        #endregion //MemberVariables

        #region Web Form Designer generated code

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Panel pnDisplayNoRights;
        protected System.Web.UI.WebControls.Label lblUserNoRights;
        protected System.Web.UI.WebControls.Panel pnDisplayWarning;
        protected Selnomex.Tara.TaraWeb.CommonControls.UserWarnings UserWarnings1;

        protected override void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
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

        protected override void PageLoadEvent(object sender, System.EventArgs e)
        {
            // The four checks are joined by OR, so any one of them is enough.
            if ((_bsMgr.Authorization.HasRequiredPermission(_loginContext, "Workgroup",
                    _loginContext.WorkgroupRole, "DOREVIEW")
                 || _bsMgr.Authorization.HasRequiredPermission(_loginContext, "Workgroup",
                     _loginContext.WorkgroupRole, "WORKGROUPADMIN")
                 || _bsMgr.Authorization.IsSysAdmin(_loginContext))
                || _bsMgr.Authorization.IsWorkgroupMonitor(_loginContext))
            {
                if (!_appMgr.IsOemMode)
                {
                    // Response.Redirect with one argument ends the response, so the panel setup
                    // below runs only when no redirect happens.
                    Response.Redirect("Inbox.aspx");
                }
            }

            // With an empty role only the no-rights panel shows; any other role shows the warnings
            // panel and fills it through DisplayWarnings.
            if (_loginContext.WorkgroupRole == String.Empty)
            {
                pnDisplayNoRights.Visible = true;
                pnDisplayWarning.Visible = false;
            }
            else
            {
                pnDisplayNoRights.Visible = false;
                pnDisplayWarning.Visible = true;
                UserWarnings1.DisplayWarnings();
            }
        }
    }
}
