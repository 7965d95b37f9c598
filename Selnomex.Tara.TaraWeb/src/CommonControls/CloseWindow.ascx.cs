using System;
namespace Selnomex.Tara.TaraWeb.CommonControls
{
	/// <summary>
	/// Has no code-behind logic; its only member is the hyperlink field, and Page_Load is empty.
	/// </summary>
	public class CloseWindow : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.HyperLink Hyperlink2;

		protected void Page_Load(object sender, EventArgs e)
		{

		}

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Designer setup runs before the base Init, matching the page's order.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// </summary>
        private void InitializeComponent()
        {

        }
        #endregion
    }
}
