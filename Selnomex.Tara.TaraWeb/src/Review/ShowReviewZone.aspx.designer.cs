namespace Selnomex.Tara.TaraWeb.Review
{
	public partial class ShowReviewZone
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
		protected global::System.Web.UI.WebControls.Label lbl_ErrMesg;
		protected global::System.Web.UI.WebControls.TextBox txt_Title;
		protected global::System.Web.UI.WebControls.TextBox txt_Description;
		protected global::System.Web.UI.WebControls.TextBox txt_StartParagraphId;
		protected global::System.Web.UI.WebControls.TextBox txt_EndParagraphId;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Save;
	}
}
