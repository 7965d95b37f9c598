/*
 * Page with a single form and an empty load handler, so it has no server-side behaviour of its
 * own.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Selnomex.SelleTra.OfflineWeb
{
    public class Diagnostics : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
    }
}
