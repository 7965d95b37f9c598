using System;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Public
{
	/// <summary>
	/// Summary description for NoWorkgroup.
	/// </summary>
	public class NoWorkgroup : Code.TaraPublicPage
	{
        protected Panel pnl_NoWorkgroup;
        protected Label Label1;
        protected Label Label2;
        protected Label Label3;
        protected Panel pnl_SysadminLoginOnly;
        protected Label Label4;
        protected Label Label5;
        protected Label Label6;
        protected Panel pnl_LicenseExpired;
        protected Label Label7;
        protected Label Label8;
        protected Label Label9;

		protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
            // show different panels depending on the querystring:
            // default = couldn't log into workgroup due to error or unclarity
            // sysadminloginonly = no workgroups - login as only admin
            // expiredlicense = the license has expired
			string error = Utils.ParseOptionalString(Request["error"], "noworkgroup");

            pnl_SysadminLoginOnly.Visible = error == "sysadminloginonly";
            pnl_NoWorkgroup.Visible = error == "noworkgroup";
            pnl_LicenseExpired.Visible = error == "expiredlicense";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
		private void  InitializeComponent()
		{    

		}
		#endregion
	}
}
