namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public partial class PrintableWindowControls
    {
        protected global::System.Web.UI.WebControls.Panel pnl_Previous;

        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_saveas;

        protected global::System.Web.UI.WebControls.HyperLink Hyperlink3;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_close;

        protected global::System.Web.UI.WebControls.HyperLink Hyperlink2;

        protected global::System.Web.UI.WebControls.Label Label3;
    }
}
