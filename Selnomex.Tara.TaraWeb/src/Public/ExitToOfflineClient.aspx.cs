using System;
using Selnomex.Tara.TaraWeb.Code;
using System.Web.UI.HtmlControls;

namespace Selnomex.Tara.TaraWeb.Public
{
    /// <summary>
    /// This page will be opened in TARA Client Common Browser Window when users choose to exit TARA completely.
    /// </summary>
    public class ExitToOfflineClient : TaraPublicPage
    {
        protected HtmlForm Form1;
        protected System.Web.UI.WebControls.Label Label1;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // The offline framework is signalled only when useremoting has a non-blank value; the
            // callback URL is passed through from the request as is.
            if (!string.IsNullOrWhiteSpace(Request.QueryString["useremoting"]))
            {
                string callbackURL = Request["callbackurl"];
                WebUtils.SignalOfflineFramework(callbackURL, true);
            }
        }

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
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
    }
}
