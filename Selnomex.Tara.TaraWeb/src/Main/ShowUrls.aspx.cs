using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class ShowUrls : TaraPage
	{
		#region Member Variables

        protected int _reviewId;

		#endregion //MemberVariables

		#region Web Form Designer generated code

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Literal lit_Title;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Literal lit_EnterReviewUrl;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Literal lit_ControlPanelUrl;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;

        protected override void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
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

		protected override void PageLoadEvent(object sender, System.EventArgs e)
		{
		    _reviewId = int.Parse( Request["reviewid"]);

			ReviewDTO reviewDTO = _bsMgr.Reviews.GetReview(_loginContext, _reviewId);

		    // The title is HTML-encoded because a Literal writes its text unescaped into the page.
		    lit_Title.Text = HttpUtility.HtmlEncode(reviewDTO.Title);

            // The ampersand is written pre-encoded as &amp; since the Literal emits raw markup;
            // the reviewid is an int, so it needs no encoding.
            lit_EnterReviewUrl.Text = _appMgr.ServerConfig.GetConfig("RootUrl") 
                + "/Main/Default.aspx?action=loaddocument&amp;reviewid=" + _reviewId;

            // Same root as the entry link, with action doreview instead of loaddocument.
            lit_ControlPanelUrl.Text = _appMgr.ServerConfig.GetConfig("RootUrl") 
                + "/Main/Default.aspx?action=doreview&amp;reviewid=" + _reviewId;
        }
	}
}
