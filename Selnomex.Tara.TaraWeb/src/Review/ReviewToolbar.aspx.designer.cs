namespace Selnomex.Tara.TaraWeb.Review
{
    public partial class ReviewToolbar
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Toolbar;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Restore;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Minimize;
        protected global::System.Web.UI.WebControls.PlaceHolder plc_NavigateBy;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_DocumentUp;
        protected global::System.Web.UI.WebControls.Image img_DocumentUp;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_DocumentDown;
        protected global::System.Web.UI.WebControls.Image img_DocumentDown;
        protected global::System.Web.UI.WebControls.PlaceHolder plc_DocumentMode;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_GeneralComment;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_ControlPanel;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_RecReport;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_ViewModeOriginal;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Search;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Publish;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Refresh;
        protected global::System.Web.UI.WebControls.PlaceHolder plc_SelectComment;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_SwitchViewMode;
        protected global::System.Web.UI.WebControls.Image img_SwitchViewMode;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_SwitchTrackChange;
        protected global::System.Web.UI.WebControls.Image img_SwitchTrackChange;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Compare;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Link;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_HideComments;
        protected global::System.Web.UI.WebControls.PlaceHolder plc_custom_toolbarButton;
        protected global::System.Web.UI.WebControls.Repeater rep_ViewModes;
        protected global::System.Web.UI.WebControls.LinkButton lnk_CancelViewMode;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_TrackNone;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_TrackOpen;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_TrackAccepted;
        protected global::System.Web.UI.WebControls.LinkButton lnk_CancelTrackChange;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_NewInterface;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Settings;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_Help;
        protected global::System.Web.UI.HtmlControls.HtmlButton btn_LeaveReview;
        protected global::Selnomex.Tara.TaraWeb.CommonControls.CountDownTimer ct_CountDownTimer;
    }
}
