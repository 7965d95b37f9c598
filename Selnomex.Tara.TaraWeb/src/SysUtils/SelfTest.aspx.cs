/*
 * Runs server self-tests from a page that starts on an initial panel and switches to a results
 * panel once a test finishes or fails. The first load calls SelfTest_GetTestPdf on the direct
 * download manager. Each button calls the business manager's SelfTest with a test type and an
 * argument. Any exception is shown in the results literal in place of normal output.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.SysUtils
{
	public class SelfTest : TaraPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Panel pnl_Initial;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txt_TinyMceTest;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.HyperLink lnk_DownloadPdf;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Button cmd_PerformServerTest;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtConfig;
		protected System.Web.UI.WebControls.Button cmd_DatabasePerformanceTest;
		protected System.Web.UI.WebControls.Panel pnl_RunningServer;
		protected System.Web.UI.WebControls.Panel pnl_Results;
		protected System.Web.UI.WebControls.Literal lit_Results;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			try
			{
				if (!IsPostBack)
				{
					// Runs only on the first request, so button postbacks don't repeat it.
					_appMgr.DirectDownloadManager.SelfTest_GetTestPdf(_loginContext);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		protected void cmd_PerformServerTest_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The return value is ignored, so lit_Results keeps its existing text.
				this._bsMgr.SelfTest(_loginContext, SelfTestTypes.TEST_TYPE_PROCESS_DOCUMENT, "doc");

				pnl_Initial.Visible = false;
				pnl_Results.Visible = true;
				
			}
			catch (Exception ex)
			{
				this.HandleException(ex);
			}
		}

		protected void cmd_DatabasePerformanceTest_Click(object sender, EventArgs e)
		{
			try
			{
				// If SelfTest returns a non-string, the cast throws and HandleException shows the
				// error.
				string results = (string)_bsMgr.SelfTest(_loginContext, SelfTestTypes.TEST_TYPE_DATABASE_PERFORMANCE, txtConfig.Text);
				pnl_Initial.Visible = false;
				pnl_Results.Visible = true;

				lit_Results.Text = results;
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		private void HandleException(Exception ex)
		{
			pnl_Initial.Visible = false;
			pnl_Results.Visible = true;
			// Encoding comes before the newline replacement, so the added br tags stay markup
			// while the exception text cannot. For example, "a<b", a newline, then "c" becomes
			// "a&lt;b<br>c".
			lit_Results.Text = Server.HtmlEncode(ex.ToString()).Replace(Environment.NewLine, "<br>");
		}
	}
}
