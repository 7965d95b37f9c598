/*
 * Redirects every request for this page to the main Default page.
 */
using System;
using System.Web.UI;

namespace Selnomex.Tara.TaraWeb.Public
{
	public class Standard : Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
            Response.Redirect("../Main/Default.aspx");
		}
	}
}
