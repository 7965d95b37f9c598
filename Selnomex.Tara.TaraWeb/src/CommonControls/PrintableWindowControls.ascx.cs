using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public partial class PrintableWindowControls : Selnomex.Tara.TaraWeb.Code.TaraControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //determine if Close link is to appear
            var showClose = true;
            // A missing or empty showclose attribute shows the Close link; any value other than
            // true or false makes bool.Parse throw.
            var attr = Attributes["showclose"];
            if (attr != null && attr.Length > 0)
            {
                showClose = bool.Parse(attr);
            }
            li_close.Visible = showClose;
            // Save As is always hidden, whatever the attribute says.
            li_saveas.Visible = false;
        }

        #region Web Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }

        #endregion
    }
}
