/*
 * Code-behind for a please-wait dialog with two labels; it declares the controls for the markup
 * and has no logic of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public class SystemIsBusy : System.Web.UI.UserControl
    {
        protected HtmlGenericControl dialog_pleasewait;
        protected Label lbl_PRIsBusy;
        protected Label lbl_PageWillRefresh;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
