namespace Selnomex.Tara.TaraWeb.Review
{
	public partial class ShowTooltips
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
	}
}
