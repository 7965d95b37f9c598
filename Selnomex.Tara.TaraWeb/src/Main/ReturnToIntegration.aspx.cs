/*
 * Shows one of three messages by the change query value: workgrouprole shows the security-change
 * label, currentworkgroup shows the workgroup-change label, and anything else keeps the default
 * Label1. The page derives from Page directly and sets its culture through AppManager in
 * InitializeCulture.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class ReturnToIntegration : Page
	{
		#region CONSTANT FIELDS
		const string ROLECHANGE = "workgrouprole";
		const string CURRENTWORKGROUPCHANGE = "currentworkgroup";
		#endregion

		protected HtmlForm Form1;
		protected Label Label1;
		protected Label lbl_SecurityChange;
		protected Label lbl_CurrentWorkgroupChange;

		protected void Page_Load( object sender, EventArgs e )
		{
			Label1.Visible = true;
			lbl_SecurityChange.Visible = false;
			lbl_CurrentWorkgroupChange.Visible = false;
			string roleChange = Request["change"];
			if ( !String.IsNullOrEmpty(roleChange) )
			{
				// The comparison ignores case, so change=WorkgroupRole shows the security label;
				// an unknown or empty value leaves Label1 visible.
				roleChange = roleChange.ToLower(System.Globalization.CultureInfo.InvariantCulture);
				if ( roleChange == ROLECHANGE )
				{
					lbl_SecurityChange.Visible = true;
					Label1.Visible = false;
				}
				else if ( roleChange == CURRENTWORKGROUPCHANGE )
				{
					lbl_CurrentWorkgroupChange.Visible = true;
					Label1.Visible = false;
				}
			}
		}

		protected override void InitializeCulture()
		{
			// InitializeCulture runs early in the page lifecycle, so the labels load their
			// resources in the culture set here.
			AppManager.GetInstance( Application ).SetCulture( Context );
		}

		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}

		private void InitializeComponent()
		{
		}
	}
}
