namespace Selnomex.Tara.TaraWeb.Review
{
	public partial class ShowEdit
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
		protected global::System.Web.UI.WebControls.Literal lit_Header;
		protected global::System.Web.UI.WebControls.Literal lit_paragraphId;
		protected global::System.Web.UI.WebControls.Label lbl_ErrMesg;
		protected global::System.Web.UI.WebControls.TextBox txt_Title;
		protected global::System.Web.UI.WebControls.TextBox txt_Description;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Save;
	}
}
