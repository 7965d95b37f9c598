/*
 * Code-behind for the Word layout of the document frame: each load records whether the application
 * manager allows tablet mode for the current login and builds a "&switchToClassic=true|false"
 * fragment from the request, both for the markup. The page must be a TaraPage.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb
{
	public class DocFrameLayoutMSWord : Selnomex.Tara.TaraWeb.Code.TaraControl
	{
		protected bool _isTabletModeAllowed;
		protected System.Web.UI.WebControls.Label Label1;
		protected string _switchToClassicQueryString = string.Empty;


		protected void Page_Load(object sender, System.EventArgs e)
		{
			Code.TaraPage currentPage = (Code.TaraPage)this.Page;
			_isTabletModeAllowed = currentPage.AppManager.IsTabletModeAllowed(currentPage.LoginContext);

			bool switchToClassic = Utils.ParseOptionalBool(Request["switchToClassic"], false);
			_switchToClassicQueryString = _switchToClassicQueryString + "&switchToClassic=" + switchToClassic.ToString().ToLower();
		}
	}
}
