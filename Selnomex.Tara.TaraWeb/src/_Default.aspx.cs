using System;

namespace Selnomex.Tara.TaraWeb
{
	public class _Default : System.Web.UI.Page
	{
		/// <summary>
		/// Every request to this page is redirected, relative to the current path, to
		/// main/default.aspx.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			Response.Redirect("main/default.aspx");
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before the base OnInit, so anything it sets up exists when
			// Init handlers fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

		}
	}
}
