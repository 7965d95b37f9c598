using System;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.SubsPublic
{
	/// <summary>
	/// Summary description for NoWorkgroup.
	/// </summary>
	public class NoWorkgroup : TaraPublicPage
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;

		/// <summary>
		/// Nothing is set up here; the page shows only its markup labels.
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Designer wiring runs before the base Init, so handlers exist when Init is raised.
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
	}
}
