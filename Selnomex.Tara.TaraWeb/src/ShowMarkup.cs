/*
 * Redirects to the relative Review/ShowMarkup.aspx, keeping the current query string unchanged.
 */
using System;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb
{
	public class ShowMarkup : TaraPage
	{
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			Response.Redirect("Review/ShowMarkup.aspx" + Request.Url.Query);
		}

	}

}
