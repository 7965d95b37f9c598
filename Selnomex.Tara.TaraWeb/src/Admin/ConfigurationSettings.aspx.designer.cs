namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class ConfigurationSettings
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lblTitle;

        protected global::System.Web.UI.WebControls.Label lblError;

        protected global::System.Web.UI.WebControls.GridView gvSettings;

        protected global::System.Web.UI.WebControls.HyperLink lnkBack;
    }
}
