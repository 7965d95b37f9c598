namespace Selnomex.Tara.TaraWeb.Review
{
	public partial class ShowNotifyParagraph
	{
		protected global::System.Web.UI.WebControls.Literal lit_DocumentName2;
		protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
		protected global::System.Web.UI.WebControls.Label Label1;
		protected global::System.Web.UI.WebControls.Literal lit_DocumentName;
		protected global::System.Web.UI.WebControls.Literal lit_paragraphId;
		protected global::System.Web.UI.WebControls.HiddenField txt_Tabbed;
		protected global::System.Web.UI.WebControls.Label lbl_ErrMesg;
		protected global::System.Web.UI.WebControls.Panel pnl_MainScreen;
		protected global::System.Web.UI.WebControls.Label Label2;
		protected global::System.Web.UI.WebControls.TextBox txt_Subject;
		protected global::System.Web.UI.WebControls.Label Label3;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl divTabletButtonLocation;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl Tbl_Buttons_Tablet;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Send_Tablet;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl plc_NewCancel_Tablet;
		protected global::System.Web.UI.WebControls.LinkButton lnk_NewCancel_Tablet;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl plc_Cancel_Tablet;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Cancel_Tablet;
		protected global::System.Web.UI.WebControls.TextBox txt_Description;
		protected global::System.Web.UI.WebControls.Label Label4;
		protected global::System.Web.UI.WebControls.DataGrid grd_Participants;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton cmd_SelectAll;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton cmd_SelectAllDelegate;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton cmd_DeselectAll;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl Tbl_Buttons;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Send;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl plc_NewCancel;
		protected global::System.Web.UI.WebControls.LinkButton lnk_NewCancel;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl plc_Cancel;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Cancel;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnl_Done;
		protected global::System.Web.UI.WebControls.Label Label5;
		protected global::System.Web.UI.WebControls.LinkButton lnk_Close;
	}
}
