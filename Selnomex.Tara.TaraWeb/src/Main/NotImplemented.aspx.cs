/*
 * Page with no behavior of its own: its PageLoadEvent override from TaraPage is empty, and OnInit
 * only runs an empty InitializeComponent before the base initialization, so the page shows only
 * what its markup declares.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.Common ;
using Selnomex.Tara.BSInterface.DTOs ;
using Selnomex.Tara.TaraWeb.Code ;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class NotImplemented : TaraPage
	{
	
		protected HtmlForm Form1;
		protected Label Label1;
		protected Label Label2;
		protected Label Label3;
		protected HyperLink lnk_Back;
			
		protected override void PageLoadEvent( object sender, EventArgs e )
		{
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
