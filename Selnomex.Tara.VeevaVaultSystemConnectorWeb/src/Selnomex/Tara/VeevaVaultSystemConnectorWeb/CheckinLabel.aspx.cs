/*
 * Page that inherits its behaviour from TaraPage and adds no load logic; its form, label text box
 * and OK/Close links come from the other partial class file.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{
    public partial class CheckinLabel : TaraPage
    {
        /// <summary>
        /// Empty override of the base page's load hook, so nothing runs here when the page loads.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {

        }
    }
}
