namespace Selnomex.Tara.TaraWeb.Review
{
	public partial class UpdateEdit
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
	}
}
