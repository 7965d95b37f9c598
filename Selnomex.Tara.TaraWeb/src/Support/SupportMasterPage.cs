/*
 * Support-area master page that, on every load, gets the AppManager from application state and
 * keeps it and its BSInterface in protected fields.
 */
using System; 
using System.Web.UI;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Support
{
	/// <summary>
	/// Summary description for SupportMasterPage.
	/// </summary>
	public class SupportMasterPage : MasterPage
	{
		protected Selnomex.Tara.BSInterface.BSInterface _bsMgr;
		protected AppManager _appMgr;

		protected void Page_Load(object sender, EventArgs e)
		{
			_appMgr = AppManager.GetInstance(Application);
			_bsMgr = _appMgr.BSInterface;
		}
	}
}
