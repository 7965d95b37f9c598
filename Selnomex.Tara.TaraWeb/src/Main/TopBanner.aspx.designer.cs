namespace Selnomex.Tara.TaraWeb.Main
{
	public partial class TopBanner
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.HiddenField txtReviewId;
		protected System.Web.UI.WebControls.HiddenField txtDocumentId;
		protected System.Web.UI.WebControls.HiddenField txtCustomBannerLoaded;
		protected System.Web.UI.WebControls.HiddenField txtHelpLink;
		protected System.Web.UI.WebControls.Literal lit_rebrandLogo;
		protected System.Web.UI.HtmlControls.HtmlAnchor lnk_website;
		protected System.Web.UI.WebControls.PlaceHolder plc_custom_reviewTopBanner;
		protected System.Web.UI.HtmlControls.HtmlGenericControl topmenu;
		protected System.Web.UI.HtmlControls.HtmlGenericControl AdminUserSettings;
		protected System.Web.UI.HtmlControls.HtmlAnchor lnk_UserSetting;
		protected System.Web.UI.WebControls.HyperLink HelpButton;
		protected System.Web.UI.WebControls.LinkButton Logout;
		protected System.Web.UI.HtmlControls.HtmlTableCell adminTab;
		protected System.Web.UI.HtmlControls.HtmlAnchor A3;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.HtmlControls.HtmlTableCell adminTabSeparator;
		protected System.Web.UI.HtmlControls.HtmlTableCell authorTab;
		protected System.Web.UI.WebControls.Label lblAuthor;
		protected System.Web.UI.HtmlControls.HtmlTableCell reviewTab;
		protected System.Web.UI.WebControls.Label lblReview;
		protected System.Web.UI.HtmlControls.HtmlGenericControl loggedinas;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Literal lit_Username;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label lbl_TaskWorkGroup;
		protected System.Web.UI.WebControls.Literal lit_Workgroup;
		protected System.Web.UI.WebControls.DropDownList cbo_Workgroups;
		protected System.Web.UI.HtmlControls.HtmlGenericControl offlinebanner;
		protected System.Web.UI.HtmlControls.HtmlGenericControl marqueeAlert;
	}
}
