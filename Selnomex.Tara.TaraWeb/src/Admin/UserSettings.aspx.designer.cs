namespace Selnomex.Tara.TaraWeb.Admin
{
	public partial class UserSettings
	{
		protected global::System.Web.UI.WebControls.Label Label1;
		protected global::System.Web.UI.WebControls.Label Label2;
		protected global::System.Web.UI.WebControls.Literal lit_FullName;
		protected global::System.Web.UI.WebControls.Label lbl_Message;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_reviewpreference;
		protected global::System.Web.UI.WebControls.Label Label5;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow td_AutoRefresh;
		protected global::System.Web.UI.WebControls.Label Label6;
		protected global::System.Web.UI.WebControls.CheckBox chk_AutoRefresh;
		protected global::System.Web.UI.WebControls.TextBox txt_AutoRefreshInterval;
		protected global::System.Web.UI.WebControls.Label LabelInterval;
		protected global::System.Web.UI.WebControls.Label lbl_RefreshIntervalMsg;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow td_QuickAccept;
		protected global::System.Web.UI.WebControls.Label Label8;
		protected global::System.Web.UI.WebControls.DropDownList cbo_QuickAccept;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_HighlightParagraph;
		protected global::System.Web.UI.WebControls.Label Label9;
		protected global::System.Web.UI.WebControls.CheckBox chk_HighlightParagraph;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_CommentLocation;
		protected global::System.Web.UI.WebControls.Label Label10;
		protected global::System.Web.UI.WebControls.DropDownList ddl_commentlocation;
		protected global::System.Web.UI.WebControls.Label lbl_TabletNotice_CommentPanel;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_DefaultView;
		protected global::System.Web.UI.WebControls.Label Label11;
		protected global::System.Web.UI.WebControls.DropDownList ddl_defaultView;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_DefaultTrack;
		protected global::System.Web.UI.WebControls.Label Label12;
		protected global::System.Web.UI.WebControls.DropDownList ddl_defaultTrack;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_DefaultNavigation;
		protected global::System.Web.UI.WebControls.Label Label13;
		protected global::System.Web.UI.WebControls.DropDownList ddl_defaultNavigation;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_pdfReview;
		protected global::System.Web.UI.WebControls.Label Label14;
		protected global::System.Web.UI.WebControls.DropDownList ddl_AcrobatePlugin;
		protected global::System.Web.UI.WebControls.Label lbl_TabletNotice_PdfViewer;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_inlineEditing;
		protected global::System.Web.UI.WebControls.Label Label7;
		protected global::System.Web.UI.WebControls.DropDownList ddl_InlineEditing;
		protected global::System.Web.UI.WebControls.Label lbl_TabletNotice_InlineEditing;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_embedreview;
		protected global::System.Web.UI.WebControls.Label Label18;
		protected global::System.Web.UI.WebControls.RadioButton rdo_EmbedReview;
		protected global::System.Web.UI.WebControls.RadioButton rdo_DontEmbedReview;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_ShowPageBorder;
		protected global::System.Web.UI.WebControls.Label Label20;
		protected global::System.Web.UI.WebControls.CheckBox chk_ShowPageBorders;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_NothingToChange;
		protected global::System.Web.UI.WebControls.Label lblNothingToChangeMessage;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Save;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Ok;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Apply;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Apply;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Close;
		protected global::System.Web.UI.WebControls.HyperLink cmd_Close;
	}
}
