namespace Selnomex.Tara.TaraWeb.Review
{
	public partial class ShowMarkupFrame
	{
		protected global::System.Web.UI.WebControls.PlaceHolder plc_Frameset;
	}
}
